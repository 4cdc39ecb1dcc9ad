using UnityEngine;

/// <summary>
/// Counts score, meters and collected wisps for a run.
/// </summary>
public class CountingPoints : MonoBehaviour 
{
    private static CountingPoints _instance = null;
    public static CountingPoints instance
    {
		get
        {
            if (!_instance)
            {
                _instance = FindObjectOfType(typeof(CountingPoints)) as CountingPoints;

                if (!_instance)
                {
                    GameObject obj = new GameObject("CountingPoints");

                    _instance = obj.AddComponent<CountingPoints>();
                }
            }

            return _instance;
        }
    }

    void OnApplicationQuit()
    {
        _instance = null;
    }

	// --------------

    public GameObject inGameScore;

    /// <summary>
    /// Added every 0.1 s tick, which gives 10 points per second of play.
    /// </summary>
    const int CONSTANT_POINTS = 1;
    
	/// <summary>
	/// Flat bonus for each power-up use.
	/// </summary>
	const int USE_SLOW_POINTS = 300;
    const int USE_TELE_POINTS = 300;
    const int USE_SHIELD_POINTS = 300;

    UnityEngine.UI.Text _scoreText;

    int _points;
    int _meters;
    int _wisps;

    bool _startCounting;

	// Store Game Points 
	public int GamePoints
    {
        get
        {
            return _points;
        }
    }
	
	// Store Game Meters
    public int GameMeters
    {
        get
        {
            return _meters;
        }
    }

		// Store Game Wisps
    public int GameWisps
    {
        get
        {
            return _wisps;
        }
    }

    // Initialize 
    void Start() 
    {
        _startCounting = false;

        timer = 0f;

        // inGameScore must carry a UI Text component.
        _scoreText = inGameScore.GetComponent<UnityEngine.UI.Text>();
    }
    //  ------------------------------------

    // Time since the last point was added
    float timer;
    // --------------------

    // Sets Score Text 
    void Update() 
    {
        if (_startCounting && !GameManager.instance.IsGameOver && !GameManager.instance.IsPause)
        {
            timer += Time.deltaTime;

            // The overshoot is kept for the next tick, so the rate holds at any frame rate.
            if (timer >= 0.1)
            {
                _points += CONSTANT_POINTS;
                timer -= 0.1f;
            }

            _scoreText.text = _points.ToString();
        }
        // Clear the score text when not counting
        else
        {
            // The text is blank while not counting, paused or over, but _points keeps its value.
            _scoreText.text = string.Empty;
        }
    }

    // Restart Points 
    public void RestartPoints()
    {
        // Only points and meters are reset; the wisp count carries over.
        _points = _meters = 0;
    }

    // Start Point Countner 
    public void StartCounting()
    {
        _startCounting = true;
    }

    // Puase Counting 
    public void PauseCounting()
    {
        _startCounting = false;
    }

    // Use Slow Power Up (-) ADD Points 
    public void UseSlow()
    {
        // Only game over blocks bonuses and meters. They are still added while paused or not
        // counting.
        if (!GameManager.instance.IsGameOver)
        {
            _points += USE_SLOW_POINTS;
        }
    }

    // Use Telport Power Up (-) ADD Points 
    public void UseTele()
    {
        if (!GameManager.instance.IsGameOver)
        {
            _points += USE_TELE_POINTS;
        }
    }

    // Use Shield Power Up (-) ADD Points 
    public void UseShield()
    {
        if (!GameManager.instance.IsGameOver)
        {
            _points += USE_SHIELD_POINTS;
        }
    }

    // Count Of One Meter
    public void AddOneMeter()
    {
        if (!GameManager.instance.IsGameOver)
        {
            _meters++;
        }
    }

	public void WispAcquired()
	{
		// Wisps are counted even after game over, unlike meters and bonuses.
		_wisps++;
	}
}
