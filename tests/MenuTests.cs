/*
 * Checks the main menu and the general rules reached from it: boot, the menu buttons' scene loads,
 * starting and continuing a campaign, pausing, a menu page opening and closing, the score cap and
 * the per-level crystal and time table. Cases advance time with Engine.Run or the "wait" command,
 * so asserts between waits pin down when each change happens.
 */
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void BootShowsTheMenuWithItsMusicAndReadsTheSave()
	{
		Boot(null, ("CurrentLevel", 7));

		// Awake asks for HighScore and Start for Menu in the same frame; the menu wins.
		Assert.Equal("Menu", Scene);
		Assert.False(Game.black.active);
		// The saved CurrentLevel is read into saveCurrentLevel during boot.
		Assert.Equal(7, Game.saveCurrentLevel);
		Engine.Run(0.5f);
		AudioSource music = Find("GameManager").GetComponent<AudioSource>();
		Assert.Equal("menuMusic", music.clip.name);
		Assert.True(music.isPlaying);
		Assert.DoesNotContain("has no receiver", output.ToString());
	}

	[Theory]
	[InlineData("StartGame", "Menu")]
	[InlineData("Intro", "Intro")]
	[InlineData("Credits", "Credits")]
	[InlineData("DressingRoom", "DressingRoom")]
	[InlineData("Achievements", "Achievements")]
	[InlineData("Passkey", "Passkey")]
	[InlineData("BackToMenu", "Menu")]
	public void MenuButtonsLoadTheirScreen(string button, string scene)
	{
		Boot();
		Do("HighScore");
		// The button is sent straight to the GameManager object by name rather than through
		// Host.Command.
		Find("GameManager").SendMessage(button);
		Engine.Run(0.2f);
		// At 0.2 s only BackToMenu has switched scenes; every other button is still on HighScore
		// and has loaded its screen by 0.3 s.
		Assert.Equal(button == "BackToMenu" ? scene : "HighScore", Scene);
		Engine.Run(0.1f);
		Assert.Equal(scene, Scene);
	}

	[Fact]
	public void CampaignStartsLevelOneWithItsHudClockAndInstruction()
	{
		Boot();
		Do("Campaign", "wait 3.5");

		Assert.Equal("Level1", Scene);
		// Drawn joins the HUD texts with "|" in draw order.
		Assert.Equal("Score 0|Time 199|Crystals 0/3|Door keys x0|Chest keys x0|Scrolls x0|Level 1", Drawn);
		Do("wait 3");
		// Level 1's clock starts at 199 and holds there through the first 3 s; it ticks to 198 in
		// the next second, when the instruction appears, and the instruction is gone 3 s later.
		Assert.Equal(199, Game.totalTime);
		Assert.DoesNotContain("Princess can move", Drawn);
		Do("wait 1");
		Assert.Equal(198, Game.totalTime);
		Assert.Contains("Princess can move only forward\nwhile controlling a Magic Crystal", Drawn);
		Do("wait 3");
		Assert.DoesNotContain("Princess can move", Drawn);
	}

	[Fact]
	public void ContinueResumesTheSavedLevelAndScore()
	{
		Boot(null, ("CurrentLevel", 12), ("CurrentScore", 5000));
		Do("ContinueGame", "wait 3.5");

		Assert.Equal("Level12", Scene);
		// Level 12 needs five crystals and starts at 299, and its level caption carries a passkey
		// line.
		Assert.Equal("Score 5000|Time 299|Crystals 0/5|Door keys x0|Chest keys x0|Scrolls x0|Level 12\nPasskey: PUBZ", Drawn);
	}

	[Fact]
	public void PauseStopsTheClockUntilResumedAndQuitGoesToHighScore()
	{
		Boot();
		Do("Campaign", "wait 5", "PauseActivated");
		float time = Game.totalTime;

		Assert.Equal(GameManager.GameMode.Paused, Game.gameMode);
		Assert.Contains("Paused", Drawn);
		Assert.Equal(At(0f, -5f), Position("UI-Buttons"));
		Do("wait 3");
		// While paused, a 3 s wait leaves totalTime unchanged; after resuming it falls again.
		Assert.Equal(time, Game.totalTime);

		Do("HandlePauseButtonOnTouchUpInside", "wait 1");
		Assert.Equal(GameManager.GameMode.Playing, Game.gameMode);
		Assert.True(Game.totalTime < time);
		Assert.Equal(At(0f, -3f), Position("UI-Buttons"));

		Do("HighScoreQuit", "wait 1");
		Assert.Equal("HighScore", Scene);
		Assert.Equal("menuMusic", Find("GameManager").GetComponent<AudioSource>().clip.name);
	}

	class PageManager : MonoBehaviour
	{
		/// <summary>
		/// Holds the last name SetCurrentPage received, and stays null when no call arrives.
		/// </summary>
		public string page;

		/// <summary>
		/// Private, so the menu can reach it only by name, as with SendMessage.
		/// </summary>
		void SetCurrentPage(string name)
		{
			page = name;
		}
	}

	[Fact]
	public void MenuPageReportsItselfOnlyWhenOpened()
	{
		GameObject manager = new GameObject("Pages");
		PageManager pages = manager.AddComponent<PageManager>();
		MenuControl menu = new GameObject("Page").AddComponent<MenuControl>();
		menu.uiSetName = "Options";
		menu.openPosition = At(1f, 0f);
		menu.closePosition = At(5f, 0f);
		// Setup hands the menu the object whose PageManager gets the page name.
		menu.Setup(manager);

		menu.Open();
		Engine.Run(0.5f);
		// After 0.5 s the page has not reported; by 1.1 s it has and sits at openPosition, while
		// closing moves it to closePosition without reporting.
		Assert.Null(pages.page);
		Engine.Run(0.6f);
		Assert.Equal("Options", pages.page);
		Assert.Equal(menu.openPosition, menu.transform.position);

		pages.page = null;
		menu.Close();
		Engine.Run(1.1f);
		Assert.Equal(menu.closePosition, menu.transform.position);
		Assert.Null(pages.page);
	}

	[Fact]
	public void ScoreStopsAtItsCap()
	{
		Boot();
		Game.totalScore = 9990000;
		Game.UpdateScore(25000);
		// 9990000 + 25000 would be 10015000; the score clamps to 9999999 and further gains leave
		// it there.
		Assert.Equal(9999999, Game.totalScore);
		Game.UpdateScore(1);
		Assert.Equal(9999999, Game.totalScore);
	}

	[Theory]
	[InlineData(5, 5, 3, 199)]
	[InlineData(6, 6, 4, 299)]
	[InlineData(12, 12, 5, 299)]
	[InlineData(17, 17, 6, 399)]
	[InlineData(24, 24, 7, 399)]
	[InlineData(28, 28, 8, 499)]
	[InlineData(32, 32, 9, 499)]
	[InlineData(37, 37, 10, 599)]
	[InlineData(41, 41, 11, 599)]
	[InlineData(44, 44, 12, 699)]
	[InlineData(47, 47, 13, 699)]
	[InlineData(49, 49, 14, 799)]
	[InlineData(51, 51, 15, 799)]
	[InlineData(52, 46, 12, 699)]
	public void LevelTableGivesCrystalsAndTime(int saved, int level, int crystals, int time)
	{
		// A saved secret level without the three item achievements resumes at 46.
		Boot(null, ("CurrentLevel", saved));
		// Across the bands, crystals rise from 3 to 15 and time from 199 to 799 in steps of 100,
		// e.g. level 51 needs 15 crystals with 799 s.
		Do("ContinueGame", "wait 2");

		Assert.Equal(level, Game.currentLevel);
		Assert.Equal(crystals, Game.totalMagicCrystals);
		Assert.Equal(time, Game.totalTime);
	}
}
