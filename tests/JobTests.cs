/*
 * Each test drives the game from the outside, as a player would. It loads a scene through the Host
 * helpers, sends typed commands such as click, tap, touch, set, key and wait to Program.Do, and
 * then checks engine state. That state includes Animator states and triggers, audio sources, GUI
 * labels, saved PlayerPrefs, web output and the captured console. The game's singletons
 * (GameManager.instance, CountingPoints.instance and the others) are static, so each test reads
 * them only after its own Load. Host resets the engine, the prefs file and the random seed before
 * each test. These defines hold only for this file.
 */
#define DEBUG_LEVEL_LOG
#define DEBUG_LEVEL_WARN
#define DEBUG_LEVEL_ERROR
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a job of ../shared/jobs.md, through the example's scenes and typed commands.
/// </summary>
public class JobTests : Host
{
	[Fact]
	public void HomeIdlesPlaysMenuMusicShowsAnInterstitialEvery30SecondsAndQuitsOnBack()
	{
		Load();
		GameManager game = GameManager.instance;
		// No interstitial after 29 seconds, then one by 31, so the first one opens at 30 seconds.
		Do("wait 29");
		Assert.DoesNotContain("HandleInterstitialOpened", console.ToString());
		Do("wait 2");
		Assert.Contains("HandleInterstitialOpened", console.ToString());
		// The idle trigger is random, so the test accepts any of the four idle animations.
		Assert.Contains(Get<Animator>("Player").lastTrigger, new[] { "Turn", "Blink", "Think", "Down" });
		Assert.Equal(1, Get<Player>("Player").transform.position.y, 3);
		Assert.True(Sources()[0].isAudible);
		Do("wait 0.1");
		// Idling at home keeps the same GameManager; an Object tests false only once it is
		// destroyed.
		Assert.True(game);
		Do("escape");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void PlayJumpsSpeedsUpClearsTheMenuAndStartsTheLevel()
	{
		Load();
		Do("click Menu PlayGame", "click GameButtons StartGame", "wait 1");
		Assert.Equal("Game", Get<Animator>("Menu").state);
		Assert.Equal("Player Jump", Get<Animator>("Player").state);
		Assert.False(Obstacle.instance.isSpawn);
		Do("wait 1.5");
		// Row speeds are checked 2.5 seconds after the start, while the level is at its fast
		// speed; 986 checks 3 seconds later, after it has slowed.
		Assert.Equal(0.3f, Get<Scroll>("bg_menu_layer01").speed.y, 3);
		Assert.Equal(7.5f, Get<Scroll>("Row1").speed.y, 3);
		Assert.Equal("Hidden", Get<Animator>("Title").state);
		Assert.True(GameManager.instance.IsGameStart);
		ParticleSystem eyes = Get<ParticleSystem>("Eye Particles");
		Assert.True(eyes.isPlaying);
		// The eyes must still be playing one frame later, not only on the frame they started.
		Engine.Frame();
		Assert.True(eyes.isPlaying);
		Do("wait 3");
		// Find gives null for an object that is gone or inactive, so the menu layer and the title
		// are cleared while layer 04 is kept.
		Assert.Null(GameObject.Find("bg_menu_layer01"));
		Assert.NotNull(GameObject.Find("bg_menu_layer04"));
		Assert.Null(GameObject.Find("Title"));
		Assert.Equal(2.5f, Get<Scroll>("Row1").speed.y, 3);
		Assert.Equal("Shown", Get<Animator>("GameButtons").state);
		Assert.True(Obstacle.instance.isSpawn);
		Assert.NotEqual("", Get<Text>("Score").text);
	}

	[Fact]
	public void FallingScoresTenASecondAndEachRowThatComesRoundCountsAMeterAndGetsAPiece()
	{
		StartRun();
		int points = CountingPoints.instance.GamePoints;
		Do("wait 10");
		// At ten points a second, 10 seconds give 100 points; the range allows a frame of rounding
		// on either side.
		Assert.InRange(CountingPoints.instance.GamePoints - points, 99, 101);
		Assert.InRange(CountingPoints.instance.GameMeters, 10, 13);
		Assert.True(GameManager.instance.Speed > 1);
		// Enumerating a Transform yields its children, so this gathers every piece that currently
		// sits on a row.
		List<Transform> onRows = Engine.objects.Where(o => o.name.StartsWith("Row")).SelectMany(o => o.transform.Cast<Transform>()).ToList();
		Assert.All(onRows, piece => Assert.Contains(piece.tag, new[] { "Obstacle", "Trap" }));
		// Seven pieces exist in all. Each one is either on a row or waiting in a list, and never
		// in both places or in neither.
		Assert.Equal(7, onRows.Count + Obstacle.instance.obstacles.Count + Obstacle.instance.traps.Count);
		// The same seven are counted against the pool objects' children, so a piece that leaves a
		// row goes back under its pool.
		Assert.Equal(7, onRows.Count + GameObject.Find("ObstaclePool").transform.childCount + GameObject.Find("TrapPool").transform.childCount);
	}

	[Fact]
	public void SteeringKeysPushTheWispAndTurnItToFaceThatWay()
	{
		StartRun();
		Rigidbody2D body = Get<Rigidbody2D>("Player");
		Do("key left", "wait 0.5");
		Assert.True(body.velocity.x < 0);
		// The wisp faces left by a negative x scale and faces right by a positive one.
		Assert.True(body.transform.localScale.x < 0);
		Do("release left", "key right", "wait 0.5");
		Assert.True(body.velocity.x > 0);
		Assert.True(body.transform.localScale.x > 0);
	}

	[Fact]
	public void PickupsRideOnPiecesAndGiveALifeAndWispOrASkillThatTheButtonsUse()
	{
		StartRun();
		Do("wait 20");
		// A pickup's grandparent must be a row, which shows that pickups ride on the pieces.
		Assert.Contains(PowerupManager.instance.pickups, p => p.gameObject.activeSelf && p.parent.parent.name.StartsWith("Row"));
		Do("touch Top", "touch Life", "touch Slow", "touch Shield", "touch Teleport");
		// The run starts with 3 lives, so the Life pickup makes 4.
		Assert.Equal(4, PlayerManager.instance.lives);
		Assert.Equal(1, CountingPoints.instance.GameWisps);
		int points = CountingPoints.instance.GamePoints;
		Do("tap SlowButton");
		// The slow skill gives 300 points; 301 allows one tick of the ten-a-second count in the
		// same frame.
		Assert.InRange(CountingPoints.instance.GamePoints - points, 300, 301);
		Assert.Equal(0.5f, Time.timeScale);
		Do("tap ShieldButton");
		Assert.True(Get<ParticleSystem>("ShieldEffect").isPlaying);
		Do("tap TeleportButton", "tap 360 896");
		Vector3 position = Get<Player>("Player").transform.position;
		// Taking the default orthographic size of 5 and a camera at the origin, one pixel is
		// 10/1280 world units. The tap (360, 896) then maps to x = 0 and y = (896 - 640) × 10/1280
		// = 2.
		Assert.True(System.Math.Abs(position.x) < 0.05f && System.Math.Abs(position.y - 2) < 0.05f);
		Do("wait 6");
		// The slow time scale of 0.5 is back at 1 within 6 seconds.
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void TrapsCostALifeWithTheHurtSoundAndTheLastLifeEndsTheRunAndSavesTheBest()
	{
		StartRun();
		Do("touch Trap1");
		// A trap takes one of the 3 starting lives.
		Assert.Equal(2, PlayerManager.instance.lives);
		Assert.True(Sources()[3].isAudible);
		Assert.Equal("Player Hit", Get<Animator>("Player").state);
		// Lives go 2, then 3 after the Life pickup, then 2 and 1 after the next traps; the next
		// trap, at 1052, brings them to 0 and ends the run.
		Do("touch Life", "touch Trap2", "touch Trap3");
		Assert.False(GameManager.instance.IsGameOver);
		Do("touch Trap1");
		Assert.True(GameManager.instance.IsGameOver);
		Assert.Equal("Game Over", Get<Animator>("Menu").state);
		Assert.Equal(CountingPoints.instance.GamePoints.ToString(), Get<Text>("Game Over Score").text);
		Assert.Equal(CountingPoints.instance.GameMeters.ToString(), Get<Text>("Game Over Meters").text);
		Assert.Equal("1", Get<Text>("Game Over Wisps").text);
		// The best score, meters and wisps are saved from this run, since the prefs file was
		// emptied at the start.
		Assert.Equal(CountingPoints.instance.GamePoints, GamePlayerPrefs.instance.GetHighScore());
		Assert.Equal(CountingPoints.instance.GameMeters.ToString(), GamePlayerPrefs.instance.GetHighMeters());
		Assert.Equal("1", GamePlayerPrefs.instance.GetHighWisps());
	}

	[Fact]
	public void BackKeyOrPauseButtonPausesAndResumeCountsDownThenPlaysOn()
	{
		StartRun();
		Do("escape");
		Rigidbody2D body = Get<Rigidbody2D>("Player");
		Assert.True(GameManager.instance.IsPause);
		Vector3 position = body.transform.position;
		// While paused, the body is kinematic, so physics leaves its position alone until the
		// countdown ends (checked at 1081).
		Assert.True(body.isKinematic);
		Assert.Equal("Pause", Get<Animator>("Menu").state);
		Assert.Contains(Ad.onScreen, ad => ad is BannerView);
		Do("click GameButtons ResumeGame", "wait 0.5");
		// The countdown shows 3, 2 and 1 at half a second, 1.5 and 2.5 seconds after Resume, and
		// play goes on by 3.5 seconds.
		Assert.Equal("3", Get<Text>("CountDown").text);
		Do("wait 1");
		Assert.Equal("2", Get<Text>("CountDown").text);
		Do("wait 1");
		Assert.Equal("1", Get<Text>("CountDown").text);
		Assert.True(GameManager.instance.IsPause);
		Assert.Equal(position, body.transform.position);
		Do("wait 1");
		Assert.False(GameManager.instance.IsPause);
		Assert.False(body.isKinematic);
		Assert.Equal("Game", Get<Animator>("Menu").state);
		// The pause banner is gone once play resumes.
		Assert.Empty(Ad.onScreen);
		Do("tap Pause");
		Assert.True(GameManager.instance.IsPause);
	}

	[Fact]
	public void SettingsShowTheSavedValuesPreviewVolumeSnapQualityAndApplyOrCancel()
	{
		// The prefs are set before Load so the settings screen reads them when it opens.
		PlayerPrefs.SetInt("GameQuality", 1);
		PlayerPrefs.SetFloat("GameVolume", 0.4f);
		Load();
		Slider volume = Get<Slider>("Volume");
		Slider graphics = Get<Slider>("Graphics");
		Do("click Menu ShowSubMenu settings", "wait 0.6");
		Assert.Equal("Settings", Get<Animator>("Menu").state);
		Assert.Equal(1, graphics.value);
		Assert.Equal(0.4f, volume.value);
		Do("set Volume value 0.9", "click Menu VolumeChange", "set Graphics value 2.2", "click Menu QualityChange");
		Assert.Equal(0.9f, AudioListener.volume);
		// 2.2 becomes 3, so the quality slider is rounded up rather than to the nearest step.
		Assert.Equal(3, graphics.value);
		// Cancelling puts both sliders back to the saved 1 and 0.4.
		Do("click Menu UnApplySettings");
		Assert.Equal(1, graphics.value);
		Assert.Equal(0.4f, volume.value);
		Do("set Volume value 0.2", "click Menu ApplySettings", "click Menu ShowSubMenu apply");
		Assert.Equal(0.2f, PlayerPrefs.GetFloat("GameVolume"));
		// Quality stays 1 because the cancel restored it before this apply.
		Assert.Equal(1, PlayerPrefs.GetInt("GameQuality"));
		Assert.Equal("Home", Get<Animator>("Menu").state);
	}

	[Fact]
	public void AwardsShowTheSavedBestAndCreditsShowAndHide()
	{
		PlayerPrefs.SetInt("Highscore", 512);
		PlayerPrefs.SetInt("HighMeters", 40);
		PlayerPrefs.SetInt("HighWisps", 3);
		Load();
		Do("click Menu ShowSubMenu awards", "wait 0.6");
		Assert.Equal("Awards", Get<Animator>("Menu").state);
		Assert.Equal("512", Get<Text>("Best Score").text);
		Assert.Equal("40", Get<Text>("Best Meters").text);
		Assert.Equal("3", Get<Text>("Best Wisps").text);
		Do("click Menu ShowSubMenu backAwards", "click Menu ShowCredits");
		Assert.Equal("Credits", Get<Animator>("Menu").state);
		Do("click Menu HideCredits");
		Assert.Equal("Home", Get<Animator>("Menu").state);
	}

	[Fact]
	public void HomeAfterARunShowsTheInterstitialAndReloadsTheGameWhenItCloses()
	{
		StartRun();
		Do("touch Top", "touch Left");
		GameManager game = GameManager.instance;
		Do("click Menu Home");
		// Share and Home stay disabled while the interstitial is on screen.
		Assert.False(Get<Button>("Share").interactable);
		Assert.False(Get<Button>("Home").interactable);
		Assert.Contains(Ad.onScreen, ad => ad is InterstitialAd);
		Assert.True(game);
		Do("wait 0.05");
		// Closing the ad reloads the scene, so the old GameManager is destroyed and a new instance
		// starts at home.
		Assert.False(game);
		Assert.True(GameManager.instance.stateIsHome());
		Assert.True(Get<Button>("Home").interactable);
		// Reads the private static event by reflection: after the reload, exactly one handler is
		// left, and it belongs to the new scene's player, so the old scene's subscription is gone.
		System.Delegate moves = (System.Delegate)typeof(EventManager).GetField("OnMoveLeft", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
		Assert.Same(Get<PlayerControlSript>("Player"), Assert.Single(moves.GetInvocationList()).Target);
	}

	[Fact]
	public void ShareButtonPostsTheScoreAndStaysDisabledUntilThatEnds()
	{
		StartRun();
		Do("touch Top", "touch Left", "click Menu Facebook");
		Assert.False(Get<Button>("Share").interactable);
		Do("wait 0.05");
		// Sharing posts the current score and logs it once the request ends, 0.05 seconds later.
		Assert.Contains("posted \"New high score: " + CountingPoints.instance.GamePoints + "!\"", console.ToString());
		Assert.True(Get<Button>("Share").interactable);
	}

	[Fact]
	public void NoAdsButtonAsksTheStoreForTheNoAdsGoodAndIsAnsweredUnpaid()
	{
		Load();
		Do("click Menu NoAdsLink");
		Assert.Contains("(no_ads) was not paid for and is not given", console.ToString());
		// The store never hands out the good, so the game still has ads.
		Assert.True(GameManager.instance.IsGameHaveAds);
	}

	[Fact]
	public void HelpWalksThroughItsStepsOnAllowedTapsAndReturnsToTheGame()
	{
		Load();
		Do("click Menu HelpMenu", "wait 0.05");
		Animator steps = Get<Animator>("HelpAnim");
		Assert.True(Sources()[2].isAudible);
		// Without isAlowToTap, the tap sets no trigger.
		Do("click HelpManager TappingToContinue");
		Assert.Null(steps.lastTrigger);
		Do("set HelpManager isAlowToTap true", "click HelpManager TappingToContinue");
		Assert.Equal("Snow", steps.state);
		foreach (string[] step in new[] { new[] { "changeSkills", "Skill" }, new[] { "changeTele", "Tele" }, new[] { "changeShield", "Shield" },
			new[] { "changeLife", "Life" }, new[] { "changeObstacle", "Obstacle" }, new[] { "changeAvoid", "Avoid" } })
		{
			// Each flag is cleared after its tap, so the next step's tap is not answered by the
			// step before it.
			Do("set HelpManager " + step[0] + " true", "wait 0.05", "click HelpManager TappingToContinue", "set HelpManager " + step[0] + " false");
			Assert.Equal(step[1], steps.state);
		}
		Do("set HelpManager startTele true", "wait 0.05");
		Assert.True(Get<ParticleSystem>("Teleport").isPlaying);
		Do("set HelpManager stopTele true", "wait 0.05");
		Assert.False(Get<ParticleSystem>("Teleport").isPlaying);
		Do("set HelpManager returnHome true", "wait 0.05", "click HelpManager TappingToContinue", "wait 0.05");
		Assert.NotNull(GameObject.Find("Menu"));
	}

	[Fact]
	public void MenuMusicFadesIntoGameMusicTwoSecondsLaterAndTheHurtAndPitchPlay()
	{
		Load();
		AudioSource[] sources = Sources();
		Assert.True(sources[0].isAudible);
		Do("click Menu PlayGame", "click GameButtons StartGame");
		// Runs frames until the menu music stops, at most 300, so the loop can't hang.
		for (int i = 0; i < 300 && sources[0].isPlaying; i++)
			Engine.Frame();
		Assert.True(GameManager.instance.IsGameStart);
		Do("wait 1.9");
		// Game music is audible only between 1.9 and 2.1 seconds after the start, so it begins two
		// seconds in; a delayed source counts as playing but not audible.
		Assert.False(sources[1].isAudible);
		Do("wait 0.2");
		Assert.True(sources[1].isAudible);
		Do("touch Trap1");
		Assert.True(sources[3].isAudible);
		Do("set AudioManager test true", "wait 0.05");
		// The test flag halves the menu music's pitch, and clearing it restores 1.
		Assert.Equal(0.5f, sources[0].pitch);
		Do("set AudioManager test false", "wait 0.05");
		Assert.Equal(1, sources[0].pitch);
	}

	[Fact]
	public void FpsOverlayIsDrawnOnlyWhenShowFpsIsSet()
	{
		Load();
		Do("wait 2");
		// No overlay is drawn while showFPS is off.
		Assert.Empty(GUI.labels);
		Do("set FPS showFPS true", "wait 0.05");
		// A 1/60-second frame is 16.67 ms, shown as 16.7 with 60 fps.
		Assert.Contains("16.7 ms (60 fps)", GUI.labels);
	}

	[Fact]
	public void WebRequestsLogTheBodyOrTheError()
	{
		// One port is served and the other is left closed, so the third request fails.
		int port = FreePort(), closed = FreePort();
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		Task.Run(() =>
		{
			// The listener answers exactly two requests, the GET and the POST, and echoes each
			// one's method and body.
			for (int i = 0; i < 2; i++)
			{
				HttpListenerContext context = listener.GetContext();
				string body = context.Request.HttpMethod + " " + new System.IO.StreamReader(context.Request.InputStream).ReadToEnd();
				byte[] bytes = Encoding.UTF8.GetBytes(body);
				context.Response.OutputStream.Write(bytes, 0, bytes.Length);
				context.Response.Close();
			}
		});
		Load();
		DB db = Get<DB>("DB");
		db.GET("http://127.0.0.1:" + port + "/");
		db.POST("http://127.0.0.1:" + port + "/", new Dictionary<string, string> { { "score", "42" } });
		db.GET("http://127.0.0.1:" + closed + "/");
		// Three logged requests split the console into 4 parts. The loop stops then, or after 500
		// frames of 10 ms sleep.
		for (int i = 0; i < 500 && console.ToString().Split("WWW ").Length < 4; i++)
		{
			Engine.Frame();
			System.Threading.Thread.Sleep(10);
		}
		listener.Stop();
		Assert.Contains("WWW Ok!: GET ", console.ToString());
		Assert.Contains("WWW Ok!: POST score=42", console.ToString());
		Assert.Contains("WWW Error: ", console.ToString());
	}

	/// <summary>
	/// Port 0 lets the system pick a free port, which is released again before it is returned.
	/// </summary>
	static int FreePort()
	{
		TcpListener socket = new TcpListener(IPAddress.Loopback, 0);
		socket.Start();
		int port = ((IPEndPoint)socket.LocalEndpoint).Port;
		socket.Stop();
		return port;
	}

	[Fact]
	public void ParticleHelpersRemoveFinishedObjectsSortAndPlayPauseStopByFlags()
	{
		Load();
		Do("wait 0.9");
		Assert.NotNull(GameObject.Find("Burst"));
		Do("wait 0.2");
		// The burst is gone between 0.9 and 1.1 seconds, so a non-looping system's object is
		// removed once its one-second duration passes.
		Assert.Null(GameObject.Find("Burst"));
		Assert.Equal("Foreground", Get<Renderer>("Sorted").sortingLayerName);
		Assert.Equal(5, Get<Renderer>("Sorted").sortingOrder);
		ParticleSystem particles = Get<ParticleSystem>("Test Particles");
		Do("set Tester play true", "wait 0.05");
		Assert.True(particles.isPlaying);
		Do("set Tester pause true", "wait 0.05");
		Assert.True(particles.isPaused);
		Do("set Tester pause false", "wait 0.05");
		Assert.True(particles.isPlaying);
		Do("set Tester stop true", "wait 0.05");
		Assert.True(particles.isStopped);
	}

	[Fact]
	public void DebugOutputPrintsWhereItsSymbolIsDefined()
	{
		D.log("log {0}", 1);
		D.warn("warn {0}", 2);
		D.error("error {0}", 3);
		D.assert(false, "checked");
		// A failed assert without a message still logs, as the check for Break shows.
		D.assert(false);
		D.assert(true, "quiet");
		string output = console.ToString();
		Assert.Contains("log 1", output);
		Assert.Contains("Warning: warn 2", output);
		Assert.Contains("Error: error 3", output);
		Assert.Contains("Error: Assert failed:checked", output);
		Assert.Contains("Break", output);
		// A true condition prints nothing.
		Assert.DoesNotContain("quiet", output);
	}
}
