/*
 * Stores which kind of trigger a player collider is. At startup it finds the CharController in its
 * parents, its own sprite renderer, and the game and missiles controllers.
 */
using UnityEngine;

public class CharacterTrigger : MonoBehaviour {

	public enum TriggerType
	{
		characterTrigger,
		closeEncounterTrigger,
		shieldTrigger
	};
	public TriggerType triggerType;

	CharController charController;
	MissilesController missilesController;
	GameController gameController;
	SpriteRenderer spr;

	void Awake()
	{
		// Found in Awake, which runs before any Start, because it depends only on the hierarchy.
		charController = GetComponentInParent<CharController> ();
	}

	// Use this for initialization
	void Start () {
		spr = GetComponent<SpriteRenderer> ();
		gameController = GameController._instance;
		missilesController = gameController.missilesController;
	}

	public AudioClip[] MissileShips;
}
