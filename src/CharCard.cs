/*
 * Tracks whether a plane card is owned: cards marked as initially bought always are, and others
 * load and save a PlayerPrefs int keyed by the object name plus "isBought".
 */
using UnityEngine;

public class CharCard : MonoBehaviour
{
    public int Cost;
    public bool isBought;
    public bool isInitialyBought;
    private void OnEnable()
    {
        if(isInitialyBought)
        {
            isBought = true;
        }
        else
        {
            isBought = PlayerPrefs.GetInt(this.gameObject.name+"isBought", 0) != 0;
        }
    }

    public void PlaneBought()
    {
        PlayerPrefs.SetInt(this.gameObject.name + "isBought" ,1);
        isBought = true;
    }
}
