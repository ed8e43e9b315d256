/*
 * At a random interval of 5 to 14 whole seconds, chosen again after each trigger, tells one
 * randomly picked child Stars component to start its lerp.
 */
using UnityEngine;

public class StarsController : MonoBehaviour
{
    public Stars[] starObj;
    float timeToAnimate;
    float currentTime;

    void Start()
    {
        // Needs at least one child Stars for the random pick in Update.
        starObj = GetComponentsInChildren<Stars>();
        currentTime = 0;
        timeToAnimate = Random.Range(5,15);
    }
    void Update()
    {
        if (currentTime > timeToAnimate)
        {
            currentTime = 0;
            timeToAnimate = Random.Range(5,15);
            starObj[Random.Range(0, starObj.Length)].StartLerp();
        }
        else
        {
            currentTime += Time.deltaTime;
        }
    }
}
