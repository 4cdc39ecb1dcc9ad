using UnityEngine;

// Behaviours for playing sounds in the game.
public class AudioManager : MonoBehaviour 
{
	// ------------------ CORE
	private static AudioManager _instance = null;
	
	public static AudioManager instance
	{
		get {
			if (!_instance) {
				_instance = FindObjectOfType (typeof(AudioManager)) as AudioManager;
				
				if (!_instance) {
					GameObject obj = new GameObject ("AudioManager");
					
					_instance = obj.AddComponent<AudioManager> ();
				}
			}
			
			return _instance;
		}
	}

	void OnApplicationQuit()
	{
		_instance = null;
	}
	
	// ------------------ END CORE

    // Constants
    const int PRIORITY_BGM = 0;
    const int PRIORITY_FX = 1;

    /// <summary>
    /// Used by ShiftPitch(true) for slow motion. A pitch of 0.5 plays at half speed, one octave
    /// lower.
    /// </summary>
    const float LOW_PITCH = 0.5f;
    // ----------------------
	
	public AudioClip clipMenuBGM;
    public AudioClip clipGameBGM;
    public AudioClip clipHurt;
    public AudioClip clipHelp;
	
	private AudioSource _sourceMenuBGM;
    private AudioSource _sourceGameBGM;
    private AudioSource _sourceHurt;
    private AudioSource _sourceHelp;

    AudioSource _newAudio;       // helper

    public bool test;

	// Called after Awake. This is the analog to the constructor
	void Start () 
	{
        // Menu, game and help music loop; the hurt effect plays once. Every source takes the
        // volume saved in GamePlayerPrefs at Start and does not pick up later changes.
        _sourceMenuBGM = AddAudio(clipMenuBGM, true, false, PRIORITY_BGM);
		
		_sourceGameBGM = AddAudio (clipGameBGM, true, false, PRIORITY_BGM);
        _sourceHelp = AddAudio(clipHelp, true, false, PRIORITY_BGM);

		_sourceHurt = AddAudio (clipHurt, false, false, PRIORITY_FX);

        // Menu music starts only when the game has not started yet.
        if (!GameManager.instance.IsGameStart)
        {
            _sourceMenuBGM.Play();
        }
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (GameManager.instance.IsGameStart) 
		{
			FadeOut(_sourceMenuBGM);
	
			// Game music waits until the fade has stopped the menu music, then starts 2 seconds
			// later.
			if(!_sourceGameBGM.isPlaying && !_sourceMenuBGM.isPlaying)
			{
				_sourceGameBGM.PlayDelayed(2f);		
			}
		}

        // This runs every frame, so the test field sets the pitch every frame.
        ShiftPitch(test);
	}
	
	// Plays the help clip unless it is already playing
    public void PlayHelpClip()
    {
        if (!_sourceHelp.isPlaying)
        {
            _sourceHelp.Play();
        }
    }

	// One-shot SFX for when the player is hit
	public void PlayHurtSound()
	{		
		_sourceHurt.Play();
	}

    // Extra SFX
    public void PlayDropSound()
    {

    }

    // Use the power-up
    public void ShiftPitch(bool set)
    {
        if (set)
        {
            audio.pitch = LOW_PITCH;
            _sourceGameBGM.pitch = LOW_PITCH;
        }

        else
        {
            audio.pitch = 1f;
            _sourceGameBGM.pitch = 1f;
        }
    }
	
	// ========================================================================
	// INTERNAL / HELPERS  
	private AudioSource AddAudio(AudioClip clip, bool loop, bool playAwake, int priority) 
	{
        _newAudio = gameObject.AddComponent<AudioSource>();

        _newAudio.clip = clip;
        _newAudio.loop = loop;
        _newAudio.playOnAwake = playAwake;
        _newAudio.volume = GamePlayerPrefs.instance.GetCurrentVolume();
        _newAudio.priority = priority;
        return _newAudio;
	}
	
	// Quickly hack stop audio after counting to zero
	private void FadeOut(AudioSource audio) 
	{
		if (audio.volume <= 0) 
		{
			audio.Stop ();
		} 
		else 
		{
			// Volume falls by 1 per second, so a track at 1.0 stops after about one second.
			audio.volume -= 1f * Time.deltaTime;
		}
	}
}
