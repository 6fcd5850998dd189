// The start: a small host that does here what Unity's player does from the game's scenes, which
// are not written. It builds the boot object and each level, feeds the touch buttons' messages
// from standard input and shows each screen as a line of text. No game rules live here.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Host
{
	/// <summary>
	/// One object a line, "Tag x y [z]". Each crystal stands one cell before its spot, so a level
	/// of three crystals can be finished; the Trap and its flame are parked off the board.
	/// </summary>
	public static readonly string[] DefaultLayout =
	{
		"Player 0 0",
		"Trap -4 -4",
		"TrapFlame -4.4 -4",
		"MagicCrystal 0.4 0",
		"MagicCrystalSpot 0.8 0 0.0053",
		"MagicCrystal 0.4 -0.8",
		"MagicCrystalSpot 0.8 -0.8 0.0054",
		"MagicCrystal 0.4 -1.6",
		"MagicCrystalSpot 0.8 -1.6 0.0055",
		"Wall -0.4 0",
	};

	public static string[] Layout = DefaultLayout;

	static GameObject manager;

	public static void Main(string[] args)
	{
		if (args.Length > 0)
		{
			Layout = File.ReadAllLines(args[0]);
		}

		Boot();
		Engine.Run(0.6f);
		Console.WriteLine(ScreenLine());
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (Command(line))
			{
				Console.WriteLine(ScreenLine());
			}
		}
		Engine.Quit();
	}

	/// <summary>
	/// "wait N" lets N seconds pass; "G" presses the G key; any other line is a message to the
	/// GameManager object, as the touch buttons send them. Then 0.6 s pass.
	/// </summary>
	public static bool Command(string line)
	{
		line = line.Trim();
		if (line.Length == 0)
		{
			return false;
		}

		if (line.StartsWith("wait "))
		{
			Engine.Run(float.Parse(line.Substring(5), CultureInfo.InvariantCulture));
			return true;
		}

		if (line == "G")
		{
			Engine.PressKey(KeyCode.G);
		}
		else
		{
			manager.SendMessage(line);
		}
		Engine.Run(0.6f);
		return true;
	}

	/// <summary>The scene's name and the texts drawn in the last frame.</summary>
	public static string ScreenLine()
	{
		return Application.loadedLevelName + ": " + string.Join(" | ", Engine.Drawn.Select(text => text.Replace("\n", " / ")));
	}

	/// <summary>
	/// The persistent GameManager object with its companions, built inactive so that the fields
	/// are set before Awake, as Unity's scene does. HUDManager comes first to hear GameManager's
	/// first messages.
	/// </summary>
	public static GameObject Boot()
	{
		Engine.LoadScene = BuildScene;
		manager = new GameObject("GameManager");
		manager.active = false;
		HUDManager hud = Add<HUDManager>(manager);
		PauseMenu pauseMenu = Add<PauseMenu>(manager);
		Add<MusicManager>(manager);
		Add<LevelManager>(manager);
		GameManager game = Add<GameManager>(manager);
		game.hudManager = hud;
		game.pauseMenu = pauseMenu;
		game.black = Child(manager, "Black", Vector3.zero);
		game.black.AddComponent<GUITexture>();
		game.black.active = false;

		foreach (string name in new[] { "UI-Buttons", "UI-Buttons2" })
		{
			ButtonInGameControl buttons = Add<ButtonInGameControl>(Child(manager, name, new Vector3(0f, -3f, 0f)));
			buttons.insidePosition = new Vector3(0f, -3f, 0f);
			buttons.outsidePosition = new Vector3(0f, -5f, 0f);
		}

		foreach (string name in new[] { "HUDKeyDoor", "HUDKeyChest", "HUDMagicScroll" })
		{
			HUDControl hudIcon = Add<HUDControl>(Child(manager, name, Vector3.zero));
			hudIcon.icon = Child(hudIcon.gameObject, "Icon", Vector3.zero);
			hudIcon.icon.active = false;
		}

		string[] badges = { "AchLife 1", "AchTime 1", "AchPearl 1", "AchTrap 1", "AchObjects 1", "AchScrolls 1", "AchScepter 1", "AchMirror 1", "AchVase 1" };
		for (int i = 0; i < badges.Length; i++)
		{
			AchievementControl badge = Add<AchievementControl>(Child(manager, badges[i], new Vector3(6f, 2f - i * 0.5f, 0f)));
			badge.hiddenPosition = badge.transform.position;
			badge.shownPosition = new Vector3(4f, 2f - i * 0.5f, 0f);
		}

		manager.active = true;
		return manager;
	}

	/// <summary>Scene "Level&lt;n&gt;" is built from the layout; the menu scenes build nothing.</summary>
	static void BuildScene(string scene)
	{
		if (!scene.StartsWith("Level"))
		{
			return;
		}

		foreach (string line in Layout.Where(l => l.Trim().Length > 0))
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			float[] at = words.Skip(1).Select(n => float.Parse(n, CultureInfo.InvariantCulture)).ToArray();
			Build(words[0], at[0], at[1], at.Length > 2 ? at[2] : 0f);
		}
	}

	/// <summary>One object of the layout, named and tagged by its tag.</summary>
	public static GameObject Build(string tag, float x, float y, float z)
	{
		GameObject go = new GameObject(tag);
		go.active = false;
		go.tag = tag;
		go.transform.position = new Vector3(x, y, z);

		switch (tag)
		{
			case "Player":
				Add<tk2dSpriteAnimator>(go);
				Add<PlayerControl>(go);
				Box(go, 0.42f, 10);
				break;
			case "MagicCrystal":
				Add<tk2dSpriteAnimator>(go);
				Add<ObjectControlAnim>(go);
				Box(go, 0.42f, 10);
				break;
			case "TrapFlame":
				Add<tk2dSpriteAnimator>(go);
				Add<ObjectControlAnim>(go);
				break;
			case "MagicCrystalSpot":
			case "DoorTrap":
				OpenAndClosed(go, 0.3f, false);
				break;
			case "Door":
			case "DoorLocked":
			case "DoorMagic":
			case "Chest":
			case "ChestLocked":
			case "Switch":
				OpenAndClosed(go, 0.42f, true);
				break;
			case "KeyDoor":
			case "KeyChest":
			case "Diamond":
			case "Amulet":
			case "Sandglass":
			case "Scroll":
			case "Scepter":
			case "Mirror":
			case "Vase":
				Add<ObjectControl>(go);
				Box(go, 0.3f, 0);
				break;
			case "Wall":
				Add<ObjectControl>(go);
				Box(go, 0.3f, 13);
				break;
			case "Trap":
				Add<MagicTrapControl>(go);
				Box(go, 0.3f, 0);
				break;
			case "Knight":
				Box(go, 0.3f, 11);
				break;
			case "MagicPearl":
				Add<tk2dSpriteAnimator>(go);
				Add<ObjectControlAnim2>(go);
				Box(go, 0.42f, 0);
				break;
			case "ElecField":
				Add<tk2dSpriteAnimator>(go);
				Add<ObjectControlAnim2>(go);
				Box(go, 0.3f, 13);
				break;
			default:
				throw new ArgumentException("unknown tag in layout: " + tag);
		}

		go.active = true;
		return go;
	}

	/// <summary>
	/// A door, chest, switch, trap door or crystal spot: "open" and "closed" children. On doors,
	/// chests and switches the closed side blocks the cell until it is opened.
	/// </summary>
	static void OpenAndClosed(GameObject go, float size, bool blocking)
	{
		ObjectControl2 control = Add<ObjectControl2>(go);
		control.open = Child(go, "open", go.transform.position);
		control.closed = Child(go, "closed", go.transform.position);
		if (blocking)
		{
			Box(control.closed, 0.3f, 13);
		}
		Box(go, size, 0);
	}

	static GameObject Child(GameObject parent, string name, Vector3 position)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		child.transform.position = position;
		return child;
	}

	static void Box(GameObject go, float size, int layer)
	{
		go.layer = layer;
		go.AddComponent<Collider>().size = new Vector3(size, size, size);
	}

	/// <summary>
	/// Every AudioClip field left empty gets a clip named after the field, so a printed sound says
	/// which one played.
	/// </summary>
	static T Add<T>(GameObject go) where T : Component
	{
		T component = go.AddComponent<T>();
		foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => f.FieldType == typeof(AudioClip)))
		{
			if (field.GetValue(component) == null)
			{
				field.SetValue(component, new AudioClip { name = field.Name });
			}
		}
		return component;
	}
}
