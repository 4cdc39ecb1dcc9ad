/*
 * Drives game scenes through the Host helpers (scene loading, StartRun, scripted Do commands, Get
 * lookups) and asserts on the singletons' state. The tests cover obstacle spawning order, shield
 * and border outcomes, touch steering, counting after game over, preference defaults, state
 * context moves, job killing and the ad-driven reload paths.
 */
using System.Collections;
using System.Collections.Generic;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules, branches and error paths that the jobs rest on.
/// </summary>
public class RuleTests : Host
{
	[Fact]
	public void ObstacleCountersPickNoneAndTrapTurnsAndAnEmptyPoolPlacesNothingButCountsTheMeter()
	{
		Engine.LoadScene("Game");
		Obstacle obstacles = Obstacle.instance;
		// These bounds fix the pattern of empty and trap turns that the five spawns below are
		// checked against.
		obstacles.minNoneSpawn = 2;
		obstacles.maxNoneSpawn = 3;
		obstacles.minTrapSpawn = 3;
		obstacles.maxTrapSpawn = 4;
		Engine.Frame();
		obstacles.isSpawn = true;
		List<string> placed = new List<string>();
		for (int i = 0; i < 5; i++)
		{
			Transform wall = new GameObject("Wall").transform;
			obstacles.Spawn(wall);
			// A wall left with no child records "none"; otherwise the tag of its first child is
			// recorded.
			placed.Add(wall.childCount == 0 ? "none" : wall.GetChild(0).tag);
		}
		Assert.Equal(new[] { "Obstacle", "none", "Trap", "none", "Obstacle" }, placed);
		obstacles.obstacles.Clear();
		obstacles.traps.Clear();
		Transform empty = new GameObject("Wall").transform;
		obstacles.Spawn(empty);
		obstacles.Spawn(empty);
		Assert.Equal(0, empty.childCount);
		// Seven Spawn calls ran, five in the loop and two on empty pools, so the meter still
		// advances when nothing is placed.
		Assert.Equal(7, CountingPoints.instance.GameMeters);
	}

	[Fact]
	public void ShieldBlocksTrapsAndTheFirstTriggerOnlyMarksEntryBeforeABorderEndsTheRun()
	{
		StartRun();
		// The first border trigger only marks entry, so the run goes on.
		Do("touch Left");
		Assert.False(GameManager.instance.IsGameOver);
		// The shield is picked up and switched on before the trap, so no life is lost and the
		// fourth audio source stays silent.
		Do("touch Shield", "tap ShieldButton", "touch Trap1");
		Assert.Equal(3, PlayerManager.instance.lives);
		Assert.False(Sources()[3].isPlaying);
		Do("touch Left");
		Assert.True(GameManager.instance.IsGameOver);
		Assert.True(Get<Player>("Player").DevourByTheUnknown);
	}

	[Fact]
	public void SteeringByTouchPushesOnTheNavButtonAndItsReleaseMakesTheWispIdle()
	{
		// Android makes the run read its steering from Input.touches.
		Application.platform = RuntimePlatform.Android;
		StartRun();
		Vector3 nav = Camera.main.WorldToScreenPoint(GameObject.Find("NavRight").transform.position);
		Input.touches.Add(new Touch { phase = TouchPhase.Began, position = nav });
		Do("wait 0.1");
		Assert.True(Get<Rigidbody2D>("Player").velocity.x > 0);
		Assert.Equal("Pressed", Get<Animator>("NavRight").state);
		// Same position with the Ended phase simulates lifting the finger.
		Input.touches[0] = new Touch { phase = TouchPhase.Ended, position = nav };
		Do("wait 0.05");
		Assert.Equal(MoveState.Idle, Get<PlayerControlSript>("Player").State);
		Assert.Equal("Idle", Get<Animator>("NavRight").state);
	}

	[Fact]
	public void CountingStopsAtGameOverButWispsStillCount()
	{
		StartRun();
		Do("touch Top", "touch Left");
		int points = CountingPoints.instance.GamePoints, meters = CountingPoints.instance.GameMeters;
		// After game over, time passing and a Life pickup leave points and meters frozen, yet the
		// wisp count still rises to 1.
		Do("wait 3", "touch Life");
		Assert.Equal(points, CountingPoints.instance.GamePoints);
		Assert.Equal(meters, CountingPoints.instance.GameMeters);
		Assert.Equal("", Get<Text>("Score").text);
		Assert.Equal(1, CountingPoints.instance.GameWisps);
	}

	[Fact]
	public void PlayerPrefsDefaultsWithNothingSaved()
	{
		Load();
		GamePlayerPrefs prefs = GamePlayerPrefs.instance;
		Assert.Equal(0.7f, prefs.GetCurrentVolume());
		// The 0.7 default is stored in the preferences while the listener volume stays at 1.
		Assert.Equal(1, AudioListener.volume);
		Assert.Equal(2, prefs.GetCurrentQuality());
		Assert.Equal(0, prefs.GetHighScore());
		Assert.Equal("0", prefs.GetHighMeters());
		Assert.Equal("0", prefs.GetHighWisps());
	}

	[Fact]
	public void ContextMovesFromMenuAtHomeToLevelInPlayAndCarriesTheResumeFlag()
	{
		Load();
		Context context = GameManager.instance.gameState;
		Assert.IsType<Menu>(context.State);
		Assert.True(GameManager.instance.stateIsHome());
		context.Start();
		Assert.IsType<Level>(context.State);
		Assert.True(GameManager.instance.stateIsPlay());
		Assert.False(context.State.IsResume);
		// A fresh Context that loads a save lands directly in Level with IsResume set.
		Context resumed = new Context();
		resumed.Initialize();
		resumed.LoadSaveGame();
		Assert.IsType<Level>(resumed.State);
		Assert.True(resumed.State.IsResume);
	}

	[Fact]
	public void JobKilledFromInsideItsCoroutineRunsNoFurther()
	{
		Load();
		int steps = 0;
		Job job = null;
		IEnumerator Counting()
		{
			steps++;
			yield return null;
			steps++;
			// Killing from inside the coroutine stops it before the third step, so steps stays at
			// 2.
			job.kill();
			yield return null;
			steps++;
		}
		job = Job.make(Counting());
		// The first step runs at once inside Job.make.
		Assert.Equal(1, steps);
		Do("wait 0.1");
		Assert.Equal(2, steps);
	}

	[Fact]
	public void WithoutALoadedInterstitialHomeReloadsAtOnceAndAFailedOneReloadsWhenARestartIsPending()
	{
		// Forces every interstitial load to fail.
		Ad.loadError = "No fill";
		StartRun();
		Do("touch Top", "touch Left", "wait 0.05");
		GameManager game = GameManager.instance;
		Assert.True(game);
		Do("click Menu Home", "wait 0.05");
		// Unity's bool check on a destroyed object is false, which shows the scene was reloaded.
		Assert.False(game);
		game = GameManager.instance;
		// With a restart pending, the failed interstitial request reloads the scene again.
		game.IsRestartGame = true;
		AdManager.instance.RequestInterstitial();
		Do("wait 0.05");
		Assert.False(game);
	}
}
