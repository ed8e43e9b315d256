/*
 * Each fact relaunches the game through the base class, which resets static fields and
 * PlayerPrefs, so no test sees another's state. It then drives the game by commands, single frames
 * or direct calls, and asserts on scores, PlayerPrefs, achievement ids in Social and on-screen
 * text. Missile tests start from a seeded run and pin fields such as the spawn interval or plane
 * speed, so that only one effect is measured.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that the features rest on.
/// </summary>
public class RuleTests : GameTest
{
	[Fact]
	public void AchievementsUnlockTheBandReachedOrTheExactCount()
	{
		Launch();
		var achievements = game.achievementController;
		// Each value sits at or past a threshold: dodge 30 reaches only the 25 band, defend 100
		// matches exactly, 499 stars reaches only the 100 band, and 11 near misses unlock nothing,
		// so exactly three ids are expected.
		achievements.ScoreAchievement_DodgeMode(30);
		achievements.ScoreAchievement_DefendMode(100);
		achievements.StarAchievement(499);
		achievements.NearMissAchievement(11);
		// Sorting drops the unlock order, which the assertion does not test.
		Assert.Equal(new[] { "achievement_defend_score_100", "achievement_dodge_score_25", "achievement_stars_100" }, Social.achievements.OrderBy(a => a));
	}

	[Fact]
	public void SpawnsComeEveryTwoSecondsUntilALevelUpShortensThem()
	{
		Launch();
		StartLongRun();
		var warnings = game.missilesController.PooledWarnings;
		var active = new HashSet<GameObject>();
		int spawned = 0;
		// The loop runs 714 frames, within which six spawns occur while the level stays at 1;
		// another 0.2 s raises it to 2.
		for (int frame = 0; frame < 60 * 11.9f; frame++)
		{
			Engine.Frame();
			// A warning counts once when it turns active: Add returns false for one already seen,
			// and RemoveWhere forgets it once inactive, so a pooled warning that is reused counts
			// again.
			spawned += warnings.Count(w => w.activeSelf && active.Add(w));
			active.RemoveWhere(w => !w.activeSelf);
		}
		Assert.Equal(6, spawned);
		Assert.Equal(1, game.currentLevel);
		Do("wait 0.2");
		Assert.Equal(2, game.currentLevel);
		Assert.Equal(1.85f, game.missilesController.DurationBetweenSpawn, 3);
		Assert.True(game.charController.BonusObj.activeSelf);
	}

	[Fact]
	public void MissileTypesWidenWithTheLevel()
	{
		Launch();
		var missiles = game.missilesController;
		IEnumerable<MissileType> Types(int level)
		{
			game.currentLevel = level;
			var types = new SortedSet<MissileType>();
			// Fifty spawns give the random choice enough draws to show every allowed type;
			// ResetPools leaves no active warning, so Single finds just the new one.
			for (int i = 0; i < 50; i++)
			{
				missiles.SpawnWarnings();
				types.Add(missiles.PooledWarnings.Single(w => w.activeSelf).GetComponent<Warnings>().MissileToSpawn.GetComponent<Missiles>().missileType);
				missiles.ResetPools();
			}
			return types;
		}
		Assert.Equal(new[] { MissileType.Slow_And_In_Straight_Line }, Types(3));
		Assert.Equal(new[] { MissileType.Slow_And_In_Straight_Line, MissileType.Slow_And_Random_Center_Point }, Types(4));
		Assert.Equal(5, Types(14).Count());
	}

	[Fact]
	public void AMissileSkimmingThePlaneCountsANearMissAndAPass()
	{
		Launch(Prefs("nearMissCount=8"));
		var missile = LoneMissile();
		// With identity rotation and this offset the missile passes the plane without hitting it;
		// each pass adds 3 to the score and one near miss, taking the stored count from 8 to 10.
		missile.transform.rotation = Quaternion.identity;
		for (int skim = 1; skim <= 2; skim++)
		{
			missile.transform.position = game.charController.transform.position + new Vector3(0.45f, -1.2f);
			Do("wait 2");
			Assert.Equal(3 * skim, GameController.currentScore);
		}
		Assert.Equal(10, PlayerPrefs.GetInt("nearMissCount"));
		Assert.Contains("achievement_near_miss_10", Social.achievements);
	}

	[Fact]
	public void MissilesThatCollideScoreOnceAndBothGoBackToThePool()
	{
		Launch();
		StartLongRun();
		// The first missile comes from NextMissile and a second arrives within 2.1 s; the long
		// interval then stops a third.
		NextMissile();
		Do("wait 2.1");
		game.missilesController.DurationBetweenSpawn = 1000;
		var pair = game.missilesController.PooledMissiles.Where(m => m.activeSelf).ToList();
		Assert.Equal(2, pair.Count);
		int score = GameController.currentScore;
		// Both missiles move to the same point, -0.6 times the plane's position, so they overlap
		// each other away from the plane.
		pair.ForEach(m => m.transform.position = game.charController.transform.position * -0.6f);
		Do("wait 0.1");
		Assert.Equal(score + 3, GameController.currentScore);
		Assert.All(pair, m => Assert.False(m.activeSelf));
		Assert.Contains("achievement_MissilesHitEachOther", Social.achievements);
	}

	[Fact]
	public void PlaneAndThemeCarouselsWrapAround()
	{
		Launch();
		Do("press UIController.GIMenuOpen PlaneShop", "wait 0.5");
		// A tap whose finger drifts a little is no swipe.
		Do("mouse 500 900", "press CharacterSelection.OnClick_PointerDown", "mouse 490 900", "press CharacterSelection.OnClick_PointerUp");
		Assert.Equal(0, game.charSelection.SelectedIndex);
		Do("press CharacterSelection.SwipeRight");
		// Swiping right from index 0 wraps to 12, the last plane, which costs stars.
		Assert.Equal(12, game.charSelection.SelectedIndex);
		Assert.Equal("1200 Stars", Text("Txt_PlaneTheme"));
		Do("press CharacterSelection.SwipeLeft");
		Assert.Equal(0, game.charSelection.SelectedIndex);
		Assert.Equal("Select", Text("Txt_PlaneTheme"));

		Do("press UIController.GIMenuOpen ThemeShop", "wait 0.5", "press UIController.OnSwipeRight");
		Do("mouse 500 900", "press UIController.Btn_ThemePanelPointerDown", "mouse 490 900", "press UIController.Btn_ThemePanelPointerUp");
		var labels = new List<string> { Text("Txt_SelectTheme") };
		for (int swipe = 0; swipe < 3; swipe++)
		{
			// A press at x 700 released at x 300 is a 400-pixel drag, so it counts as a swipe;
			// after three swipes the label is back at the first card.
			Do("mouse 700 900", "press UIController.Btn_ThemePanelPointerDown", "mouse 300 900", "press UIController.Btn_ThemePanelPointerUp");
			labels.Add(Text("Txt_SelectTheme"));
		}
		Assert.Equal(new[] { "400 Stars", "Select", "300 Stars", "400 Stars" }, labels);
	}

	[Fact]
	public void CurrencyCountsUpToItsTotal()
	{
		Launch();
		game.UpdateCurrency(137);
		// 2.5 s is long enough for the count-up to reach 137 and hide the update label.
		Do("wait 2.5");
		Assert.Equal("137", Text("Txt_Currency"));
		Assert.False(ui.Txt_UpdateCurrency.gameObject.activeSelf);
	}

	[Fact]
	public void AMissileFliesAlongItsNose()
	{
		Launch();
		var missile = LoneMissile();
		missile.transform.position = new Vector3(1, -3.5f);
		// At 90 degrees the missile moves along -x, so after 0.5 s x has dropped by speed times
		// 0.5 and y is unchanged.
		missile.transform.eulerAngles = new Vector3(0, 0, 90);
		Do("wait 0.5");
		Assert.Equal(1 - missile.speed * 0.5f, missile.transform.position.x, 2);
		Assert.Equal(-3.5f, missile.transform.position.y, 2);
	}

	[Fact]
	public void SecondsPlayedAddUpToTheFiveMinuteAchievement()
	{
		Launch(Prefs("DodgeModeTime=295"));
		StartLongRun();
		// 295 + 4 s is under five minutes and 295 + 7 s is over, which brackets the unlock.
		Do("wait 4");
		Assert.DoesNotContain("achievement_FiveMinutesInDodge", Social.achievements);
		Do("wait 3");
		Assert.Contains("achievement_FiveMinutesInDodge", Social.achievements);
		Crash();
		Do("wait 0.6", "press UIController.CancelRewarded");
		Assert.Equal(295 + int.Parse(Text("Txt_Distance")), PlayerPrefs.GetInt("DodgeModeTime"));
	}

	[Fact]
	public void ASeekerTurnsTheShortWayTowardThePlane()
	{
		Launch();
		var missile = LoneMissile();
		float toPlane = -10 * Mathf.Deg2Rad;
		// The plane lies at -10 degrees, 350, from the missile, and the nose points at z + 90, so
		// aiming means z = 260. From 100 the short turn is +160 rather than -200, passing about
		// 180 after 0.25 s.
		missile.transform.position = game.charController.transform.position - new Vector3(Mathf.Cos(toPlane), Mathf.Sin(toPlane));
		missile.transform.eulerAngles = new Vector3(0, 0, 100);
		missile.MissileLookAt();
		Do("wait 0.25");
		Assert.InRange(missile.transform.eulerAngles.z, 170, 190);
		Do("wait 0.3");
		Assert.Equal(260, missile.transform.eulerAngles.z, 1);
	}

	[Fact]
	public void EveryDefendGameEndsWhenTheIslandIsDestroyed()
	{
		Launch();
		// The fixed seed makes the four runs repeatable; each must end within 200 one-second
		// waits.
		UnityEngine.Random.InitState(3);
		Do("press UIController.SelectGameMode 2", "wait 1");
		for (int run = 1; run <= 4; run++)
		{
			Do("tap");
			for (int second = 0; second < 200 && GameController.isGamePlaying; second++)
			{
				Do("wait 1");
			}
			Assert.False(GameController.isGamePlaying);
			// Declining the reward offer and going back to the main menu lets the next tap start a
			// new Defend game.
			Do("wait 0.6", "press UIController.CancelRewarded", "wait 1", "press UIController.BtnBackToMM", "wait 1");
		}
	}

	[Fact]
	public void ACarouselKeepsItsThreeCardsAcrossModeChanges()
	{
		Launch(Prefs("totalStarCollected=1000"));
		Do("press UIController.GIMenuOpen ThemeShop", "wait 0.5", "press UIController.OnSwipeLeft", "press UIController.GIMenuClose ThemeShop");
		Do("press UIController.SelectGameMode 2", "wait 1", "press UIController.SelectGameMode 1", "wait 1");
		Do("press UIController.GIMenuOpen ThemeShop", "wait 0.5");
		var container = Find("ThemeContainer1").transform;
		var labels = new List<string>();
		for (int swipe = 0; swipe < 3; swipe++)
		{
			Do("press UIController.OnSwipeLeft", "wait 0.6");
			labels.Add(Text("Txt_SelectTheme"));
		}
		Assert.Equal(3, labels.Distinct().Count());
		Do("press UIController.OnSwipeLeft", "wait 0.6", "press UIController.Btn_SelectTheme");
		// The centred card is the one whose local x plus the container's is zero; selecting it
		// with 1000 stars must mark it bought.
		var centred = container.Cast<Transform>().Single(card => container.localPosition.x + card.localPosition.x == 0);
		Assert.Equal(1, PlayerPrefs.GetInt(centred.name + "isBought"));
	}

	[Fact]
	public void SignInOnDemandWorksAfterAFailedAutomaticOne()
	{
		Launch(Prefs("GoogleSign=1"));
		// After the automatic sign-in, two leaderboard clicks must log no sign-in error and show
		// the leaderboards once.
		Do("press UIController.OnClick_ShowLeaderBoard", "press UIController.OnClick_ShowLeaderBoard");
		Assert.Equal(0, Count("Error In Google SignIn"));
		Assert.Equal(1, Count("Leaderboards:"));
	}
}
