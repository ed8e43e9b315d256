/*
 * Drives one pooled missile. Each frame it flies along its local up axis and checks hits by
 * distance: in game mode 2 against the shield and then the base, in other modes against the plane.
 * On a hit, or beyond 8 units from the origin, it returns to the MissilesController lists.
 * Deviating missiles swing their heading back and forth by lerping the z angle. Seeker missiles
 * make one turn toward the plane on entering a "Passed" trigger. When two missiles collide, only
 * the one with the higher MissileID plays the blast and scores, and each removes itself.
 */
using UnityEngine;
using DG.Tweening;

public class Missiles : MonoBehaviour
{
	public float speed = 5;
	public float distanceToCreateNewMissile = 2.5f;

	public MissileType missileType;

	bool moveObject = false;
	bool spawnWarning = false;

	public float deviateInterval = 0.5f;
	bool deviateLeft = true;
	bool isDeviating = false;

	float currentTime = 0;
	public int deviateAngle = 25;
	/// <summary>
	/// Shared timer for both the deviation lerp and the look-at lerp. StartDeviation and
	/// MissileLookAt each reset it to 0.
	/// </summary>
	float deviateStartTime;

	bool LookAtPlayer = false;
	float lookingSpeed = 0.5f;

	public int MissileID;
	public GameObject blastObj;

	/// <summary>
	/// A local-space direction. Motion follows the missile's nose, which SpawnMissles aims with
	/// angle - 90.
	/// </summary>
	Vector3 inDrection = Vector3.up;

	Vector3 initialRotateAngle;
	Vector3 finalRotateAngle;

	public Vector3 MissileCenter;

	public AudioSource audioSource;
	[SerializeField]
	AudioController audioController;
	[SerializeField]
	AudioClip clip_MissileHitMissile;
	[SerializeField]
	AudioClip[] clip_MissileHitShield;

	public GameController gameController;
	public MissilesController missilesController;

	public GameObject[] MissileTrails;

	public Transform transform_plane;
	public Transform transform_shield;
	public Transform transform_base;

	[HideInInspector]
	public bool firstDeviation = true;

	void OnEnable()
	{
		// Pooled missiles are reused, so the flags from the previous flight are cleared on each
		// activation.
		isDeviating = false;
		moveObject = true;
		LookAtPlayer = false;
		spawnWarning = false;

		if (missileType == MissileType.Medium_And_Deviates_Left_And_Right)
		{
			// The first swing is half the angle, so the heading oscillates around its start. With
			// deviateAngle 50 the offsets run -25, +25, -25, and so on.
			firstDeviation = true;
			StartDeviation();
		}
	}

	void Update()
	{
		// Missiles that drift off are removed without a blast or score.
		if (Vector3.Distance(transform.position,new Vector3(0,0,0)) > 8.0f)
        {
			missilesController.RemoveMissile(this.gameObject);
		}

		if (GameController.CurrentGameMode == 2)
		{
			// The spawnWarning flag lets each flight request the next warning only once.
			if (Vector3.Distance(transform.position, MissileCenter) < distanceToCreateNewMissile && !spawnWarning)
			{
				missilesController.SpawnWarnings();
				spawnWarning = true;
			}

			// The shield is checked before the base, and a missile that the shield stopped does not
			// hit the base too. Hit radii are 0.6 for the shield and 1.0 for the base.
			if (Vector3.Distance(transform.position, transform_shield.position) < .6f)
			{				
				// Seekers that the shield stops count toward SeekerMissile, the same as seekers
				// that pass. The achievement fires when the count reaches exactly 5.
				if (missileType == MissileType.Medium_And_Follows_Plane_A_Tiny_Bit)
				{					
					gameController.SeekerMissile++;
					if (gameController.SeekerMissile == 5)
                    {
						AchievementController._instance.Survive5SeekerMissile_Achievement();
					}
				}

				audioController.PlayEffect(clip_MissileHitShield[Random.Range(0, clip_MissileHitShield.Length)], 0.8f);
				gameController.MissilesDestroyed();
				DestroyMissile();
				missilesController.RemoveMissile(this.gameObject);
			}
			else if (Vector3.Distance(transform.position, transform_base.position) < 1.0f)
			{
				gameController.MissileHitWorld();
				DestroyMissile();
				missilesController.RemoveMissile(this.gameObject);
			}
		}
		else
		{
			// The missile is removed without DestroyMissile, so no blast is made here.
			if (Vector3.Distance(transform.position, transform_plane.position) < 0.3f)
			{
				gameController.PlaneCrashed();
				missilesController.RemoveMissile(this.gameObject);
			}
		}
		

		if (moveObject)
		{
			// Translating in Self space makes the rotation changes below steer the flight path.
			transform.Translate(inDrection * speed * Time.deltaTime, Space.Self);
		}

		if (isDeviating)
		{
			deviateStartTime += Time.deltaTime;
			// Vector3.Lerp clamps t to 1, so the last frame lands exactly on finalRotateAngle.
			// With an interval of 0.2 and deltaTime 0.05, a swing takes 4 frames.
			var lerp = deviateStartTime / deviateInterval;
			transform.eulerAngles = Vector3.Lerp(initialRotateAngle, finalRotateAngle, lerp);
			if (lerp >= 1)
			{
				isDeviating = false;
				// Each completed swing starts the next from the current heading, so the deviation
				// runs for the whole flight.
				StartDeviation();
			}
		}
		else if (LookAtPlayer)
		{
			deviateStartTime += Time.deltaTime;
			var lerp = deviateStartTime / lookingSpeed;
			transform.eulerAngles = Vector3.Lerp(initialRotateAngle, finalRotateAngle, lerp);
			if (lerp >= 1)
			{
				LookAtPlayer = false;
			}
		}		
	}

	public void StartDeviation()
	{
		initialRotateAngle = transform.eulerAngles;

		int angle;
		if (firstDeviation)
		{
			angle = deviateAngle / 2;
		}
		else
		{
			angle = deviateAngle;
		}

		if (deviateLeft)
		{
			finalRotateAngle = transform.eulerAngles + new Vector3(0, 0, -angle);
		}
		else
		{
			finalRotateAngle = transform.eulerAngles + new Vector3(0, 0, angle);
		}

		firstDeviation = false;
		// Alternates the side on every swing.
		deviateLeft = !deviateLeft;
		deviateStartTime = 0;
		isDeviating = true;
	}

	public void MissileLookAt()
	{
		Transform _target = gameController.charController.transform;
		Vector3 vectorToTarget = _target.position - transform.position;
		vectorToTarget.Normalize();
		// Atan2 gives the angle measured from +x. Subtracting 90 turns the nose, which is local
		// up, toward the plane.
		float angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;

		initialRotateAngle = new Vector3(0, 0, WrapAngle(transform.eulerAngles.z));
		finalRotateAngle = new Vector3(0, 0, WrapAngle(angle - 90));

		// Both angles are wrapped to ±180, so a gap over 180 means the short turn crosses ±180.
		// Example: from 170 to -175 (gap -345) the target becomes 185, a 15 degree turn.
		if (finalRotateAngle.z - initialRotateAngle.z < -180)
		{
			finalRotateAngle = new Vector3(finalRotateAngle.x, finalRotateAngle.y, 360 + finalRotateAngle.z);
		}
		else if (finalRotateAngle.z - initialRotateAngle.z > 180)
		{
			finalRotateAngle = new Vector3(finalRotateAngle.x, finalRotateAngle.y, finalRotateAngle.z - 360);
		}

		deviateStartTime = 0;

		LookAtPlayer = true;
	}

	float WrapAngle(float angle)
	{
		// C#'s % keeps the sign of the dividend, giving a value in (-360, 360) that is then
		// folded. For example, 540 becomes 180 and is returned as 180, while -270 becomes +90.
		angle %= 360;
		if (angle > 180)
			return angle - 360;
		else if (angle < -180)
			return angle + 360;

		return angle;
	}
	public void DestroyMissile()
	{
		// Only stops the missile's own sound and leaves a blast. Callers remove the missile
		// themselves.
		GetComponent<AudioSource>().Stop();
		Instantiate(blastObj, transform.position, Quaternion.identity);
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		switch (other.tag)
		{
			case "Missile":
				// Both missiles in the pair receive this event, so only the larger ID scores, and
				// the pair gives one effect. Equal IDs give none.
				if (MissileID > other.GetComponent<Missiles>().MissileID)
                {
					AudioController.instance.PlayEffect(clip_MissileHitMissile, 0.8f);
					AchievementController._instance.MissileHitEachOther_Achievement();
					gameController.MissilesDestroyed();
					DestroyMissile();
				}
				
				missilesController.RemoveMissile(this.gameObject);
				break;

			case "Passed":

				if (missileType == MissileType.Medium_And_Follows_Plane_A_Tiny_Bit)
				{
					MissileLookAt();
				}
				break;
			default:
				
				break;
		}
	}

	void OnTriggerExit2D(Collider2D other)
	{
		switch (other.tag)
		{
			case "NearMiss":
				// Near misses count only while the game is playing.
				if(GameController.isGamePlaying)
					gameController.CloseEncounter(transform.position);
				break;
			case "Passed":
				
				// Counts a missile that leaves the "Passed" area. Seekers also raise SeekerMissile
				// here.
				gameController.MissilesPassed();
				if (missileType == MissileType.Medium_And_Follows_Plane_A_Tiny_Bit)
				{					
					gameController.SeekerMissile++;
					if (gameController.SeekerMissile == 5)
					{
						AchievementController._instance.Survive5SeekerMissile_Achievement();
					}
				}
				break;
			default:
				break;
		}
	}
}
