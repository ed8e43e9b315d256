/*
 * Moves the player around a circle of `radius` about `center` while the game controller's player
 * state is Starting or Playing. The angle advances at `speed` radians per second, and a mouse
 * press reverses the direction and mirrors the sprite. The trail, the colliders, the sprite and
 * the explosion are switched on or off for start, respawn and crash. A timed bonus is placed
 * opposite the player. PlaneCrashed hands control back to the game controller through delayed
 * Invoke calls by method name, to "SaveMeFeature" or "GameOver", depending on CheckForSaveMe.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharController : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, so scripts that read it in their own Start find it set; if several
	/// instances exist, the last one to wake is kept.
	/// </summary>
	public static CharController _instance;

	public Transform center;
	public float speed = 1.0f;
	public float radius;

	/// <summary>
	/// Current position on the circle, in radians. It accumulates without wrapping, and SpawnBonus
	/// also reads it to place the bonus opposite the player.
	/// </summary>
	float angle;
	/// <summary>
	/// Only ever 1 or -1, because it changes only by multiplying by -1.
	/// </summary>
	int _direction = 1;

	public GameObject Explosion;
	public GameObject BonusObj;
	public GameObject TrailObj;

	public AudioSource audioSource;

	SpriteRenderer spr;
	GameController gameController;

	public AudioClip[] PlaneCrashed_Clip;

	public SpriteRenderer spr_Shield;

	Coroutine bonusRoutine;

	void Awake()
	{
		_instance = this;
	}

	void Start()
	{
		// Update reads gameController every frame, and Unity runs Start before the first Update,
		// so the reference is set before it is used.
		gameController = GameController._instance;

		spr = GetComponent<SpriteRenderer>();
	}

	public void StartGame()
	{
		Explosion.SetActive(false);
		TrailObj.SetActive(true);

		spr.enabled = true;

		foreach (var collider in GetComponents<BoxCollider2D>())
		{
			collider.enabled = true;
		}
	}

	public void UpdateAngle(float angle)
	{
		// Point on the circle: with radius 2 and angle π/2 the position is center + (0, 2). The z
		// rotation equals the angle, so the sprite's local x axis points outward from the center.
		float _x = center.position.x + radius * Mathf.Cos(angle);
		float _y = center.position.y + radius * Mathf.Sin(angle);
		transform.position = new Vector3(_x, _y, transform.localPosition.z);
		transform.eulerAngles = new Vector3(0, 0, angle * Mathf.Rad2Deg);
	}

	public void MoveEllipse(float angle)
	{
		// Ellipse with fixed semi-axes of 1.5 across and 2.0 up. It ignores `radius`.
		float _x = center.position.x + 1.5f * Mathf.Cos(angle);
		float _y = center.position.y + 2.0f * Mathf.Sin(angle);
		transform.position = new Vector3(_x, _y, transform.localPosition.z);
		transform.eulerAngles = new Vector3(0, 0, angle * Mathf.Rad2Deg);
	}

	public void MoveEight(float angle)
	{
		// x and y are swapped when they are assigned, so the figure eight stands upright. At angle
		// 0: a = 5 / (3 - 1) = 2.5, x = 2.5 and y = 0, giving position (0, 2.5). The path is
		// neither offset by `center` nor rotated.
		float a = 5.0f / (3 - Mathf.Cos(2 * angle));
		float x = a * Mathf.Cos(angle);
		float y = a * Mathf.Sin(2 * angle) / 2;
		transform.position = new Vector3(y, x, transform.localPosition.z);
	}

	void Update()
	{
		// In any other state the plane stays where it is.
		if (gameController.currentPlayerState == PlayerStates.Starting || gameController.currentPlayerState == PlayerStates.Playing)
		{
			if (Input.GetMouseButtonDown(0))
			{
				// The y scale is negated together with the direction, so the mirroring and the
				// travel direction stay in step.
				_direction *= -1;
				transform.localScale = new Vector3(transform.localScale.x, -1 * transform.localScale.y, transform.localScale.z);
			}

			if (_direction == -1)
			{
				// Scaled by deltaTime, so the motion does not depend on frame rate. With speed 1,
				// one lap takes 2π, about 6.28 seconds.
				angle -= Time.deltaTime * speed;
			}
			else
			{
				angle += Time.deltaTime * speed;
			}

			UpdateAngle(angle);
		}
	}

	public void RespawnPlayer()
	{
		// Restores the global playing flag, replaces the "Blink" animation with "None" and
		// switches the trail and colliders back on. It does not touch spr or Explosion.
		GameController.isGamePlaying = true;
		GetComponent<Animator>().Play("None");
		
		gameController.currentPlayerState = PlayerStates.Playing;

		TrailObj.SetActive(true);

		foreach (var collider in GetComponents<BoxCollider2D>())
		{
			collider.enabled = true;
		}
	}


	public void PlayerDead()
	{
		TrailObj.SetActive(false);
		gameController.GameOver();
	}

	public void SpawnBonus()
	{
		// Adding π places the bonus directly opposite the player on the same circle, turned to
		// face outward.
		float _x = center.position.x + radius * Mathf.Cos(angle + Mathf.PI);
		float _y = center.position.y + radius * Mathf.Sin(angle + Mathf.PI);
		BonusObj.transform.position = new Vector3(_x, _y, transform.localPosition.z);
		BonusObj.transform.eulerAngles = new Vector3(0, 0, (angle + Mathf.PI) * Mathf.Rad2Deg);
		BonusObj.SetActive(true);
		AudioController.instance.PlayEffect("BonusGenerate",.8f);
		// The handle is kept so that RemoveBonus can stop the fade sequence before it runs.
		bonusRoutine = StartCoroutine(_wait());
	}

	IEnumerator _wait()
	{
		// The bonus stays solid for 4 seconds, then pulses four times, each pulse 0.6 seconds: a
		// fade to alpha 0.4 over 0.3 seconds and back to 1 over 0.3 seconds. It is hidden after
		// about 6.4 seconds in all.
		yield return new WaitForSeconds(4.0f);
		for (int i = 0; i < 4; i++)
		{
			BonusObj.GetComponent<SpriteRenderer>().DOColor(new Color(1, 1, 1, .4f), 0.3f).OnComplete(() => {
				BonusObj.GetComponent<SpriteRenderer>().DOColor(new Color(1, 1, 1, 1), 0.3f);
			});
			yield return new WaitForSeconds(.6f);
		}
		BonusObj.SetActive(false);
	}

	public void RemoveBonus()
	{
		// Works whether or not a bonus is pending: with no stored routine only the hide runs.
		if (bonusRoutine != null)
		{
			StopCoroutine(bonusRoutine);
			bonusRoutine = null;
		}
		BonusObj.gameObject.SetActive(false);
	}

	public void BackToMenu()
	{
		GetComponent<Animator>().Play("None");
		spr.enabled = true;
		TrailObj.SetActive(true);
	}

	public void UpdateSound(AudioClip soundClip)
    {
		// Disabling the source stops the current clip. The new clip is already in place when
		// UpdateAudioSource enables the source again 0.25 seconds later.
		audioSource.enabled = false;
		audioSource.clip = soundClip;
		StartCoroutine(UpdateAudioSource());
    }

	IEnumerator UpdateAudioSource()
    {
		yield return new WaitForSeconds(.25f);
		audioSource.enabled = true;
	}

	public void PlaneCrashed()
    {
		AudioController.instance.Mute_MissilesAndPlanesSound(true);
		// The int overload of Random.Range excludes its maximum, so any index from 0 to Length - 1
		// can come up. An empty array would make the index 0 out of range.
		AudioController.instance.PlayEffect(PlaneCrashed_Clip[Random.Range(0,PlaneCrashed_Clip.Length)],.8f);

		TrailObj.SetActive(false);
		RemoveBonus();
		TrailObj.SetActive(false);

		// With the colliders off, no further trigger hits reach the wrecked plane while the
		// explosion plays.
		foreach (var collider in GetComponents<BoxCollider2D>())
		{
			collider.enabled = false;
		}

		spr.enabled = false;
		Explosion.transform.position = transform.position;
		Explosion.SetActive(true);

		// Deactivates every pooled missile and warning, so none are left in flight when play
		// continues.
		gameController.missilesController.ResetPools();

		// If save-me is offered, it opens after 0.5 seconds and the plane plays "Blink" meanwhile.
		// Otherwise the game ends after 1.3 seconds.
		if (gameController.CheckForSaveMe())
		{
			gameController.Invoke("SaveMeFeature", .5f);
			GetComponent<Animator>().Play("Blink");
		}
		else
		{
			gameController.Invoke("GameOver",1.3f);
		}		
	}

}
