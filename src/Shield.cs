/*
 * Tracks the moon's health. Each Missile_Hit removes one point and reports the remaining fraction
 * to the UI. At zero or below, MoonDestroyed stops play, resets the missile pools, mutes the
 * missiles and schedules either save-me or game over, and plays the explosion if one is set.
 */
using UnityEngine;
using DG.Tweening;

public class Shield : MonoBehaviour
{
	[HideInInspector]
	public float currenHealth = 5;
	public float totalHealth = 5;

	float minVelocity = 10.0f;

	GameController gameController;

    public GameObject MoonExplosion;

	// Start is called before the first frame update
	void Start()
	{
		currenHealth = totalHealth;
		gameController = GameController._instance;
	}

	public void Missile_Hit()
	{
		// With totalHealth 5, two hits report 3 / 5 = 0.6. The division is on floats, so the
		// fraction is not rounded.
		currenHealth--;
        UIController._instance.DecreaseHealth(currenHealth / totalHealth);

		if (currenHealth <= 0)
		{
			MoonDestroyed();
		}
	}
    public void MoonDestroyed()
    {
        UIController._instance.BtnPause.SetActive(false);
        GameController.isGamePlaying = false;
        gameController.currentPlayerState = PlayerStates.RewardPanel;

        gameController.missilesController.ResetPools();
        AudioController.instance.Mute_MissilesAndPlanesSound(true);


        if (gameController.CheckForSaveMe())
        {
            gameController.Invoke("SaveMeFeature", .5f);
        }
        else
        {
            gameController.Invoke("GameOver", 1.3f);
        }

        if (MoonExplosion != null)
        {
            AudioController.instance.PlayEffect("Island_Destroyed", .8f);
            MoonExplosion.SetActive(true);
        }
    }
}
