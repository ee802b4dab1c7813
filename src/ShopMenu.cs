/*
 * Runs the in-app shop. It asks the native billing plugin for the product list, stores the reply
 * in InAppManager.m_products and shows each localized price. Purchases start by fixed product
 * index, and bought power-ups are added to PlayerManager's counts with a short bounce animation.
 * The indices are: 0 to 2 power-up packs, 3 to 5 hint packs priced as God's Eye, 6 to 8 reverse
 * packs priced as God's Watch, 9 to 11 wrath packs, 12 refill and 13 infinite. Other code reaches
 * it through a lazily found static Instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;

public class ShopMenu : MonoBehaviour
{
    public GameObject shopMenu;                                 //shop menu pane

    public GameObject shopButton;                               //Shop button

    public Text undoCount, hintCount, thunderCount;             //powerup count text
    public Text powerUp5PriceT, powerUp20PriceT, powerUp50PriceT, godsWatch10PriceT, godsWatch40PriceT;
    public Text godsWatch100PriceT, godsEye10PriceT, godsEye40PriceT, godsEye100PriceT, godsWrath10PriceT;
    public Text godsWrath40PriceT, godsWrath100PriceT;          //Price for the item text
    public Animator watch, eye, wrath;                          //God's
    string powerUp5Price, powerUp20Price, powerUp50Price;       //Powerup item Price in string
    string godsWatch10Price, godsWatch40Price, godsWatch100Price;       //gods watch Item Prices in string
    string  godsEye10Price, godsEye40Price, godsEye100Price;       //gods eye Item Prices in string
    string  godsWrath10Price, godsWrath40Price, godsWrath100Price; //gods wraths Item Prices in string

    void Awake()
    {
        // Subscribed in Awake so the handler is in place before Start sends the product request.
        VoxelBusters.NativePlugins.Billing.DidFinishRequestForBillingProductsEvent += OnDidFinishProductsRequest;
    }

    // Start is called before the first frame update
    void Start()
    {
        UpdateUI();
        // The shop button appears only from 12 unlocked levels up; OpenCloseShopMenu runs a
        // one-time shop tutorial at exactly 12.
        if(PlayerManager.Instance.LevelsUnlocked >= 12)
        {
            shopButton.SetActive(true);
        }
        else
        {
            shopButton.SetActive(false);
        }

        // The request is built from the current m_products, and a successful reply replaces that
        // array.
        NPBinding.Billing.RequestForBillingProducts(InAppManager.m_products);
    }

    private void OnDidFinishProductsRequest(BillingProduct[] _regProductsList, string _error)
    {
        // On an error nothing changes, so the price labels keep their previous text and m_products
        // stays as it was.
        if (_error != null)          //check for errors
        {

        }
        else                        //update product list
        {
            // The returned list must keep this index order and hold at least 12 entries for
            // InitPrice to read, and 14 for every BuyItem case.
            InAppManager.m_products = _regProductsList;
            InitPrice();
        }
    }

    private void InitPrice()
    {
        // Eye prices come from products 3 to 5 and watch prices from 6 to 8, matching the hint and
        // reverse purchases in BuyItem.
        powerUp5Price = InAppManager.m_products[0].LocalizedPrice;
        powerUp20Price = InAppManager.m_products[1].LocalizedPrice;
        powerUp50Price = InAppManager.m_products[2].LocalizedPrice;
        godsEye10Price = InAppManager.m_products[3].LocalizedPrice;
        godsEye40Price = InAppManager.m_products[4].LocalizedPrice;
        godsEye100Price = InAppManager.m_products[5].LocalizedPrice;
        godsWatch10Price = InAppManager.m_products[6].LocalizedPrice;
        godsWatch40Price = InAppManager.m_products[7].LocalizedPrice;
        godsWatch100Price = InAppManager.m_products[8].LocalizedPrice;
        godsWrath10Price = InAppManager.m_products[9].LocalizedPrice;
        godsWrath40Price = InAppManager.m_products[10].LocalizedPrice;
        godsWrath100Price = InAppManager.m_products[11].LocalizedPrice;

        CheckLocalPrice();
    }

    void CheckLocalPrice()
    {
        powerUp5PriceT.text = powerUp5Price;
        powerUp20PriceT.text = powerUp20Price;
        powerUp50PriceT.text = powerUp50Price;

        godsWatch10PriceT.text = godsWatch10Price;
        godsWatch40PriceT.text = godsWatch40Price;
        godsWatch100PriceT.text = godsWatch100Price;

        godsEye10PriceT.text = godsEye10Price;
        godsEye40PriceT.text = godsEye40Price;
        godsEye100PriceT.text = godsEye100Price;

        godsWrath10PriceT.text = godsWrath10Price;
        godsWrath40PriceT.text = godsWrath40Price;
        godsWrath100PriceT.text = godsWrath100Price;
    }

    /// <summary>
    /// Started after a count changes: after 0.1 seconds the matching god bounces, and 0.25 seconds
    /// later the count labels are refreshed.
    /// </summary>
    public IEnumerator AnimUI(int powerup)
    {
        yield return new WaitForSeconds(0.1f);
        CheckAnimator(powerup);
        yield return new WaitForSeconds(0.25f);
        UpdateUI();
    }

    private void UpdateUI()
    {
        undoCount.text = PlayerManager.Instance.ReverseCount.ToString();
        hintCount.text = PlayerManager.Instance.HintCount.ToString();
        thunderCount.text = PlayerManager.Instance.WrathCount.ToString();

        // In the GamePlay scene the in-game stickers are refreshed as well, so both views show the
        // new counts.
        if(MainManager.instance.currentSceneName == "GamePlay")               //update powerup count if in game play
        {
            GamePlay._instance.UpdateStickers();
        }
    }

    void CheckAnimator(int powerup)
    {
        // 0 is the watch (reverse), 1 the eye (hint), 2 wrath and 3 all three for a power-up pack;
        // other values animate nothing.
        switch (powerup)
        {
            case 0:
                watch.SetTrigger("bounce");
                break;

            case 1:
                eye.SetTrigger("bounce");
                break;

            case 2:
                wrath.SetTrigger("bounce");
                break;
            case 3:
                watch.SetTrigger("bounce");
                eye.SetTrigger("bounce");
                wrath.SetTrigger("bounce");
                break;
            default:
                break;
        }
    }

    public void OpenCloseShopMenu(bool isOpen)                  //open or close shop menu
    {
        if(isOpen)
        {
            AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.click2, 1f);
            // On the first open at exactly 12 unlocked levels, the tutorial's gesture and blocking
            // panel are hidden and ShopTutorial becomes 1, so this branch runs once.
            if(PlayerManager.Instance.LevelsUnlocked == 12 && PlayerManager.Instance.ShopTutorial == 0)
            {
                LevelSelection.Instance.ShopGesture.SetActive(false);
                LevelSelection.Instance.StopPanel.SetActive(false);
                PlayerManager.Instance.ShopTutorial = 1;
            }
            shopMenu.SetActive(true);
            // In GamePlay, game input is disabled while the shop is open and re-enabled when it
            // closes.
            if(MainManager.instance.currentSceneName == "GamePlay") {
                InputManager.Instance.inputDisable = true;
            }
        }
        else
        {
            AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.click1, 1f);
            shopMenu.SetActive(false);
            if (MainManager.instance.currentSceneName == "GamePlay")
            {
                InputManager.Instance.inputDisable = false;
            }
        }
    }
    #region//BUTTON ITEM PURCHASES AND BENEFITS
    public void BuyItem(string item)                            
    {
        // The processing screen is raised before the purchase starts. Each case then buys by fixed
        // index and passes a pack label with "Attempted" to GameData. Example: "Hint40" buys
        // product 4, whose price fills a God's Eye label.
        MainManager.instance.ProcessingScreen(true);
        AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.click2, 1f);
        switch (item)
        {
            case "PowerUp5":
                InAppManager.buyItem(InAppManager.m_products[0]);
                GameData.instance.PurchaseAttempts("POWERUP_PACK_5EACH", "Attempted");
                break;

            case "PowerUp20":
                InAppManager.buyItem(InAppManager.m_products[1]);
                GameData.instance.PurchaseAttempts("POWERUP_PACK_20EACH", "Attempted");
                break;

            case "PowerUp50":
                InAppManager.buyItem(InAppManager.m_products[2]);
                GameData.instance.PurchaseAttempts("POWERUP_PACK_50EACH", "Attempted");
                break;

            case "Reverse10":
                InAppManager.buyItem(InAppManager.m_products[6]);
                GameData.instance.PurchaseAttempts("REVERSE_PACK_10EACH", "Attempted");
                break;

            case "Reverse40":
                InAppManager.buyItem(InAppManager.m_products[7]);
                GameData.instance.PurchaseAttempts("REVERSE_PACK_40EACH", "Attempted");
                break;

            case "Reverse100":
                InAppManager.buyItem(InAppManager.m_products[8]);
                GameData.instance.PurchaseAttempts("REVERSE_PACK_100EACH", "Attempted");
                break;

            case "Hint10":
                InAppManager.buyItem(InAppManager.m_products[3]);
                GameData.instance.PurchaseAttempts("HINT_PACK_10EACH", "Attempted");
                break;

            case "Hint40":
                InAppManager.buyItem(InAppManager.m_products[4]);
                GameData.instance.PurchaseAttempts("HINT_PACK_40EACH", "Attempted");
                break;

            case "Hint100":
                InAppManager.buyItem(InAppManager.m_products[5]);
                GameData.instance.PurchaseAttempts("HINT_PACK_100EACH", "Attempted");
                break;

            case "Wrath10":
                InAppManager.buyItem(InAppManager.m_products[9]);
                GameData.instance.PurchaseAttempts("WRATH_PACK_10EACH", "Attempted");
                break;

            case "Wrath40":
                InAppManager.buyItem(InAppManager.m_products[10]);
                GameData.instance.PurchaseAttempts("WRATH_PACK_40EACH", "Attempted");
                break;

            case "Wrath100":
                InAppManager.buyItem(InAppManager.m_products[11]);
                GameData.instance.PurchaseAttempts("WRATH_PACK_100EACH", "Attempted");
                break;

            case "Refill":
                InAppManager.buyItem(InAppManager.m_products[12]);
                GameData.instance.PurchaseAttempts("REFILL_CHARGE", "Attempted");
                break;

            case "Infinite":
                InAppManager.buyItem(InAppManager.m_products[13]);
                GameData.instance.PurchaseAttempts("INFINITE_CHARGE", "Attempted");
                break;

            default:
                break;
        }
    }

    public void PowerUpPack(int count)                          //add more powerups
    {
        // A pack adds the same count to all three power-ups; for example, count 20 raises reverse,
        // hint and wrath by 20 each, then bounces all three gods.
        PlayerManager.Instance.ReverseCount += count;
        PlayerManager.Instance.HintCount += count;
        PlayerManager.Instance.WrathCount += count;
        StartCoroutine(AnimUI(3));
    }

    public void IncreaseReverseCount(int count)               //add reverse count to playerpref
    {
        // Each Increase method adds to one count and bounces only its own god: 0 for reverse, 1
        // for hint, 2 for wrath.
        PlayerManager.Instance.ReverseCount += count;
        StartCoroutine(AnimUI(0));
    }
    public void IncreaseHintCount(int count)                  //add hint count to playerpref
    {
        PlayerManager.Instance.HintCount += count;
        StartCoroutine(AnimUI(1));
    }
    public void IncreaseWrathCount(int count)                 //add wrath count to playerpref
    {
        PlayerManager.Instance.WrathCount += count;
        StartCoroutine(AnimUI(2));
    }
    #endregion

    #region //SINGLETON
    private static ShopMenu shopMenuInstance;

    public static ShopMenu Instance
    {
        get
        {
            // Finds the first ShopMenu in the scene on first use and caches it; if there is none,
            // the search repeats on each access. A destroyed instance compares equal to null in
            // Unity, so a new one is found after it is gone.
            if (shopMenuInstance == null)
            {
                shopMenuInstance = FindObjectOfType<ShopMenu>();
            }
            return shopMenuInstance;
        }
    }
    #endregion
}
