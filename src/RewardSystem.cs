/*
 * Runs a three-card reward pick. CardsOpen shows the menu and starts a coroutine that rolls one
 * power-up for all three cards after 1.5 s and makes the cards clickable 3.5 s later. OpenCard
 * reveals a card once per round, and CardsClose grants the rolled power-up through PlayerManager,
 * clears the round and reshuffles the card markers. FreePowerUpReward instead starts a rewarded
 * ad.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RewardSystem : MonoBehaviour
{
    private static RewardSystem rewardSystem;

    public GameObject[] Cards;
    public GameObject shopMenu, CardsMenu, Confetti;
    public Animator cardsAnim;

    /// <summary>
    /// isOpened gates OpenCard and CardsClose; CheckProbability sets one power-up flag and
    /// UpdatePowerUP grants the first set one, in the order undo, eye, thunder.
    /// </summary>
    bool isOpened, isUndo, isEye, isThunder;

    List<int> CardList = new List<int>();

    #region Monobehavior

    void Start()
    {
        ShuffleCards(Cards.Length);
    }

    #endregion

    /// <summary>
    /// Draws random indices until each card has been picked once; as remaining counts down from
    /// TotalCards, each newly drawn card shows child remaining - 1 of its first child, e.g. with 3
    /// cards the first drawn shows child 2 and the last child 0. Returns the last index drawn, and
    /// callers clear CardList first.
    /// </summary>
    public int ShuffleCards(int TotalCards)
    {
        int value = 0;
        int remaining = TotalCards;
        while (remaining > 0)
        {
            value = Random.Range(0, TotalCards);
            if (!CardList.Contains(value) && remaining > 0)
            {
                
                Cards[value].transform.GetChild(0).GetChild(remaining - 1).gameObject.SetActive(true);
                remaining -= 1;
                CardList.Add(value);
            }
            else
            {
                value = 0;
            }
        }
        return value;
    }

    public void FreePowerUpReward()
    {
        AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.click2);
        GameData.instance.PowerUpAds("Clicked");
        AdManager.Instance.showRewardedVideoAd(false);
    }

    public void CardsOpen()
    {
        CardsMenu.SetActive(true);
        StartCoroutine(WaitForShuffle());
    }

    public void CardsClose()
    {
        if (isOpened)
        {
            // Runs before ResetValues, which clears the flags it reads.
            UpdatePowerUP();
            CardsMenu.SetActive(false);
            ResetValues();
            ShuffleCards(Cards.Length);
            AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.click1);
            Confetti.SetActive(false);
        }
    }

    void ResetValues()
    {
        CardList.Clear();
        ClearCards();
        isOpened = false;
        isUndo = false;
        isEye = false;
        isThunder = false;
    }

    public void OpenCard(int card)
    {
        if (!isOpened)
        {
            AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.click2);
            // The trigger name is built from the index, e.g. OpenCard(2) fires "Card2".
            cardsAnim.SetTrigger("Card" + card);
            SocialManager.instance.ReportAchievement(GPGSIds.achievement_watch_ad_5_times);
            isOpened = true;
            Confetti.SetActive(true);
            AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.reward2);
        }
    }

    void UpdatePowerUP()
    {
        if (isUndo)
        {
            PlayerManager.Instance.ReverseCount += 1;
            StartCoroutine(ShopMenu.Instance.AnimUI(0));
        }
        else if (isEye)
        {
            PlayerManager.Instance.HintCount += 1;
            StartCoroutine(ShopMenu.Instance.AnimUI(1));
        }
        else if (isThunder)
        {
            PlayerManager.Instance.WrathCount += 1;
            StartCoroutine(ShopMenu.Instance.AnimUI(2));
        }
    }

    IEnumerator WaitForShuffle()
    {
        yield return new WaitForSeconds(1.5f);
        CheckProbability();
        yield return new WaitForSeconds(3.5f);
        // Only indices 0 to 2 are touched here, in ClearCards and in CheckProbability, so Cards
        // needs at least three entries.
        for(int i = 0; i < 3; i++)
        {
            Cards[i].GetComponent<Button>().interactable = true;
        }
    }

    #region CalculateProbability

    void ClearCards()
    {
        for(int i = 0; i < 3; i++)
        {
            for(int j = 0; j < 3; j++)
            {
                Cards[i].transform.GetChild(0).GetChild(j).gameObject.SetActive(false);
            }
        }
    }

    void CheckProbability()
    {
        // Clearing first hides the shuffle's markers, so only the rolled power-up child shows on
        // each card.
        ClearCards();
        // Random.value lies in 0..1 inclusive, so exactly one of the three branches runs, e.g. 0.8
        // picks the eye power-up.
        float chance = Random.value;
        if (chance <= 0.70) //70%
        {
            for (int i = 0; i < 3; i++)
            {
                Cards[i].transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
            }
            isUndo = true;
        }
        else if (chance > 0.70 && chance <= 0.85) //15%
        {
            for (int i = 0; i < 3; i++)
            {
                Cards[i].transform.GetChild(0).GetChild(1).gameObject.SetActive(true);
            }
            isEye = true;
        }
        else if (chance > 0.85 && chance <= 1) //15%
        {
            for (int i = 0; i < 3; i++)
            {
                Cards[i].transform.GetChild(0).GetChild(2).gameObject.SetActive(true);
            }
            isThunder = true;
        }
    }

    #endregion

    #region Singleton
    /// <summary>
    /// Found with FindObjectOfType on first use and then cached.
    /// </summary>
    public static RewardSystem Instance
    {
        get
        {
            if (rewardSystem == null)
            {
                rewardSystem = FindObjectOfType<RewardSystem>();
            }
            return rewardSystem;
        }
    }
    #endregion
}
