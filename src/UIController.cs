/*
 * Drives every screen of the game's UI, from the main menu, shop and ad panels through the in-game
 * HUD, pause, save-me and game-over screens, and sends button presses on to the shared
 * GameController, AudioController, ad and purchase managers. Awake publishes the instance, and
 * Start then caches GameController, fills the effect pools and restores saved settings, currency
 * and best score from PlayerPrefs. Opened menus are pushed onto three panel stacks, and the Escape
 * key in Update pops the newest one before it will quit. Currency and final-score changes are
 * counted up a step at a time by InvokeRepeating callbacks, and both counters share the step
 * field.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using DeadMosquito.AndroidGoodies;

public class UIController : MonoBehaviour
{

    /// <summary>
    /// Assigned in Awake, so other scripts can reach this controller from their own Start or later;
    /// each new instance overwrites it.
    /// </summary>
    public static UIController _instance;
    GameController gameController;

    public Image FadeImage;

    [Header("==== Menu ====")]
    public GameObject mainMenUI;
    public GameObject gamePlayUI;
    public GameObject gameOverUI;
    public GameObject promptUI;
    public GameObject WatchAdUI;
    public GameObject YouGotCoinsUI;
    public GameObject SelectGameModeUI;
    public GameObject buyStarsUI;

    [Header("====== MainMenu Text ======")]
    public Text Txt_BestScore;
    public Text Txt_LastScore;
    public Text Txt_Currency;
    public Text Txt_UpdateCurrency;
    public Text Text_GotCoinsInfo;

    [Header("====== Gameplay Text ======")]
    public Text Txt_Distance;
    public Text Txt_Level;
    public Text Txt_CurrentScore;


    [Header("====== Gameover Text ======")]
    public Text Txt_FinalScore;
    public Text Txt_UpdateFinalScore;
    public Text Txt_Total_DistanceCovered;
    public Text Txt_Total_LevelReached;
    public Text Txt_Total_MissilesDestroyed;
    public Text Txt_Total_BonusCollected;
    public Text Txt_Total_MissilesPassed;
    public Text Txt_Total_CloseEncounter;

    [Header("====== Prompt Text ======")]
    public Text Txt_PromptHeading;
    public Text Txt_PromptInfo;

    [Header("==== MainMenuBtns ====")]
    public Image TTS_image;
    public GameObject headerMenu;
    public GameObject footerMenu;
    public GameObject Btn_WatchVideo;
    public GameObject Btn_VideoNotAvailable;

    [Header("==== Sprite ====")]
    public Sprite Spr_Sorry;
    public Sprite Spr_Cool;

    [Header("==== Image ====")]
    public Image Btn_PromptBtn;
    public Image Img_HealthBar;

    [Header("==== Prefab ====")]
    public Text Prefab_scoreEffect;
    public Transform scoreEffectholder;

    public Text Prefab_NearMissEffect;
    public Transform NearMissEffectholder;

    [Header("==== Buttons ====")]
    public UnityEngine.UI.Button BtnNoAds;

    [Header("==== Panels ====")]
    public GameObject SaveMePanel;
    public GameObject PausePanel;

    public GameObject Obj321;


    [Header("==== Setting Drawer ====")]
    public RectTransform settingsDrawer;
    public RectTransform soundBtn;
    public RectTransform rateBtn;
    public Sprite spr_SoundOff;
    public Sprite spr_SoundOn;
    public Sprite spr_SfxOff;
    public Sprite spr_SfxOn;
    public Image soundImage;
    public Image sfxImage;

    public CharacterSelection characterSelection;

    [Header("===Theme Selection===")]
    public Text Txt_SelectTheme;

    /// <summary>
    /// Captured once in Start, before any effect or label has been moved, and used as the resting
    /// position that animations return to or rise from.
    /// </summary>
    Vector2 defaultEffectsPosition;
    Vector2 default_UpdateFinalScore;
    Vector2 default_UpdateCurrency;
    string Currency_Count;
    /// <summary>
    /// Amount still left to count in the currency animation. It is set by UpdateCurrency and
    /// reduced by step on each AnimateCurrency tick.
    /// </summary>
    int difference;
    /// <summary>
    /// Increment per tick, shared by the currency and the final-score counters. It is about one
    /// fiftieth of the change, rounded up, and is never left at zero.
    /// </summary>
    int step = 1;

    [Header("==== Misc ====")]
    public GameObject BtnPause;
    /// <summary>
    /// Free score popups live in the first list and popups in flight in the second. Each text moves
    /// between them, so the two together always hold the 20 instances made in Start.
    /// </summary>
    List<Text> scoreEffectsPool = new List<Text>();
    List<Text> usedEffectsPool = new List<Text>();

    /// <summary>
    /// Same free and in-use pairing for the 10 near-miss popups.
    /// </summary>
    List<Text> nearMissEffectsPool = new List<Text>();
    List<Text> usedNearMissEffectsPool = new List<Text>();

    /// <summary>
    /// Starts true. SettingsBtn flips it on every call, and GIMenuOpen uses it to put the drawer
    /// back into its starting layout.
    /// </summary>
    private bool isDrawerOpen = true;

    public GameObject imgHighScore;

    /// <summary>
    /// Stacks of open panels, one per layer. Escape closes the last entry of the first non-empty
    /// list, checking ads first, then shop, then main. Entries are added by the Add*Panel methods
    /// and removed by the matching close method.
    /// </summary>
    public List<GameObject> MainPanel = new List<GameObject>();
    public List<GameObject> ShopPanel = new List<GameObject>();
    public List<GameObject> AdsPanel = new List<GameObject>();
    public string[] NearMissText;
    public GameObject canvas;

    /// <summary>
    /// Counts how long it has been since the first Escape press on the bare main menu. A second
    /// press within timeForClick seconds quits the app.
    /// </summary>
    public float CurrentTime;
    public float timeForClick = 0.5f;
    public bool isFirstClick = false;

    void Awake()
    {
        _instance = this;
    }

    // Use this for initialization
    void Start()
    {
        MainMenuAnim();
        // The pooled copies are instantiated after this line, so every copy starts from this
        // prefab position.
        defaultEffectsPosition = Prefab_scoreEffect.rectTransform.position;
        default_UpdateFinalScore = Txt_UpdateFinalScore.transform.localPosition;
        default_UpdateCurrency = Txt_UpdateCurrency.transform.localPosition;
        // Must run before RetrieveRefrences below, which writes through gameController.
        gameController = GameController._instance;

        // Pool sizes cap how many popups can show at once. A request made while a pool is empty is
        // dropped, not queued.
        for (int i = 0; i < 20; i++)
        {
            scoreEffectsPool.Add(Instantiate(Prefab_scoreEffect, scoreEffectholder.transform));
        }

        for (int i = 0; i < 10; i++)
        {
            nearMissEffectsPool.Add(Instantiate(Prefab_NearMissEffect, NearMissEffectholder.transform));
        }

        RetrieveRefrences();
        StartCoroutine(E_WaitForMainMenu());

        // FadeImage fades to transparent so the scene comes up from the fade overlay.
        FadeImage.DOFade(0, 0.5f);

    }
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Outside the main menu, Escape toggles pause. A second press goes through ReadyBtn,
            // which resumes or starts the countdown.
            if (gameController.currentPlayerState != PlayerStates.MainMenu)
            {
                if (!GameController.isPause)
                {
                    gameController.GamePaused(true);
                }
                else
                {
                    ReadyBtn();
                }
            }
            else
            {
                if (AdsPanel.Count > 0)
                {
                    Panel_Close(AdsPanel[AdsPanel.Count - 1]);
                }
                else if (ShopPanel.Count > 0)
                {
                    Close_ShopPanel(ShopPanel[ShopPanel.Count - 1]);
                }
                else if (MainPanel.Count > 0)
                {
                    GIMenuClose(MainPanel[MainPanel.Count - 1]);
                }
                else if (gameController.currentPlayerState == PlayerStates.MainMenu)
                {
                    // The first press only arms the timer. Quit needs a second press before
                    // CurrentTime passes timeForClick.
                    if (!isFirstClick)
                    {
                        isFirstClick = true;
                    }
                    else
                    {
                        Application.Quit();
                    }
                }
            }
        }

        // Runs every frame while armed. Once CurrentTime passes 0.5 s by default, the press is
        // forgotten and the timer is reset, so a later Escape counts as a new first press.
        if (isFirstClick == true)
        {
            isFirstClick = true;
            if (CurrentTime > timeForClick)
            {
                isFirstClick = false;
                CurrentTime = 0;
            }
            else
            {
                CurrentTime = CurrentTime + Time.deltaTime;
            }

        }
    }

    public void AddShopPanel(GameObject panel)
    {
        ShopPanel.Add(panel);
    }

    public void AddMainPanel(GameObject panel)
    {
        MainPanel.Add(panel);
    }

    public void AddAdsPanel(GameObject panel)
    {
        // Ad panels are also removed from this stack by Panel_Close, which Escape calls for them.
        Debug.Log("Ads Panel");
        AdsPanel.Add(panel);
    }

    /// <summary>
    /// Loads saved settings into the UI and into GameController. PlayerPrefs.GetInt returns 0 for a
    /// missing key, so sprites change only when an off flag was saved as 1, and the game mode falls
    /// back to 1.
    /// </summary>
    void RetrieveRefrences()
    {
        if (PlayerPrefs.GetInt(Constants.sound_Off_Key) == 1)
        {
            soundImage.sprite = spr_SoundOff;
        }

        if (PlayerPrefs.GetInt(Constants.sfx_Off_Key) == 1)
        {
            sfxImage.sprite = spr_SfxOff;
        }

        GameController.CurrentGameMode = PlayerPrefs.GetInt(Constants.currentGameMode_Key, 1);
        gameController.RetrieveGameMode();

        // tempCurrency is set equal to totalCurrency so that the next UpdateCurrency animates only
        // changes made after this load.
        gameController.totalCurrency = PlayerPrefs.GetInt(Constants.key_totalStarCount);
        gameController.tempCurrency = gameController.totalCurrency;
        Txt_Currency.text = gameController.totalCurrency.ToString();

        // The key is the mode number joined to Constants.bestScore_Key, because int + string
        // concatenates. Each mode therefore keeps its own best score.
        Txt_BestScore.text = "Best: " + PlayerPrefs.GetInt(GameController.CurrentGameMode + Constants.bestScore_Key).ToString();
    }

    public void BtnPlay()
    {
        GameController._instance.StartGame();
        gameOverUI.SetActive(false);
    }

    /// <summary>
    /// Leaves the game-over screen for the menu. Input is turned back on by E_WaitForMainMenu half
    /// a second later, so the tap that closed the screen does not also start a game.
    /// </summary>
    public void BtnBackToMM()
    {
        gameController.ShowAdAfterDie();

        AudioController.instance.PlayEffect("Tap", 0.8f);
        gameController.charController.BackToMenu();
        gameOverUI.SetActive(false);
        mainMenUI.SetActive(true);

        StartCoroutine(E_WaitForMainMenu());
    }

    /// <summary>
    /// Re-enables gameplay input after a 0.5 s wait. Panel_Close and every return to the menu start
    /// it, and Panel_Open is what turns input off.
    /// </summary>
    public IEnumerator E_WaitForMainMenu()
    {
        if (AudioController.instance.isSFXEnabled)
            AudioController.instance.Mute_MissilesAndPlanesSound(false);
        yield return new WaitForSeconds(0.5f);

        gameController.inputHandler.canTakeInput = true;
    }

    /// <summary>
    /// Tears a paused run down to the menu. The time scale is restored first, then pools and the
    /// GameController flags are reset before the menu screen is shown.
    /// </summary>
    public void OnClick_MainMenuFromPause()
    {
        AudioController.instance.PlayEffect("Tap", 0.8f);

        gameController.TimeScale(1);
        gamePlayUI.SetActive(false);
        gameController.missilesController.ResetPools();
        GameController.isPause = false;
        GameController.isGamePlaying = false;
        gameController.currentPlayerState = PlayerStates.MainMenu;
        GIMenuClose(PausePanel);
        gameController.charController.BackToMenu();
        gameOverUI.SetActive(false);
        mainMenUI.SetActive(true);

        StartCoroutine(E_WaitForMainMenu());
    }

    /// <summary>
    /// Hides both score labels, then starts a tween chain with no end. ShowLastScore and
    /// ShowBestScore call each other on completion, so Last and Best swap about every 2.3 s (a 2 s
    /// delay plus a 0.3 s fade).
    /// </summary>
    public void MainMenuAnim()
    {
        Txt_BestScore.DOFade(0, 0.2f);
        Txt_LastScore.DOFade(0, 0.2f);

        ShowLastScore(0);
    }

    /// <summary>
    /// The delay defaults to 2, but MainMenuAnim passes 0 so the first swap happens at once.
    /// </summary>
    void ShowLastScore(float delay = 2)
    {
        Txt_BestScore.DOFade(0, 0.3f).SetDelay(delay);
        Txt_LastScore.DOFade(1, 0.3f).SetDelay(delay).OnComplete(() =>
        {
            ShowBestScore(2);
        });
    }

    void ShowBestScore(float delay = 2)
    {
        Txt_LastScore.DOFade(0, 0.3f).SetDelay(delay);
        Txt_BestScore.DOFade(1, 0.3f).SetDelay(delay).OnComplete(() =>
        {
            ShowLastScore(2);
        });
    }

    /// <summary>
    /// Takes the first free popup, moves it to the used list and animates it. When all 20 are in
    /// use the call does nothing.
    /// </summary>
    public void PlayScoreEffect(string EffectText)
    {
        if (scoreEffectsPool.Count > 0)
        {
            Text scoreEffect = scoreEffectsPool[0];

            scoreEffectsPool.Remove(scoreEffect);
            usedEffectsPool.Add(scoreEffect);
            scoreEffect.text = EffectText;
            scoreEffect.transform.localPosition = defaultEffectsPosition;
            StartCoroutine(ScoreEffectTween(scoreEffect));
        }
    }

    /// <summary>
    /// DOKill stops any tween left over from the popup's last use before colour and position are
    /// reset. After exactly 1 s the text returns to the free list.
    /// </summary>
    IEnumerator ScoreEffectTween(Text scoreEffect)
    {
        scoreEffect.rectTransform.DOKill();
        scoreEffect.DOKill();
        scoreEffect.color = new Color(235.0f / 255, 208.0f / 255, 0);
        scoreEffect.DOFade(0, 1);
        scoreEffect.rectTransform.DOLocalMoveY(scoreEffect.transform.localPosition.y + 100, 1);
        yield return new WaitForSeconds(1);
        usedEffectsPool.Remove(scoreEffect);
        scoreEffectsPool.Add(scoreEffect);
    }

    /// <summary>
    /// Places a random NearMissText line on the canvas at the screen spot of a world point.
    /// NearMissText needs at least one entry.
    /// </summary>
    public void PlayNearMissEffect(Vector3 ContactPoint)
    {
        if (nearMissEffectsPool.Count > 0)
        {
            Text nearMissEffect = nearMissEffectsPool[0];

            nearMissEffectsPool.Remove(nearMissEffect);
            usedNearMissEffectsPool.Add(nearMissEffect);
            nearMissEffect.text = NearMissText[Random.Range(0, NearMissText.Length)];
            RectTransform CanvasRect = canvas.GetComponent<RectTransform>();

            // A viewport point runs from 0 to 1 on each axis. Scaling by the canvas size and
            // subtracting half of it gives an offset from the canvas centre. For example, x = 0.25
            // on a 1080-wide canvas gives 270 - 540 = -270.
            Vector2 ViewportPosition = Camera.main.WorldToViewportPoint(ContactPoint);
            Vector2 WorldObject_ScreenPosition = new Vector2(
            ((ViewportPosition.x * CanvasRect.sizeDelta.x) - (CanvasRect.sizeDelta.x * 0.5f)),
            ((ViewportPosition.y * CanvasRect.sizeDelta.y) - (CanvasRect.sizeDelta.y * 0.5f)));

            nearMissEffect.GetComponent<RectTransform>().anchoredPosition = WorldObject_ScreenPosition;
            StartCoroutine(NearMissEffectTween(nearMissEffect));
        }
    }

    /// <summary>
    /// Same recycle cycle as ScoreEffectTween, but the fade takes 0.75 s, so the text is invisible
    /// for the last quarter second before it returns to the pool.
    /// </summary>
    IEnumerator NearMissEffectTween(Text nearMissEffect)
    {
        nearMissEffect.rectTransform.DOKill();
        nearMissEffect.DOKill();
        nearMissEffect.color = new Color(1, 1, 1);
        nearMissEffect.DOFade(0, 0.75f);
        nearMissEffect.rectTransform.DOLocalMoveY(nearMissEffect.transform.localPosition.y + 100, 1);
        yield return new WaitForSeconds(1);
        usedNearMissEffectsPool.Remove(nearMissEffect);
        nearMissEffectsPool.Add(nearMissEffect);
    }

    /// <summary>
    /// Counts the label up from 0 to Value, one per 0.05 s, with a small shake on each number.
    /// Value 3 shows 0, 1, 2 and 3. A negative Value writes nothing.
    /// </summary>
    public IEnumerator AddScore(int Value, Text TextObj)
    {
        int Count = Value;
        while (Count >= 0)
        {
            TextObj.text = (Value - Count).ToString();
            TextObj.rectTransform.DOShakeScale(0.1f, new Vector3(0.1f, 0.15f, 0), 1, 0, true).OnComplete(() =>
            {
                TextObj.rectTransform.localScale = Vector3.one;
            });
            Count--;

            TextObj.rectTransform.localScale = Vector3.one;
            yield return new WaitForSeconds(0.05f);
        }
    }

    /// <summary>
    /// Opens the watch-ad panel and shows either the watch button or the not-available button.
    /// Watch is shown only when an ad controller exists, a rewarded ad is ready and the device has
    /// network.
    /// </summary>
    public void WatchVideo()
    {
        AudioController.instance.PlayEffect("Tap", 0.8f);
        Panel_Open(WatchAdUI);

        if (gameController.adController != null)
        {
            if (gameController.adController.Has_Rewarded() && Application.internetReachability != NetworkReachability.NotReachable)
            {
                Btn_WatchVideo.SetActive(true);
                Btn_VideoNotAvailable.SetActive(false);
            }
            else
            {
                Btn_VideoNotAvailable.SetActive(true);
                Btn_WatchVideo.SetActive(false);
            }
        }
        else
        {
            Btn_VideoNotAvailable.SetActive(true);
            Btn_WatchVideo.SetActive(false);
        }
    }

    /// <summary>
    /// Shrinks the header's direct children and the footer to zero, then opens the panel. If the
    /// settings drawer has been toggled away from its starting layout, it is first toggled back.
    /// </summary>
    public void GIMenuOpen(GameObject Panel)
    {
        if (!isDrawerOpen)
        {
            SettingsBtn();
        }

        // GetComponentInChildren checks headerMenu itself first, so it returns the header's own
        // RectTransform. Iterating that transform then visits its direct children.
        foreach (RectTransform t in headerMenu.GetComponentInChildren<RectTransform>())
        {
            t.transform.DOScale(0, 0.4f);
        }
        footerMenu.transform.DOScale(0, 0.4f);

        Panel_Open(Panel);
    }
    /// <summary>
    /// Reverses GIMenuOpen by scaling the header children and footer back to 1. It then drops the
    /// panel from the MainPanel stack and closes it through Panel_Close, which also re-enables
    /// input.
    /// </summary>
    public void GIMenuClose(GameObject Panel)
    {
        foreach (RectTransform t in headerMenu.GetComponentInChildren<RectTransform>())
        {
            t.transform.DOScale(1, 0.4f);
        }
        footerMenu.transform.DOScale(1, 0.4f);

        if (MainPanel.Contains(Panel))
        {
            MainPanel.Remove(Panel);
        }

        Panel_Close(Panel);
    }

    /// <summary>
    /// Activates the panel's parent as well as the panel, so the parent can act as the backdrop.
    /// The panel grows to scale 1 from whatever scale it has, which Panel_Close leaves at zero.
    /// </summary>
    public void Panel_Open(GameObject Panel)
    {
        AudioController.instance.PlayEffect("tapSound_2", 0.8f);
        gameController.inputHandler.canTakeInput = false;
        Panel.transform.parent.gameObject.SetActive(true);
        Panel.SetActive(true);
        Panel.transform.DOScale(1, 0.4f).SetEase(Ease.OutElastic, 1.5f, 0.5f);
    }
    public void Panel_Close(GameObject Panel)
    {
        AudioController.instance.PlayEffect("Tap", 0.8f);

        // Hides the parent too, and resets the scale to zero so the next Panel_Open animates from
        // nothing.
        Panel.transform.parent.gameObject.SetActive(false);
        Panel.SetActive(false);
        Panel.transform.localScale = Vector3.zero;
        StartCoroutine(E_WaitForMainMenu());
        if (AdsPanel.Contains(Panel))
        {
            AdsPanel.Remove(Panel);
        }
    }

    /// <summary>
    /// Unlike Panel_Close, this leaves the parent active and input unchanged. That suits shop
    /// sub-panels shown over a panel that stays open.
    /// </summary>
    public void Close_ShopPanel(GameObject Panel)
    {
        AudioController.instance.PlayEffect("Tap", 0.8f);
        Panel.SetActive(false);
        Panel.transform.localScale = Vector3.zero;

        if (ShopPanel.Contains(Panel))
        {
            ShopPanel.Remove(Panel);
        }
    }

    /// <summary>
    /// Closes the watch-ad panel directly, without Panel_Close, so no tap sound plays and input
    /// stays off. The coins result panel then opens.
    /// </summary>
    public void GotCoins(string Text)
    {
        WatchAdUI.transform.parent.gameObject.SetActive(false);
        WatchAdUI.SetActive(false);
        WatchAdUI.transform.localScale = Vector3.zero;
        Text_GotCoinsInfo.text = Text;
        Panel_Open(YouGotCoinsUI);
    }

    /// <summary>
    /// Runs UpdateCurrency with animation after a 0.5 s delay.
    /// </summary>
    IEnumerator UpdateCurrencyE()
    {
        yield return new WaitForSeconds(0.5f);
        UpdateCurrency();
    }

    /// <summary>
    /// With shouldAnimate false, only the total is written out with a shake. Otherwise the label
    /// counts from tempCurrency to totalCurrency through AnimateCurrency.
    /// </summary>
    public void UpdateCurrency(bool shouldAnimate = true)
    {
        Txt_Currency.DOKill();
        if (!shouldAnimate)
        {
            Txt_Currency.rectTransform.DOShakeScale(0.5f, 0.3f, 10, 90, true).OnComplete(() =>
              {
                  Txt_Currency.rectTransform.localScale = Vector3.one;
              });

            // The "n0" format adds group separators and no decimals under the current culture, for
            // example 12000 becomes "12,000".
            Currency_Count = string.Format("{0:n0}", gameController.totalCurrency);
            Txt_Currency.text = Currency_Count.ToString();
            return;
        }
        difference = gameController.totalCurrency - gameController.tempCurrency;
        if (difference > 0)
        {
            Txt_UpdateCurrency.text = "+";
        }
        else
        {
            Txt_UpdateCurrency.text = string.Empty;
        }

        // Ceil rounds toward positive infinity. A +120 change gives step 3 (40 ticks), -120 gives
        // -2, and +30 gives 1. A change of -30 rounds to 0, which becomes 1.
        step = (int)Mathf.Ceil((float)difference / 50);
        step = step == 0 ? 1 : step;
        float repeatRate = 0.03f;

        if (difference != 0)
        {
            Txt_UpdateCurrency.text += difference;

            Txt_UpdateCurrency.gameObject.SetActive(true);
            // The "+N" label rises 5 units first, and the count-up starts only when that move
            // completes, ticking every 0.03 s.
            Txt_UpdateCurrency.rectTransform.DOLocalMoveY(default_UpdateCurrency.y + 5, 0.2f).OnComplete(() =>
            {
                Txt_Currency.rectTransform.DOShakeScale(0.5f, 0.3f, 10, 90, true);
                InvokeRepeating("AnimateCurrency", 0.03f, repeatRate);
            });
        }
    }

    /// <summary>
    /// One tick of the currency count. It adds step to tempCurrency and stops once the target is
    /// hit or passed, then snaps to totalCurrency. For +101, step is 3 and the 34th tick reaches
    /// +102, which passes the total, so the count snaps. For -30 with step 1, the first tick
    /// already passes and snaps.
    /// </summary>
    public void AnimateCurrency()
    {
        if (gameController.tempCurrency > gameController.totalCurrency)
        {
            gameController.tempCurrency += step;

            Txt_UpdateCurrency.text = string.Empty;

            difference -= step;
        }
        else
        {
            gameController.tempCurrency += step;

            difference -= step;

            Txt_UpdateCurrency.text = "+";
        }
        if (gameController.tempCurrency == gameController.totalCurrency || ((step < 0 && gameController.tempCurrency < gameController.totalCurrency) || (step > 0 && gameController.tempCurrency > gameController.totalCurrency)))
        {
            CancelInvoke("AnimateCurrency");
            gameController.tempCurrency = gameController.totalCurrency;
            Currency_Count = string.Format("{0:n0}", gameController.totalCurrency);
            Txt_Currency.text = Currency_Count.ToString();
            Txt_UpdateCurrency.gameObject.SetActive(false);
            Txt_Currency.rectTransform.localScale = Vector3.one;
        }

        AudioController.instance.PlayEffect(gameController.ScoreSound_Clip);

        Currency_Count = string.Format("{0:n0}", gameController.tempCurrency);
        Txt_Currency.text = Currency_Count.ToString();
        Txt_UpdateCurrency.text += difference;
    }

    /// <summary>
    /// Each call kills any running drawer tween, moves the drawer and the rate and sound buttons to
    /// the other layout, and flips isDrawerOpen. The starting value of true selects the first
    /// branch on the first tap.
    /// </summary>
    public void SettingsBtn()
    {
        DOTween.Kill(settingsDrawer);
        AudioController.instance.PlayEffect("Tap", 0.8f);
        if (isDrawerOpen)
        {
            //Open Rate Button
            rateBtn.DOAnchorPosY(606, 0.3f);
            //Open Sound Button
            soundBtn.DOAnchorPosY(606, 0.3f);
            //Close Settings
            settingsDrawer.DOAnchorPosY(-180, 0.4f).SetEase(Ease.OutElastic, 0.7f, 0.5f);
        }
        else
        {
            //Close Rate Button
            rateBtn.DOAnchorPosY(386, 0.2f);
            //Close Sound Button
            soundBtn.DOAnchorPosY(386, 0.2f);
            //Open Settings
            settingsDrawer.DOAnchorPosY(-400, 0.4f).SetEase(Ease.OutElastic, 1, 0.4f);
        }
        isDrawerOpen = !isDrawerOpen;
    }

    /// <summary>
    /// The sprite is picked from the SFX state before ToggleSFX runs, so the button shows the state
    /// after the toggle.
    /// </summary>
    public void SFX_Btn()
    {
        if (AudioController.instance.isSFXEnabled)
        {
            sfxImage.sprite = spr_SfxOff;
        }
        else
        {
            sfxImage.sprite = spr_SfxOn;
        }
        gameController.audioController.ToggleSFX();
    }

    public void Sound_Btn()
    {
        if (AudioController.instance.isSoundEnabled)
        {
            soundImage.sprite = spr_SoundOff;
        }
        else
        {
            soundImage.sprite = spr_SoundOn;
        }
        gameController.audioController.ToggleSound();
    }

    /// <summary>
    /// Acts only on a different mode. It clears Last, loads that mode's Best key, lets
    /// GameController switch mode data and closes the chooser after 0.5 s.
    /// </summary>
    public void SelectGameMode(int Index)
    {
        AudioController.instance.PlayEffect("Tap", 0.8f);
        if (Index != GameController.CurrentGameMode)
        {
            GameController.CurrentGameMode = Index;
            Txt_LastScore.text = "Last: 0";
            Txt_BestScore.text = "Best: " + PlayerPrefs.GetInt(GameController.CurrentGameMode + Constants.bestScore_Key).ToString();
            gameController.UpdateGameModeRefrences();
            StartCoroutine(E_WaitForFade());
        }
    }

    IEnumerator E_WaitForFade()
    {
        yield return new WaitForSeconds(0.5f);
        GIMenuClose(SelectGameModeUI);
    }

    /// <summary>
    /// DOFillAmount tweens the bar's fill over 1 s to value, which Unity's Image keeps within 0 to
    /// 1.
    /// </summary>
    public void DecreaseHealth(float value)
    {
        Img_HealthBar.DOFillAmount(value, 1);
    }

    public void ShareBtn()
    {
        AudioController.instance.PlayEffect("Tap", 0.8f);
        string subject = "OMG, I just found this amazing game! Check it out:\n";
        AndroidShare.ShareText("Missiles", subject + GameController.GAME_LINK_ANDROID, true, "Share via...");
    }

    public void FbLikeBtn()
    {
        AudioController.instance.PlayEffect("Tap", 0.8f);
        Application.OpenURL(GameController.FACEBOOK_PAGE_LINK);
    }

    /// <summary>
    /// The 100-currency reward is given only once per install. The "RateClicked" flag is saved as
    /// 1, and GetInt returns 0 until that happens.
    /// </summary>
    public void RateAppBtn()
    {
        Application.OpenURL(GameController.GAME_LINK_ANDROID);
        if (PlayerPrefs.GetInt("RateClicked") != 1)
        {
            gameController.UpdateCurrency(100);
            PlayerPrefs.SetInt("RateClicked", 1);
        }
        AudioController.instance.PlayEffect("Tap", 0.8f);
    }
    
    /// <summary>
    /// Resumes from pause according to the player state. Playing and Respawning set the matching
    /// After321State and show the 3-2-1 object, while RewardPanel only restores the time scale. In
    /// every case the pause flag and panel are cleared.
    /// </summary>
    public void ReadyBtn()
    {
        AudioController.instance.PlayEffect("Tap", 0.8f);

        if (gameController.currentPlayerState == PlayerStates.Playing )
        {
            gameController._321State = GameController.After321State.Resume;
            Obj321.SetActive(true);
        }
        else if(gameController.currentPlayerState == PlayerStates.Respawning)
        {
            gameController._321State = GameController.After321State.Respawn;
            Obj321.SetActive(true);

        }
        else if(gameController.currentPlayerState == PlayerStates.RewardPanel)
        {
            gameController.TimeScale(1);
        }

        GameController.isPause = false;
        PausePanel.SetActive(false);
    }

    /// <summary>
    /// Starts a respawn. In the Unity editor no ad can run, so the pause panel is shown at once and
    /// ReadyBtn then runs the respawn countdown. On a device a rewarded ad with the Respawn reward
    /// is shown instead.
    /// </summary>
    public void OnClick_SaveMe()
    {
        AudioController.instance.PlayEffect("Tap", 0.8f);
        gameController.noOfRespawnDone += 1;
        GameController._instance.currentPlayerState = PlayerStates.Respawning;
        gameController._321State = GameController.After321State.Respawn;
        gameController.StopTimer();

        Debug.Log(Application.platform);
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
        {
            SaveMePanel.SetActive(false);
            transform.localScale = new Vector3(1, 1, 1);
            PausePanel.SetActive(true);
        }
        else
        {
            gameController.adController.Show_Rewarded(Ads_Controller.Rewarded.Respawn);
        }
        gameController.charController.GetComponent<SpriteRenderer>().enabled = true;
        SaveMePanel.transform.localScale = Vector3.zero;
    }

    /// <summary>
    /// Declining the save-me offer stops the timer and hides the panel. Mode 1 goes through the
    /// character's death handling, and every other mode goes straight to game over.
    /// </summary>
    public void CancelRewarded()
    {
        gameController.StopTimer();
        AudioController.instance.PlayEffect("Tap", 0.8f);
        SaveMePanel.SetActive(false);
        SaveMePanel.transform.localScale = Vector3.zero;
        if (GameController.CurrentGameMode == 1)
        {
            gameController.charController.PlayerDead();

        }
        else
        {
            gameController.GameOver();
        }
    }

    public void OnSwipeLeft()
    {
        gameController._ThemeSelection.SwipeLeft();
    }

    public void OnSwipeRight()
    {
        gameController._ThemeSelection.SwipeRight();
    }

    /// <summary>
    /// Fades the overlay in over 0.5 s, swaps the two objects while the screen is covered, then
    /// fades out and hides the overlay. Either argument may be null and is then skipped.
    /// </summary>
    public void Fade(GameObject ObjectToActivate, GameObject ObjectToDeactivate)
    {
        FadeImage.gameObject.SetActive(true);

        FadeImage.DOFade(1, 0.5f).OnComplete(() =>
        {
            if (ObjectToActivate != null)
            {
                ObjectToActivate.SetActive(true);
            }
            if (ObjectToDeactivate != null)
            {
                ObjectToDeactivate.SetActive(false);
            }
            FadeImage.DOFade(0, 0.5f).OnComplete(() =>
            {
                FadeImage.gameObject.SetActive(false);
            });
        });
    }

    public void Btn_ThemePanelPointerDown()
    {
        gameController._ThemeSelection.OnClick_PointerDown();
    }

    public void Btn_ThemePanelPointerUp()
    {
        gameController._ThemeSelection.OnClick_PointerUp();
    }

    public void Btn_SelectTheme()
    {

        gameController._ThemeSelection.OnClick_SelectTheme();
    }

    /// <summary>
    /// On a device an interstitial is shown first if one is loaded, then the game is paused.
    /// </summary>
    public void Btn_Pause()
    {
        if (Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.OSXEditor)
            if (gameController.adController.Has_Interstitial())
                gameController.adController.Show_Interstitial();

        AudioController.instance.PlayEffect("Tap", 0.8f);
        gameController.GamePaused(true);
    }

    /// <summary>
    /// The watch button is hidden first so it cannot be tapped twice. If no rewarded ad is ready or
    /// there is no network, the not-available button takes its place.
    /// </summary>
    public void Btn_WatchAdsForCoins()
    {
        Btn_WatchVideo.SetActive(false);
        if (gameController.adController.Has_Rewarded())
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                AudioController.instance.PlayEffect("Tap", 0.8f);
                Ads_Controller.instance.Show_Rewarded(Ads_Controller.Rewarded.Coins);
            }
            else
            {
                Btn_WatchVideo.SetActive(false);
                Btn_VideoNotAvailable.SetActive(true);
            }
        }
        else
        {
            Btn_WatchVideo.SetActive(false);
            Btn_VideoNotAvailable.SetActive(true);
        }
    }

    /// <summary>
    /// If the user is already signed in, the leaderboard opens. Otherwise sign-in is requested and
    /// GameController's CheckSignIn coroutine is started by name, and the leaderboard is not shown
    /// in this call.
    /// </summary>
    public void OnClick_ShowLeaderBoard()
    {
        AudioController.instance.PlayEffect("Tap", 0.8f);

        if (Social.localUser.authenticated)
        {
            Social.ShowLeaderboardUI();
        }
        else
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

            // StartCoroutine by string finds the method only on the component it is called on, so
            // CheckSignIn must be a GameController method.
            gameController.StartCoroutine("CheckSignIn");
        }
    }

    /// <summary>
    /// Same sign-in path as OnClick_ShowLeaderBoard, ending in the achievements view when already
    /// authenticated.
    /// </summary>
    public void OnClick_ShowAchievement()
    {
        AudioController.instance.PlayEffect("Tap", 0.8f);

        if (Social.localUser.authenticated)
        {
            Social.ShowAchievementsUI();
        }
        else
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

            gameController.StartCoroutine("CheckSignIn");
        }
    }


    /// <summary>
    /// Store buttons pass straight to iAP_Manager, which handles the purchase and any reward.
    /// </summary>
    public void OnClick_PurchaseNoAds()
    {
        gameController.iAP_Manager.Buy_NO_ADS();
    }

    public void OnClick_1000_PurchaseCoins()
    {
        gameController.iAP_Manager.Buy_1000_STARS();
    }

    public void OnClick_2000_PurchaseCoins()
    {
        gameController.iAP_Manager.Buy_2000_STARS();

    }


    public void OnClick_5000_PurchaseCoins()
    {
        gameController.iAP_Manager.Buy_5000_STARS();

    }

    public void OnClick_12000_PurchaseCoins()
    {
        gameController.iAP_Manager.Buy_12000_STARS();
    }


    #region Gameplay

    /// <summary>
    /// Per-frame HUD setters that write the raw numbers with no formatting.
    /// </summary>
    public void UpdateCurrentScore(int score)
    {
        Txt_CurrentScore.text = score.ToString();
    }

    public void UpdateDistanceText(int distance)
    {
        Txt_Distance.text = distance.ToString();

    }

    #endregion

    #region Gameover

    /// <summary>
    /// Starts a count from PreviousScore toward the TotalScore field. The shown gap comes from
    /// Score, so the "+N" label and the stopping point agree only when TotalScore equals Score.
    /// </summary>
    public void UpdateFinalScore(int Score)
    {
        Txt_FinalScore.DOKill();
        ScoreDifference = Score - PreviousScore;
        if (ScoreDifference > 0)
        {
            Txt_UpdateFinalScore.text = "+";
        }
        else
        {
            Txt_UpdateFinalScore.text = string.Empty;
        }

        step = (int)Mathf.Ceil((float)ScoreDifference / 50);
        step = step == 0 ? 1 : step;
        float repeatRate = 0.03f;

        if (ScoreDifference != 0)
        {
            Txt_UpdateFinalScore.text += ScoreDifference;

            Txt_UpdateFinalScore.gameObject.SetActive(true);
            Txt_UpdateFinalScore.rectTransform.DOLocalMoveY(default_UpdateFinalScore.y + 5, 0.2f).OnComplete(() =>
            {
                Txt_FinalScore.rectTransform.DOShakeScale(0.5f, 0.3f, 10, 90, true);

                InvokeRepeating("AnimateFinalScore", 0.03f, repeatRate);
            });
        }
    }

    /// <summary>
    /// Works like AnimateCurrency but on the score fields. On finishing, it sets the first of
    /// FirstValue, SecondValue and ThirdValue that is still false, so three finished counts mark
    /// all three in order.
    /// </summary>
    public void AnimateFinalScore()
    {
        if (PreviousScore > TotalScore)
        {
            PreviousScore += step;

            Txt_UpdateFinalScore.text = string.Empty;

            ScoreDifference -= step;
        }
        else
        {
            PreviousScore += step;

            ScoreDifference -= step;

            Txt_UpdateFinalScore.text = "+";
        }
        if (PreviousScore == TotalScore || ((step < 0 && PreviousScore < TotalScore) || (step > 0 && PreviousScore > TotalScore)))
        {
            if (!gameController.FirstValue)
            {
                gameController.FirstValue = true;
            }
            else if (!gameController.SecondValue)
            {
                gameController.SecondValue = true;
            }
            else if (!gameController.ThirdValue)
            {
                gameController.ThirdValue = true;
            }

            CancelInvoke("AnimateFinalScore");
            PreviousScore = TotalScore;
            Txt_FinalScore.text = string.Format("{0:n0}", TotalScore);
            Txt_UpdateFinalScore.gameObject.SetActive(false);
            Txt_FinalScore.rectTransform.localScale = Vector3.one;
        }

        AudioController.instance.PlayEffect(gameController.ScoreSound_Clip);

        Txt_FinalScore.text = string.Format("{0:n0}", PreviousScore);
        Txt_UpdateFinalScore.text += ScoreDifference;
    }

    /// <summary>
    /// Working values for the final-score count: the target, the running value, and the remainder
    /// still shown in the "+N" label.
    /// </summary>
    public int TotalScore;
    public int PreviousScore;
    public int ScoreDifference;

    #endregion

    #region GameOver

    /// <summary>
    /// The first tap on the game-over screen marks the animation complete and sets all three stage
    /// flags. A later tap returns to the main menu.
    /// </summary>
    public void OnClick_GameOverScreen()
    {

        if (!gameController.isAnimCompleted)
        {
            gameController.isAnimCompleted = true;
            gameController.FirstValue = true;
            gameController.SecondValue = true;
            gameController.ThirdValue = true;
        }
        else
        {
            BtnBackToMM();
        }

    }

    #endregion

    /// <summary>
    /// Passes the restore request to iAP_Manager.
    /// </summary>
    public void OnClick_RestorePurchase()
    {
        gameController.iAP_Manager.RestorePurchases();
    }
}
