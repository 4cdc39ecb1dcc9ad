using UnityEngine;

public class EventManager : MonoBehaviour 
{
	private static EventManager _instance = null;

	public static EventManager instance
	{
		get {
			if (!_instance) {
				_instance = FindObjectOfType (typeof(EventManager)) as EventManager;
				
				if (!_instance) {
					GameObject obj = new GameObject ("EventManager");
					
					_instance = obj.AddComponent<EventManager> ();
				}
			}
			
			return _instance;
		}
	}

	void OnApplicationQuit()
	{
		_instance = null;
	}

	// Does our event handler returns a void and takes no parameters? Then declare it.
	public delegate void MoveHandler();

	// Events we will be using, notice if we use the same delegates as the event handlers
	public static event MoveHandler OnMoveLeft;
	public static event MoveHandler OnMoveRight;
	public static event MoveHandler OnMoveIdle;

	// At these points the events hook up to the class delegate.
    public static void MovingLeft()
	{
		// The null check makes raising with no subscribers do nothing instead of throwing.
		if (OnMoveLeft != null)
            OnMoveLeft();
	}

    public static void MovingRight()
	{
		if (OnMoveRight != null)
            OnMoveRight();
	}

	public static void MovingIdle()
	{
		if (OnMoveIdle != null)
			OnMoveIdle ();
	}
}
