/*
 * Places pooled obstacles and traps on walls, one decision per Spawn call. Two counters, each with
 * a random target, choose among a gap, a trap and a plain obstacle. Chosen objects move from the
 * obstacles or traps lists into the used lists and are parented to the wall. DespawnObstacle uses
 * the tag set at spawn time to return each one to its pool. Each placed object goes on a random
 * side, and left-side objects are mirrored.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class Obstacle : MonoBehaviour {

	public bool isSpawn;

	public List<Transform> obstacles;
	public List<Transform> traps;

	public Transform trapPool;
	public Transform obstaclePool;

    private List<Transform> usedObstacles;
    private List<Transform> usedTraps;

    private EdgeCollider2D _trap;

    /// <summary>
    /// Random.Range with ints excludes the max, so min 3 and max 6 give targets of 3, 4 or 5; equal
    /// values give exactly that value.
    /// </summary>
    public int minNoneSpawn;
    public int maxNoneSpawn;
    public int minTrapSpawn;
    public int maxTrapSpawn;

    private int _counterForNone;
    private int _counterForTrap;

    private int _aveNone;
    private int _aveTrap;

	#region STATIC

	private static Obstacle _instance = null;

	/// <summary>
	/// Gets the instance.
	/// </summary>
	/// <value>The instance.</value>
	public static Obstacle instance
	{
		get
		{
			if( !_instance )
			{
				_instance = FindObjectOfType( typeof( Obstacle ) ) as Obstacle;
				if( !_instance )
				{
					GameObject obj = new GameObject( "Obstacles" );
					_instance = obj.AddComponent<Obstacle>();
				}
			}
			return _instance;
		}
	}

	/// <summary>
	/// Raises the application quit event.
	/// </summary>
	private void OnApplicationQuit()
	{
		_instance = null;
	}

	#endregion // STATIC

	/// <summary>
	/// Use this for initialization.
	/// </summary>
	private void Start () {
	
		isSpawn = false;

        _counterForNone = _counterForTrap = 0;
        // Targets are drawn once here, so the min/max fields must be set before Start runs.
        _aveNone = Random.Range(minNoneSpawn, maxNoneSpawn);
        _aveTrap = Random.Range(minTrapSpawn, maxTrapSpawn);
		usedObstacles = new List<Transform>();
        usedTraps = new List<Transform>();
	}
	
	/// <summary>
	/// Update is called once per frame.
	/// </summary>
	void Update () {
	
	}

	/// <summary>
	/// Spawn the obstacle in the specified wall.
	/// </summary>
	/// <param name="wall">Wall.</param>
	public void Spawn(Transform wall) {
		if (isSpawn) {
			if (wall != null) {
				var pos = Vector3.zero;
				Transform tempSelectedObstacle = null;
				// The distance counter advances on every accepted call, including calls that leave
				// a gap.
				CountingPoints.instance.AddOneMeter();

				try {
					_counterForNone++;
					_counterForTrap++;

					// Worked case: with targets none=4 and trap=4, the fourth call hits both, and
					// a coin flip chooses between a gap that resets both counters and a trap.
					// SpawnTrap resets the trap counter itself, so only the none counter is reset
					// here.
					if (_counterForNone == _aveNone && _counterForTrap == _aveTrap) {
						if (Random.value > 0.5f) {
								ShuffleNoneCounter ();
								ShuffleTrapCounter ();
						 } else {
                            ShuffleNoneCounter();
							tempSelectedObstacle = SpawnTrap();
							tempSelectedObstacle.tag = Tag.Trap.ToString();
						}
					}
					else if (_counterForNone == _aveNone) {
						// Reaching the none target leaves tempSelectedObstacle null, so this wall
						// gets nothing.
						ShuffleNoneCounter ();
					}
					else if (_counterForTrap == _aveTrap) {
                        tempSelectedObstacle = SpawnTrap();
                        tempSelectedObstacle.tag = Tag.Trap.ToString();
                    }
					else {
						//Spawn obstacle
						tempSelectedObstacle = SpawnObstacle();
						tempSelectedObstacle.tag = Tag.Obstacle.ToString();
					}
				}
				catch {
					// Exceptions from the branches above, such as ElementAt on an empty pool list,
					// end up here, and nothing is placed.
					D.warn("Warning: Failed to instantiate pipe (Obstacle.cs)");
				}

				if (tempSelectedObstacle != null) {
					tempSelectedObstacle.parent = wall;
					// Moving to the origin first lets bounds.max.x give the object's extent on the
					// positive side, which is then used as the side offset.
					tempSelectedObstacle.position = Vector2.zero;

					var obstacleState = ObstacleState();

					if(obstacleState == ObstaclePosition.Left){
						pos.x = -tempSelectedObstacle.renderer.bounds.max.x;
						pos.y = wall.position.y;
						// A 180° turn around Y mirrors the object to face inward; DespawnObstacle
						// resets the rotation.
						tempSelectedObstacle.Rotate(0, 180, 0);
                        // TrySpawn receives the object before pos is applied below.
                        PowerupManager.instance.TrySpawn(tempSelectedObstacle);
					}else if(obstacleState == ObstaclePosition.Right){
						pos.x = tempSelectedObstacle.renderer.bounds.max.x;
						pos.y = wall.position.y;
                        PowerupManager.instance.TrySpawn(tempSelectedObstacle);

                    }

					// pos started at Vector3.zero, so z stays 0.
					tempSelectedObstacle.position = pos;

				}
			}else{
				D.warn("Warning: Transform wall is null (Obstacle.cs)");
			}
		}

	}

	/// <summary>
	/// Despawns the obstacle.
	/// </summary>
	/// <param name="obstacle">Obstacle.</param>
	public void DespawnObstacle(Transform obstacle) {

		// The tag set in Spawn decides the pool; an object with any other tag is only reset and is
		// not added back to either list.
		if (obstacle.tag == Tag.Obstacle.ToString()) {
			obstacle.parent = obstaclePool;
			usedObstacles.Remove(obstacle);
			obstacles.Add(obstacle);
		}else if(obstacle.tag == Tag.Trap.ToString()){
			obstacle.parent = trapPool;
            usedTraps.Remove(obstacle);
			traps.Add(obstacle);
		}else{
			D.warn("Warning: Obstacle failed to respawn (Obstacle.cs)");
		}

		obstacle.localPosition = Vector2.zero;
		obstacle.rotation = Quaternion.identity;
	}

	/// <summary>
	/// Spawns the obstacle.
	/// </summary>
	/// <returns>The obstacle.</returns>
	private Transform SpawnObstacle() {
		// Random.Range(0, Count) picks any index from 0 to Count - 1.
		var x = Random.Range(0, obstacles.Count);
		usedObstacles.Add(obstacles.ElementAt(x));
		obstacles.Remove(obstacles.ElementAt(x));
		// The object just added is at the end of usedObstacles, so Last() returns it.
		return usedObstacles.Last();
	}

	/// <summary>
	/// Spawns the trap.
	/// </summary>
	/// <returns>The trap.</returns>
	private Transform SpawnTrap() {
        // The trap counter is reset here, before the pick, so every trap path restarts it even if
        // the pick fails.
        ShuffleTrapCounter();
		var x = Random.Range(0, traps.Count);
		usedTraps.Add(traps.ElementAt(x));
		traps.Remove(traps.ElementAt(x));
        // The collider is expected on the trap's first child and is switched on each time the trap
        // is taken from the pool.
        _trap = usedTraps.Last().GetChild(0).GetComponent<EdgeCollider2D>();
        if (_trap != null){
            _trap.enabled = true;
        }
        else {
            Debug.LogWarning("Missing trap object on an obstacle.");
        }

		return usedTraps.Last();
	}

    /// <summary>
    /// Shuffles the trap counter.
    /// </summary>
    private void ShuffleTrapCounter()
    {
        _aveTrap = Random.Range(minTrapSpawn, maxTrapSpawn);
        _counterForTrap = 0;
    }

    /// <summary>
    /// Shuffles the none counter.
    /// </summary>
    private void ShuffleNoneCounter()
    {
        _aveNone = Random.Range(minNoneSpawn, maxNoneSpawn);
        _counterForNone = 0;
    }

	/// <summary>
	/// Obstacles the state.
	/// </summary>
	/// <returns>The state.</returns>
	private ObstaclePosition ObstacleState() {
		var val = Random.value;
        
		// Random.value covers 0 to 1 inclusive, so each side is chosen about half the time.
		if (val <= 0.5)
			return ObstaclePosition.Left;
		else 
			return ObstaclePosition.Right;
	}
}
