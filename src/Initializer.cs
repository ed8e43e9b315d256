/*
 * Sets a 60 fps target and keeps the screen awake, then starts an asynchronous Firebase dependency
 * check. It activates Google Play Games, may sign the user in, and loads scene 1 after 1.8 seconds
 * whatever the sign-in outcome.
 */
using DG.Tweening;
using Firebase;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using System;

public class Initializer : MonoBehaviour
{

    public bool isAuthenticated;

    private void Awake()
    {
        Application.targetFrameRate = 60;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        FireBaseCheck();
    }
    void Start()
    {
        PlayGamesPlatform.Activate();
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            // Sign-in is attempted only when the network is reachable and the stored GoogleSign
            // flag is 0, which is also its value when the key has never been set.
            if (PlayerPrefs.GetInt("GoogleSign") == 0)
            {
                PlayGamesAuthenticate();
            }
        }
        // Invoke calls LoadScene by name, so renaming that method stops the scene change.
        Invoke("LoadScene", 1.8f);
    }

    void LoadScene()
    {
        SceneManager.LoadScene(1);
    }

    void PlayGamesAuthenticate()
    {
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                Debug.Log("Google SignIn Successfully");
            }
            else
            {
                Debug.Log("Error In Google SignIn");
            }
        });
    }

    void ProcessAuthentication(bool a_success)
    {
        if (a_success)
        {
            isAuthenticated = true;
        }
        else
        {
            isAuthenticated = false;
        }
        Debug.Log("SocialAPI : isAuthenticated = " + isAuthenticated + ", userName = " + Social.localUser.userName + ", id = " + Social.localUser.id + ", underage = " + Social.localUser.underage);
    }

    void FireBaseCheck()
    {
        FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task =>
        {
            var dependencyStatus = task.Result;
            // Only an unavailable status is acted on, by logging an error. The success branch does
            // nothing.
            if (dependencyStatus == Firebase.DependencyStatus.Available)
            {
            }
            else
            {
                UnityEngine.Debug.LogError(System.String.Format(
                  "Could not resolve all Firebase dependencies: {0}", dependencyStatus));
                // Firebase Unity SDK is not safe to use here.
            }
        });
    }
}
