/*
 * Plays the "Shine" animator state once after a random wait of 5, 6 or 7 seconds, since integer
 * Random.Range excludes 8. Enabling the object or calling AnimEnd schedules one more play.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShineController : MonoBehaviour
{
    public Animator animator;
    public Transform ShineSlash;
    public Image ShineBg;

    private void OnEnable()
    {
        AnimEnd();
    }
    public void AnimEnd()
    {
        Debug.Log("Anim End");
        StartCoroutine(PlayAnim());
    }
    IEnumerator PlayAnim()
    {
        yield return new WaitForSeconds(UnityEngine.Random.Range(5,8));
        animator.Play("Shine");
    }
}
