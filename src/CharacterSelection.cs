/*
 * Runs a swipeable plane carousel and the buy-or-equip button for the highlighted plane.
 * GetInitialPosition orders the plane cards into SortedPlanes and lays them out 430 units apart.
 * Each swipe moves one end card to the other end, rotates the list, slides CharacterSelector by
 * 430 units and steps SelectedIndex, so slot 2 of the list is always the highlighted card.
 * UpdateSelectedCard caches that card's CharCard, and OnClick_SelectedBtn uses it either to equip
 * the plane or to spend stars on it.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;
using DG.Tweening;

public class CharacterSelection : MonoBehaviour
{
    public SpriteRenderer player;
    public Sprite[] characters;
    public GameObject[] Planes;
    public GameObject[] Trails;
    public AudioClip[] planeSoundClips;
    public GameObject[] ticks;
    public GameObject CharacterSelector;
    /// <summary>
    /// Index into Trails, ticks and planeSoundClips for the plane in slot 2. It wraps within 0..12.
    /// </summary>
    [HideInInspector] public int SelectedIndex;
    private readonly float initalXValue;
    private GameObject SelectedCharacter;

    [Header("===Plane Selection===")]
    public Text Txt_PlaneTheme;
    public List<GameObject> SortedPlanes = new List<GameObject>();
    private readonly float xPosFactor=430f;
    /// <summary>
    /// Starts at -860, which is two card widths, so slot 2 (laid out at x = 860 past initalXValue)
    /// sits at the container's origin.
    /// </summary>
    private int currentX=-860;
    private CharCard charCard;

    //Swipe Values
    private readonly float SwipeAmount=50f;
    private Vector2 firstPressPos;
    private Vector2 secondPressPos;
    private Vector2 currentSwipe;

    void Start()
    {
        GetInitialPosition();
    }

    void GetInitialPosition()
    {

        for (int i = 0; i < characters.Length; i++)
        {
            // True only for i = 0 and i = 1. With 13 planes the list becomes [P11, P12, P0, P1,
            // ..., P10], so slot 2 holds Planes[0] and matches SelectedIndex 0. Planes needs at
            // least characters.Length entries.
            if ((characters.Length - i) > (characters.Length - 2))
            {
                SortedPlanes.Add(Planes[characters.Length - (2 - i)]);
            }
            else
            {
                SortedPlanes.Add(Planes[characters.Length - 2 - (characters.Length - i)]);
            }

            SortedPlanes[i].transform.localPosition = new Vector2(initalXValue + xPosFactor * i, 0);
        }
        SelectedIndex = 0;
        UpdateTrails();
        UpdateSound();
        SelectedCharacter = SortedPlanes[2];
        UpdateSelectedCard();
    }

    public void UpdateCharacter(Sprite newSprite)
    {
        player.sprite = newSprite;
    }

    public void SwipeRight()
    {
        UpdatePos(1);
    }

    public void SwipeLeft()
    {
        UpdatePos(-1);
    }

    public void UpdatePos(int val)
    {
        // Lowers the previously highlighted card back into the row (y 0, scale 0.7) before slot 2
        // changes.
        SelectedCharacter.transform.DOLocalMoveY(0, 0.5f);
        SelectedCharacter.transform.DOScale(0.7f, 0.5f);
        if (val == 1)
        {
            // For a swipe right, the last card is placed one spacing left of the first and the
            // list is rotated right to match. With 13 planes, [P11, P12, P0, ...] becomes [P10,
            // P11, P12, ...], so slot 2 is P12 and SelectedIndex goes from 0 to -1, which wraps to
            // 12.
            Vector3 position = SortedPlanes[0].transform.localPosition - new Vector3(xPosFactor, 0);
            SortedPlanes[SortedPlanes.Count - 1].transform.localPosition = position;
            currentX += 430;
            CharacterSelector.transform.DOLocalMoveX(currentX, 0.5f);
            SortedPlanes.Insert(0, SortedPlanes[SortedPlanes.Count - 1]);
            SortedPlanes.RemoveAt(SortedPlanes.Count - 1);
            SelectedIndex--;
            if (SelectedIndex < 0)
            {
                SelectedIndex = 12;
            }
        }
        else if (val == -1)
        {
            // A swipe left mirrors this: the first card moves past the last, the list rotates
            // left, and SelectedIndex steps up, wrapping from 12 back to 0.
            Vector3 position = SortedPlanes[SortedPlanes.Count - 1].transform.localPosition + new Vector3(xPosFactor, 0);
            SortedPlanes[0].transform.localPosition = position;
            currentX -= 430;
            CharacterSelector.transform.DOLocalMoveX(currentX, 0.5f);
            SortedPlanes.Insert(SortedPlanes.Count, SortedPlanes[0]);
            SortedPlanes.RemoveAt(0);
            SelectedIndex++;
            if (SelectedIndex > 12)
            {
                SelectedIndex = 0;
            }
        }
        SelectedCharacter = SortedPlanes[2];
        UpdateSelectedCard();

    }

    public void UpdateSelectedCard()
    {
        // Raises the new card 40 units and scales it to full size over 0.5 s. The label shows its
        // price until the card is bought.
        Vector2 pos = SelectedCharacter.transform.localPosition;
        pos.y += 40;
        SelectedCharacter.transform.DOLocalMoveY(pos.y, 0.5f);
        SelectedCharacter.transform.DOScale( 1.0f, 0.5f);
        // Cached for OnClick_SelectedBtn, which acts on whichever card was last highlighted.
        charCard = SelectedCharacter.GetComponent<CharCard>();
        if (!charCard.isBought)
        {
            Txt_PlaneTheme.text = charCard.Cost + " Stars";
        }
        else
        {
            Txt_PlaneTheme.text = "Select";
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

        // Only horizontal drags of more than 50 pixels count, and a leftward drag calls SwipeLeft.
        // Vertical movement is ignored.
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

    public void UpdateTrails()
    {
        for(int i=0;i<Trails.Length;i++)
        {
            Trails[i].SetActive(false);
        }
        Trails[SelectedIndex].SetActive(true);
    }

    public void UpdateSound()
    {
        player.GetComponent<CharController>().UpdateSound(planeSoundClips[SelectedIndex]);
    }

    public void OnClick_SelectedBtn()
    {
        // An owned plane is equipped with its tick, the player sprite taken from the card's Image,
        // its trail and its sound. Otherwise the cost is deducted only if CheckCurrency passes,
        // and the label turns to "Select" so that a second press equips the plane.
        if(charCard.isBought)
        {
            for(int i=0;i<ticks.Length;i++)
            {
                ticks[i].SetActive(false);
            }
            ticks[SelectedIndex].SetActive(true);
            UpdateCharacter(SelectedCharacter.GetComponent<Image>().sprite);
            UpdateTrails();
            UpdateSound();
            Txt_PlaneTheme.text = "Selected";
        }
        else
        {
            if(GameController._instance.CheckCurrency(charCard.Cost))
            {
                Txt_PlaneTheme.text = "Select";
                GameController._instance.UpdateCurrency(-charCard.Cost);
                charCard.PlaneBought();
                AchievementController._instance.BuyPlane_Achievement();
            }
        }
    }
}
