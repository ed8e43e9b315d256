using UnityEngine;

public class FBInit : MonoBehaviour
{

    void Awake()
    {
    }
    void InitCallback()
    {
    }

    void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            // Pause the game - we will need to hide
            Time.timeScale = 0;
        }
        else
        {
            // Resume the game - we're getting focus again
            Time.timeScale = 1;
        }
    }

}
