/*
 * Implements the flow from home to play as a small state pattern in which Context holds one State
 * and forwards Init, Start, Exit and resume loading to it. The Context begins in Menu, and
 * Menu.Start swaps in a Level and initialises it. Level.Init sets the Play option and runs a timed
 * intro that speeds up the scrolling layers, then fades and removes the menu backdrop. The intro
 * ends by calling Level.Start, which restores normal scrolling, shows the HUD and begins counting
 * and obstacle spawning.
 */
using UnityEngine;
using System.Collections;

public class Context 
{
	private State _state;

	public Context()
	{
		_state = new Menu( this );
	}

	/// <summary>
	/// The setter stores the new state first and then logs its type name.
	/// </summary>
	public State State
	{
		set 
		{
			_state = value;
			D.log ( "Current State: {0}", this.State.GetType().Name );
		}
		get 
		{
			return _state;
		}
	}

	public void Initialize ()
	{
		_state.Init();
	}

	public void Start() 
	{
		_state.Start();
	}

	/// <summary>
	/// Sets IsResume on the current state before starting it. When the current state is Menu, the
	/// flag is carried into the new Level, whose intro then skips the speed-up and the menu
	/// teardown.
	/// </summary>
	public void LoadSaveGame()
	{
		_state.IsResume = true;
		_state.Start();
	}

	public void ExitLevel()
	{
		_state.Exit();
	}

	public bool optionIs ( State.Options options )
	{
		if( _state.GameOptions == options )
		{
			return true;
		}

		return false;
	}
}

public class Level : State
{
#region Variables
	
	private const float INIT_SPEED = 3;
	private const float MENU_DESTROY = .9f;
	private const float DEFAULT_SPEED = 1.8f;
	private const float JUMP_TIME = 1.8f;
	
	private const string BACKROUND_MENU = "Background Menu";
	private const string BACKROUND = "0 - Background";
	private const string MOVING_UP_TAG = "movingUp";
	private const string BG_MENU_TOP = "bg_menu_layer04";
	
	private Job _job;
#endregion

#region Constructors

	public Level( State state ) : this ( state.Context, state.IsResume ) 
	{
	
	}

	public Level( Context context, bool isResume ) 
	{
		this.context = context;
		this.isResume = isResume;
	}
#endregion

#region Methods
	
	public override void Init ()
	{
		// Sets GameOptions on the context's current state, which is this Level once Menu.Start has
		// swapped it in.
		_job = Job.make ( StartGame() );
		D.log("Level init");
		context.State.GameOptions = State.Options.Play;
	}

	IEnumerator StartGame()
	{
		PlayerManager.instance.PlayerJump();
		yield return new WaitForSeconds ( JUMP_TIME );
		if( isResume )
		{
			D.log( "Resuming saved game");
		}
		else
		{
			// Menu backdrop layers get an x speed of 1 and triple their default y speed, the main
			// background is set to (1, 6), and other layers triple both axes. For example, a menu
			// layer with default speed (0, 2) gets (1, 6).
			foreach( GameObject movingObjects in GameObject.FindGameObjectsWithTag( MOVING_UP_TAG ) )
			{
				Scroll scroll = movingObjects.GetComponent<Scroll>();
				
				if( scroll != null )
				{
					if(  movingObjects.transform.parent.name ==  BACKROUND_MENU )
					{
						scroll.speed = new Vector2( 1 , scroll.defaultSpeed.y * INIT_SPEED );
					}
					else if( movingObjects.transform.parent.name == BACKROUND )
					{
						scroll.speed = new Vector2( 1 , 6 );
					}else
					{
						scroll.speed = scroll.defaultSpeed * INIT_SPEED;
					}
				}else
				{
					D.warn("Warning scroll component was not found in {0} (Level.cs)", movingObjects );
				}
			}
			
			// Replaces _job with Slowdown, so the kill call in Start targets that routine.
			_job = Job.make ( Slowdown() );
		}		
	}

	/// <summary>
	/// Waits MENU_DESTROY (0.9 s) for the title fade, then destroys every menu backdrop child
	/// except the top layer, and destroys the title. It waits a further 1.8 s and then starts the
	/// level, which comes about 4.5 s after Init once the jump wait is included.
	/// </summary>
	IEnumerator Slowdown()
	{
		GameObject title = GameObject.Find("Title");

		if( title != null )
		{
			title.GetComponent<Animator>().SetTrigger("FadeOut");
		}
		
		yield return new WaitForSeconds ( MENU_DESTROY );

		foreach( Transform child in GameObject.Find( BACKROUND_MENU ).transform )
		{
			if( child.gameObject.name != BG_MENU_TOP )
			{
				GameObject.Destroy(child.transform.gameObject);
			}
		}

		GameObject.Destroy ( title );
		yield return new WaitForSeconds ( JUMP_TIME );	
		
		Start();
	}

	/// <summary>
	/// Resets every tagged layer to its default speed and reveals the game buttons and the points
	/// panel. It then starts scoring, the GameManager speed ramp and obstacle spawning.
	/// </summary>
	public override void Start()
	{
		_job.kill();
		foreach( GameObject movingObjects in GameObject.FindGameObjectsWithTag( MOVING_UP_TAG ) )
		{
			Scroll scroll = movingObjects.GetComponent<Scroll>();
			
			if( scroll != null )
			{
				scroll.speed = scroll.defaultSpeed;
			}
			
		}
		
		ButtonManager.instance.gameButtons.GetComponent<Animator>().SetTrigger( "showButtons");
		ButtonManager.instance.gamePoints.gameObject.SetActive( true );
		
		D.log( "Level Starts" );
		
		CountingPoints.instance.StartCounting();
		GameManager.instance.IsCountStart = true;
		Obstacle.instance.isSpawn = true;
	}
	
	/// <summary>
	/// Destroys every object that carries the movingUp tag.
	/// </summary>
	public override void Exit()
	{
		D.log( "Exit Level");
		foreach( GameObject movingObjects in GameObject.FindGameObjectsWithTag( MOVING_UP_TAG ) )
		{
			GameObject.Destroy( movingObjects );
		}
	}
#endregion
	
}

public class Menu : State
{
#region Constructors

	public Menu( State state) : this( state.Context ) 
	{
	
	}

	public Menu( Context context )
	{
		this.context = context;
	}
#endregion

#region Methods
	
	public override void Init ()
	{
		D.log ( "Menu init" );
		context.State.GameOptions = State.Options.Home;
	}

	/// <summary>
	/// Carries IsResume into the new Level and initialises it through the context, which now points
	/// at that Level.
	/// </summary>
	public override void Start()
	{
		context.State = new Level ( context, IsResume );
		context.Initialize();
	}
	
	public override void Exit()
	{
		D.log ( "Exit Menu" );
	}
	
#endregion
	
}

/// <summary>
/// Base class for the states. GameOptions is the value that Context and GameManager compare against
/// to tell home from play.
/// </summary>
public abstract class State
{
#region Variables
	
	protected Context  context;
	protected bool isResume;
	
	protected Options options;
	
	public enum Options { Home, Play, LoadGame, HighScore, Settings, Exit };
	
#endregion

#region Getters // Setters

	public Context Context
	{
		set{ context = value; }
		get{ return context; }
	}

	public bool IsResume
	{
		set{ isResume = value; }
		get{ return isResume; }
	}

	public Options GameOptions 
	{
		set{ options = value; }
		get{ return options; }
	}
#endregion

#region Methods

	public abstract void Init ();
	public abstract void Start();
	public abstract void Exit ();

#endregion

}
