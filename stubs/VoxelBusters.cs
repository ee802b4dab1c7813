// Stand-in for the VoxelBusters native plugins (NPBinding): cloud key-value store kept in a local file,
// local notifications kept in a list, badge number and review requests recorded, game services with a
// local player, and billing that answers every purchase unpaid (only a test's own call makes it pay).
// Notifications, achievements, reviews and purchases are printed as they happen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using VoxelBusters.NativePlugins;

public static class NPBinding
{
    public static CloudServices CloudServices { get; } = new CloudServices();
    public static GameServices GameServices { get; } = new GameServices();
    public static NotificationService NotificationService { get; } = new NotificationService();
    public static UtilityService Utility { get; } = new UtilityService();
    public static Billing Billing { get; } = new Billing();
}

namespace VoxelBusters.NativePlugins
{
    // Cloud

    public enum eCloudDataStoreValueChangeReason
    {
        SERVER,
        INITIAL_SYNC,
        QUOTA_VIOLATION,
        STORE_ACCOUNT
    }

    public class CloudServices
    {
        public delegate void KeyValueStoreDidInitialise(bool _success);
        public delegate void KeyValueStoreDidChangeExternally(eCloudDataStoreValueChangeReason _reason, string[] _changedKeys);

        public static event KeyValueStoreDidInitialise KeyValueStoreDidInitialiseEvent;
        public static event KeyValueStoreDidChangeExternally KeyValueStoreDidChangeExternallyEvent;

        private static Dictionary<string, string> values;
        private static string loadedPath;

        // The store's file lies beside PlayerPrefs' file, and follows it when the host moves it.
        private static Dictionary<string, string> Values
        {
            get
            {
                string file = Path.Combine(Path.GetDirectoryName(PlayerPrefs.path), "CloudStore.txt");
                if (values == null || loadedPath != file)
                {
                    values = PlayerPrefs.ReadFile(file);
                    loadedPath = file;
                }
                return values;
            }
        }

        private static void Write(string _key, string _value)
        {
            Dictionary<string, string> store = Values;
            string old;
            if (store.TryGetValue(_key, out old) && old == _value)
            {
                return;
            }
            store[_key] = _value;
            PlayerPrefs.WriteFile(loadedPath, store);
        }

        // A change made on another device: the key gets the value and the store tells its listeners.
        public static void ChangeFromAnotherDevice(string _key, string _value)
        {
            Write(_key, _value ?? "");
            if (KeyValueStoreDidChangeExternallyEvent != null)
            {
                KeyValueStoreDidChangeExternallyEvent(eCloudDataStoreValueChangeReason.SERVER, new string[] { _key });
            }
        }

        // The local file is always there, so initialising always succeeds.
        public void Initialise()
        {
            // The event is raised at once with success. The plugin's own store reports the
            // platform's cloud sync result instead, and that can be a failure.
            if (KeyValueStoreDidInitialiseEvent != null)
            {
                KeyValueStoreDidInitialiseEvent(true);
            }
        }

        public void SetLong(string _key, long _value)
        {
            Write(_key, _value.ToString(CultureInfo.InvariantCulture));
        }

        public void SetDouble(string _key, double _value)
        {
            Write(_key, _value.ToString("R", CultureInfo.InvariantCulture));
        }

        public void SetString(string _key, string _value)
        {
            Write(_key, _value ?? "");
        }

        public long GetLong(string _key)
        {
            string text;
            long value;
            if (Values.TryGetValue(_key, out text) && long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
            {
                return value;
            }
            return 0;
        }

        public double GetDouble(string _key)
        {
            string text;
            double value;
            if (Values.TryGetValue(_key, out text) && double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                return value;
            }
            return 0;
        }

        public string GetString(string _key)
        {
            string text;
            return Values.TryGetValue(_key, out text) ? text : null;
        }
    }

    // Notifications

    [Flags]
    public enum NotificationType
    {
        None = 0,
        Badge = 1,
        Sound = 2,
        Alert = 4
    }

    public enum eNotificationRepeatInterval
    {
        NONE,
        MINUTE,
        HOUR,
        DAY,
        WEEK,
        MONTH,
        YEAR
    }

    public class CrossPlatformNotification
    {
        public class AndroidSpecificProperties
        {
            public string ContentTitle { get; set; }
            public int BadgeCount { get; set; }
            public string LargeIcon { get; set; }
        }

        private static int lastID;
        private string notificationID;

        public string AlertBody { get; set; }
        public DateTime FireDate { get; set; }
        public eNotificationRepeatInterval RepeatInterval { get; set; }
        public AndroidSpecificProperties AndroidProperties { get; set; }

        // The ID is given on the first call and kept, so it is known before the notification is scheduled.
        public string GetNotificationID()
        {
            if (notificationID == null)
            {
                lastID++;
                notificationID = "notification-" + lastID;
            }
            return notificationID;
        }
    }

    public class NotificationService
    {
        public NotificationType RegisteredTypes { get; private set; }

        // The local notifications now pending.
        public List<CrossPlatformNotification> ScheduledNotifications { get; } = new List<CrossPlatformNotification>();

        public void RegisterNotificationTypes(NotificationType _notificationTypes)
        {
            RegisteredTypes = _notificationTypes;
        }

        public string ScheduleLocalNotification(CrossPlatformNotification _notification)
        {
            // The notification is only recorded and printed, and nothing is delivered at its
            // FireDate. The plugin hands it to the operating system, which shows it at that time.
            ScheduledNotifications.Add(_notification);
            Console.WriteLine("notification: " + _notification.GetNotificationID() + " '" + _notification.AlertBody + "' at " + _notification.FireDate.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
            return _notification.GetNotificationID();
        }

        public void CancelLocalNotification(string _notificationID)
        {
            ScheduledNotifications.RemoveAll(n => n.GetNotificationID() == _notificationID);
            Console.WriteLine("notification: " + _notificationID + " cancelled");
        }

        public void CancelAllLocalNotification()
        {
            ScheduledNotifications.Clear();
            Console.WriteLine("notification: all cancelled");
        }
    }

    // Utility (named UtilityService here: no class Utility may sit in this namespace, see AddressBookDemo)

    public class RateMyApp
    {
        public int ReviewRequests { get; private set; }

        public void AskForReview()
        {
            ReviewRequests++;
            Console.WriteLine("review: asked");
        }

        public void AskForReviewNow()
        {
            ReviewRequests++;
            Console.WriteLine("review: asked");
        }
    }

    public class UtilityService
    {
        public RateMyApp RateMyApp { get; } = new RateMyApp();
        public int ApplicationIconBadgeNumber { get; private set; }

        public void SetApplicationIconBadgeNumber(int _badgeNumber)
        {
            ApplicationIconBadgeNumber = _badgeNumber;
        }
    }

    // Game services

    public class LocalUser
    {
        public delegate void AuthenticationCompletion(bool _success, string _error);

        public bool IsAuthenticated { get; private set; }

        public void Authenticate(AuthenticationCompletion _onCompletion)
        {
            // Authentication succeeds at once without any sign-in. The plugin's LocalUser goes
            // through the platform's game service, which can refuse or be cancelled and then
            // reports false with an error.
            IsAuthenticated = true;
            if (_onCompletion != null)
            {
                _onCompletion(true, null);
            }
        }
    }

    public class Achievement
    {
        public string Identifier { get; set; }
        public double PercentageCompleted { get; set; }
    }

    public class AchievementDescription
    {
    }

    public class GameServices
    {
        public delegate void LoadAchievementDescriptionsCompletion(AchievementDescription[] _descriptions, string _error);
        public delegate void ReportProgressCompletion(bool _success, string _error);
        public delegate void GameServiceViewClosed(string _error);

        public LocalUser LocalUser { get; } = new LocalUser();

        // Progress reported so far, by achievement id.
        public Dictionary<string, double> AchievementProgress { get; } = new Dictionary<string, double>();

        public int AchievementsUIShown { get; private set; }

        public void LoadAchievementDescriptions(LoadAchievementDescriptionsCompletion _onCompletion)
        {
            if (_onCompletion != null)
            {
                // Descriptions come back as an empty array with no error. The plugin loads the
                // achievements set up for the game on the platform's game service.
                _onCompletion(new AchievementDescription[0], null);
            }
        }

        public void ShowAchievementsUI(GameServiceViewClosed _onCompletion)
        {
            AchievementsUIShown++;
            Console.WriteLine("achievements: shown");
            if (_onCompletion != null)
            {
                // The view closes at once with no error. The plugin shows the native achievements
                // view and calls back only when the player closes it.
                _onCompletion(null);
            }
        }

        public Achievement CreateAchievementWithID(string _achievementID)
        {
            double progress;
            AchievementProgress.TryGetValue(_achievementID, out progress);
            return new Achievement { Identifier = _achievementID, PercentageCompleted = progress };
        }

        public void ReportProgressWithID(string _achievementID, double _percentageCompleted, ReportProgressCompletion _onCompletion)
        {
            if (!LocalUser.IsAuthenticated)
            {
                if (_onCompletion != null)
                {
                    _onCompletion(false, "The local user is not authenticated.");
                }
                return;
            }
            AchievementProgress[_achievementID] = _percentageCompleted;
            Console.WriteLine("achievement: " + _achievementID + " " + _percentageCompleted.ToString(CultureInfo.InvariantCulture) + "%");
            if (_onCompletion != null)
            {
                _onCompletion(true, null);
            }
        }
    }

    // Billing

    public enum eBillingTransactionState
    {
        PURCHASED,
        FAILED,
        RESTORED,
        REFUNDED
    }

    public enum eBillingTransactionVerificationState
    {
        NOTCHECKED,
        SUCCESS,
        FAILED
    }

    public class BillingProduct
    {
        public string Name { get; private set; }
        public string ProductIdentifier { get; private set; }
        public bool IsConsumable { get; private set; }
        public float Price { get; private set; }
        public string LocalizedPrice { get; private set; }
        public string CurrencyCode { get; private set; }

        // The product's identifier is its name.
        public static BillingProduct Create(string _name, bool _isConsumable)
        {
            return new BillingProduct { Name = _name, ProductIdentifier = _name, IsConsumable = _isConsumable };
        }

        internal BillingProduct WithPrice(float _price)
        {
            BillingProduct listed = (BillingProduct)MemberwiseClone();
            listed.Price = _price;
            listed.LocalizedPrice = "$" + _price.ToString("0.00", CultureInfo.InvariantCulture);
            listed.CurrencyCode = "USD";
            return listed;
        }
    }

    public class BillingTransaction
    {
        public string ProductIdentifier { get; internal set; }
        public DateTime TransactionDateUTC { get; internal set; }
        public string TransactionIdentifier { get; internal set; }
        public eBillingTransactionState TransactionState { get; internal set; }
        public eBillingTransactionVerificationState VerificationState { get; internal set; }
        public string Error { get; internal set; }
    }

    public class Billing
    {
        public delegate void RequestForBillingProductsCompletion(BillingProduct[] _products, string _error);
        public delegate void BuyProductCompletion(BillingTransaction _transaction);
        public delegate void RestorePurchasesCompletion(BillingTransaction[] _transactions, string _error);

        public static event RequestForBillingProductsCompletion DidFinishRequestForBillingProductsEvent;
        public static event BuyProductCompletion DidFinishProductPurchaseEvent;
        public static event RestorePurchasesCompletion DidFinishRestoringPurchasesEvent;

        private static bool payNextPurchase;
        private static int lastTransaction;

        // Only a test calls this: the next purchase is answered paid. Every other purchase is answered unpaid.
        public static void PayNextPurchaseInTest()
        {
            payNextPurchase = true;
        }

        // The store lists every product it is asked for, each at $0.99.
        public void RequestForBillingProducts(BillingProduct[] _products)
        {
            BillingProduct[] listed = null;
            string error = "No products were asked for.";
            if (_products != null)
            {
                // Every product asked for comes back listed, and a null entry stays null. In the
                // plugin the platform's store answers, with its own prices and currency.
                listed = _products.Select(p => p == null ? null : p.WithPrice(0.99f)).ToArray();
                error = null;
            }
            if (DidFinishRequestForBillingProductsEvent != null)
            {
                DidFinishRequestForBillingProductsEvent(listed, error);
            }
        }

        public void BuyProduct(BillingProduct _product)
        {
            bool paid = payNextPurchase;
            payNextPurchase = false;
            lastTransaction++;
            BillingTransaction transaction = new BillingTransaction
            {
                ProductIdentifier = _product == null ? null : _product.ProductIdentifier,
                TransactionDateUTC = DateTime.UtcNow,
                TransactionIdentifier = "transaction-" + lastTransaction,
                TransactionState = paid ? eBillingTransactionState.PURCHASED : eBillingTransactionState.FAILED,
                VerificationState = paid ? eBillingTransactionVerificationState.SUCCESS : eBillingTransactionVerificationState.NOTCHECKED,
                Error = paid ? null : "The payment was not made."
            };
            Console.WriteLine("purchase: " + transaction.ProductIdentifier + " " + (paid ? "paid" : "not paid"));
            if (DidFinishProductPurchaseEvent != null)
            {
                DidFinishProductPurchaseEvent(transaction);
            }
        }

        // Nothing was ever bought, so a restore finds nothing.
        public void RestorePurchases()
        {
            Console.WriteLine("purchase: restore found nothing");
            // This stays empty even after a test purchase was paid through PayNextPurchaseInTest.
            // The plugin reports the store's record of earlier purchases.
            if (DidFinishRestoringPurchasesEvent != null)
            {
                DidFinishRestoringPurchasesEvent(new BillingTransaction[0], null);
            }
        }
    }

    // Address book (only named by the plugin's demo)

    public class AddressBookContact
    {
    }
}

namespace VoxelBusters.NativePlugins.Demo
{
    // The plugin's demo base for features that are switched off.
    public class NPDisabledFeatureDemo : MonoBehaviour
    {
    }
}

namespace VoxelBusters.Utility
{
    public class GUIScrollView
    {
    }
}
