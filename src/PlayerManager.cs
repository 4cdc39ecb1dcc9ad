using UnityEngine;

/// <summary>
/// Holds the scene's Player and its lives.
/// </summary>
public class PlayerManager : MonoBehaviour
{
	public Player player;
	public int lives;

	private static PlayerManager _instance = null;

	public static PlayerManager instance
	{
		get {
			if (!_instance) {
				_instance = FindObjectOfType (typeof(PlayerManager)) as PlayerManager;

				if (!_instance) {
					GameObject obj = new GameObject ("PlayerManager");

					_instance = obj.AddComponent<PlayerManager> ();
				}
			}

			return _instance;
		}
	}

	void OnApplicationQuit()
	{
		_instance = null;
	}

	// Starts the intro jump
	public void PlayerJump()
	{
		player.StartJump = true;
	}

	public void PlayerTurn(MoveState state)
	{
		player.CurrentState = state;
		player.ChangeState = true;
	}

	public void PausePlayer(bool pause)
	{
		player.Pause(pause);
	}

	public void AddLife()
	{
		lives++;
	}

	/// <summary>
	/// The last life ends the run, once, as the border does.
	/// </summary>
	public void LoseLife()
	{
		lives--;

		if (lives <= 0 && !GameManager.instance.IsGameOver)
		{
			GameManager.instance.GameOver();
		}
	}
}
