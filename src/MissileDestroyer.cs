/*
 * Holds two inspector flags and, in Start, caches the shared game controller and its missiles
 * controller.
 */
using UnityEngine;

public class MissileDestroyer : MonoBehaviour
{
	public bool disableMissile;
	public bool missilePassed = false;

	MissilesController missilesController;
	GameController gameController;

	// Use this for initialization
	void Start ()
	{
		missilesController = GameController._instance.missilesController;
		gameController = GameController._instance;
    }
}
