/*
 * Sends purchase and restore requests to the VoxelBusters billing plugin and grants what the store
 * reports back. The static constructor subscribes both finish handlers the first time any member
 * of the class is used, so they are in place before buyItem or RestorePurchase sends a request.
 * Each finished transaction is matched to m_products by its product identifier. The resulting
 * position picks the grant in GrantProduct, which changes counts through ShopMenu, the battery
 * through BatteryManager, or flags on PlayerManager. A single purchase is also logged through
 * GameData as Purchased or Failed, while a restore only grants.
 */
using System;
using VoxelBusters.NativePlugins;

/// <summary>
/// The store's products, in the order ShopMenu and TitleScreen index them: 0 to 2 power-up packs,
/// 3 to 5 eye (hint), 6 to 8 watch (reverse), 9 to 11 wrath, 12 refill, 13 infinite charge, 14
/// remove ads. ShopMenu swaps in the store's priced list, which keeps this order. A bought
/// product is granted when the store answers; the processing screen is hidden whatever the answer.
/// </summary>
public static class InAppManager
{
    /// <summary>
    /// Grants follow the array position, not the identifier, so adding or moving an entry needs the
    /// matching case in GrantProduct changed too.
    /// </summary>
    public static BillingProduct[] m_products =
    {
        BillingProduct.Create("POWERUP_PACK_5EACH", true),
        BillingProduct.Create("POWERUP_PACK_20EACH", true),
        BillingProduct.Create("POWERUP_PACK_50EACH", true),
        BillingProduct.Create("HINT_PACK_10EACH", true),
        BillingProduct.Create("HINT_PACK_40EACH", true),
        BillingProduct.Create("HINT_PACK_100EACH", true),
        BillingProduct.Create("REVERSE_PACK_10EACH", true),
        BillingProduct.Create("REVERSE_PACK_40EACH", true),
        BillingProduct.Create("REVERSE_PACK_100EACH", true),
        BillingProduct.Create("WRATH_PACK_10EACH", true),
        BillingProduct.Create("WRATH_PACK_40EACH", true),
        BillingProduct.Create("WRATH_PACK_100EACH", true),
        BillingProduct.Create("REFILL_CHARGE", true),
        BillingProduct.Create("INFINITE_CHARGE", false),
        BillingProduct.Create("REMOVE_ADS", false)
    };

    static InAppManager()
    {
        Billing.DidFinishProductPurchaseEvent += OnDidFinishTransaction;
        Billing.DidFinishRestoringPurchasesEvent += OnDidFinishRestoringPurchases;
    }

    public static void buyItem(BillingProduct _product)
    {
        NPBinding.Billing.BuyProduct(_product);
    }

    public static void RestorePurchase()
    {
        NPBinding.Billing.RestorePurchases();
    }

    private static void OnDidFinishTransaction(BillingTransaction _transaction)
    {
        // Looks the product up by identifier to get its position; Array.FindIndex gives -1 when no
        // entry matches.
        int product = Array.FindIndex(m_products, p => p.ProductIdentifier == _transaction.ProductIdentifier);
        // Any state other than PURCHASED is logged as Failed and grants nothing.
        if (_transaction.TransactionState == eBillingTransactionState.PURCHASED)
        {
            GrantProduct(product);
            GameData.instance.PurchaseAttempts(m_products[product].Name, "Purchased");
        }
        else
        {
            GameData.instance.PurchaseAttempts(m_products[product].Name, "Failed");
        }
        MainManager.instance.ProcessingScreen(false);
    }

    private static void OnDidFinishRestoringPurchases(BillingTransaction[] _transactions, string _error)
    {
        // Every transaction the restore returns is granted by its position, with no GameData log
        // and no change to the processing screen.
        foreach (BillingTransaction _transaction in _transactions)
        {
            GrantProduct(Array.FindIndex(m_products, p => p.ProductIdentifier == _transaction.ProductIdentifier));
        }
    }

    /// <summary>
    /// Maps a position in m_products to its reward. For example, 4 (HINT_PACK_40EACH) adds 40
    /// hints, and any position outside 0 to 14, including -1, matches no case and grants nothing.
    /// </summary>
    private static void GrantProduct(int product)
    {
        switch (product)
        {
            case 0:
                ShopMenu.Instance.PowerUpPack(5);
                break;
            case 1:
                ShopMenu.Instance.PowerUpPack(20);
                break;
            case 2:
                ShopMenu.Instance.PowerUpPack(50);
                break;
            case 3:
                ShopMenu.Instance.IncreaseHintCount(10);
                break;
            case 4:
                ShopMenu.Instance.IncreaseHintCount(40);
                break;
            case 5:
                ShopMenu.Instance.IncreaseHintCount(100);
                break;
            case 6:
                ShopMenu.Instance.IncreaseReverseCount(10);
                break;
            case 7:
                ShopMenu.Instance.IncreaseReverseCount(40);
                break;
            case 8:
                ShopMenu.Instance.IncreaseReverseCount(100);
                break;
            case 9:
                ShopMenu.Instance.IncreaseWrathCount(10);
                break;
            case 10:
                ShopMenu.Instance.IncreaseWrathCount(40);
                break;
            case 11:
                ShopMenu.Instance.IncreaseWrathCount(100);
                break;
            case 12:
                BatteryManager.Instance.RestoreBatteryLife();
                break;
            case 13:
                // LifeSystem.DecreaseLife reads InfiniteCharge, not the look-alike InifiniteCharge.
                PlayerManager.Instance.InfiniteCharge = 1;
                break;
            case 14:
                PlayerManager.Instance.RemoveAds = 1;
                break;
        }
    }
}
