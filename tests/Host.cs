using System;
using System.IO;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the example's host afresh, with its own PlayerPrefs file, and reads the console.
/// </summary>
public abstract class Host : IDisposable
{
	protected readonly StringWriter console = new StringWriter();
	private readonly TextWriter _out = Console.Out;

	protected Host()
	{
		Console.SetOut(console);
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "game-tests-playerprefs.txt");
		PlayerPrefs.DeleteAll();
		Engine.Reset();
		Ad.loadError = null;
		UnityEngine.Random.InitState(7);
		Scenes.Register();
	}

	public void Dispose()
	{
		Console.SetOut(_out);
	}

	protected static void Load(string scene = "Game")
	{
		Engine.LoadScene(scene);
		Engine.Frame();
	}

	protected static void Do(params string[] lines)
	{
		foreach (string line in lines)
			Assert.True(Program.Do(line), line);
	}

	/// <summary>From home to a run that has started counting and spawning.</summary>
	protected static void StartRun()
	{
		Load();
		Do("click Menu PlayGame", "click GameButtons StartGame", "wait 6");
	}

	protected static T Get<T>(string name)
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	protected static AudioSource[] Sources()
	{
		// menu music, game music, help music, hurt
		return GameObject.Find("AudioManager").GetComponents<AudioSource>();
	}
}
