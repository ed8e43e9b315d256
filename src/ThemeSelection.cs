/*
 * Persists theme ownership per card and drives a swipeable theme carousel for the current game
 * mode. SetThemes shows the theme saved for that mode, its tick and the mode's UI, then
 * GetInitialPosition lays out the cards 480 units apart with slot 1 as the highlighted card.
 * Swipes rotate SortedTheme and slide ThemeContainer like a ring. OnClick_SelectTheme either
 * applies the highlighted theme, saving its ThemeIndex under the mode's key and fading the
 * backgrounds, or buys it with stars. UpdateSelectedTheme refreshes the shared price or "Select"
 * label held by UIController.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;
using DG.Tweening;

public class ThemeCard : MonoBehaviour
{
    public string ThemeName;
    public int ThemeIndex;
    public bool isBought;
    public int Cost;
    public bool isInitialyBought;
    /// <summary>
    /// Ownership is read again on each enable, so the flag saved by ThemeBought carries across
    /// restarts through PlayerPrefs.
    /// </summary>
    private void OnEnable()
    {
        if(isInitialyBought)
        {
            isBought = true;
        }
        else
        {
            isBought = PlayerPrefs.GetInt(this.gameObject.name+"isBought", 0) != 0;
        }

        
    }

    public void ThemeBought()
    {
        PlayerPrefs.SetInt(this.gameObject.name + "isBought" ,1);
        isBought = true;
    }
}

public class ThemeSelection : MonoBehaviour
{
    public int ModeIndex;
    public GameObject[] Themes;
    public GameObject[] ThemesObject;
    public GameObject[] ModeSelectionUI;
    public GameObject[] ticks;
    private ThemeCard CurrentTheme;
    private ThemeCard SelectedTheme;
    public string ThemeName;
    public GameObject ThemeContainer;
    private readonly float initalXValue;

    //Swipe Values
    private readonly float SwipeAmount=50f;
    private Vector2 firstPressPos;
    private Vector2 secondPressPos;
    private Vector2 currentSwipe;
    private List<GameObject> SortedTheme=new List<GameObject>();
    private readonly float xPosFactor=480f;
    /// <summary>
    /// Starts at -480, one card width, so slot 1 (at x = 480 past initalXValue) sits at the
    /// container's origin.
    /// </summary>
    private int currentX=-480;
    private AudioController audioController;
    private void Start()
    {
      
        audioController = AudioController.instance;
    }

    public void SetThemes()
    {
        for (int i = 0; i < ThemesObject.Length; i++)
        {
            ThemesObject[i].SetActive(false);
        }
        // The saved per-mode value (default 0) indexes Themes, while ThemesObject and ticks are
        // indexed by that card's ThemeIndex.
        CurrentTheme = Themes[PlayerPrefs.GetInt(GameController.CurrentGameMode + Constants.themeIndex_Key, 0)].GetComponent<ThemeCard>();
        ThemesObject[CurrentTheme.ThemeIndex].SetActive(true);
        for (int i = 0; i < ticks.Length; i++)
        {
            ticks[i].SetActive(false);
        }
        ticks[CurrentTheme.ThemeIndex].SetActive(true);
        ThemeName = CurrentTheme.ThemeName;

        for (int i = 0; i < ModeSelectionUI.Length; i++)
        {
            // ModeIndex is 1-based here: UI entry i is shown only when i + 1 equals it.
            ModeSelectionUI[i].SetActive(i+1==ModeIndex);
        }
        GetInitialPosition();
    }
   /// <summary>
   /// Replays the saved choice by swiping left once per step, 0.5 s apart. From the first layout, k
   /// left swipes bring Themes[k] to slot 1. Each step also plays the tap effect.
   /// </summary>
   public IEnumerator _waitForRefrences()
    {
        int themeIndex = PlayerPrefs.GetInt(GameController.CurrentGameMode + Constants.themeIndex_Key, 0);
        for (int i = 0; i < themeIndex; i++)
        {
            yield return new WaitForSeconds(0.5f);
            SwipeLeft();
        }
    }

    public void DisableAllThemes()
    {
        for (int i=0;i< ThemesObject.Length;i++)
        {
            ThemesObject[i].SetActive(false);
        }
    }

    void GetInitialPosition()
    {
        // SetThemes runs on every mode change: the cards are laid out the first time only, and
        // later calls keep the carousel where it was.
        for (int i = SortedTheme.Count; i < Themes.Length; i++)
        {
            // True only for i = 0, so with 5 themes the list becomes [T4, T0, T1, T2, T3] and slot
            // 1 holds Themes[0].
            if ((Themes.Length - i) > (Themes.Length - 1))
            {
                SortedTheme.Add(Themes[Themes.Length - (1 - i)]);
            }
            else
            {
                SortedTheme.Add(Themes[Themes.Length - 1 - (Themes.Length - i)]);
            }

            SortedTheme[i].transform.localPosition = new Vector2(initalXValue + xPosFactor * i, 0);
        }
        SelectedTheme = SortedTheme[1].GetComponent<ThemeCard>();
        UpdateSelectedTheme();
    }
    public void SwipeRight()
    {
        AudioController.instance.PlayEffect("Tap",0.8f);
        UpdatePos(1);
    }

    public void SwipeLeft()
    {
        AudioController.instance.PlayEffect("Tap",0.8f);
        UpdatePos(-1);
    }

    void UpdatePos(int val)
    {
      
        // Only scales the old card down; theme cards are not raised.
        SelectedTheme.transform.DOScale(0.7f,0.5f);
        if (val == 1)
        {
            // For a swipe right, the last card is placed before the first and the list is rotated
            // right. For example, [T4, T0, T1, ...] becomes [T3, T4, T0, ...], which puts T4 in
            // slot 1.
            Vector3 position = SortedTheme[0].transform.localPosition - new Vector3(xPosFactor, 0);
            SortedTheme[SortedTheme.Count - 1].transform.localPosition = position;
            currentX += 480;
            ThemeContainer.transform.DOLocalMoveX(currentX,0.5f);
            SortedTheme.Insert(0, SortedTheme[SortedTheme.Count - 1]);
            SortedTheme.RemoveAt(SortedTheme.Count - 1);
        }
        else if (val == -1)
        {
            // A swipe left moves the first card after the last and rotates the list left.
            Vector3 position = SortedTheme[SortedTheme.Count - 1].transform.localPosition + new Vector3(xPosFactor, 0);
            SortedTheme[0].transform.localPosition = position;
            currentX -= 480;
            ThemeContainer.transform.DOLocalMoveX(currentX, 0.5f);
            SortedTheme.Insert(SortedTheme.Count, SortedTheme[0]);
            SortedTheme.RemoveAt(0);
        }
        SelectedTheme = SortedTheme[1].GetComponent<ThemeCard>();
        UpdateSelectedTheme();
    }

    public void UpdateSelectedTheme()
    {
        SelectedTheme.transform.DOScale(1f, 0.5f);
        if (!SelectedTheme.isBought)
        {
            UIController._instance.Txt_SelectTheme.text = SelectedTheme.Cost + " Stars";
        }
        else
        {
            UIController._instance.Txt_SelectTheme.text = "Select";
        }
    }

    void UpdateTheme()
    {
        // Nothing is saved or faded when the highlighted theme is already the current one.
        if (CurrentTheme != SelectedTheme)
        {
            PlayerPrefs.SetInt(GameController.CurrentGameMode + Constants.themeIndex_Key, SelectedTheme.ThemeIndex);
            // Passes the newly chosen background object and the previous one to UIController.Fade.
            UIController._instance.Fade(ThemesObject[SelectedTheme.ThemeIndex], ThemesObject[CurrentTheme.ThemeIndex]);
            CurrentTheme = SelectedTheme;
            ThemeName = CurrentTheme.ThemeName;
        }
      
    }

    #region SwipeDetection
    public void OnClick_PointerDown()
    {
        this.firstPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
    }

    public void OnClick_PointerUp()
    {
        this.secondPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

        this.currentSwipe = new Vector2(this.secondPressPos.x - this.firstPressPos.x, this.secondPressPos.y - this.firstPressPos.y);

        if (this.currentSwipe.x < -this.SwipeAmount)
        {
            this.SwipeLeft();
        }
        else if (this.currentSwipe.x > this.SwipeAmount)
        {
            this.SwipeRight();
        }
        this.firstPressPos = Vector2.zero;
        this.secondPressPos = Vector2.zero;
    }
    #endregion SwipeDetection
    
    public void OnClick_SelectTheme()
    {
        // Owned themes are applied. Otherwise stars are spent only if CheckCurrency passes, and
        // the label becomes "Select" so that a second press applies the theme.
        if (SelectedTheme.isBought)
        {
            for(int i = 0; i < ticks.Length; i++)
            {
                ticks[i].SetActive(false);
            }
            ticks[SelectedTheme.ThemeIndex].SetActive(true);
            UIController._instance.Txt_SelectTheme.text = "Selected";
            UpdateTheme();
        }
        else
        {
            if (GameController._instance.CheckCurrency(SelectedTheme.Cost))
            {
                UIController._instance.Txt_SelectTheme.text = "Select";
                GameController._instance.UpdateCurrency(-SelectedTheme.Cost);
                SelectedTheme.ThemeBought();
                AchievementController._instance.BuyTheme_Achievement();
            }
        }
        // The tap sound plays whether or not anything was bought or applied, through the
        // AudioController cached in Start.
        audioController.PlayTapSound();
    }

}
