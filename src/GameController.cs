/*
 * Coordinates one run of the game. StartGame resets the counters and starts the character and
 * missile controllers. Update then counts distance, raises the level and checks play-time
 * achievements while isGamePlaying is set, and the event methods (CloseEncounter, MissilesPassed,
 * MissilesDestroyed, BonusTriggered) add points through AddScore. A crash goes through
 * PlaneCrashed and an optional save-me countdown to GameOver, which saves play time and starts
 * E_UpdateScore to animate the final tally. The static _instance, flags, currentScore and
 * CurrentGameMode are shared with other classes, and mode 1 or 2 selects difficulty, achievements
 * and leaderboard.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{
	public static string GAME_LINK_ANDROID = "https://play.google.com/store/apps/details?id=YOUR_ANDROID_APP_ID";
	public static string RATE_LINK_IOS = "itms-apps://itunes.apple.com/app/idYOUR_IOS_APP_ID?action=write-review";
	public static string GAME_LINK_IOS = "https://itunes.apple.com/app/idYOUR_IOS_APP_ID";
	public static string FACEBOOK_PAGE_LINK = "https://www.facebook.com/examplegamestudio/";
	/// <summary>
	/// Serves as a 1-based index into ThemeSelectionForModes and GameModeController.ModeSettings
	/// and as a prefix of the best-score key. Any value other than 1 or 2 skips every mode branch
	/// below.
	/// </summary>
	public static int CurrentGameMode = 1;    //1 = Dodge, 2 = Defend
	/// <summary>
	/// Assigned in Awake; GiftsController reaches this instance through it to add stars.
	/// </summary>
	public static GameController _instance;

	[Header("==== Controllers ====")]
	public UIController uiController;
	public MissilesController missilesController;
	public CharController charController;
	public GiftsController giftsController;
	public AudioController audioController;
	public GameModeController gameModeController;
	public InputHandler inputHandler;
	public AchievementController achievementController;
	public IAP_Manager iAP_Manager;

	public Shield Mode2_Base_Shield;
	public ThemeSelection[] ThemeSelectionForModes;
	
	/// <summary>
	/// isGamePlaying gates all counting in Update; isPause freezes the save-me countdown without
	/// ending it.
	/// </summary>
	public static bool isGamePlaying, isPause;
	[HideInInspector]
	public Ads_Controller adController;
	[HideInInspector]
	public ThemeSelection _ThemeSelection;
	public CharacterSelection charSelection;

	/// <summary>
	/// Points per event. AddScore uses them during play, and E_UpdateScore uses them again to
	/// rebuild the final score from the run counters.
	/// </summary>
	public int Per_missilesPassedScore = 1;
	public int Per_closeEncounterScore = 2;
	public int Per_missilesDestroyedScore = 3;
	public int Per_missilesBonusScore = 5;

	[Header("==== Integers ====")]
	[HideInInspector]
	public int noOfRespawnDone;
	/// <summary>
	/// totalCurrency is the persisted star balance, written to key_totalStarCount by
	/// UpdateCurrency.
	/// </summary>
	public int totalCurrency, tempCurrency;
	public static int currentScore;
	[HideInInspector]
	public int SeekerMissile;
	/// <summary>
	/// Compared with levelSteps, which accumulates Time.deltaTime, so it is measured in seconds of
	/// scaled time: with 12, a level passes roughly every 12 seconds.
	/// </summary>
	public int distanceForEachLevel = 12;
	public int currentLevel = 1;
	#region // Update Achievement Values
	/// <summary>
	/// Lifetime seconds played in the current mode: previousTimeSpent is loaded in StartGame,
	/// distanceCovered is added each frame, and GameOver saves the sum.
	/// </summary>
	int totalTimeSpentInGame;
	int previousTimeSpent;
	int distanceCovered;
	int missilesPassed;
	int closeEncounter;
	int missilesDestroyed;
	int bonusGained;
	#endregion

	[Header("==== Audio Clips ====")]
	public AudioClip BonusCollected_Clip;
	public AudioClip ScoreSound_Clip;
	public AudioClip HighScore_Clip;
	public AudioClip Stamp_Clip;
	
	[Header("==== Misc ====")]
	public Shield shield;

	public PlayerStates currentPlayerState;
	public After321State _321State;

	/// <summary>
	/// levelSteps counts seconds toward the next level; tempValue counts toward the next distance
	/// tick.
	/// </summary>
	private float levelSteps;
	private float tempValue;
	private float GameStartTime;
	private float GameEndTime;

	#region // Score-Animation Bool Values
	[HideInInspector]
	public bool FirstValue;
	[HideInInspector]
	public bool SecondValue;
	[HideInInspector]
	public bool ThirdValue;
	[HideInInspector]
	public bool isAnimCompleted;
	#endregion

	/// <summary>
	/// Runs before any Start, so other components can use _instance from their Start.
	/// Ads_Controller.instance must already exist, because Start dereferences adController.
	/// </summary>
	private void Awake()
	{
		_instance = this;
		adController = Ads_Controller.instance;
	}

	private void Start()
	{
		Constants.NoOfGamesPlayed = PlayerPrefs.GetInt(Constants.key_totalGamesPlayedCount, 0);

		adController.gameController = this;

		// Any nonzero stored value counts as purchased; the key is written by
		// NoAdsPurchaseSuccessfull.
		Ads_Controller.AdsBought = PlayerPrefs.GetInt("adsDisabled") == 0 ? false : true;
		if (Ads_Controller.AdsBought == true)
		{
			uiController.BtnNoAds.interactable = false;
		}

		StartCoroutine(CheckSignIn());
	}

	/// <summary>
	/// If the player is already signed in, clears the GoogleSign flag and loads achievements. After
	/// 15 seconds, a player still not signed in stores 1 when the network is reachable and 0 when
	/// it is not.
	/// </summary>
	IEnumerator CheckSignIn()
	{
		if (Social.localUser.authenticated)
		{
            PlayerPrefs.SetInt("GoogleSign", 0);
            Social.LoadAchievements(GetAchievementProgress);
		}
		yield return new WaitForSeconds(15);

        if (Social.localUser.authenticated == false)
		{
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				PlayerPrefs.SetInt("GoogleSign", 0);
			}
			else
			{
				PlayerPrefs.SetInt("GoogleSign", 1);
			}
		}
	}

	private void Update()
	{
		if (isGamePlaying)
		{
			//Check for time spent in current game
			if (tempValue > 1f)
			{
				distanceCovered++;
				uiController.UpdateDistanceText(distanceCovered);
				tempValue = 0;
			}
			else
			{
				tempValue += Time.deltaTime;
			}


			//Check for level
			if (levelSteps >= distanceForEachLevel)
			{
				levelSteps = 0;
				currentLevel++;
				if (CurrentGameMode == 1)
				{
					float TempDurationBetweenSpawn = missilesController.DurationBetweenSpawn;
					if (TempDurationBetweenSpawn <= 1f)
					{
						TempDurationBetweenSpawn -= 0.75f;
						if (TempDurationBetweenSpawn < 0.5f)
						{
							TempDurationBetweenSpawn = 0.5f;
						}
					}
					else
					{
						TempDurationBetweenSpawn -= 0.15f;
					}
					missilesController.DurationBetweenSpawn = TempDurationBetweenSpawn;
				}
				else if (CurrentGameMode == 2)
				{
					missilesController.distanceToCreateNewMissile += 0.75f;
					if (missilesController.distanceToCreateNewMissile > 3f)
					{
						missilesController.distanceToCreateNewMissile = 3f;
					}
				}
				// Every level-up spawns one bonus.
				charController.SpawnBonus();
			}
			else
			{
				levelSteps += Time.deltaTime;
			}

			//Check for achivements
			totalTimeSpentInGame = previousTimeSpent + distanceCovered;
			if (totalTimeSpentInGame > 300 && totalTimeSpentInGame < 400)
			{
				if (CurrentGameMode == 1)
				{
					achievementController.DodgeModeTime_Achievement();
				}
				else if (CurrentGameMode == 2)
				{
					achievementController.DefendModeTime_Achievement();
				}
			}
		}
	}

	/// <summary>
	/// ResetValues must run before charController.StartGame and missilesController.StartGame so the
	/// missile spawn settings are reset first. CallAdd allows one interstitial check for this run,
	/// and the games-played count is incremented and saved at every start.
	/// </summary>
	public void StartGame()
	{
		Analytics.CustomEvent("Game Started", new Dictionary<string, object>
		{
			{"Plane", "Plane " + charSelection.SelectedIndex},
			{"Theme", _ThemeSelection.ThemeName},
			{"Game Mode", CurrentGameMode}
		});

		GameStartTime = Time.time;
		CallAdd = true;
		uiController.UpdateCurrentScore(0);
		uiController.UpdateDistanceText(0);
		isGamePlaying = true;
		uiController.mainMenUI.SetActive(false);
		uiController.gamePlayUI.SetActive(true);
		ResetValues();
		charController.StartGame();
		missilesController.StartGame();
		currentPlayerState = PlayerStates.Playing;
		SeekerMissile = 0;

		#region // Update Achievements Calcaulations
		if (CurrentGameMode == 1)
		{
			previousTimeSpent = PlayerPrefs.GetInt(Constants.key_DodgeModeTimeCount, 0);
		}
		else if (CurrentGameMode == 2)
		{
			previousTimeSpent = PlayerPrefs.GetInt(Constants.key_DefendModeTimeCount, 0);
		}
		#endregion

		Constants.NoOfGamesPlayed += 1;
		PlayerPrefs.SetInt(Constants.key_totalGamesPlayedCount, Constants.NoOfGamesPlayed);
		achievementController.GamePlayCountAchievement(Constants.NoOfGamesPlayed);
		noOfRespawnDone = 0;
	}

	/// <summary>
	/// The stored near-miss count is read, increased by one, passed to the achievement and saved
	/// back, so the count spans all runs.
	/// </summary>
	public void CloseEncounter(Vector3 pos)
	{
		closeEncounter++;
		uiController.PlayNearMissEffect(pos);

		//Handle Achievements
		achievementController.NearMissAchievement(PlayerPrefs.GetInt(Constants.key_NearMissCount) + 1);
	    PlayerPrefs.SetInt(Constants.key_NearMissCount, PlayerPrefs.GetInt(Constants.key_NearMissCount) + 1);

		AddScore(Per_closeEncounterScore);
	}

	public void MissilesDestroyed()
	{
		// DOKill stops a running shield flash so flashes do not stack. The shield then turns
		// opaque over 0.2 s and fades back to 0.3 alpha over 1.5 s.
		charController.spr_Shield.DOKill();
		charController.spr_Shield.DOColor(new Color(1, 1, 1, 1), 0.2f).OnComplete(() => { charController.spr_Shield.DOColor(new Color(1, 1, 1, 0.3f), 1.5f); });

		missilesDestroyed += 1;
		AddScore(Per_missilesDestroyedScore);
	}

	public void MissilesPassed()
	{
		missilesPassed++;
		AddScore(Per_missilesPassedScore);
	}

	public void BonusTriggered()
	{
		bonusGained += 1;

		// The star achievement receives the saved star total plus the bonuses from this run.
		achievementController.StarAchievement(bonusGained + PlayerPrefs.GetInt(Constants.key_totalStarCount));

		AddScore(Per_missilesBonusScore);
		audioController.PlayEffect(BonusCollected_Clip, 0.8f);
		#region // Update Level Value
		uiController.Txt_Level.transform.DOShakeScale(0.1f, 1, 10, 90);
		// The level labels show bonusGained, not currentLevel.
		uiController.Txt_Level.text = bonusGained.ToString();
		#endregion
		#region // Update FInal Score Level Value
		uiController.Txt_Total_LevelReached.text = bonusGained.ToString();
		#endregion

		charController.RemoveBonus();
	}

	public void AddScore(int Value)
	{
		uiController.PlayScoreEffect("+" + Value);
		// Resetting the scale to 1 before the 1.2 elastic tween makes quick hits restart the pop
		// from the same size.
		uiController.Txt_CurrentScore.transform.localScale = new Vector3(1, 1, 1);
		currentScore += Value;
		uiController.Txt_CurrentScore.transform.DOScale(1.2f, 0.4f).SetEase(Ease.OutElastic, 1.5f, 0.5f);
		uiController.UpdateCurrentScore(currentScore);

		if (CurrentGameMode == 1)
		{
			achievementController.ScoreAchievement_DodgeMode(currentScore);
		}
		else if (CurrentGameMode == 2)
		{
			achievementController.ScoreAchievement_DefendMode(currentScore);
		}
	}

	/// <summary>
	/// Saves the new balance at once and starts the UI's counter coroutine by name.
	/// </summary>
	public void UpdateCurrency(int currency)
	{
		totalCurrency += currency;
		achievementController.StarAchievement(totalCurrency);
		PlayerPrefs.SetInt(Constants.key_totalStarCount, totalCurrency);
		uiController.StartCoroutine("UpdateCurrencyE");
	}

	/// <summary>
	/// Only checks the balance and never deducts; when stars are short it opens the buy-stars
	/// panel.
	/// </summary>
	public bool CheckCurrency(int Cost)
	{
		if (totalCurrency >= Cost)
		{
			return true;
		}
		uiController.Panel_Open(uiController.buyStarsUI);
		return false;
	}

	#region // Score Animations
	/// <summary>
	/// Shows the final tally in stages. The score is rebuilt from the counters, for example 3 near
	/// misses, 10 passed, 2 bonuses, 40 distance and 1 destroyed give 6+10+10+40+3 = 69. The method
	/// awards bonus stars, reports and saves the best score, and then adds each stage to the UI
	/// total as the flags allow.
	/// </summary>
	public IEnumerator E_UpdateScore()
	{
		uiController.imgHighScore.SetActive(false);
		uiController.PreviousScore = 0;
		uiController.TotalScore = 0;

		#region // Score-Animation Bool Initialization
		FirstValue = false;
		SecondValue = false;
		ThirdValue = false;
		isAnimCompleted = false;
		#endregion

		bool isBestScore = false;

		// Keeps a copy of distanceCovered so the displayed and scored distance match.
		int FinalDistanceCovered = distanceCovered;

		Analytics.CustomEvent("Levels Reached", new Dictionary<string, object>
		 {
			{"Max Level", currentLevel},
		 });

		Analytics.CustomEvent("Game Time", new Dictionary<string, object>
		{
			{"Game Play Duration", GameEndTime}
		});

		// Built from the counters rather than from currentScore, although both use the same
		// per-event values.
		int finalScore = (closeEncounter * Per_closeEncounterScore) + (missilesPassed * Per_missilesPassedScore) + (bonusGained * Per_missilesBonusScore) + FinalDistanceCovered + (missilesDestroyed * Per_missilesDestroyedScore);
		Debug.Log("Final Score " + finalScore);
		uiController.Txt_FinalScore.text = "0";
		uiController.Txt_LastScore.text = "Last: " + finalScore.ToString();

		// Each collected bonus converts into Per_missilesBonusScore stars, for example 2 bonuses
		// give 10 stars.
		UpdateCurrency(bonusGained * Per_missilesBonusScore);

		ReportScore(CurrentGameMode, finalScore);

		// The key is the mode number followed by bestScore_Key, so each mode keeps its own best. A
		// missing key reads as 0, so the first positive score is a best.
		if (finalScore > PlayerPrefs.GetInt(CurrentGameMode + (Constants.bestScore_Key)))
		{
			isBestScore = true;
			PlayerPrefs.SetInt(CurrentGameMode + (Constants.bestScore_Key), finalScore);
			uiController.Txt_BestScore.text = "Best: " + finalScore.ToString();
		}

		uiController.Txt_Total_DistanceCovered.text = FinalDistanceCovered + " x " + 1;
		uiController.TotalScore += FinalDistanceCovered;
		uiController.UpdateFinalScore(uiController.TotalScore);

		while(FirstValue == false)
		{
			yield return null;
		}

		uiController.Txt_Total_BonusCollected.text = bonusGained.ToString() + " x " + Per_missilesBonusScore;
		if (bonusGained > 0)
		{
			uiController.TotalScore += bonusGained * Per_missilesBonusScore;
			uiController.UpdateFinalScore(uiController.TotalScore);
		}
		else 
		{
			SecondValue = true;
		}

		while(SecondValue == false)
		{
			yield return null;
		}

		uiController.Txt_Total_MissilesDestroyed.text = missilesDestroyed.ToString() + " x " + Per_missilesDestroyedScore;
		// Mode 1 shows close encounters and then adds missiles passed and destroyed together. Mode
		// 2 adds only the missiles destroyed.
		if (CurrentGameMode == 1)
		{
			uiController.Txt_Total_CloseEncounter.text = closeEncounter.ToString() + " x " + Per_closeEncounterScore;
			if (closeEncounter > 0)
			{
				uiController.TotalScore += closeEncounter * Per_closeEncounterScore;
				uiController.UpdateFinalScore(uiController.TotalScore);
			}
			
			else
             {
				ThirdValue = true;
			}
			while (ThirdValue == false)
			{
				yield return null;
			}

			uiController.Txt_Total_MissilesPassed.text = missilesPassed.ToString() + " x " + Per_missilesPassedScore;
			if (missilesPassed > 0 || missilesDestroyed > 0)
			{
				uiController.TotalScore += missilesPassed * Per_missilesPassedScore + missilesDestroyed * Per_missilesDestroyedScore;
				uiController.UpdateFinalScore(uiController.TotalScore);
			}
		}
		else
		{
			if (missilesDestroyed > 0)
			{
				uiController.TotalScore += missilesDestroyed * Per_missilesDestroyedScore;
				uiController.UpdateFinalScore(uiController.TotalScore);
			}
		}

		// Set only after every stage has been added.
		isAnimCompleted = true;

		yield return new WaitForSeconds(0.75f);
		if (isBestScore)
		{
			if (CurrentGameMode == 1)
			{
				Analytics.CustomEvent("Player High Score", new Dictionary<string, object>
				{
					{"Save The Plane High Score", finalScore}
				});
			}
            else if (CurrentGameMode == 2)
            {
				Analytics.CustomEvent("Player High Score", new Dictionary<string, object>
				{
					{"Save The Plane Island", finalScore}
				});
			}


			audioController.PlayEffect(HighScore_Clip, 0.8f);
			uiController.imgHighScore.SetActive(true);

			yield return new WaitForSeconds(0.12f);

			audioController.PlayEffect(Stamp_Clip, 0.8f);
			uiController.gameOverUI.GetComponent<RectTransform>().DOShakePosition(1f, 10f);
		}

		yield return new WaitForSeconds(0.5f);
		uiController.Txt_UpdateFinalScore.gameObject.SetActive(false);
		uiController.Txt_FinalScore.rectTransform.localScale = Vector3.one;
	}

	#endregion

	/// <summary>
	/// Always true in the editor. On a device it needs a loaded rewarded ad, network access and
	/// fewer than two respawns in this run.
	/// </summary>
	public bool CheckForSaveMe()
	{
		if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
		{
			return true;
		}

		if (adController.Has_Rewarded() &&
			Application.internetReachability != NetworkReachability.NotReachable)
		{
			if (noOfRespawnDone < 2)
			{
				return true;
			}

			return false;
		}
		return false;
	}

	public void SaveMeFeature()
	{
		uiController.SaveMePanel.SetActive(true);
		uiController.SaveMePanel.transform.DOScale(1f, 0.4f).SetEase(Ease.OutElastic, 1.5f, 0.5f);
		StartTimer();
	}

	public void StartTimer()
	{
		saveMeCountBool = true;
		// The coroutine is started by name so StopTimer can stop it by the same name.
		StartCoroutine("SaveMeCount");
	}

	public void StopTimer()
	{
		saveMeCountBool = false;
		StopCoroutine("SaveMeCount");
	}

	bool saveMeCountBool;

	/// <summary>
	/// Counts 5 down by 0.02 per step, which is 250 steps, each waiting at least 0.015 s of scaled
	/// time and at least one frame. At zero it calls CancelRewarded; while paused it only yields
	/// frames.
	/// </summary>
	IEnumerator SaveMeCount()
	{
		float count = 5;
		while (saveMeCountBool == true)
		{
			if (isPause == false)
			{
				count -= 0.02f;
				yield return new WaitForSeconds(0.015f);
				if (count <= 0f)
				{
					saveMeCountBool = false;
					uiController.CancelRewarded();
				}
			}
			else
			{
				yield return null;
			}
		}
	}

	/// <summary>
	/// Stops the counting in Update. RewardPanel is not MainMenu, so losing focus now still opens
	/// the pause panel.
	/// </summary>
	public void PlaneCrashed()
	{
		uiController.BtnPause.SetActive(false);
		charController.PlaneCrashed();
		isGamePlaying = false;
		currentPlayerState = PlayerStates.RewardPanel;
	}

	/// <summary>
	/// Resets the spawn gap and saves lifetime mode time. Setting MainMenu stops later focus loss
	/// from opening the pause panel. GameEndTime must be computed before the coroutine starts,
	/// because it reads that value in its first step.
	/// </summary>
	public void GameOver()
	{
		uiController.gameOverUI.SetActive(true);
		uiController.gamePlayUI.SetActive(false);
		uiController.BtnPause.SetActive(true);
		missilesController.DurationBetweenSpawn = missilesController.DefaultSpawnTime;

		#region //Save UpdatedTime In Here
		if (CurrentGameMode == 1)
		{
			PlayerPrefs.SetInt(Constants.key_DodgeModeTimeCount, totalTimeSpentInGame);
		}
		else if (CurrentGameMode == 2)
		{
			PlayerPrefs.SetInt(Constants.key_DefendModeTimeCount, totalTimeSpentInGame);
		}
		#endregion

		currentPlayerState = PlayerStates.MainMenu;

		GameEndTime = Time.time - GameStartTime;
		StartCoroutine(E_UpdateScore());
	}

	/// <summary>
	/// Limits ShowAdAfterDie to one check per run; StartGame sets it again.
	/// </summary>
	public bool CallAdd;

	/// <summary>
	/// The first interstitial is shown once the games played exceed firstTimeAdShownAfterAmount.
	/// Each ad after that needs the count to exceed the stored next count, which is set to games
	/// played + 8: an ad at game 5 stores 13, so the next ad comes at game 14. Without a ready ad
	/// the check for this run is used up.
	/// </summary>
	public void ShowAdAfterDie()
	{
		if (adController != null && CallAdd == true)
		{
			CallAdd = false;
			//For First Time : 
			if (PlayerPrefs.GetInt(Constants.key_FirstTimeAdShown) == 0)
			{
				if (Constants.NoOfGamesPlayed > Constants.firstTimeAdShownAfterAmount )
				{
					if (adController.Has_Interstitial())
					{
						PlayerPrefs.SetInt(Constants.key_FirstTimeAdShown, 1);
						PlayerPrefs.SetInt(Constants.key_NextAdShowCount, (Constants.NoOfGamesPlayed + 8));
						adController.Show_Interstitial();
					}
				}
			}
			else
			{
				if(Constants.NoOfGamesPlayed > PlayerPrefs.GetInt(Constants.key_NextAdShowCount))
				{
					if (adController.Has_Interstitial())
					{
						PlayerPrefs.SetInt(Constants.key_NextAdShowCount, (Constants.NoOfGamesPlayed + 8));
						adController.Show_Interstitial();
					}
				}
			}
		}
	}

	/// <summary>
	/// Clears the run counters, missile spawn settings, result labels and shield health before a
	/// run.
	/// </summary>
	public void ResetValues()
	{
		distanceCovered = 0;
		missilesPassed = 0;
		closeEncounter = 0;
		missilesDestroyed = 0;
		currentLevel = 1;
		bonusGained = 0;
		levelSteps = 0;
		currentScore = 0;
		missilesController.distanceToCreateNewMissile = 2.5f;
		missilesController.DurationBetweenSpawn = 2f;

		//For FinalReset : 
		uiController.Txt_Total_CloseEncounter.text = closeEncounter.ToString();
		uiController.Txt_Total_MissilesDestroyed.text = missilesDestroyed.ToString();
		uiController.Txt_Total_MissilesPassed.text = missilesPassed.ToString();
		uiController.Txt_Total_BonusCollected.text = bonusGained.ToString();
		uiController.Txt_Total_LevelReached.text = currentLevel.ToString();

		uiController.Txt_Level.text = "0";
		shield.currenHealth = shield.totalHealth;
		uiController.Img_HealthBar.fillAmount = 1;
	}

	/// <summary>
	/// Losing focus and being paused both lead to GamePaused(true); regaining them leads to
	/// GamePaused(false).
	/// </summary>
	void OnApplicationFocus(bool hasFocus)
	{
		GamePaused(!hasFocus);
	}

	void OnApplicationPause(bool pauseStatus)
	{
		GamePaused(pauseStatus);
	}

	/// <summary>
	/// Outside the main menu, pausing sets the time scale to 0, mutes missile and plane sounds and
	/// shows the pause panel. It also schedules notifications from the gift's remaining seconds.
	/// Resuming does not unpause the game; it recomputes the gift timer from the clock and cancels
	/// notifications, and ResumeGame later restores play.
	/// </summary>
	public void GamePaused(bool condition)
	{
		if (condition)
		{
			if (currentPlayerState != PlayerStates.MainMenu)
			{
				isPause = true;
				TimeScale(0);
				AudioController.instance.Mute_MissilesAndPlanesSound(true);
				uiController.Obj321.SetActive(false);
                uiController.PausePanel.transform.localScale = new Vector3(1, 1, 1);
				uiController.PausePanel.SetActive(true);
			}

			if (NotificationController._instance != null)
			{
				Debug.Log("Creating Notification .................");
				NotificationController._instance.CreateNotifications(
					giftsController.remainingTime
				);
			}
		}
		else
		{
			giftsController.UpdateTimeReference();

			if (NotificationController._instance != null)
			{
				NotificationController._instance.CancelAll();
			}
		}
	}

	/// <summary>
	/// Skipped in the editor. Each mode posts to its own leaderboard ID, and the result is only
	/// logged.
	/// </summary>
	public void ReportScore(int GameModeIndex, int Score)
	{
		if (Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.OSXEditor)
		{
			if (GameModeIndex == 1)
			{
				Social.ReportScore(Score, GPGSIds.leaderboard_dodge__mode, (bool success) =>
				{
					if (success)
					{
						Debug.Log("Successfully Posted Score");
					}
					else
					{
						Debug.Log("Error In Posting Score");
					}
				});
			}
			else if (GameModeIndex == 2)
			{
				Social.ReportScore(Score, GPGSIds.leaderboard_defend_island_mode, (bool success) =>
				{
					if (success)
					{
						Debug.Log("Successfully Posted Score");
					}
					else
					{
						Debug.Log("Error In Posting Score");
					}
				});
			}
		}
	}

	/// <summary>
	/// _321State records which action follows the countdown; ResumeGame resets it to None.
	/// </summary>
	public enum After321State
	{
		None,
		Resume,
		Respawn
	}

	/// <summary>
	/// A value of 0 also freezes the Time.deltaTime counters in Update and WaitForSeconds in the
	/// coroutines here.
	/// </summary>
	public void TimeScale(float value)
	{
		Time.timeScale = value;
	}


	/// <summary>
	/// Applies the mode's theme at once, saves the mode and takes the plane speed from
	/// GameModeController.
	/// </summary>
	public void RetrieveGameMode()
	{
		_ThemeSelection = ThemeSelectionForModes[CurrentGameMode - 1];
		_ThemeSelection.SetThemes();

		PlayerPrefs.SetInt(Constants.currentGameMode_Key, CurrentGameMode);

		charController.speed = gameModeController.ChangeMode(CurrentGameMode);
	}

	/// <summary>
	/// When a theme is already active, a fade is started and the old themes are disabled after 0.5
	/// s, so the switch happens during the fade. The mode is then saved and the plane speed
	/// updated, as in RetrieveGameMode.
	/// </summary>
	public void UpdateGameModeRefrences()
	{
		if (_ThemeSelection != null)
		{
			uiController.Fade(null, null);
			_ThemeSelection.Invoke("DisableAllThemes", 0.5f);
		}

		_ThemeSelection = ThemeSelectionForModes[CurrentGameMode - 1];

		if (_ThemeSelection == null)
		{
			_ThemeSelection.SetThemes();
		}
		else
		{
			_ThemeSelection.Invoke("SetThemes", 0.5f);
		}

		PlayerPrefs.SetInt(Constants.currentGameMode_Key, CurrentGameMode);
		charController.speed = gameModeController.ChangeMode(CurrentGameMode);
	}

	public void MissileHitWorld()
	{
		Mode2_Base_Shield.Missile_Hit();

		audioController.PlayEffect("Missile_Hit_Island", 0.8f);

		// Shakes the camera only when it is not already tweening, so repeated hits do not stack
		// shakes.
		if (!DOTween.IsTweening(Camera.main))
		{
			Camera.main.DOShakePosition(0.1f, 0.3f);
		}
	}

	public void ResumeGame()
	{
		isPause = false;
		_321State = After321State.None;

		uiController.Obj321.SetActive(false);
		TimeScale(1);

		// Missile and plane sounds are unmuted only when SFX is enabled, so a muted setting stays
		// muted after pause.
		if (AudioController.instance.isSFXEnabled)
		{
			AudioController.instance.Mute_MissilesAndPlanesSound(false);
		}
	}

	public void RespawnGame()
	{
		// Refills the shield before the plane respawns; mode 2 also spawns missile warnings again.
		shield.currenHealth = shield.totalHealth;
		uiController.DecreaseHealth(1);

		uiController.Obj321.SetActive(false);
		TimeScale(1);
		charController.RespawnPlayer();
		uiController.BtnPause.SetActive(true);
		if (CurrentGameMode == 2)
		{
			missilesController.SpawnWarnings();
		}
	}

	public void NoAdsPurchaseSuccessfull()
	{
		uiController.BtnNoAds.interactable = false;
		// Saves the flag that Start reads to disable the No Ads button.
		PlayerPrefs.SetInt("adsDisabled", 1);
		Ads_Controller.AdsBought = true;
	}

	public void StarsBought(int Value)
	{
		UpdateCurrency(Value);
	}

	/// <summary>
	/// Callback passed to Social.LoadAchievements in CheckSignIn.
	/// </summary>
	void GetAchievementProgress(IAchievement[] a_achievements)
	{

	}
}
