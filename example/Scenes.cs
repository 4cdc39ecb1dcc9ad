using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the Game and Help scenes in code, as the Unity scenes hold them; no art: a renderer is a
/// blank box of a size, and a clip is silent.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		Engine.RegisterScene("Game", Game);
		Engine.RegisterScene("Help", Help);
	}

	static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, string tag = "Untagged")
	{
		GameObject obj = new GameObject(name);
		obj.transform.parent = parent;
		obj.transform.position = new Vector3(x, y, 0);
		obj.tag = tag;
		return obj;
	}

	static Transform Text(string name, Transform parent, string text = "")
	{
		GameObject obj = Make(name, parent);
		obj.AddComponent<Text>().text = text;
		return obj.transform;
	}

	/// <summary>Transitions are given as "trigger:state".</summary>
	static Animator Animate(GameObject obj, string state, params string[] transitions)
	{
		Animator animator = obj.AddComponent<Animator>();
		animator.state = state;
		foreach (string[] pair in transitions.Select(t => t.Split(':')))
			animator.transitions[pair[0]] = pair[1];
		return animator;
	}

	static Transform Box(string name, Transform parent, float x, float y, float width, float height)
	{
		GameObject obj = Make(name, parent, x, y);
		obj.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
		return obj.transform;
	}

	static ParticleSystem Particles(string name, Transform parent, bool loop = true)
	{
		ParticleSystem particles = Make(name, parent).AddComponent<ParticleSystem>();
		particles.loop = loop;
		return particles;
	}

	static void Trigger(Transform parent, string name, string tag)
	{
		Make(name, parent, parent.position.x, parent.position.y, tag).AddComponent<Collider2D>().isTrigger = true;
	}

	static Scroll Moving(string name, Transform parent, float y, float speed, float loop)
	{
		Scroll scroll = Make(name, parent, 0, y, "movingUp").AddComponent<Scroll>();
		scroll.defaultSpeed = new Vector2(0, speed);
		scroll.loopDistance = loop;
		return scroll;
	}

	static AudioClip Clip(string name, float length)
	{
		return new AudioClip { name = name, length = length };
	}

	static void Audio()
	{
		AudioManager audio = Make("AudioManager").AddComponent<AudioManager>();
		audio.clipMenuBGM = Clip("menu music", 60);
		audio.clipGameBGM = Clip("game music", 60);
		audio.clipHurt = Clip("hurt", 0.5f);
		audio.clipHelp = Clip("help music", 60);
	}

	static void Game()
	{
		Make("Main Camera").AddComponent<Camera>();

		GameManager game = Make("GameManager").AddComponent<GameManager>();
		game.eyes = Make("Eyes", game.transform);
		Particles("Eye Particles", game.eyes.transform);
		Audio();

		// The menu and its panels
		GameObject menu = Make("Menu");
		Animate(menu, "Home", "startGame:Game", "hideMenu:Hidden", "showSettings:Settings", "hideSettings:Home",
			"showAwards:Awards", "hideAwards:Home", "showCredits:Credits", "hideCredits:Home", "pauseGame:Pause",
			"hidePauseGame:Game", "resumeGame:Game", "returnHome:Return Home", "notReturn:Pause", "gameOver:Game Over");
		ButtonManager buttons = menu.AddComponent<ButtonManager>();
		buttons.graphics = Make("Graphics", menu.transform).transform;
		buttons.graphics.gameObject.AddComponent<Slider>();
		buttons.volume = Make("Volume", menu.transform).transform;
		buttons.volume.gameObject.AddComponent<Slider>();
		buttons.score = Text("Game Over Score", menu.transform);
		buttons.meter = Text("Game Over Meters", menu.transform);
		buttons.wisp = Text("Game Over Wisps", menu.transform);
		buttons.highscoreLabel = Text("New Best", menu.transform, "New Best!");
		buttons.highScore = Text("Best Score", menu.transform);
		buttons.highMeter = Text("Best Meters", menu.transform);
		buttons.highWisp = Text("Best Wisps", menu.transform);
		buttons.socialLabel = Text("Share Label", menu.transform);
		buttons.fb = Make("Share", menu.transform).transform;
		buttons.fb.gameObject.AddComponent<Button>();
		buttons.home = Make("Home", menu.transform).transform;
		buttons.home.gameObject.AddComponent<Button>();
		buttons.gamePoints = Make("GamePoints").transform;
		buttons.gamePoints.gameObject.SetActive(false);

		CountingPoints points = Make("CountingPoints").AddComponent<CountingPoints>();
		points.inGameScore = Text("Score", buttons.gamePoints).gameObject;

		// In-game buttons, hit-tested by their boxes
		GameObject gameButtons = Make("GameButtons");
		Animate(gameButtons, "Hidden", "showButtons:Shown", "hideButtons:Hidden");
		buttons.gameButtons = gameButtons.transform;
		GameButtons input = gameButtons.AddComponent<GameButtons>();
		input.navLeft = Box("NavLeft", gameButtons.transform, -1.6f, -4.2f, 2.4f, 1.4f);
		input.navRight = Box("NavRight", gameButtons.transform, 1.6f, -4.2f, 2.4f, 1.4f);
		foreach (Transform nav in new[] { input.navLeft, input.navRight })
			Animate(nav.gameObject, "Idle", "FadeIn:Pressed", "FadeOut:Idle");
		input.flake = Box("SlowButton", gameButtons.transform, -2.2f, 4.4f, 0.8f, 0.8f);
		input.teleport = Box("TeleportButton", gameButtons.transform, -1.3f, 4.4f, 0.8f, 0.8f);
		input.shield = Box("ShieldButton", gameButtons.transform, -0.4f, 4.4f, 0.8f, 0.8f);
		input.pause = Box("Pause", gameButtons.transform, 2.3f, 4.4f, 0.8f, 0.8f);
		input.countDown = Text("CountDown", gameButtons.transform);
		input.help = Make("HelpButton", gameButtons.transform).transform;

		// The wisp stands on a ledge above y 0 until it jumps
		Box("Ledge", null, -2.25f, 0.5f, 1.5f, 1);
		GameObject wisp = Make("Player", null, -2, 1);
		Animate(wisp, "Player Idle", "Jump:Player Jump", "Drop:Player Drop", "Maneuver:Player Maneuver", "Tilt:Player Tilt",
			"Straight:Player Drop", "Return:Player Return", "Reverse:Player Drop", "Bounce:Player Bounce", "Hit:Player Hit");
		wisp.AddComponent<Rigidbody2D>().drag = 2;
		Particles("ShieldEffect", wisp.transform);
		Player player = wisp.AddComponent<Player>();
		player.idleMin = 1;
		player.idleMax = 3;
		player.jumpForce = 200;
		player.force = 100;
		player.fastForce = 130;
		wisp.AddComponent<PlayerControlSript>();
		PlayerManager players = Make("PlayerManager").AddComponent<PlayerManager>();
		players.player = player;
		players.lives = 3;

		PowerupManager powerups = Make("PowerupManager").AddComponent<PowerupManager>();
		powerups.pickups = new List<Transform>();
		foreach (PowerUp kind in new[] { PowerUp.Life, PowerUp.Slow, PowerUp.Teleport, PowerUp.Shield })
		{
			GameObject pickup = Make(kind.ToString(), powerups.transform, 0, -100, Tag.PowerUp.ToString());
			Trigger(pickup.transform, "Pickup", "Untagged");
			pickup.SetActive(false);
			powerups.pickups.Add(pickup.transform);
		}
		powerups.pickupOffset = new Vector2(0, 0.6f);
		powerups.spawnChance = 0.3f;
		powerups.slowFactor = 0.5f;
		powerups.slowTime = 3;
		powerups.shieldTime = 5;

		// Pools of obstacles and traps below the screen
		Obstacle obstacles = Make("Obstacles").AddComponent<Obstacle>();
		obstacles.obstaclePool = Make("ObstaclePool", null, 0, -100).transform;
		obstacles.trapPool = Make("TrapPool", null, 0, -100).transform;
		obstacles.obstacles = new List<Transform>();
		obstacles.traps = new List<Transform>();
		for (int i = 1; i <= 4; i++)
		{
			GameObject piece = Make("Obstacle" + i, obstacles.obstaclePool, 0, -100);
			piece.AddComponent<Renderer>().size = new Vector3(2 + i * 0.25f, 0.5f, 0);
			piece.AddComponent<Collider2D>();
			obstacles.obstacles.Add(piece.transform);
		}
		for (int i = 1; i <= 3; i++)
		{
			GameObject trap = Make("Trap" + i, obstacles.trapPool, 0, -100);
			trap.AddComponent<Renderer>().size = new Vector3(2, 0.5f, 0);
			Make("Spikes", trap.transform, 0, -100, Tag.Trap.ToString()).AddComponent<EdgeCollider2D>().isTrigger = true;
			obstacles.traps.Add(trap.transform);
		}
		obstacles.minNoneSpawn = 3;
		obstacles.maxNoneSpawn = 6;
		obstacles.minTrapSpawn = 2;
		obstacles.maxTrapSpawn = 5;

		// Backgrounds and the wall rows, all scrolling up
		Transform backgroundMenu = Make("Background Menu").transform;
		for (int i = 1; i <= 4; i++)
			Moving("bg_menu_layer0" + i, backgroundMenu, 0, 0.1f * i, 20);
		Transform background = Make("0 - Background").transform;
		for (int i = 1; i <= 2; i++)
			Moving("bg_layer0" + i, background, 0, 0.2f * i, 20);
		Transform walls = Make("Walls").transform;
		for (int i = 0; i < 5; i++)
			Moving("Row" + (i + 1), walls, -6.25f + 2.5f * i, 2.5f, 12.5f).isWall = true;

		Animate(Make("Title", null, 0, 3), "Shown", "FadeOut:Hidden");
		Transform borders = Make("Borders").transform;
		foreach (string side in new[] { "Top", "Left", "Right", "Bottom" })
			Trigger(borders, side, Tag.Border.ToString());

		Make("FPS").AddComponent<FPSDisplay>();
		Make("DB").AddComponent<DB>();
		GameObject burst = Make("Burst");
		Particles("Sparks", burst.transform, false).Play();
		burst.AddComponent<ParticleBehavior>();
		GameObject sorted = Make("Sorted");
		sorted.AddComponent<ParticleSystem>();
		sorted.AddComponent<Renderer>();
		ParticleSorter sorter = sorted.AddComponent<ParticleSorter>();
		sorter.layerName = "Foreground";
		sorter.sortingOrder = 5;
		GameObject tester = Make("Tester");
		Particles("Test Particles", tester.transform);
		tester.AddComponent<ParticleTester>();
	}

	static void Help()
	{
		Audio();
		HelpManager help = Make("HelpManager").AddComponent<HelpManager>();
		help.slow = Particles("Slow", help.transform).gameObject;
		help.teleport = Particles("Teleport", help.transform).gameObject;
		help.shield = Particles("Shield", help.transform).gameObject;
		help.wisp = Particles("Wisp", help.transform).gameObject;
		help.helpAnim = Make("HelpAnim", help.transform);
		Animate(help.helpAnim, "Intro", "toSnow:Snow", "toSkill:Skill", "toTele:Tele", "toShield:Shield", "toLife:Life",
			"toObstacle:Obstacle", "toAvoid:Avoid");
		help.eyes = Make("Eyes", help.transform);
		Particles("Left Eye", help.eyes.transform);
		Particles("Right Eye", help.eyes.transform);
	}
}
