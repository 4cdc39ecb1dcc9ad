/*
 * Holds the game-wide state: the Context state machine, the pause and game-over flags, and a speed
 * value that rises while the level runs. Start loads the saved quality and volume, builds the
 * Context in its Menu state and initialises it. Update drives the eyes particle effect, the speed
 * ramp and quitting from the home screen. Other classes reach it through the lazily created
 * instance.
 */
using UnityEngine;

public class GameManager : MonoBehaviour 
{	
	private const float MAX_SPEED = 2f;
	public Context gameState;
	public GameObject eyes;
	public float gravityScale;
	
	/// <summary>
	/// Grows by 0.01 for every 1.5 s of unpaused play after IsCountStart is set, and stops growing
	/// once it reaches MAX_SPEED.
	/// </summary>
	public float _speed;
	public float _timer;

	private bool _isGameStart;
	private bool _isCountStart;
	private bool _isPause;
	private bool _isGameHaveAds;

	private ParticleSystem _eyeParticle;

	private bool _isGameOver;

	private bool _isRestartGame;
	private static GameManager _instance = null;

	public bool IsGameHaveAds
	{
		get { return _isGameHaveAds; }
	}
	
	public bool IsRestartGame
	{
		set { _isRestartGame = value; }
		get { return _isRestartGame; }
	}

	public bool IsGameStart
	{
		set { _isGameStart = value; }
		get { return _isGameStart; }
	}
	
	public bool IsCountStart
	{
		set { _isCountStart = value; }
	}

	public bool IsGameOver
	{
		get { return _isGameOver; }
	}
	
	public float Speed
	{
		set { _speed = value; }
		get { return _speed; }
	}
	
	public bool IsPause
	{
		get { return _isPause; }
	}

	public float Gravity
	{
		get { return gravityScale; }
	}
	
	public static GameManager instance 
	{
		get 
		{
			if( !_instance )
			{
				_instance = FindObjectOfType( typeof(GameManager)) as GameManager;
				
				if( !_instance )
				{
					GameObject container = new GameObject("GameManager");
					_instance = container.AddComponent<GameManager>();
				}
			}
			
			return _instance;
		}
	}

	void OnApplicationQuit() 
	{
        _instance = null;
    }

	// Use this for initialization
	void Start () 
	{
		gameState = new Context();
		GamePlayerPrefs.instance.LoadPlayerPrefs();

		if( eyes != null )
		{
			_eyeParticle = eyes.GetComponentInChildren<ParticleSystem>();
		}
		
		gameState.State.IsResume = false;
		
		_speed = 1;
		_timer = 0;
		
		_isPause = false;
		_isGameOver = _isRestartGame = false;	
		_isGameHaveAds = true;
		
		gameState.Initialize ();

		// _isGameHaveAds was set true just above, so the banner is always requested here.
		if (instance._isGameHaveAds)
				{
					AdManager.instance.RequestBanner ();
				}
	}
	
	// Update is called once per frame
	void Update () 
	{
		
		if( _eyeParticle != null )
		{
			// Plays while the game runs, and stops while it does not.
			if ( _isGameStart && !_eyeParticle.isPlaying )
			{
				_eyeParticle.Play( true );
			} 
			else if ( !_isGameStart )
			{
				_eyeParticle.Stop( true );
			}
		}
		
		if( !_isPause && _speed < MAX_SPEED && _isCountStart && !_isGameOver)
		{
			_timer += Time.deltaTime;
			// Subtracting instead of zeroing keeps the leftover time: a frame that brings the
			// timer to 1.6 s leaves 0.1 s toward the next step. Going from speed 1 to 2 takes 100
			// steps, about 150 s.
			if( _timer >= 1.5f )
			{		
				_speed += .01f;
					_timer -= 1.5f;
			}
		}
		
		// Escape quits only on the home screen; during play, GameButtons uses Escape to pause.
		if( Input.GetKeyDown(KeyCode.Escape) && gameState.optionIs( State.Options.Home ) )
		{
			Application.Quit();
		}
	}
	
	void OnGUI()
	{
		// Draws an immediate-mode Resume button while the option is LoadGame. Pressing it restarts
		// the current state with IsResume set.
		if( gameState.optionIs( State.Options.LoadGame ) )
		{
			if( GUI.Button( new Rect( 10, 120, 70, 30 ), "Resume" ) )
			{
				gameState.LoadSaveGame();
			}
		}
	}
	
	public void GameOver()
	{
		ButtonManager.instance.ShowGameOver();
		_isGameOver = true;
	}
	
	public bool stateIsHome()
	{
		if( gameState.optionIs( State.Options.Home ) )
		{
			return true;
		}
		
		return false;
	}
	
	public bool stateIsPlay()
	{
		if( gameState.optionIs( State.Options.Play ) )
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// A pause is reported only during play, so a _isPause flag left set at home reads as neither
	/// paused nor unpaused.
	/// </summary>
	public bool stateIsPause()
	{
		if( _isPause && gameState.optionIs( State.Options.Play ) )
		{
			return true;
		}
		
		return false;
	}
	
	public bool stateIsUnpause()
	{
		if( !_isPause && gameState.optionIs( State.Options.Play ) )
		{
			return true;
		}
		
		return false;
	}

	public void PauseGame()
	{
		PlayerManager.instance.PausePlayer(true);
		_isPause = true;
	}
	
	public void ResumeGame()
	{
		PlayerManager.instance.PausePlayer(false);
		_isPause = false;
	}
	
	/// <summary>
	/// Destroys the level's scrolling objects, clears the pause flag and marks the current state
	/// object as Home. The state object itself is not replaced.
	/// </summary>
	public void ExitGame()
	{
		gameState.ExitLevel();
		_isPause = false;
		gameState.State.GameOptions = State.Options.Home;
	}
}
