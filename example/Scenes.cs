/*
 * Builds the two scenes by hand. Register gives the engine a builder for index 0 (Splash) and
 * index 1 (Game). Each builder creates GameObjects with their components, parents them, and fills
 * in the references and values their scripts read. The helpers build on each other: Obj creates
 * and parents an object, UI also adds a RectTransform, Txt adds a Text with a string, Panel
 * records the object in Panels, and Set writes private fields by reflection. Inside Game, an
 * object must exist before another object's field can point at it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The two scenes as Unity's scene files would hold them: objects, hierarchy, names, tags, colliders,
/// serialized values, blank placeholder art and sound, and animator states.
/// </summary>
public static class Scenes
{
	// The UI panels, for the host's "screen" command.
	public static readonly List<GameObject> Panels = new List<GameObject>();

	// The buttons' second OnClick calls, which list the panel that the first opened for the back
	// key; with no object named, the first call's.
	public static readonly Dictionary<string, string> SecondCalls = new Dictionary<string, string>
	{
		["UIController.GIMenuOpen"] = "UIController.AddMainPanel",
		["UIController.WatchVideo"] = "UIController.AddAdsPanel WatchAdUI",
	};

	/// <summary>
	/// Program.Start calls this before Engine.LoadScene(0), so both builders are in place before
	/// the first load.
	/// </summary>
	public static void Register()
	{
		Engine.RegisterScene(0, Splash);
		Engine.RegisterScene(1, Game);
	}

	static void Splash()
	{
		Obj("Initializer", null, typeof(Initializer));
		// The ad object carries Ads_Controller and two networks. Its fields are linked to those
		// components by hand, because its Has_ and Show_ methods call through these references.
		var ads = Obj("Ads_Controller", null, typeof(Ads_Controller), typeof(CB_Controller), typeof(UnityAds_Controller)).GetComponent<Ads_Controller>();
		ads.cbController = ads.GetComponent<CB_Controller>();
		ads.unityAdsController = ads.GetComponent<UnityAds_Controller>();
		// AppLovin's controller sits on its own child object under the ad object.
		ads.applovinController = Obj("Applovin_Controller", ads.transform, typeof(Applovin_Controller)).GetComponent<Applovin_Controller>();
	}

	static void Game()
	{
		// Panels is static, so without this line a second load of this scene would also list the
		// old, discarded panels.
		Panels.Clear();
		// The one sprite (1×1×1 bounds) and the one 0.3 s clip are shared by every art and sound
		// field below. sprites(n) and clips(n) build arrays holding the same reference n times.
		var blank = new Sprite { name = "Blank", bounds = new Bounds { size = Vector3.one } };
		var clip = new AudioClip { name = "Blank", length = 0.3f };
		Sprite[] sprites(int n) => Enumerable.Repeat(blank, n).ToArray();
		AudioClip[] clips(int n) => Enumerable.Repeat(clip, n).ToArray();

		// Unity's Camera.main finds the camera by this tag.
		Obj("Main Camera", null, typeof(Camera)).tag = "MainCamera";
		Obj("Background", null, typeof(SpriteRenderer), typeof(BgScaleToScreenSize)).GetComponent<SpriteRenderer>().sprite =
			new Sprite { name = "Background", bounds = new Bounds { size = new Vector3(10.8f, 19.2f, 0) } };
		var stars = Obj("Stars", null, typeof(StarsController)).transform;
		for (int i = 0; i < 6; i++)
		{
			// Six stars on a diagonal: i from 0 to 5 gives x from -2.5 to 2.5 in steps of 1, and y
			// from 4 down to -3.5 in steps of 1.5.
			Obj("Star" + i, stars, typeof(SpriteRenderer), typeof(Stars)).transform.localPosition = new Vector3(i - 2.5f, 4 - i * 1.5f, 0);
		}

		// One object carries GameController and six more scripts. Four of them are linked to
		// GameController's fields just below.
		var game = Obj("GameController", null, typeof(GameController), typeof(GameModeController), typeof(GiftsController), typeof(AchievementController),
			typeof(IAP_Manager), typeof(NotificationController), typeof(RateUsController)).GetComponent<GameController>();
		game.gameModeController = game.GetComponent<GameModeController>();
		game.giftsController = game.GetComponent<GiftsController>();
		game.achievementController = game.GetComponent<AchievementController>();
		game.iAP_Manager = game.GetComponent<IAP_Manager>();
		game.BonusCollected_Clip = game.ScoreSound_Clip = game.HighScore_Clip = game.Stamp_Clip = clip;
		var audio = game.audioController = Obj("AudioController", null, typeof(AudioController)).GetComponent<AudioController>();
		audio.isSoundEnabled = audio.isSFXEnabled = true;
		// The music clip is 60 s long. The stub AudioSource counts a non-looping clip as playing
		// for its length of real time.
		audio.bgTrack = new AudioClip { name = "Music", length = 60 };
		audio.ToggleOn = audio.ToggleOff = audio.tapSound_1 = audio.tapSound_2 = audio.Island_Destroyed = clip;
		audio.Missile_Hit_Island = clips(2);

		// The world: the island with its health, the plane on its circle, the pools.
		var island = Obj("Island", null, typeof(SpriteRenderer), typeof(Shield)).GetComponent<Shield>();
		// The island's explosion is a child of the island and starts hidden.
		island.MoonExplosion = Obj("MoonExplosion", island.transform, typeof(SpriteRenderer));
		island.MoonExplosion.SetActive(false);
		// The same island serves as both the shield and the mode-2 base.
		game.shield = game.Mode2_Base_Shield = island;
		var passed = Obj("Passed", null, typeof(BoxCollider2D));
		passed.tag = "Passed";
		// A new object stands at the origin, so this 3.6 square spans ±1.8 and contains the
		// plane's circle of radius 1.5.
		passed.GetComponent<BoxCollider2D>().size = new Vector2(3.6f, 3.6f);

		var plane = game.charController = Obj("Plane", null, typeof(SpriteRenderer), typeof(Animator), typeof(AudioSource), typeof(CharController)).GetComponent<CharController>();
		// (1.5, 0, 0) lies on the plane's orbit: 1.5 units from the island, which stands at the
		// origin.
		plane.transform.position = new Vector3(1.5f, 0, 0);
		plane.center = island.transform;
		plane.radius = 1.5f;
		plane.audioSource = plane.GetComponent<AudioSource>();
		// The engine sound loops. AudioController receives this same source to control it.
		plane.audioSource.loop = true;
		audio.charController = plane.audioSource;
		plane.PlaneCrashed_Clip = clips(2);
		var nearMiss = Obj("NearMiss", plane.transform, typeof(BoxCollider2D));
		nearMiss.tag = "NearMiss";
		var planeShield = Obj("spr_Shield", plane.transform, typeof(SpriteRenderer));
		plane.spr_Shield = planeShield.GetComponent<SpriteRenderer>();
		// Alpha 0.3 makes the shield sprite over the plane faint.
		plane.spr_Shield.color = new Color(1, 1, 1, 0.3f);
		plane.TrailObj = Obj("TrailObj", plane.transform);
		// Explosion and BonusObj have no parent, so they do not move with the plane.
		plane.Explosion = Obj("Explosion", null, typeof(SpriteRenderer));
		plane.Explosion.SetActive(false);
		plane.BonusObj = Obj("BonusObj", null, typeof(SpriteRenderer), typeof(Bonus));
		plane.BonusObj.GetComponent<Bonus>().charController = plane.transform;
		plane.BonusObj.SetActive(false);

		var prefabs = Obj("Prefabs", null);
		// While Prefabs is inactive, everything built under it is inactive in the hierarchy, so
		// the "screen" command skips those objects.
		prefabs.SetActive(false);
		var blast = Obj("blastObj", prefabs.transform, typeof(SpriteRenderer));
		var missiles = game.missilesController = Obj("MissilesController", null, typeof(MissilesController)).GetComponent<MissilesController>();
		audio.missilesController = missiles;
		missiles.MissilesHolder = Obj("MissilesHolder", null).transform;
		missiles.WarningHolder = Obj("WarningHolder", null).transform;
		// Missiles and warnings share one array of five sprites, one for each MissileType value.
		missiles.MissilesSprites = missiles.WarningSprites = sprites(5);
		missiles.MissilesSounds = clips(2);
		// One entry per mode, named Dodge and Defend. Each entry has five speeds, as many as
		// MissileType has values.
		missiles.MissileSettings = new[]
		{
			new MissileSpecifics { Mode_Name = "Dodge", Speed = new[] { 2f, 2f, 3.5f, 2.5f, 2.5f }, deviationSpeed = 0.5f },
			new MissileSpecifics { Mode_Name = "Defend", Speed = new[] { 1.5f, 1.5f, 2.5f, 2f, 2f }, deviationSpeed = 0.5f },
		};
		// A pool of eight missiles and eight warnings, all built inactive. MissileID runs from 1
		// to 8, not from 0 to 7.
		for (int i = 0; i < 8; i++)
		{
			var missile = Obj("Missile" + i, missiles.MissilesHolder, typeof(SpriteRenderer), typeof(AudioSource), typeof(BoxCollider2D), typeof(Missiles));
			missile.tag = "Missile";
			missile.GetComponent<BoxCollider2D>().size = new Vector2(0.2f, 0.2f);
			var script = missile.GetComponent<Missiles>();
			script.MissileID = i + 1;
			script.blastObj = blast;
			script.audioSource = missile.GetComponent<AudioSource>();
			// These fields are private, so Set writes them the way a scene file would.
			Set(script, "audioController", audio);
			Set(script, "clip_MissileHitMissile", clip);
			Set(script, "clip_MissileHitShield", clips(2));
			script.gameController = game;
			script.missilesController = missiles;
			// Five trail children per missile, named Trail0 to Trail4.
			script.MissileTrails = Enumerable.Range(0, 5).Select(t => Obj("Trail" + t, missile.transform)).ToArray();
			script.transform_plane = plane.transform;
			// transform_shield is the plane's own shield sprite, not the island. The island is
			// transform_base.
			script.transform_shield = planeShield.transform;
			script.transform_base = island.transform;
			missiles.PooledMissiles.Add(missile);
			// The missile is added to the pool first, then deactivated, so the pool holds it even
			// while it is inactive.
			missile.SetActive(false);

			var warning = Obj("Warning" + i, missiles.WarningHolder, typeof(SpriteRenderer), typeof(Animator), typeof(Warnings));
			warning.GetComponent<Warnings>().spr = warning.GetComponent<SpriteRenderer>();
			warning.GetComponent<Warnings>().animator = warning.GetComponent<Animator>();
			missiles.PooledWarnings.Add(warning);
			warning.SetActive(false);
		}

		// The UI.
		var canvas = UI("canvas", null);
		// The canvas is 1080 by 1920.
		canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(1080, 1920);
		var ui = game.uiController = canvas.AddComponent<UIController>();
		ui.canvas = canvas;
		ui.FadeImage = UI("FadeImage", canvas.transform, typeof(Image)).GetComponent<Image>();
		// FadeImage starts fully opaque black (alpha 1).
		ui.FadeImage.color = new Color(0, 0, 0, 1);
		ui.NearMissText = new[] { "Close!", "Near Miss!", "Whoa!" };
		ui.Prefab_scoreEffect = Txt("Prefab_scoreEffect", prefabs.transform);
		ui.Prefab_NearMissEffect = Txt("Prefab_NearMissEffect", prefabs.transform);
		ui.spr_SoundOff = ui.spr_SoundOn = ui.spr_SfxOff = ui.spr_SfxOn = ui.Spr_Sorry = ui.Spr_Cool = blank;

		// mainMenUI is the only panel created active, so the game opens on the main menu.
		var menu = ui.mainMenUI = Panel("mainMenUI", canvas.transform, true);
		ui.Txt_BestScore = Txt("Txt_BestScore", menu.transform);
		ui.Txt_LastScore = Txt("Txt_LastScore", menu.transform, "Last: 0");
		// headerMenu is not built with Panel, so it never appears in the "screen" command's panel
		// list.
		ui.headerMenu = UI("headerMenu", canvas.transform);
		ui.Txt_Currency = Txt("Txt_Currency", ui.headerMenu.transform);
		ui.Txt_UpdateCurrency = Txt("Txt_UpdateCurrency", ui.headerMenu.transform);
		// The currency change text starts hidden.
		ui.Txt_UpdateCurrency.gameObject.SetActive(false);
		ui.BtnNoAds = UI("BtnNoAds", ui.headerMenu.transform, typeof(Button)).GetComponent<Button>();
		ui.settingsDrawer = UI("settingsDrawer", ui.headerMenu.transform).GetComponent<RectTransform>();
		ui.soundBtn = UI("soundBtn", ui.settingsDrawer, typeof(Image)).GetComponent<RectTransform>();
		ui.soundImage = ui.soundBtn.GetComponent<Image>();
		ui.sfxImage = UI("sfxImage", ui.settingsDrawer, typeof(Image)).GetComponent<Image>();
		ui.rateBtn = UI("rateBtn", ui.settingsDrawer).GetComponent<RectTransform>();
		ui.TTS_image = UI("TTS_image", menu.transform, typeof(Image)).GetComponent<Image>();
		ui.footerMenu = UI("footerMenu", menu.transform);
		var gift = UI("giftImage", ui.footerMenu.transform, typeof(Image));
		Txt("Txt_Gift", gift.transform, "Free Gift!");
		gift.SetActive(false);
		// GiftsController reads its gift image and timer text from private fields.
		Set(game.giftsController, "giftImage", gift.GetComponent<Image>());
		Set(game.giftsController, "timeText", Txt("timeText", ui.footerMenu.transform));
		var shine = UI("Shine", ui.footerMenu.transform, typeof(Image), typeof(Animator), typeof(ShineController)).GetComponent<ShineController>();
		shine.animator = shine.GetComponent<Animator>();
		// Once the Shine state is played, it ends after 1 s and sends AnimEnd to the scripts on
		// the object.
		shine.animator.states["Shine"] = (1f, "AnimEnd");
		shine.ShineSlash = shine.transform;
		shine.ShineBg = shine.GetComponent<Image>();

		var play = ui.gamePlayUI = Panel("gamePlayUI", canvas.transform, false);
		ui.Txt_Distance = Txt("Txt_Distance", play.transform, "0");
		ui.Txt_Level = Txt("Txt_Level", play.transform, "0");
		ui.Txt_CurrentScore = Txt("Txt_CurrentScore", play.transform, "0");
		ui.Img_HealthBar = UI("Img_HealthBar", play.transform, typeof(Image)).GetComponent<Image>();
		ui.BtnPause = UI("BtnPause", play.transform);
		ui.scoreEffectholder = UI("scoreEffectholder", play.transform).transform;
		ui.NearMissEffectholder = UI("NearMissEffectholder", play.transform).transform;
		ui.SaveMePanel = Panel("SaveMePanel", play.transform, false);
		// SaveMePanel starts inactive and also at scale zero.
		ui.SaveMePanel.transform.localScale = Vector3.zero;
		ui.PausePanel = Panel("PausePanel", play.transform, false);
		ui.Obj321 = Panel("Obj321", play.transform, false);
		ui.Obj321.AddComponent<_321>();
		var countdown = ui.Obj321.AddComponent<Animator>();
		// The countdown state 321 lasts 3 s of unscaled time, so it still ends while
		// Time.timeScale is 0. It starts when the panel is enabled, then sends AnimEnd.
		countdown.updateMode = AnimatorUpdateMode.UnscaledTime;
		countdown.states["321"] = (3f, "AnimEnd");
		countdown.entryState = "321";

		var over = ui.gameOverUI = Panel("gameOverUI", canvas.transform, false);
		ui.Txt_FinalScore = Txt("Txt_FinalScore", over.transform, "0");
		ui.Txt_UpdateFinalScore = Txt("Txt_UpdateFinalScore", over.transform);
		ui.Txt_UpdateFinalScore.gameObject.SetActive(false);
		ui.Txt_Total_DistanceCovered = Txt("Txt_Total_DistanceCovered", over.transform);
		ui.Txt_Total_LevelReached = Txt("Txt_Total_LevelReached", over.transform);
		ui.Txt_Total_MissilesDestroyed = Txt("Txt_Total_MissilesDestroyed", over.transform);
		ui.Txt_Total_BonusCollected = Txt("Txt_Total_BonusCollected", over.transform);
		ui.Txt_Total_MissilesPassed = Txt("Txt_Total_MissilesPassed", over.transform);
		ui.Txt_Total_CloseEncounter = Txt("Txt_Total_CloseEncounter", over.transform);
		ui.imgHighScore = UI("imgHighScore", over.transform, typeof(Image));
		ui.imgHighScore.SetActive(false);

		// Each Overlay call creates a new inactive object named Overlay under the canvas. A panel
		// built under one counts as active in the hierarchy only once its own overlay is active as
		// well.
		ui.WatchAdUI = Panel("WatchAdUI", Overlay(canvas), false);
		ui.Btn_WatchVideo = UI("Btn_WatchVideo", ui.WatchAdUI.transform);
		ui.Btn_VideoNotAvailable = UI("Btn_VideoNotAvailable", ui.WatchAdUI.transform);
		ui.YouGotCoinsUI = Panel("YouGotCoinsUI", Overlay(canvas), false);
		ui.Text_GotCoinsInfo = Txt("Text_GotCoinsInfo", ui.YouGotCoinsUI.transform);
		ui.SelectGameModeUI = Panel("SelectGameModeUI", Overlay(canvas), false);
		ui.buyStarsUI = Panel("buyStarsUI", Overlay(canvas), false);
		ui.promptUI = Panel("promptUI", Overlay(canvas), false);
		ui.Txt_PromptHeading = Txt("Txt_PromptHeading", ui.promptUI.transform);
		ui.Txt_PromptInfo = Txt("Txt_PromptInfo", ui.promptUI.transform);
		ui.Btn_PromptBtn = UI("Btn_PromptBtn", ui.promptUI.transform, typeof(Image)).GetComponent<Image>();

		// The plane shop: 13 cards, the first owned.
		var planeShop = Panel("PlaneShop", Overlay(canvas), false);
		// The one CharacterSelection is referenced from both GameController and UIController.
		var selection = game.charSelection = ui.characterSelection = planeShop.AddComponent<CharacterSelection>();
		selection.player = plane.GetComponent<SpriteRenderer>();
		selection.characters = sprites(13);
		selection.planeSoundClips = clips(13);
		selection.CharacterSelector = UI("CharacterSelector", planeShop.transform);
		selection.Txt_PlaneTheme = Txt("Txt_PlaneTheme", planeShop.transform);
		selection.Planes = new GameObject[13];
		selection.ticks = new GameObject[13];
		selection.Trails = new GameObject[13];
		// Card i costs i*100, so plane 1 costs 0 and is owned, and plane 13 costs 1200. Only the
		// first card's tick and trail start active.
		for (int i = 0; i < 13; i++)
		{
			selection.Planes[i] = UI("Plane" + (i + 1), selection.CharacterSelector.transform, typeof(Image), typeof(CharCard));
			selection.Planes[i].GetComponent<Image>().sprite = blank;
			var card = selection.Planes[i].GetComponent<CharCard>();
			card.Cost = i * 100;
			card.isInitialyBought = card.isBought = i == 0;
			selection.ticks[i] = UI("Tick", selection.Planes[i].transform);
			selection.ticks[i].SetActive(i == 0);
			// The trails are children of the plane's TrailObj, so they move with the plane.
			selection.Trails[i] = Obj("PlaneTrail" + (i + 1), plane.TrailObj.transform);
			selection.Trails[i].SetActive(i == 0);
		}

		// The theme shop: one ThemeSelection a mode, three themes each, the first owned and centred.
		var themeShop = Panel("ThemeShop", Overlay(canvas), false);
		themeShop.AddComponent<UpdateThemeReference>();
		var containers = new[] { UI("ThemeContainer1", themeShop.transform), UI("ThemeContainer2", themeShop.transform) };
		// Both theme containers start at x = -480.
		Array.ForEach(containers, container => container.transform.localPosition = new Vector3(-480, 0, 0));
		ui.Txt_SelectTheme = Txt("Txt_SelectTheme", themeShop.transform);
		string[][] names = { new[] { "Day", "Night", "Sunset" }, new[] { "Moon", "Mars", "Ice" } };
		game.ThemeSelectionForModes = new ThemeSelection[2];
		for (int m = 0; m < 2; m++)
		{
			// ModeIndex is 1-based (1 and 2). Each ThemeSelection holds both containers but fills
			// only its own, containers[m].
			var themes = game.ThemeSelectionForModes[m] = Obj("ThemeSelection" + (m + 1), null, typeof(ThemeSelection)).GetComponent<ThemeSelection>();
			themes.ModeIndex = m + 1;
			themes.ModeSelectionUI = containers;
			themes.ThemeContainer = containers[m];
			themes.Themes = new GameObject[3];
			themes.ThemesObject = new GameObject[3];
			themes.ticks = new GameObject[3];
			for (int i = 0; i < 3; i++)
			{
				themes.Themes[i] = UI("Mode" + (m + 1) + names[m][i], containers[m].transform, typeof(Image), typeof(ThemeCard));
				var card = themes.Themes[i].GetComponent<ThemeCard>();
				card.ThemeName = names[m][i];
				card.ThemeIndex = i;
				// Theme i costs 200 + i*100, which gives 200, 300 and 400. The first theme is
				// owned from the start.
				card.Cost = 200 + i * 100;
				card.isInitialyBought = card.isBought = i == 0;
				themes.ticks[i] = UI("Tick", themes.Themes[i].transform);
				// Theme objects have no parent and start hidden, so none is shown until one is
				// turned on.
				themes.ThemesObject[i] = Obj("Theme" + names[m][i], null, typeof(SpriteRenderer));
				themes.ThemesObject[i].SetActive(false);
			}
		}

		var rateUs = game.GetComponent<RateUsController>();
		// RateUsController gets its own overlay object, with its panel inside.
		rateUs.overlay = Overlay(canvas).gameObject;
		rateUs.panel = Panel("RateUsPanel", rateUs.overlay.transform, false);

		// Entry 0 turns on the Passed and NearMiss colliders and turns off the island, the plane's
		// shield and the health bar. Entry 1 swaps the two sets. The plane circles at speed 2 in
		// entry 0 and 2.5 in entry 1.
		game.gameModeController.ModeSettings = new List<ModeSelector>
		{
			new ModeSelector { ObjectsToActivate = new[] { passed, nearMiss }, ObjectsToDeactivate = new[] { island.gameObject, planeShield, ui.Img_HealthBar.gameObject }, planeCircularSpeed = 2f },
			new ModeSelector { ObjectsToActivate = new[] { island.gameObject, planeShield, ui.Img_HealthBar.gameObject }, ObjectsToDeactivate = new[] { passed, nearMiss }, planeCircularSpeed = 2.5f },
		};

		var achievements = game.achievementController;
		foreach (var key in new[] { "BuyPlane", "BuyTheme", "MissilesHitEachOther", "Survive5SeekerMissile", "FiveMinutesInDodge", "FiveMinutesInDefend" })
		{
			// For example, "BuyPlane" sets the private field BuyPlane_Key to
			// "achievement_BuyPlane".
			Set(achievements, key + "_Key", "achievement_" + key);
		}
		Set(achievements, "ScoreAchievements_DodgeMode", Thresholds("dodge_score", 25, 50, 100));
		Set(achievements, "ScoreAchievements_DefendMode", Thresholds("defend_score", 25, 50, 100));
		Set(achievements, "Stars_Achievements", Thresholds("stars", 100, 500, 1000));
		Set(achievements, "NearMiss_Achievements", Thresholds("near_miss", 10, 50, 100));
		// Each list holds three ascending counts, and each count gets its own key.
		Set(achievements, "GamePlayCount_Achievements", Thresholds("games", 1, 10, 50));

		// Last, so that a tap that starts a game is not also the plane's first turn.
		game.inputHandler = Obj("InputHandler", null, typeof(InputHandler)).GetComponent<InputHandler>();
	}

	/// <summary>
	/// For example, Thresholds("stars", 100, 500, 1000) gives three entries with the keys
	/// achievement_stars_100, achievement_stars_500 and achievement_stars_1000.
	/// </summary>
	static List<AchievementTypes> Thresholds(string name, params int[] counts)
	{
		return counts.Select(c => new AchievementTypes { Count = c, Key = "achievement_" + name + "_" + c }).ToList();
	}

	static GameObject Obj(string name, Transform parent, params Type[] types)
	{
		var gameObject = new GameObject(name, types);
		// A null parent leaves the object at the root of the scene.
		gameObject.transform.SetParent(parent);
		return gameObject;
	}

	/// <summary>
	/// RectTransform is put first in the type list, ahead of any other component given.
	/// </summary>
	static GameObject UI(string name, Transform parent, params Type[] types) => Obj(name, parent, types.Prepend(typeof(RectTransform)).ToArray());

	static Text Txt(string name, Transform parent, string text = "")
	{
		var label = UI(name, parent, typeof(Text)).GetComponent<Text>();
		label.text = text;
		return label;
	}

	static Transform Overlay(GameObject canvas)
	{
		// Every call makes a new inactive overlay. Callers use it once, as the parent of one
		// panel.
		var overlay = UI("Overlay", canvas.transform);
		overlay.SetActive(false);
		return overlay.transform;
	}

	static GameObject Panel(string name, Transform parent, bool active)
	{
		var panel = UI(name, parent);
		panel.SetActive(active);
		// Recording the panel here is the only way it enters Panels, and Panels is what the
		// "screen" command lists.
		Panels.Add(panel);
		return panel;
	}

	// A private [SerializeField], as the scene file sets it.
	static void Set(object target, string field, object value)
	{
		// The search covers non-public instance fields visible on the target's runtime type. A
		// name that matches none makes GetField return null, and SetValue then throws.
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
	}
}
