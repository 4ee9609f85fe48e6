using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Shared test helpers: the game's scene, built by the start's own code on a data folder of its own.
/// </summary>
public static class TestScene
{
	/// <summary>
	/// A new data folder with the start's small social graph, the scene built on it, one second run.
	/// </summary>
	public static string Fresh()
	{
		string dir = NewData();
		Relaunch();
		return dir;
	}

	/// <summary>
	/// A new temp GAME_DATA_DIR and its graph file, as on a new device: nobody signed in.
	/// </summary>
	public static string NewData()
	{
		string dir = Directory.CreateTempSubdirectory("game-test").FullName;
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
		Environment.SetEnvironmentVariable("SOCIAL_GRAPH_FILE", null);
		AndroidPlugin.GameServices.signOut();
		Permission.permissions.Clear();
		GetPicture.pictures.Clear();
		Program.Setup();
		return dir;
	}

	/// <summary>
	/// The app started again on the same data folder.
	/// </summary>
	public static void Relaunch()
	{
		GameScene.Build();
		Host.Run(1f);
	}

	/// <summary>
	/// What the game and the stand-ins log to standard output while act runs.
	/// </summary>
	public static string Log(Action act)
	{
		TextWriter old = Console.Out;
		StringWriter w = new StringWriter();
		Console.SetOut(w);
		try {
			act();
		}
		finally {
			Console.SetOut(old);
		}
		return w.ToString();
	}

	public static void Key(KeyCode k = KeyCode.Escape)
	{
		Host.KeyDown(k);
		Host.Frame();
	}

	public static bool Shown(Component c)
	{
		return c.GetComponent<Canvas>().enabled;
	}
}
