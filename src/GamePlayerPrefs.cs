/*
 * Persists quality, volume and best-run figures in PlayerPrefs, and applies the stored quality and
 * volume to the engine. Each getter falls back to a default when its key is missing, so callers
 * never need to check for the key first.
 */
using UnityEngine;

public class GamePlayerPrefs : MonoBehaviour 
{

	private const string KEY_QUALITY = "GameQuality";
	private const string KEY_VOLUME = "GameVolume";
	private const string KEY_HIGH_SCORE = "Highscore";
	private const string KEY_HIGH_METER = "HighMeters";
	private const string KEY_HIGH_WISPS = "HighWisps";

	/// <summary>
	/// GetCurrentVolume returns this value until a volume has been saved; in that case
	/// LoadGameVolume leaves AudioListener.volume unchanged.
	/// </summary>
	private float DEFAULT_VOLUME = .7f;
	private static GamePlayerPrefs _instance = null;
	public static GamePlayerPrefs instance 
	{
		get 
		{
			if( !_instance )
			{
				_instance = FindObjectOfType( typeof(GamePlayerPrefs)) as GamePlayerPrefs;
				
				if( !_instance )
				{
					GameObject container = new GameObject("GamePlayerPrefs");
					_instance = container.AddComponent<GamePlayerPrefs>();
				}
			}
			
			return _instance;
		}
	}

	void OnApplicationQuit() 
	{
        _instance = null;
    }

	public void LoadPlayerPrefs ()
	{
		LoadGameQuality();
		LoadGameVolume();
	}

	private void LoadGameQuality()
	{
		if ( PlayerPrefs.HasKey( KEY_QUALITY ) )
		{
			// The second argument also applies expensive changes such as anti-aliasing. When no
			// key has been saved, quality level 2 is used.
			QualitySettings.SetQualityLevel( PlayerPrefs.GetInt( KEY_QUALITY )  , true );
		}
		else 
		{
			QualitySettings.SetQualityLevel( 2 );
		}
	}
	
	public void SetGameQuality( int quality )
	{
		QualitySettings.SetQualityLevel( quality , true );
		PlayerPrefs.SetInt( KEY_QUALITY, quality );
	}

	/// <summary>
	/// Prefers the saved value over the engine's live level, so the settings slider shows what was
	/// stored.
	/// </summary>
	public int GetCurrentQuality()
	{
		if ( PlayerPrefs.HasKey( KEY_QUALITY ) )
		{
			return PlayerPrefs.GetInt( KEY_QUALITY );
		}

		return QualitySettings.GetQualityLevel();
	}

	private void LoadGameVolume()
	{
		if ( PlayerPrefs.HasKey( KEY_VOLUME ) )
		{
			AudioListener.volume = PlayerPrefs.GetFloat( KEY_VOLUME );
		}
	}

	public void SetGameVolume( float volume )
	{
		AudioListener.volume = volume;
		PlayerPrefs.SetFloat( KEY_VOLUME, volume );
	}

	public float GetCurrentVolume ()
	{
		if ( PlayerPrefs.HasKey( KEY_VOLUME ) )
		{
			return PlayerPrefs.GetFloat( KEY_VOLUME );
		}

		return DEFAULT_VOLUME;
	}

	/// <summary>
	/// Overwrites the value unconditionally; ButtonManager.ShowGameOver makes the comparison before
	/// calling it.
	/// </summary>
	public void SetHighScore( int score )
	{
		PlayerPrefs.SetInt( KEY_HIGH_SCORE, score );
	}

	public int GetHighScore()
	{
		if( PlayerPrefs.HasKey( KEY_HIGH_SCORE ) )
		{
			return PlayerPrefs.GetInt(  KEY_HIGH_SCORE );
		}
		
		return 0;
	}

	public void SetHighMeters( int score )
	{
		PlayerPrefs.SetInt ( KEY_HIGH_METER, score );
	}

	/// <summary>
	/// Meters and wisps are returned as strings for the awards Text fields, and a missing key gives
	/// "0".
	/// </summary>
	public string GetHighMeters()
	{
		if( PlayerPrefs.HasKey (KEY_HIGH_METER ) )
		{
			return PlayerPrefs.GetInt( KEY_HIGH_METER ).ToString();
		}
		
		return "0";
	}

	public void SetHighWisps( int score )
	{
		PlayerPrefs.SetInt ( KEY_HIGH_WISPS, score );
	}

	public string GetHighWisps()
	{
		if( PlayerPrefs.HasKey (KEY_HIGH_WISPS ) )
		{
			return PlayerPrefs.GetInt( KEY_HIGH_WISPS ).ToString();
		}
		
		return "0";
	}
}
