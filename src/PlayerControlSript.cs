using UnityEngine;

public class PlayerControlSript : MonoBehaviour 
{
    // Test mode
    public MoveState State;

    Vector2 touchDeltaPosition;

	public void Awake()
	{
		// Bind the events
		EventManager.OnMoveLeft += MovingLeft;
		EventManager.OnMoveRight += MovingRight;
		EventManager.OnMoveIdle += MovingIdle;
	}

	/// <summary>
	/// The engine calls this as the object is destroyed, so the static events let go of it.
	/// </summary>
	public void OnDestroy()
	{
		// unBind the events
		EventManager.OnMoveLeft -= MovingLeft;
		EventManager.OnMoveRight -= MovingRight;
		EventManager.OnMoveIdle -= MovingIdle;
	}

	// Moves Player Left
	public void MovingLeft()
	{
        PlayerManager.instance.PlayerTurn(MoveState.Left);
	}

	// Moves Player Right 
	public void MovingRight()
	{
        PlayerManager.instance.PlayerTurn(MoveState.Right);
	}

	//Stays Idle
	private void MovingIdle()
	{
		// Only the idle case updates State; left and right leave it as it was.
		State = MoveState.Idle;

        PlayerManager.instance.PlayerTurn(MoveState.Idle);
	}

	// Every frame we check the player direction and take action
	void Update() 
	{
        // Checks for Use kepress for Power Up 
        if (Input.GetMouseButtonDown(0) && PowerupManager.instance.ReadyToTeleport())
        {
            PowerupManager.instance.GetCoordinates(Input.mousePosition.x, Input.mousePosition.y);
        }
    }
}
