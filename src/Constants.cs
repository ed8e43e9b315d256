using UnityEngine;

public class Constants : MonoBehaviour
{
    public static string bestScore_Key = "bestScore";
    public static string sound_Off_Key = "sound";
    public static string sfx_Off_Key = "sfx";
    public static string currentGameMode_Key = "gameMode";
    public static string planeIndex_Key = "Plane";
    public static string themeIndex_Key = "theme";

    // number of times game played that is required to show an ad first time
    //after now ads will be shown accordingly
    //no. of games to play to get an ad(interstitial or rewarded)
    public static int NoOfGamesPlayed;
    public static int firstTimeAdShownAfterAmount = 8;

    //Saving with PlayerPrefs//


    //integer indicates how many games between every ad//
    public static readonly string key_NextAdShowCount = "nextAdShowCount";

    //it is good to store a boolean that know if it the first time for ads to be shown to get our dynamic  number of games to pass before showing any ads//
    public static readonly string key_FirstTimeAdShown = "firstTimeAdShownKey";

    // store a general count of total games played in different game modes//
    public static readonly string key_totalGamesPlayedCount = "TotalGamesPlayedCount";

    public static readonly string key_totalStarCount = "totalStarCollected";

    public static readonly string key_NearMissCount = "nearMissCount";

    public static readonly string key_DodgeModeTimeCount = "DodgeModeTime";
    public static readonly string key_DefendModeTimeCount = "DefendModeTime";

}
