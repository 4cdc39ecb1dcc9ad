/*
 * Drives the menu and in-game overlay screens by firing triggers on the Animator attached to this
 * object, and fills the settings, awards and game-over panels from GamePlayerPrefs and
 * CountingPoints. Opening settings or awards first fires hideMenu, then FadeOutMenu waits half a
 * second, loads the stored values and fires the matching show trigger. The slider and Animator
 * fields are read in Start, so any method that uses them must run after Start. GameButtons,
 * GameManager and Level reach this class through its instance property.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ButtonManager : MonoBehaviour {

	public enum ButtonsState { home, settings, awards }; 

	// Transform
	public Transform gameButtons;
	public Transform gamePoints;
	public Transform graphics;
	public Transform volume;
	public Transform score;
	public Transform meter;
	public Transform wisp;
	public Transform highscoreLabel;
	public Transform highScore;
	public Transform highMeter;
	public Transform socialLabel;
	public Transform highWisp;
	public Transform fb;
	public Transform home;
	
	// Animator
	private Animator _GUIAnim;
	private Animator _gameButtons;
	
	private Job _job;

	private Slider _volume;
	private Slider _graphics;

	private static ButtonManager _instance = null;
	
	/// <summary>
	/// The getter is lazy: it first searches the scene for an existing ButtonManager and creates a
	/// new GameObject only when none is found. OnApplicationQuit clears the cached reference.
	/// </summary>
	public static ButtonManager instance 
	{
		get 
		{
			if( !_instance )
			{
				_instance = FindObjectOfType( typeof(ButtonManager)) as ButtonManager;
				
				if( !_instance )
				{
					GameObject container = new GameObject("ButtonManager");
					_instance = container.AddComponent<ButtonManager>();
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
		_GUIAnim = gameObject.GetComponent<Animator>();
		_volume = volume.GetComponent<Slider>();
		_graphics = graphics.GetComponent<Slider>();
		_gameButtons = gameButtons.GetComponent<Animator>();

		// The upper end of the quality slider is 3. QualityChange rounds the slider to whole
		// steps, and ApplySettings stores that integer level.
		_graphics.maxValue = 3;
	}
	
	private void HideMenu(ButtonsState state)
	{
		_GUIAnim.SetTrigger("hideMenu");
		_job = Job.make (FadeOutMenu(state));
	}
	
	/// <summary>
	/// Maps a button's string argument to an action, and an unrecognised string does nothing. Only
	/// settings and awards go through HideMenu's delayed panel swap. Apply, unapply and backAwards
	/// only fire a hide trigger; this method does not save or restore slider values.
	/// </summary>
	public void ShowSubMenu(string state)
	{
		ButtonsState newState = ButtonsState.home;
		
		if ( state == "settings" )
		{
			newState = ButtonsState.settings;
			HideMenu( newState ); 
		}	
		else if (state == "awards")
		{
			newState = ButtonsState.awards;
			HideMenu( newState ); 
		}
		else if (state == "apply")
		{
			_GUIAnim.SetTrigger("hideSettings");
		}
		else if (state == "unapply")
		{
			_GUIAnim.SetTrigger("hideSettings");
		}
		else if (state == "backAwards")
		{
			_GUIAnim.SetTrigger("hideAwards");
		}
	}
	
	public void PlayGame()
	{
		_GUIAnim.SetTrigger( "startGame" );
	}

	public void PauseGame() {
		_GUIAnim.SetTrigger("pauseGame");
	}
	
	public void HidePauseGame()
	{
		_GUIAnim.SetTrigger("hidePauseGame");
	}
	
	public void Resuming() {
		_GUIAnim.SetTrigger("resumeGame");
	}
	
	/// <summary>
	/// Both triggers are set in the same call, so the Animator sees hidePauseGame and showSettings
	/// pending together.
	/// </summary>
	public void Settings() {
		_GUIAnim.SetTrigger("hidePauseGame");
		_GUIAnim.SetTrigger("showSettings");
	}
	
	public void ReturnHome() {
		_GUIAnim.SetTrigger("hidePauseGame");
		_GUIAnim.SetTrigger("returnHome");
	}
	
	public void NotReturning() {
		_GUIAnim.SetTrigger("notReturn");
	}
	
	public void ShowCredits() {
		_GUIAnim.SetTrigger("showCredits");
	}
	
	public void HideCredits() {
		_GUIAnim.SetTrigger("hideCredits");
	}
	
	/// <summary>
	/// The callback is registered before the store is initialised, so the no-ads item is bought as
	/// soon as initialisation reports completion. The empty catch drops any exception from either
	/// call.
	/// </summary>
	public void NoAdsLink() {
		try {
			Soomla.Store.StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreInitialized;
			Soomla.Store.SoomlaStore.Initialize (new IAP ());
		} catch {}
	}

	public void onSoomlaStoreInitialized () {
		Soomla.Store.StoreInventory.BuyItem (IAP.NO_ADS_LTVG.ItemId);
	}

	/// <summary>
	/// When ads are on and an interstitial is ready, this method shows the ad, sets IsRestartGame
	/// and disables the share and home buttons, and it does not load the Game scene. In every other
	/// case it reloads the Game scene at once.
	/// </summary>
	public void Home()
	{
		if( !GameManager.instance.IsGameHaveAds)
		{
			Application.LoadLevel( "Game" );
		}else if( AdManager.instance.IsInterstitialLoaded() )
		{
			AdManager.instance.ShowInterstitial();
			GameManager.instance.IsRestartGame = true;
			
			fb.GetComponent<Button>().interactable = false;
			home.GetComponent<Button>().interactable = false;
			AdManager.instance.HideBanner();
			
		}else
		{
			Application.LoadLevel( "Game" );
		}
	}

	public void HelpMenu() {
		Application.LoadLevel( "Help" );
	}

	public void Facebook() {
		// The second argument is true when the current score ties or beats the stored high score.
		SocialManager.instance.FBStart( CountingPoints.instance.GamePoints,
										GamePlayerPrefs.instance.GetHighScore() <= CountingPoints.instance.GamePoints);
		fb.GetComponent<Button>().interactable = false;
	}

	public void CancelFB () {
		fb.GetComponent<Button>().interactable = true;
	}

	/// <summary>
	/// Waits 0.5 s after hideMenu, then refreshes the chosen panel from saved prefs before firing
	/// its show trigger. The home state only waits and then kills the job.
	/// </summary>
	IEnumerator FadeOutMenu(ButtonsState state) 
	{
		yield return new WaitForSeconds(.5f);

		if ( state == ButtonsState.settings ) 
		{
			_graphics.value  = GamePlayerPrefs.instance.GetCurrentQuality();
			_volume.value = GamePlayerPrefs.instance.GetCurrentVolume();
			_GUIAnim.SetTrigger("showSettings");
		}
		else if ( state == ButtonsState.awards ) 
		{
			highScore.GetComponent<Text>().text	= GamePlayerPrefs.instance.GetHighScore().ToString();
			highMeter.GetComponent<Text>().text = GamePlayerPrefs.instance.GetHighMeters();
			highWisp.GetComponent<Text>().text = GamePlayerPrefs.instance.GetHighWisps();
			_GUIAnim.SetTrigger("showAwards");
		}
		
		_job.kill();
	}
	
	public void VolumeChange() 
	{
		if( _volume != null )
		{
			AudioListener.volume = _volume.value;
		}
	}
	
	public void QualityChange()
	{
		if( _graphics != null)
		{
			// Rounds the slider up to a whole step, so 1.2 becomes 2 and only integer quality
			// levels are shown.
			_graphics.value = Mathf.CeilToInt( _graphics.value );
		}
	}
	
	public void ApplySettings() 
	{
		GamePlayerPrefs.instance.SetGameQuality( Mathf.CeilToInt( _graphics.value ) );
		GamePlayerPrefs.instance.SetGameVolume( _volume.value );
	}

	public void UnApplySettings() 
	{
		_volume.value = GamePlayerPrefs.instance.GetCurrentVolume();
		_graphics.value =  GamePlayerPrefs.instance.GetCurrentQuality();
	}
	
	/// <summary>
	/// Runs at game over. It first requests an interstitial for Home to use later, then saves the
	/// run or hides the high-score label, fills the result texts, and plays the hideButtons and
	/// gameOver animations.
	/// </summary>
	public void ShowGameOver() 
	{
		if (GameManager.instance.IsGameHaveAds) {
						AdManager.instance.RequestInterstitial ();
				}

		// The run is saved on a tie as well as a win: with a best of 120, a score of 120
		// overwrites the score, meters and wisps.
		if( GamePlayerPrefs.instance.GetHighScore() <= CountingPoints.instance.GamePoints )
		{
			GamePlayerPrefs.instance.SetHighScore( CountingPoints.instance.GamePoints );
			GamePlayerPrefs.instance.SetHighMeters( CountingPoints.instance.GameMeters );
			GamePlayerPrefs.instance.SetHighWisps( CountingPoints.instance.GameWisps );
			socialLabel.GetComponent<Text>().text = "Share Your High Score";
		}
		else
		{
			highscoreLabel.gameObject.SetActive(false);
			socialLabel.GetComponent<Text>().text = "Share Your Score";
		}

		score.GetComponent<Text>().text = CountingPoints.instance.GamePoints.ToString();
		meter.GetComponent<Text>().text = CountingPoints.instance.GameMeters.ToString();
		wisp.GetComponent<Text>().text = CountingPoints.instance.GameWisps.ToString();
		
		_gameButtons.SetTrigger( "hideButtons" );
		_GUIAnim.SetTrigger("gameOver");

		SocialManager.instance.InitializeFB();
	}
}
