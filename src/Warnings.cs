using UnityEngine;

/// <summary>
/// Pooled warning. MissilesController sets it up and activates it; it slides from initialPos to
/// finalPos along the edge, then launches MissileToSpawn and goes back to the pool.
/// </summary>
public class Warnings : MonoBehaviour
{
	public Vector2 initialPos;
	public Vector2 finalPos;
	public GameObject MissileToSpawn;
	public SpriteRenderer spr;
	public Animator animator;

	float warningTime = 1f;
	float currentTime;

	void OnEnable()
	{
		currentTime = 0;
		transform.position = initialPos;
	}

	void Update()
	{
		currentTime += Time.deltaTime;
		transform.position = Vector2.Lerp(initialPos, finalPos, currentTime / warningTime);
		if (currentTime >= warningTime)
		{
			MissileToSpawn.SetActive(true);
			GameController._instance.missilesController.RemoveWarning(gameObject);
		}
	}
}
