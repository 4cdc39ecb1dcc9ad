/*
 * Turns clicks, touches and arrow keys into player movement, navigation-arrow animations and
 * power-up use. It raycasts the pointer position in 2D and compares the hit object's name with the
 * inspector Transforms. Movement is sent through EventManager, power-ups through PowerupManager
 * and CountingPoints, and a pause goes to both GameManager and ButtonManager. StartGame and
 * ResumeGame run short timed routines: one starts the level through the game state, the other
 * counts down 3-2-1 before resuming.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameButtons : MonoBehaviour {

	private enum TouchState { down, up };

	public Transform navLeft;
	public Transform navRight;
	public Transform teleport;
	public Transform flake;
	public Transform shield;
	public Transform pause;
	public Transform countDown;
	public Transform help;

	private Animator _gameButtons;
	private Animator _navRight;
	private Animator _navLeft;

	private Job _job;

	private Text _timer;

	private bool _isPlayClicked;
	/// <summary>
	/// Read once when the component is created. Only the Windows editor, Android and iPhone
	/// branches handle pointer input; any other platform gets only the Escape check.
	/// </summary>
	private RuntimePlatform platform = Application.platform;

	// Use this for initialization
	void Start () 
	{
		_gameButtons = ButtonManager.instance.gameButtons.GetComponent<Animator>();
		_navLeft =navLeft.GetComponent<Animator>();
		_navRight = navRight.GetComponent<Animator>();
		_timer = countDown.GetComponent<Text>();
		_isPlayClicked = false;
	}
	
	// Update is called once per frame
	void Update () 
	{	
		RaycastHit2D hitInfo;
		
		if( platform == RuntimePlatform.WindowsEditor )
		{
			if( Input.GetMouseButtonDown(0) )
			{
				// A raycast with zero direction at the world point returns the collider under the
				// cursor, if there is one.
				hitInfo = Physics2D.Raycast( Camera.main.ScreenToWorldPoint( Input.mousePosition ), Vector2.zero );
				MovePlayer( hitInfo, TouchState.down );
			}
			else if( Input.GetMouseButtonUp(0) )
			{
				hitInfo = Physics2D.Raycast( Camera.main.ScreenToWorldPoint( Input.mousePosition ), Vector2.zero );
				MovePlayer( hitInfo, TouchState.up );
				// A mouse release both ends the arrow press and counts as a button tap.
				ButtonHit(  hitInfo );
			}

			if( Input.GetKey( "right" ) )
			{
				EventManager.MovingRight();
			}
			
			if( Input.GetKey( "left" ) )
			{
				EventManager.MovingLeft();
			}
		}
		else if( platform == RuntimePlatform.Android ||
				 platform == RuntimePlatform.IPhonePlayer )
		{
			// Any touch that ends, judged on the newest touch, counts as a button tap, in addition
			// to the movement handling below.
			if( Input.touchCount >= 1 )
			{
				if( Input.GetTouch( Input.touchCount-1 ).phase == TouchPhase.Ended )
				{
					hitInfo = Physics2D.Raycast( Camera.main.ScreenToWorldPoint( Input.GetTouch( Input.touchCount-1 ).position ), Vector2.zero );
					ButtonHit( hitInfo );
				}
			}
			
			// With one finger, its begin and end phases drive press and release. With several
			// fingers, only the newest touch is examined, so a second finger can steer while the
			// first one is held.
			if( Input.touchCount == 1 )
			{
				if( Input.GetTouch(0).phase == TouchPhase.Began )
				{
					hitInfo = Physics2D.Raycast( Camera.main.ScreenToWorldPoint( Input.GetTouch( 0 ).position ), Vector2.zero );
					MovePlayer( hitInfo, TouchState.down );
				}
				else if( Input.GetTouch(0).phase == TouchPhase.Ended )
				{
					hitInfo = Physics2D.Raycast( Camera.main.ScreenToWorldPoint( Input.GetTouch( 0 ).position ), Vector2.zero );
					MovePlayer( hitInfo, TouchState.up );
					// A touch release also sends MovingIdle, which the mouse path does not.
					EventManager.MovingIdle();
				}
			}
			else if( Input.touchCount > 1 )
			{
				if( Input.GetTouch( Input.touchCount-1 ).phase == TouchPhase.Began )
				{
					hitInfo = Physics2D.Raycast( Camera.main.ScreenToWorldPoint( Input.GetTouch( Input.touchCount-1 ).position ), Vector2.zero );
					MovePlayer( hitInfo, TouchState.down ); 
				}
				else if( Input.GetTouch( Input.touchCount-1 ).phase == TouchPhase.Ended )
				{
					hitInfo = Physics2D.Raycast( Camera.main.ScreenToWorldPoint( Input.GetTouch( Input.touchCount-1 ).position ), Vector2.zero );
					MovePlayer( hitInfo, TouchState.up ); 
					EventManager.MovingIdle();
				}
			}
			
		}
		
		
		// Escape pauses only during play, and only after Level.Start has turned on obstacle
		// spawning.
		if( Input.GetKeyDown(KeyCode.Escape) && GameManager.instance.stateIsPlay() && Obstacle.instance.isSpawn )
		{
			PauseGame();
		}
		
	}
	
	private void PauseGame()
	{
		_gameButtons.SetTrigger( "hideButtons" );	
		GameManager.instance.PauseGame();
		ButtonManager.instance.PauseGame();
		if (GameManager.instance.IsGameHaveAds) {
			AdManager.instance.ShowBanner();
				}
	}
	
	/// <summary>
	/// Matching is by name, so any hit object named like an arrow counts. Press and release both
	/// send a move event after the fade trigger. On release, FadeIn is reset first so that a press
	/// the Animator has not yet consumed cannot replay.
	/// </summary>
	private void MovePlayer( RaycastHit2D hitInfo, TouchState state )
	{
		if( hitInfo )
		{
			if( hitInfo.transform.name == navRight.name )
			{
				if( state == TouchState.down )
				{
					_navRight.SetTrigger("FadeIn");
				}
				
				if( state == TouchState.up )
				{
					_navRight.ResetTrigger("FadeIn");
					_navRight.SetTrigger("FadeOut");
				}
				
				EventManager.MovingRight();	
			}
			
			if( hitInfo.transform.name == navLeft.name )
			{
				if( state == TouchState.down )
				{
					_navLeft.SetTrigger("FadeIn");
				}
				
				if( state == TouchState.up )
				{
					_navLeft.ResetTrigger("FadeIn");
					_navLeft.SetTrigger("FadeOut");
				}
				
				EventManager.MovingLeft();
			}
		}
	}
	
	/// <summary>
	/// The checks are independent, so one hit can fire more than one action. A power-up is used
	/// only when PowerupManager reports it available, and CountingPoints is updated at the same
	/// time.
	/// </summary>
	private void ButtonHit( RaycastHit2D hitInfo )
	{
		if( hitInfo )
		{
			if( hitInfo.transform.name == pause.name )
			{
				PauseGame();
			}
			
			if( hitInfo.transform.name == navRight.name )
			{
				EventManager.MovingRight();
			}
			
			if( hitInfo.transform.name == navLeft.name )
			{
				EventManager.MovingLeft();
			}

			if( hitInfo.transform.name == teleport.name && PowerupManager.instance.HasTeleportSkill() )
			{
				PowerupManager.instance.UseTeleportSkill();
				CountingPoints.instance.UseTele();
			}

			if( hitInfo.transform.name == flake.name && PowerupManager.instance.HasSlowSkill() )
			{
				PowerupManager.instance.UseSlowSkill();
				CountingPoints.instance.UseSlow();
			}

			if( hitInfo.transform.name == shield.name && PowerupManager.instance.HasShieldSkill() )
			{
				PowerupManager.instance.UseShieldSkill();
				CountingPoints.instance.UseShield();
			}
		}
	}
	
	public void StartGame()
	{
		if( GameManager.instance.stateIsHome() )
		{
			// Nothing in this class clears _isPlayClicked, so this component starts the routine at
			// most once.
			if( !_isPlayClicked )
			{
				_job = Job.make( ShowGameButtons() );	
				_isPlayClicked = true;
			}
		}
	}
	
	public void ResumeGame()
	{
		_job = Job.make( CountDown() );
		if (GameManager.instance.IsGameHaveAds) 
			{
				AdManager.instance.HideBanner();
			}
	}
	
	/// <summary>
	/// Shows 3, 2 and 1 one second apart, so resuming takes three seconds. The game state, the
	/// buttons and the pause overlay return only after the last wait.
	/// </summary>
	IEnumerator CountDown()
	{
		_timer.text = "3";
		yield return new WaitForSeconds ( 1f );
		
		_timer.text = "2";
		yield return new WaitForSeconds ( 1f );
		
		_timer.text = "1";
		yield return new WaitForSeconds ( 1f );
		
		GameManager.instance.ResumeGame();
		_gameButtons.SetTrigger( "showButtons" );
		ButtonManager.instance.Resuming();	
		_job.kill();
	}
	
	IEnumerator ShowGameButtons()
	{	
		yield return new WaitForSeconds ( 0.5f );
		// Starting the game state while in Menu swaps in a Level and runs Level.Init.
		GameManager.instance.gameState.Start();
		_job.kill();
	}
}
