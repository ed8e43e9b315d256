/*
 * AnimEnd checks GameController._instance._321State: Resume calls ResumeGame, Respawn calls
 * RespawnGame, and any other value does nothing.
 */
using UnityEngine;

public class _321 : MonoBehaviour
{
    public void AnimEnd()
    {
        if(GameController._instance._321State == GameController.After321State.Resume)
        {
            GameController._instance.ResumeGame();
        }
        if (GameController._instance._321State == GameController.After321State.Respawn)
        {           
            GameController._instance.RespawnGame();
        }
    }
}
