/*
 * Reports game achievements to the platform's social service, each unlock sent as 100 percent
 * progress. Fixed one-off achievements have one key field each, and tiered achievements come from
 * inspector lists of threshold and key pairs. Awake stores the instance in a static field and, on
 * iPhone, points every key and list at its iOS counterpart, so that swap must happen before any
 * report. Each public trigger method resolves a key and passes it to UnlockAchievement, which does
 * nothing when running in the Windows or macOS editor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class AchievementController : MonoBehaviour
{
    public static AchievementController _instance;

    [SerializeField]
    private string BuyPlane_Key;

    [SerializeField]
    private string BuyTheme_Key;

    [SerializeField]
    private string MissilesHitEachOther_Key;

    [SerializeField]
    private string Survive5SeekerMissile_Key;

    [SerializeField]
    private string FiveMinutesInDodge_Key;

    [SerializeField]
    private string FiveMinutesInDefend_Key;

    [SerializeField]
    private string IOS_BuyPlane_Key;

    [SerializeField]
    private string IOS_BuyTheme_Key;

    [SerializeField]
    private string IOS_MissilesHitEachOther_Key;

    [SerializeField]
    private string IOS_Survive5SeekerMissile_Key;

    [SerializeField]
    private string IOS_FiveMinutesInDodge_Key;

    [SerializeField]
    private string IOS_FiveMinutesInDefend_Key;

    [Header("---- Android ----")]
    [SerializeField]
    private List<AchievementTypes> ScoreAchievements_DodgeMode = new List<AchievementTypes>();
    [SerializeField]
    private List<AchievementTypes> ScoreAchievements_DefendMode = new List<AchievementTypes>();
    [SerializeField]
    private List<AchievementTypes> Stars_Achievements = new List<AchievementTypes>();
    [SerializeField]
    private List<AchievementTypes> NearMiss_Achievements = new List<AchievementTypes>();
    [SerializeField]
    private List<AchievementTypes> GamePlayCount_Achievements = new List<AchievementTypes>();

    [Header("---- IOS ----")]
    [SerializeField]
    private List<AchievementTypes> IOS_ScoreAchievements_DodgeMode = new List<AchievementTypes>();
    [SerializeField]
    private List<AchievementTypes> IOS_ScoreAchievements_DefendMode = new List<AchievementTypes>();
    [SerializeField]
    private List<AchievementTypes> IOS_Stars_Achievements = new List<AchievementTypes>();
    [SerializeField]
    private List<AchievementTypes> IOS_NearMiss_Achievements = new List<AchievementTypes>();
    [SerializeField]
    private List<AchievementTypes> IOS_GamePlayCount_Achievements = new List<AchievementTypes>();

    private static Action<bool> pw;

    void Awake()
    {
        // A static singleton: whichever controller's Awake runs last is the one other code reaches
        // through _instance.
        _instance = this;

        // On iOS the achievements are reported with the iOS keys and lists.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            BuyPlane_Key = IOS_BuyPlane_Key;
            BuyTheme_Key = IOS_BuyTheme_Key;
            MissilesHitEachOther_Key = IOS_MissilesHitEachOther_Key;
            Survive5SeekerMissile_Key = IOS_Survive5SeekerMissile_Key;
            FiveMinutesInDodge_Key = IOS_FiveMinutesInDodge_Key;
            FiveMinutesInDefend_Key = IOS_FiveMinutesInDefend_Key;
            // Lists are reference types, so after this the Android list fields refer to the very
            // same list objects as the iOS fields rather than to copies.
            ScoreAchievements_DodgeMode = IOS_ScoreAchievements_DodgeMode;
            ScoreAchievements_DefendMode = IOS_ScoreAchievements_DefendMode;
            Stars_Achievements = IOS_Stars_Achievements;
            NearMiss_Achievements = IOS_NearMiss_Achievements;
            GamePlayCount_Achievements = IOS_GamePlayCount_Achievements;
        }
    }

    #region ScoreAchievements
    public void ScoreAchievement_DodgeMode(int CurentScore)
    {
        // The tier lists must be sorted by ascending Count. An entry matches when the score
        // reaches its Count but not the next entry's. With Counts 100, 500 and 1000, a score of
        // 600 fails at index 0 (600 is not below 500) and matches at index 1. A score of 1200
        // matches the last entry, and a score of 50 matches none. Only the single highest tier
        // reached is reported, not the lower ones.
        for (int i = 0; i < ScoreAchievements_DodgeMode.Count; i++)
        {
            if (CurentScore >= ScoreAchievements_DodgeMode[i].Count && (i + 1 >= ScoreAchievements_DodgeMode.Count || CurentScore < ScoreAchievements_DodgeMode[i + 1].Count))
            {
                UnlockAchievement(ScoreAchievements_DodgeMode[i].Key);
                break;
            }
        }
    }

    public void ScoreAchievement_DefendMode(int CurentScore)
    {
        // Same bracket search as the dodge mode, over the defend mode's thresholds.
        for (int i = 0; i < ScoreAchievements_DefendMode.Count; i++)
        {
            if (CurentScore >= ScoreAchievements_DefendMode[i].Count && (i + 1 >= ScoreAchievements_DefendMode.Count || CurentScore < ScoreAchievements_DefendMode[i + 1].Count))
            {
                UnlockAchievement(ScoreAchievements_DefendMode[i].Key);
                break;
            }
        }
    }
    #endregion

    #region StarAchievements
    public void StarAchievement(int CurentScore)
    {
        // Same bracket search again, applied to a star total rather than a score.
        for (int i = 0; i < Stars_Achievements.Count; i++)
        {
            if (CurentScore >= Stars_Achievements[i].Count && (i + 1 >= Stars_Achievements.Count || CurentScore < Stars_Achievements[i + 1].Count))
            {
                UnlockAchievement(Stars_Achievements[i].Key);
                break;
            }
        }
    }
    #endregion

    #region NearMissAchievements
    public void NearMissAchievement(int CurentScore)
    {
        for (int i = 0; i < NearMiss_Achievements.Count; i++)
        {
            // Unlike the score tiers, this needs an exact match, so the achievement fires only on
            // a call made while the counter equals a Count. A counter that skips past a threshold,
            // say from 9 to 11 against a Count of 10, never triggers it.
            if (CurentScore == NearMiss_Achievements[i].Count)
            {
                UnlockAchievement(NearMiss_Achievements[i].Key);
                break;
            }
        }
    }
    #endregion

    #region GamePlayCountAchievements
    public void GamePlayCountAchievement(int CurentScore)
    {
        for (int i = 0; i < GamePlayCount_Achievements.Count; i++)
        {
            // Exact match as with near misses: with Counts 1, 10 and 50, a play count of 10
            // reports only the second key.
            if (CurentScore == GamePlayCount_Achievements[i].Count)
            {
                UnlockAchievement(GamePlayCount_Achievements[i].Key);
                break;
            }
        }
    }
    #endregion

    public void DefendModeTime_Achievement()
    {
        // These single-key triggers add no checks of their own, so any condition, such as five
        // minutes survived, has to be tested by the caller before calling.
        UnlockAchievement(FiveMinutesInDefend_Key);
    }

    public void DodgeModeTime_Achievement()
    {
        UnlockAchievement(FiveMinutesInDodge_Key);
    }

    public void BuyPlane_Achievement()
    {
        UnlockAchievement(BuyPlane_Key);
    }

    public void BuyTheme_Achievement()
    {
        UnlockAchievement(BuyTheme_Key);
    }

    public void MissileHitEachOther_Achievement()
    {
        UnlockAchievement(MissilesHitEachOther_Key);
    }

    public void Survive5SeekerMissile_Achievement()
    {
        UnlockAchievement(Survive5SeekerMissile_Key);
    }

    #region Achievements_Unlock
    public void UnlockAchievement(string id)
    {
        // Calls made inside the editor are dropped silently, with no log.
        if (Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.OSXEditor)
        {
            // Progress 100 means fully completed. The callback only logs the outcome, so a failed
            // report is neither retried nor returned to the caller.
            Social.ReportProgress(id, 100, (bool success) =>
            {
                if (success)
                    Debug.Log("Successfully Posted Achievement");
                else
                    Debug.Log("Error In Posting Achievement");
            });
        }
    }
    #endregion
}

/// <summary>
/// One tier entry: Count is the threshold the search compares against, and Key is the achievement
/// id sent to the social service. It is marked Serializable so the lists can be edited in the
/// inspector.
/// </summary>
[Serializable]
public class AchievementTypes
{
    public int Count;
    public string Key;
}
