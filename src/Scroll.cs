using UnityEngine;

/// <summary>
/// Moves a movingUp object up and loops it; a wall row hands back its old piece and asks for a new one
/// each time it comes round.
/// </summary>
public class Scroll : MonoBehaviour
{
	public Vector2 speed;
	public Vector2 defaultSpeed;
	// The loop is centred on the parent: at half of it above, the object moves down by all of it
	public float loopDistance;
	public bool isWall;

	void Start ()
	{
		speed = defaultSpeed;
	}

	void Update ()
	{
		if (!GameManager.instance.IsPause)
		{
			transform.localPosition += new Vector3(0, speed.y * GameManager.instance.Speed * Time.deltaTime, 0);

			if (loopDistance > 0 && transform.localPosition.y >= loopDistance / 2)
			{
				transform.localPosition -= new Vector3(0, loopDistance, 0);

				if (isWall)
				{
					foreach (Transform child in transform)
					{
						if (child.tag == Tag.Obstacle.ToString() || child.tag == Tag.Trap.ToString())
						{
							Obstacle.instance.DespawnObstacle(child);
						}
					}
					Obstacle.instance.Spawn(transform);
				}
			}
		}
	}
}
