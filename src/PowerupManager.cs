using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Gives the pickups' lives and skills, and runs the slow, shield and teleport skills.
/// </summary>
public class PowerupManager : MonoBehaviour
{
	// Pickups, each named after a PowerUp and tagged PowerUp
	public List<Transform> pickups;
	public Vector2 pickupOffset;
	public float spawnChance;
	public float slowFactor;
	public float slowTime;
	public float shieldTime;

	private bool _hasSlow;
	private bool _hasTeleport;
	private bool _hasShield;
	private bool _isReadyToTeleport;

	private static PowerupManager _instance = null;

	public static PowerupManager instance
	{
		get {
			if (!_instance) {
				_instance = FindObjectOfType (typeof(PowerupManager)) as PowerupManager;

				if (!_instance) {
					GameObject obj = new GameObject ("PowerupManager");

					_instance = obj.AddComponent<PowerupManager> ();
				}
			}

			return _instance;
		}
	}

	void OnApplicationQuit()
	{
		_instance = null;
	}

	/// <summary>
	/// The time scale of slow motion.
	/// </summary>
	public float SlowFactor
	{
		get { return slowFactor; }
	}

	// The life pickup is a wisp
	public void AquireLife()
	{
		Collect(PowerUp.Life);
		PlayerManager.instance.AddLife();
		CountingPoints.instance.WispAcquired();
	}

	public void AquireSlowSkill()
	{
		Collect(PowerUp.Slow);
		_hasSlow = true;
	}

	public void AquireTeleportSkill()
	{
		Collect(PowerUp.Teleport);
		_hasTeleport = true;
	}

	public void AquireShieldSkill()
	{
		Collect(PowerUp.Shield);
		_hasShield = true;
	}

	public bool HasSlowSkill()
	{
		return _hasSlow;
	}

	public bool HasTeleportSkill()
	{
		return _hasTeleport;
	}

	public bool HasShieldSkill()
	{
		return _hasShield;
	}

	public void UseSlowSkill()
	{
		_hasSlow = false;
		StartCoroutine(SlowMotion());
	}

	public void UseShieldSkill()
	{
		_hasShield = false;
		StartCoroutine(ShieldUp());
	}

	// The player moves to the next tapped point
	public void UseTeleportSkill()
	{
		_hasTeleport = false;
		_isReadyToTeleport = true;
	}

	public bool ReadyToTeleport()
	{
		return _isReadyToTeleport;
	}

	public void GetCoordinates(float x, float y)
	{
		Vector3 point = Camera.main.ScreenToWorldPoint(new Vector3(x, y, 0));
		PlayerManager.instance.player.transform.position = new Vector2(point.x, point.y);
		_isReadyToTeleport = false;
	}

	/// <summary>
	/// Now and then puts one of the pickups on a piece that was just placed.
	/// </summary>
	public void TrySpawn(Transform obstacle)
	{
		if (pickups.Count > 0 && Random.value < spawnChance)
		{
			Transform pickup = pickups[Random.Range(0, pickups.Count)];
			pickup.parent = obstacle;
			pickup.localPosition = pickupOffset;
			pickup.gameObject.SetActive(true);
		}
	}

	private void Collect(PowerUp powerUp)
	{
		foreach (Transform pickup in pickups)
		{
			if (pickup.name == powerUp.ToString())
			{
				pickup.gameObject.SetActive(false);
			}
		}
	}

	// Waits scaled time, so slow motion lasts longer than slowTime
	IEnumerator SlowMotion()
	{
		Time.timeScale = slowFactor;
		yield return new WaitForSeconds(slowTime);
		Time.timeScale = 1;
	}

	IEnumerator ShieldUp()
	{
		ParticleSystem shield = PlayerManager.instance.player.Shield;
		shield.Play();
		yield return new WaitForSeconds(shieldTime);
		shield.Stop();
	}
}
