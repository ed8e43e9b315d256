/*
 * Spawns missiles from fixed, pre-built object lists. Each spawn picks a random screen edge, moves
 * one warning and one missile from the free lists to the used lists, and sets the missile's type,
 * speed, sprite, trail and aim at a center point. Mode 1 spawns on a timer. In mode 2 the timer
 * spawns only when no missile is in use; otherwise Missiles.Update requests the next warning as a
 * missile nears its center. RemoveWarning and RemoveMissile return single objects, and ResetPools
 * deactivates and returns them all. SpawnMissles does not activate the missile; it hands it to the
 * warning as MissileToSpawn.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class MissilesController : MonoBehaviour
{
	public GameObject WarningPrefab;
	public GameObject MissilesPrefab;

	/// <summary>
	/// A copy of DurationBetweenSpawn taken at StartGame.
	/// </summary>
	[HideInInspector]
	public float DefaultSpawnTime;

	float XMinValue;
	float XMaxValue;
	float YMinValue;
	float YMaxValue;

	Vector2 SpawnPosition;

	public Transform MissilesHolder;
	public Transform WarningHolder;

	public float DurationBetweenSpawn = 2f;
	public float distanceToCreateNewMissile = 2f;

	public Sprite[] MissilesSprites;
	public Sprite[] WarningSprites;

	float CurrentTime = 3.0f;
	float WarningZRot;
	Vector2 warningInitialPos;

	public AudioClip[] MissilesSounds;

	/// <summary>
	/// Free and used lists. PooledMissiles and PooledWarnings are the master lists filled in the
	/// inspector; they are copied into the free lists at Start and again by ResetPools.
	/// </summary>
	List<GameObject> WarningPool = new List<GameObject>();
	List<GameObject> UsedWarningPool = new List<GameObject>();
	List<GameObject> MissilesPool = new List<GameObject>();
	List<GameObject> UsedMissilesPool = new List<GameObject>();

	public List<GameObject> PooledMissiles = new List<GameObject>();
	public List<GameObject> PooledWarnings = new List<GameObject>();

	public MissileSpecifics[] MissileSettings;

	// Use this for initialization
	void Start()
	{
		var cam = Camera.main;
		// orthographicSize is already half the view height, so * 2 / 2 leaves it unchanged. For
		// size 5 at 1920x1080, the half width is 8.89, and after the 0.5 inset the bounds are x
		// ±8.39 and y ±4.5.
		var height = cam.orthographicSize * 2 / 2;
		var width = height * Screen.width / Screen.height;		
		height -= .5f;
		width -= .5f;
		XMinValue = (-width);
		XMaxValue = width;
		YMinValue = (-height);
		YMaxValue = height;

		ObjectPooling();
	}

	void ObjectPooling()
	{
		for (int i = 0; i < PooledMissiles.Count; i++)
		{
			MissilesPool.Add(PooledMissiles[i]);
		}

		for (int i = 0; i < PooledWarnings.Count; i++)
		{
			WarningPool.Add(PooledWarnings[i]);
		}
	}

	void FixedUpdate()
	{
		// Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so the timer counts real
		// seconds.
		if (GameController.isGamePlaying && GameController.CurrentGameMode == 1)
		{
			if (CurrentTime > DurationBetweenSpawn)
			{
				CurrentTime = 0;
				SpawnWarnings();
			}
			else
			{
				CurrentTime += Time.deltaTime;
			}
		}
		else if (GameController.isGamePlaying && GameController.CurrentGameMode == 2)
		{
			if (CurrentTime > DurationBetweenSpawn)
			{
				CurrentTime = 0;
				// In mode 2, while any missile is in use, the timer resets without spawning.
				if (UsedMissilesPool.Count == 0)
				{
					SpawnWarnings();
				}
			}
			else
			{
				CurrentTime += Time.deltaTime;
			}
		}
	} 

	public void StartGame()
	{
		// The check is a strict >, so a timer equal to the duration spawns on the second fixed
		// step after StartGame, not the first.
		CurrentTime = DurationBetweenSpawn;
		DefaultSpawnTime = DurationBetweenSpawn;
		
		if (GameController.CurrentGameMode == 2)
        {
			SpawnWarnings();
        }
	}

	public void ResetPools()
	{
		UsedMissilesPool.Clear();
		UsedWarningPool.Clear();

		// All lists are rebuilt from the master lists, so missiles and warnings in flight return
		// to the free lists as well.
		WarningPool.Clear();
		MissilesPool.Clear();

		for (int i = 0; i < PooledMissiles.Count; i++)
		{
			MissilesPool.Add(PooledMissiles[i]);
			PooledMissiles[i].SetActive(false);
		}

		for (int i = 0; i < PooledWarnings.Count; i++)
		{
			WarningPool.Add(PooledWarnings[i]);
			PooledWarnings[i].SetActive(false);
		}
	}

	public void SpawnWarnings()
	{
		SpawnPosition = Vector2.zero;
		// Picks a horizontal or a vertical edge with even odds, then one of its two sides. The
		// warning rotation is 180 at the top, 0 at the bottom, 90 on the right and -90 on the
		// left.
		if (Random.value < 0.5f)
		{
			SpawnPosition.x = Random.Range(XMinValue, XMaxValue);

			if (Random.value < 0.5f)
			{
				WarningZRot = 180;
				SpawnPosition.y = YMaxValue;
			}
			else
			{
				WarningZRot = 0;
				SpawnPosition.y = YMinValue;
			}
			warningInitialPos.y = SpawnPosition.y;
			// The warning's start point lies on the same edge, within 2 units either side of the
			// spawn point.
			warningInitialPos.x = Random.Range(SpawnPosition.x + 2f, SpawnPosition.x - 2f);
		}
		else
		{
			SpawnPosition.y = Random.Range(YMinValue, YMaxValue);
			if (Random.value < 0.5f)
			{
				WarningZRot = 90;
				SpawnPosition.x = XMaxValue;
			}
			else
			{
				WarningZRot = -90;
				SpawnPosition.x = XMinValue;
			}
			warningInitialPos.x = SpawnPosition.x;
			warningInitialPos.y = Random.Range(SpawnPosition.y + 2f, SpawnPosition.y - 2f);
		}

		// With no free warning, nothing spawns, and no missile is taken either.
		if (WarningPool.Count > 0)
		{
			GameObject warningObj = WarningPool[0];
			WarningPool.Remove(warningObj);
			UsedWarningPool.Add(warningObj);

			warningObj.transform.position = SpawnPosition;
			warningObj.transform.eulerAngles = new Vector3(0, 0, WarningZRot);

			var warningScript = warningObj.GetComponent<Warnings>();
			warningScript.initialPos = warningInitialPos;
			warningScript.finalPos = SpawnPosition;

			warningObj.SetActive(true);
			SpawnMissles(SpawnPosition, warningScript);
		}
	}

	public void RemoveWarning(GameObject Obj)
	{
		Obj.SetActive(false);

		WarningPool.Add(Obj);
		UsedWarningPool.Remove(Obj);
	}

	public void SpawnMissles(Vector2 Pos, Warnings WarningObj)
	{
		if(MissilesPool.Count > 0)
        {
			GameObject MissileObj = MissilesPool[0];
			MissilesPool.RemoveAt(0);
			UsedMissilesPool.Add(MissileObj);

			WarningObj.MissileToSpawn = MissileObj;

			MissileObj.transform.position = Pos;
			Missiles missile = MissileObj.GetComponent<Missiles>();

			// The type count is half the level, capped at 5, and Random.Range excludes its
			// maximum. Level 4 gives types 0 or 1. Levels 0 and 1 give Range(0, 0), which returns
			// 0. Level 10 or above allows types 0 to 4.
			int maxRandTypes = GameController._instance.currentLevel / 2;
			if (maxRandTypes >= 5)
				maxRandTypes = 5;

			Vector3 centerPosition = Vector2.zero;

			int randType = Random.Range(0, maxRandTypes);
			missile.missileType = (MissileType)randType;
			WarningObj.spr.sprite = WarningSprites[(int)missile.missileType];

			// Assumes five trails, one per type, with only the matching trail left active.
			for (int i = 0; i < 5; i++)
			{
				if (i == randType)
				{
					missile.MissileTrails[i].SetActive(true);
				}
				else
				{
					missile.MissileTrails[i].SetActive(false);
				}
			}

			if(GameController.CurrentGameMode == 1)
            {
				centerPosition = SetMissileFunctionalityForMode_1(missile, GameController._instance.currentLevel);
				// The Pulse value is false in this mode-1 branch. Blink marks seeker missiles.
				WarningObj.animator.SetBool("Pulse", GameController.CurrentGameMode == 2);
				WarningObj.animator.SetBool("Blink", missile.missileType == MissileType.Medium_And_Follows_Plane_A_Tiny_Bit);
			}
			else if(GameController.CurrentGameMode == 2)
            {
				centerPosition = SetMissileFunctionalityForMode_2(missile, GameController._instance.currentLevel);
				WarningObj.animator.SetBool("Pulse", GameController.CurrentGameMode == 2);
				WarningObj.animator.SetBool("Blink", missile.missileType == MissileType.Medium_And_Follows_Plane_A_Tiny_Bit);
			}


			missile.MissileCenter = centerPosition;
			missile.distanceToCreateNewMissile = distanceToCreateNewMissile;
			// Aims the nose, which is local up, at the center and then moves the missile 2 units
			// back. A spawn at (0, 4.5) with center 0 gives an angle of -90, a rotation of -180
			// and an up of (0, -1), so it starts at (0, 6.5).
			Vector3 vectorToCenter = missile.MissileCenter - MissileObj.transform.position;
			vectorToCenter.Normalize();
			float angle = Mathf.Atan2(vectorToCenter.y, vectorToCenter.x) * Mathf.Rad2Deg;
			MissileObj.GetComponent<SpriteRenderer>().sprite = MissilesSprites[(int)missile.missileType];
			MissileObj.transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle - 90));
			MissileObj.transform.position += (MissileObj.transform.up * -2);
		}		
	}

	public Vector3 SetMissileFunctionalityForMode_1(Missiles _missile, int gameLevel)
    {
		Vector3 center = Vector2.zero;

		// Speed is the type's base speed plus the factor times the level. For example, 2 + 0.3 × 4
		// = 3.2.
		var speed = MissileSettings[0].Speed[(int)_missile.missileType];		
		_missile.audioSource.clip = MissilesSounds[Random.Range(0, MissilesSounds.Length)];
		speed = speed + MissileSettings[0].speedIncreasingFactor * gameLevel;
		_missile.speed = speed;
		// Deviating missiles set this back to true in OnEnable when they are activated.
		_missile.firstDeviation = false;
		switch (_missile.missileType)
		{
			case MissileType.Slow_And_In_Straight_Line:
				
				break;
			
			case MissileType.Slow_And_Random_Center_Point: 
				// The center is offset up to ±1 in mode 1 and ±0.5 in mode 2.
				center.x = Random.Range(-1f, 1f);
				center.y = Random.Range(-1f, 1f);
				break;

			
			case MissileType.Fast_And_In_Straight_Line:				
				break;

			
			case MissileType.Medium_And_Follows_Plane_A_Tiny_Bit:
				break;


			case MissileType.Medium_And_Deviates_Left_And_Right:
				_missile.deviateAngle = MissileSettings[0].deviationAngle;
				_missile.deviateInterval = MissileSettings[0].deviationSpeed;
				break;

			default:
				break;
		}

		return center;
	}

	public Vector3 SetMissileFunctionalityForMode_2(Missiles _missile, int gameLevel)
    {
		Vector3 center = Vector2.zero;

		var speed = MissileSettings[1].Speed[(int)_missile.missileType];
		_missile.audioSource.clip = MissilesSounds[Random.Range(0, MissilesSounds.Length)];
		speed = speed + MissileSettings[1].speedIncreasingFactor * gameLevel;
		_missile.speed = speed;
		_missile.firstDeviation = false;
		switch (_missile.missileType)
		{
			case MissileType.Slow_And_In_Straight_Line:
				
				break;
			
			case MissileType.Slow_And_Random_Center_Point:
				center.x = Random.Range(-0.5f, 0.5f);
				center.y = Random.Range(-0.5f, 0.5f);
				break;

			
			case MissileType.Fast_And_In_Straight_Line:
				break;

			
			case MissileType.Medium_And_Follows_Plane_A_Tiny_Bit:
				break;


			case MissileType.Medium_And_Deviates_Left_And_Right:
				_missile.deviateAngle = MissileSettings[1].deviationAngle;
				_missile.deviateInterval = MissileSettings[1].deviationSpeed;
				break;

			default:
				break;
		}

		return center;
	}

	public void RemoveMissile(GameObject Missile)
	{
		// Deactivates the missile and returns it to the free list, once: after ResetPools it is
		// already there.
		Missile.SetActive(false);

		if (UsedMissilesPool.Remove(Missile))
			MissilesPool.Add(Missile);
	}	
}

/// <summary>
/// Per-mode settings: index 0 is used for mode 1 and index 1 for mode 2. Speed is indexed by
/// missile type, so it needs one entry for each type that can spawn, up to 5.
/// </summary>
[System.Serializable]
public class MissileSpecifics
{
	public string Mode_Name;
	public float[] Speed;

    public float speedIncreasingFactor = 0.3f;
	public int deviationAngle = 50;
	public float deviationSpeed = 0.2f;
}
