using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Boots the game with the host's own code and drives it with the host's commands. The engine's
/// state is static, so every case starts and ends with a clean engine and empty PlayerPrefs.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly StringWriter output = new StringWriter();
	readonly TextWriter stdout = Console.Out;
	readonly TextWriter stderr = Console.Error;

	protected GameTest()
	{
		PlayerPrefs.DeleteAll();
		Console.SetOut(output);
		Console.SetError(output);
	}

	public void Dispose()
	{
		Engine.Quit();
		PlayerPrefs.DeleteAll();
		Host.Layout = Host.DefaultLayout;
		Console.SetOut(stdout);
		Console.SetError(stderr);
	}

	protected static GameManager Game { get { return GameManager.Instance; } }

	protected static string Drawn { get { return string.Join("|", Engine.Drawn); } }

	protected static string Scene { get { return Application.loadedLevelName; } }

	/// <summary>Boots with the given layout lines (the Trap is added) and saved ints.</summary>
	protected static void Boot(string[] layout = null, params (string key, int value)[] saved)
	{
		foreach ((string key, int value) in saved) PlayerPrefs.SetInt(key, value);
		if (layout != null) Host.Layout = layout.Append("Trap -4 -4").ToArray();
		Host.Boot();
		Engine.Run(0.6f);
	}

	protected static void Do(params string[] commands)
	{
		foreach (string command in commands) Host.Command(command);
	}

	protected static GameObject Find(string name) { return GameObject.Find(name); }

	protected static Vector3 Position(string name) { return Find(name).transform.position; }

	protected static Vector3 At(float x, float y, float z = 0f) { return new Vector3(x, y, z); }

	protected int Count(string text) { return Regex.Matches(output.ToString(), Regex.Escape(text)).Count; }
}
