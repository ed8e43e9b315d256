/*
 * Plays the game through the shown stubs, with one xUnit fact for each feature a player meets.
 * Each test starts with Launch and an optional set of saved preferences. It then feeds command
 * strings to Do: taps, waits in seconds, key presses, focus changes, and button presses written as
 * Class.Method with an optional argument. Afterwards it checks UI objects and their texts,
 * PlayerPrefs, the state the stubs record, and the captured console output. Timed behaviour is
 * pinned by waiting just short of a deadline and then just past it. Calling Launch again with the
 * same prefs object restarts the game on what the first run saved.
 */
using System;
using System.Linq;
using Unity.Notifications.Android;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// One test for each thing the game offers a player, driven as a player would through the
/// example's scenes and commands.
/// </summary>
public class FeatureTests : GameTest
{
	[Fact]
	public void SplashLoadsTheMenuWithStarsBestScoreAndGift()
	{
		// Best scores are kept per mode with the mode number as a prefix; with no gameMode saved,
		// the menu shows mode 1's best.
		Launch(Prefs("totalStarCollected=40", "1bestScore=17"));

		Assert.True(ui.mainMenUI.activeInHierarchy);
		Assert.Equal("40", Text("Txt_Currency"));
		Assert.Equal("Best: 17", Text("Txt_BestScore"));
		Assert.True(Find("giftImage").activeInHierarchy);
	}

	[Fact]
	public void DodgeRunSendsMissilesAfterWarningsAndATapReversesThePlane()
	{
		Launch();
		StartLongRun();
		var warnings = game.missilesController.PooledWarnings;
		// Single frames are stepped until a pooled warning turns on, so the timing below starts
		// from the moment it appears.
		while (!warnings.Any(w => w.activeSelf))
		{
			Engine.Frame();
		}
		var warning = warnings.First(w => w.activeSelf).GetComponent<Warnings>();
		Assert.False(warning.MissileToSpawn.activeSelf);
		Do("wait 1.1");
		Assert.True(warning.MissileToSpawn.activeSelf);
		Assert.False(warning.gameObject.activeSelf);

		Do("wait 9");
		Assert.True(int.Parse(Text("Txt_Distance")) >= 9);
		Assert.True(int.Parse(Text("Txt_CurrentScore")) > 0);

		var plane = game.charController.transform;
		// Gives the z of the cross product of the plane's position before and after one frame, and
		// its sign is the turning direction around the origin: from (1,0) to (0.9,0.1) gives 1*0.1
		// - 0*0.9 = 0.1, counter-clockwise.
		float Turn()
		{
			var before = plane.position;
			Engine.Frame();
			return before.x * plane.position.y - before.y * plane.position.x;
		}
		float turn = Turn();
		Do("tap");
		// A negative product means the sign flipped, so the tap reversed the turn.
		Assert.True(Turn() * turn < 0);
	}

	[Fact]
	public void DefendScoresShieldHitsAndEndsWhenTheIslandIsDestroyed()
	{
		Launch();
		// Mode 2 is chosen from the menu, and the tap starts the defend run.
		Do("press UIController.SelectGameMode 2", "wait 1", "tap");
		Assert.True(game.Mode2_Base_Shield.gameObject.activeInHierarchy);

		// Within the shield's reach and the island's at once: the shield stops it.
		NextMissile().transform.position = game.charController.spr_Shield.transform.position * 0.65f;
		Engine.Frame();
		Assert.Equal("3", Text("Txt_CurrentScore"));
		Assert.Equal(5, game.shield.currenHealth);

		NextMissile().transform.position = Vector3.zero;
		Do("wait 1.1");
		// One missile reaching the island takes the bar from 1 to 0.8, a fifth. Hits 2 to 5 in the
		// loop below then empty it and end the game.
		Assert.Equal(0.8f, ui.Img_HealthBar.fillAmount, 3);
		for (int hit = 2; hit <= 5; hit++)
		{
			NextMissile().transform.position = Vector3.zero;
			Engine.Frame();
		}
		Assert.False(GameController.isGamePlaying);
		// Declining the rewarded offer leads to the game-over screen, which shows the emptied
		// health bar.
		Do("wait 0.6", "press UIController.CancelRewarded", "wait 1");
		Assert.True(ui.gameOverUI.activeSelf);
		Assert.Equal(0, ui.Img_HealthBar.fillAmount, 3);
	}

	[Fact]
	public void SaveMeRespawnsTwiceAfterTheAdThenTheRunEndsOnce()
	{
		Launch();
		Do("tap");
		// Two crashes in a row are each saved by a rewarded video, then the pause panel, Ready and
		// the three-second countdown, each time back to playing.
		for (int respawn = 0; respawn < 2; respawn++)
		{
			Crash();
			Do("wait 0.6");
			Assert.True(ui.SaveMePanel.activeSelf);
			Do("press UIController.OnClick_SaveMe");
			Assert.True(ui.PausePanel.activeSelf);
			Do("press UIController.ReadyBtn");
			Assert.True(ui.Obj321.activeSelf);
			Do("wait 3.1");
			Assert.False(ui.Obj321.activeSelf);
			Assert.Equal(PlayerStates.Playing, game.currentPlayerState);
			Assert.True(GameController.isGamePlaying);
		}
		// Both rescues showed the rewarded video, one each.
		Assert.Equal(2, Count("rewarded video shown"));

		Crash();
		Do("wait 1");
		// A third crash offers no save-me panel. The game-over screen comes between 1 and 1.4 s
		// after it.
		Assert.False(ui.SaveMePanel.activeSelf);
		Assert.False(ui.gameOverUI.activeSelf);
		Do("wait 0.4");
		Assert.True(ui.gameOverUI.activeSelf);
		Do("wait 5");
		// Five more seconds still give one final tally, so the game-over sequence runs once.
		Assert.Equal(1, Count("Final Score"));
	}

	[Fact]
	public void GameOverTalliesTheRunKeepsTheBestAndCreditsStars()
	{
		Launch(Prefs("2bestScore=500"));
		StartLongRun();
		Do("wait 14");
		Crash();
		Do("wait 0.6", "press UIController.CancelRewarded", "wait 6");

		// Parses a line such as "12 x 5" into 60. A text without " x " yields its single number,
		// since Aggregate returns a lone element unchanged.
		int Line(string name) => Text(name).Split(" x ").Select(int.Parse).Aggregate((a, b) => a * b);
		int bonus = Line("Txt_Total_BonusCollected");
		Assert.True(bonus > 0);
		// The final score is the sum of the five tally lines.
		Assert.Equal(Line("Txt_Total_DistanceCovered") + bonus + Line("Txt_Total_CloseEncounter") + Line("Txt_Total_MissilesPassed") + Line("Txt_Total_MissilesDestroyed"), int.Parse(Text("Txt_FinalScore")));
		Assert.Equal(Text("Txt_LastScore"), "Last: " + Text("Txt_FinalScore"));
		// With no mode 1 best saved, this run becomes the best. Mode 2's saved 500 stays as it
		// was.
		Assert.Equal(int.Parse(Text("Txt_FinalScore")), PlayerPrefs.GetInt("1bestScore"));
		Assert.Equal(500, PlayerPrefs.GetInt("2bestScore"));
		// Stars credited equal the bonus line's product, and the menu shows them after leaving
		// game over.
		Assert.Equal(bonus, game.totalCurrency);
		Do("press UIController.OnClick_GameOverScreen", "wait 1");
		Assert.True(ui.mainMenUI.activeSelf);
		Assert.Equal(bonus.ToString(), Text("Txt_Currency"));
	}

	[Fact]
	public void InterstitialComesAfterEightGamesThenEveryEight()
	{
		Launch();
		// A run that is started and then left from the pause menu.
		void Quit() => Do("tap", "key Escape", "press UIController.OnClick_MainMenuFromPause", "wait 0.6");
		void Lose()
		{
			Do("tap");
			Crash();
			Do("wait 0.6", "press UIController.CancelRewarded", "wait 1", "press UIController.BtnBackToMM", "wait 0.6");
		}
		// Eight runs are left from the pause menu and the ninth is lost. By then exactly one
		// interstitial has been shown.
		for (int game = 1; game <= 8; game++)
		{
			Quit();
		}
		Lose();
		Assert.Equal(1, Count("interstitial shown"));
		// Games 10 to 16 are quit and game 17 is lost with the count still 1. The second
		// interstitial only comes with game 18.
		for (int game = 10; game <= 16; game++)
		{
			Quit();
		}
		Lose();
		Assert.Equal(1, Count("interstitial shown"));
		Lose();
		Assert.Equal(2, Count("interstitial shown"));
	}

	[Fact]
	public void PauseButtonBackKeyAndLeavingPauseUntilReadyAndTheCountdown()
	{
		Launch();
		Do("tap", "wait 1");
		// Pause is reached three ways: the button, the back key and losing focus. Each must freeze
		// time at scale 0 and resume after the countdown.
		foreach (var pause in new[] { "press UIController.Btn_Pause", "key Escape", "focus off" })
		{
			Do(pause, "wait 1");
			Assert.True(ui.PausePanel.activeSelf);
			Assert.Equal(0, Time.timeScale);
			string distance = Text("Txt_Distance");
			// The countdown ends between 2.9 and 3.1 s after Ready. Distance must not move during
			// it, as time stays stopped.
			Do("focus on", "press UIController.ReadyBtn", "wait 2.9");
			Assert.True(ui.Obj321.activeSelf);
			Assert.Equal(distance, Text("Txt_Distance"));
			Do("wait 0.2");
			Assert.False(ui.Obj321.activeSelf);
			Assert.Equal(1, Time.timeScale);
		}
		Do("key Escape", "press UIController.OnClick_MainMenuFromPause");
		Assert.True(ui.mainMenUI.activeSelf);
		Assert.False(ui.gamePlayUI.activeSelf);
		Assert.False(GameController.isGamePlaying);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void BackKeyOnTheMenuClosesTheTopPanelThenQuitsWhenPressedTwice()
	{
		Launch();
		Do("press UIController.GIMenuOpen PlaneShop", "wait 1");
		// This stacks the plane shop, then a star shop opened over it, ready for the back key to
		// unwind one panel per press.
		Do("press CharacterSelection.SwipeLeft", "press CharacterSelection.OnClick_SelectedBtn", "press UIController.AddShopPanel buyStarsUI");
		Do("key Escape");
		Assert.False(ui.buyStarsUI.activeSelf);
		Assert.True(Find("PlaneShop").activeSelf);
		Do("key Escape");
		Assert.False(Find("PlaneShop").activeSelf);
		Do("press UIController.WatchVideo", "key Escape");
		Assert.False(ui.WatchAdUI.activeSelf);

		// With nothing open, Escape quits only on a second press. A gap of 0.6 s does not quit,
		// but 0.3 s does.
		Do("wait 1", "key Escape", "wait 0.6", "key Escape");
		Assert.False(Engine.quitRequested);
		Do("wait 0.3", "key Escape");
		Assert.True(Engine.quitRequested);
	}

	[Fact]
	public void ModeChoiceSwitchesBestScoreThemesAndWorld()
	{
		Launch(Prefs("1bestScore=12", "2bestScore=30"));
		// Picking the mode already chosen leaves the mode panel open. Picking mode 2 below closes
		// it and switches the best score, theme and world.
		Do("press UIController.GIMenuOpen SelectGameModeUI", "press UIController.SelectGameMode 1", "wait 1");
		Assert.True(ui.SelectGameModeUI.activeSelf);
		Assert.Equal("Best: 12", Text("Txt_BestScore"));

		Do("press UIController.SelectGameMode 2", "wait 1");
		Assert.False(ui.SelectGameModeUI.activeSelf);
		Assert.Equal("Best: 30", Text("Txt_BestScore"));
		Assert.Equal("Moon", game._ThemeSelection.ThemeName);
		Assert.True(Find("ThemeMoon").activeSelf);
		Assert.False(Find("ThemeDay").activeSelf);
		Assert.True(game.Mode2_Base_Shield.gameObject.activeSelf);
		Assert.False(Find("Passed").activeSelf);
		Assert.Equal(2, PlayerPrefs.GetInt("gameMode"));
	}

	[Fact]
	public void PlaneShopBuysWithStarsSelectsAndSendsThePoorToTheStarShop()
	{
		Launch(Prefs("totalStarCollected=150"));
		Do("press UIController.GIMenuOpen PlaneShop", "wait 0.5", "press CharacterSelection.SwipeLeft");
		// The second plane costs 100, so 150 stars leave 50 after buying, and the purchase is
		// saved per plane.
		Assert.Equal("100 Stars", Text("Txt_PlaneTheme"));
		Do("press CharacterSelection.OnClick_SelectedBtn", "wait 4");
		Assert.Equal("50", Text("Txt_Currency"));
		Assert.Equal(1, PlayerPrefs.GetInt("Plane2isBought"));

		Do("press CharacterSelection.OnClick_SelectedBtn");
		Assert.Equal("Selected", Text("Txt_PlaneTheme"));
		// ticks and Trails are indexed by plane, so index 1 is the plane just bought and selected.
		Assert.True(game.charSelection.ticks[1].activeSelf);
		Assert.False(game.charSelection.ticks[0].activeSelf);
		Assert.True(game.charSelection.Trails[1].activeSelf);

		// The third plane cannot be afforded with 50 stars. The star shop opens instead and
		// nothing is charged or saved.
		Do("press CharacterSelection.SwipeLeft", "press CharacterSelection.OnClick_SelectedBtn", "wait 1");
		Assert.True(ui.buyStarsUI.activeSelf);
		Assert.Equal(50, game.totalCurrency);
		Assert.Equal(0, PlayerPrefs.GetInt("Plane3isBought"));
	}

	[Fact]
	public void ThemeShopBuysAndSelectsPerModeAndKeepsThemAcrossARestart()
	{
		var prefs = Prefs("totalStarCollected=1000");
		Launch(prefs);
		Do("press UIController.GIMenuOpen ThemeShop", "wait 0.5", "press UIController.OnSwipeLeft");
		// The first press buys the theme and the second selects it. The two themes bought across
		// the modes take 1000 stars down to 300.
		Do("press UIController.Btn_SelectTheme", "press UIController.Btn_SelectTheme", "wait 1.1");
		Assert.True(Find("ThemeNight").activeSelf);
		Assert.False(Find("ThemeDay").activeSelf);
		Do("press UIController.GIMenuClose ThemeShop", "press UIController.SelectGameMode 2", "wait 1");
		Do("press UIController.GIMenuOpen ThemeShop", "wait 0.5", "press UIController.OnSwipeRight");
		Do("press UIController.Btn_SelectTheme", "press UIController.Btn_SelectTheme", "wait 1.1");
		Assert.True(Find("ThemeIce").activeSelf);
		Assert.Equal(300, game.totalCurrency);

		// The restart keeps Ice for mode 2, the mode last chosen, while mode 1 comes back to
		// Night.
		Launch(prefs);
		Assert.True(Find("ThemeIce").activeSelf);
		Assert.Equal("300", Text("Txt_Currency"));
		Do("press UIController.SelectGameMode 1", "wait 1.1");
		Assert.True(Find("ThemeNight").activeSelf);
		Assert.Equal("Night", game._ThemeSelection.ThemeName);
		// The carousel turns to the saved theme.
		Do("press UIController.GIMenuOpen ThemeShop", "wait 0.5");
		game._ThemeSelection.StartCoroutine(game._ThemeSelection._waitForRefrences());
		Do("wait 0.6", "press UIController.Btn_SelectTheme");
		Assert.Equal("Selected", Text("Txt_SelectTheme"));
	}

	[Fact]
	public void FreeGiftGivesTenStarsOnceARoundAndANotificationWhileAway()
	{
		Launch();
		Do("press GiftsController.CollectGift", "wait 1.5");
		Assert.Equal("10", Text("Txt_Currency"));
		Assert.True(ui.YouGotCoinsUI.activeSelf);
		// The timer shows minutes above seconds, just under five minutes left after the 1.5 s
		// waited.
		Assert.Equal("04\n59", Text("timeText"));
		Assert.False(Find("giftImage").activeSelf);

		// Collecting again in the same round adds nothing.
		Do("press UIController.Panel_Close YouGotCoinsUI", "press GiftsController.CollectGift", "wait 1");
		Assert.Equal(10, game.totalCurrency);

		// Losing focus while the gift is pending schedules one notification about five minutes
		// ahead, matching the timer. Regaining focus cancels it, through CancelAllNotifications.
		Do("focus off");
		var notification = Assert.Single(AndroidNotificationCenter.Scheduled);
		Assert.InRange((notification.FireTime - DateTime.Now).TotalSeconds, 290, 300);
		Do("focus on");
		Assert.Empty(AndroidNotificationCenter.Scheduled);
	}

	[Fact]
	public void WatchingAVideoAddsStarsAndSaysSo()
	{
		Launch();
		Do("press UIController.WatchVideo");
		// The video offer button only shows once the watch-video panel has opened.
		Assert.True(ui.Btn_WatchVideo.activeSelf);
		Do("press UIController.Btn_WatchAdsForCoins", "wait 1.5");
		Assert.Equal("20", Text("Txt_Currency"));
		Assert.True(ui.YouGotCoinsUI.activeSelf);
		Assert.StartsWith("You got 20 Stars", Text("Text_GotCoinsInfo"));
		// The background music is playing again once the video is over.
		Assert.True(AudioController.instance.bgSource.isPlaying);
	}

	[Fact]
	public void MusicAndEffectsTogglesAreKeptAcrossARestart()
	{
		var prefs = Prefs();
		Launch(prefs);
		Do("press UIController.SettingsBtn", "press UIController.Sound_Btn", "press UIController.SFX_Btn");
		Assert.False(AudioController.instance.bgSource.isPlaying);
		Assert.False(AudioController.instance.isSFXEnabled);

		// The restart must bring back both switches off, including muting the plane's own audio
		// source.
		Launch(prefs);
		Assert.False(AudioController.instance.bgSource.isPlaying);
		Assert.False(AudioController.instance.isSFXEnabled);
		Assert.True(game.charController.audioSource.mute);
		Do("press UIController.Sound_Btn", "press UIController.SFX_Btn");
		Assert.True(AudioController.instance.bgSource.isPlaying);
		Assert.False(game.charController.audioSource.mute);
	}

	[Fact]
	public void RateGivesStarsOnceAndThePromptShareAndPageLinksWork()
	{
		Launch();
		// Two presses still credit 100 stars once, and the store page link opens.
		Do("press UIController.RateAppBtn", "press UIController.RateAppBtn", "wait 2.5");
		Assert.Equal("100", Text("Txt_Currency"));
		Assert.Contains("OpenURL: " + GameController.GAME_LINK_ANDROID, output.ToString());

		var rateUs = game.GetComponent<RateUsController>();
		Do("press RateUsController.ShowRateUI");
		Assert.True(rateUs.panel.activeInHierarchy);
		// After Yes, the prompt no longer appears when asked again.
		Do("press RateUsController.YesButton", "wait 1.1");
		Assert.False(rateUs.overlay.activeSelf);
		Do("press RateUsController.ShowRateUI");
		Assert.False(rateUs.overlay.activeSelf);

		Do("press UIController.ShareBtn", "press UIController.FbLikeBtn");
		// The stub share prints "Share: subject: body", so the subject is Missiles and the body
		// begins with OMG.
		Assert.Contains("Share: Missiles: OMG", output.ToString());
		Assert.Contains("OpenURL: " + GameController.FACEBOOK_PAGE_LINK, output.ToString());
	}

	[Fact]
	public void ScoresAndAchievementsReachTheLeaderboard()
	{
		Launch();
		Do("tap", "wait 3");
		Crash();
		Do("wait 0.6", "press UIController.CancelRewarded", "wait 1");
		// The Social stub only records scores and achievements for a signed-in user, so these
		// checks also show that sign-in succeeded. It keeps each board's maximum, which here is
		// the saved best.
		long best = PlayerPrefs.GetInt("1bestScore");
		Assert.Equal(best, Social.scores[GPGSIds.leaderboard_dodge__mode]);
		Assert.Contains("achievement_games_1", Social.achievements);
	}

	[Fact]
	public void PurchasesAnswerUnpaidUntilTheStorePays()
	{
		Launch();
		foreach (var button in new[] { "PurchaseNoAds", "1000_PurchaseCoins", "2000_PurchaseCoins", "5000_PurchaseCoins", "12000_PurchaseCoins" })
		{
			Do("press UIController.OnClick_" + button);
		}
		// The purchasing stub declines every purchase, so each of the five buttons gets one
		// failure and changes nothing.
		Assert.Equal(5, Count("OnPurchaseFailed"));
		Assert.Equal(0, game.totalCurrency);
		Assert.True(ui.BtnNoAds.interactable);

		// ProcessPurchase is called directly, as the store would on payment. It credits 5000
		// stars, disables ads, saves that and greys out the no-ads button.
		game.iAP_Manager.ProcessPurchase(new PurchaseEventArgs(new Product(IAP_Manager.PRODUCT_5000_STARS)));
		game.iAP_Manager.ProcessPurchase(new PurchaseEventArgs(new Product(IAP_Manager.PRODUCT_NO_ADS)));
		Assert.Equal(5000, game.totalCurrency);
		Assert.False(ui.BtnNoAds.interactable);
		Assert.Equal(1, PlayerPrefs.GetInt("adsDisabled"));
		Assert.False(game.adController.Has_Interstitial());

		// The stubbed platform is Android, and the restore reports that it is not supported there.
		Do("press UIController.OnClick_RestorePurchase");
		Assert.Contains("RestorePurchases FAIL. Not supported on this platform", output.ToString());
	}

	[Fact]
	public void BackgroundFitsTheScreenAStarTwinklesAndTheShineReplays()
	{
		Launch();
		// A 1080x1920 screen at orthographic size 5 sees 10 units high and 5.625 wide, so these
		// scales fit a background of 10.8 by 19.2 units.
		Assert.Equal(5.625f / 10.8f, Find("Background").transform.localScale.x, 4);
		Assert.Equal(10f / 19.2f, Find("Background").transform.localScale.y, 4);

		// Within 17 s at least one star has shrunk below a quarter, and the shine animation has
		// ended at least twice.
		Do("wait 17");
		Assert.Contains(Find("Stars").GetComponentsInChildren<Stars>(), s => s.transform.localScale.x < 0.25f);
		Assert.True(Count("Anim End") >= 2);
	}
}
