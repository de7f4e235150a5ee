// Stand-in for Prime31's Google In-App Billing plug-in (namespace Prime31: GoogleIAB, GoogleIABManager,
// GooglePurchase, GoogleSkuInfo, MonoBehaviourGUI; P31, P31.Utils and P31.Zero that the game only names
// in usings). Written for this project, not the plug-in's code.
//
// A billing service that answers unpaid: every purchase fails (purchaseFailedEvent with a message)
// unless a test's own code calls GoogleIAB.TestApprovePurchases(true); nothing else (no setting, file
// or start-up) can turn that on. An approved purchase fires purchaseCompleteAwaitingVerificationEvent
// (originalJson, signature) and purchaseSucceededEvent, and is owned until consumeProduct consumes it;
// queryInventory answers the owned purchases. Events fire synchronously, before the call returns.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using UnityEngine;

namespace Prime31
{
    /// <summary>Prime31's MonoBehaviour base with GUI helpers; the game uses none of them.</summary>
    public class MonoBehaviourGUI : MonoBehaviour { }

    public class GooglePurchase
    {
        public enum GooglePurchaseState { Purchased }

        public string packageName, orderId, productId, developerPayload, purchaseToken, signature, originalJson;
        public long purchaseTime;
        public GooglePurchaseState purchaseState;

        public override string ToString() { return "<GooglePurchase> " + productId + " " + orderId + " " + purchaseState; }
    }

    public class GoogleSkuInfo
    {
        public string productId;
        public override string ToString() { return "<GoogleSkuInfo> " + productId; }
    }

    public static class GoogleIABManager
    {
        public static event Action billingSupportedEvent;
        public static event Action<string> billingNotSupportedEvent;
        public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
        public static event Action<string> queryInventoryFailedEvent;
        public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
        public static event Action<GooglePurchase> purchaseSucceededEvent;
        public static event Action<string, int> purchaseFailedEvent;
        public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
        public static event Action<string> consumePurchaseFailedEvent;

        internal static void BillingSupported() { billingSupportedEvent?.Invoke(); }
        internal static void InventorySucceeded(List<GooglePurchase> p, List<GoogleSkuInfo> s) { queryInventorySucceededEvent?.Invoke(p, s); }
        internal static void InventoryFailed(string error) { queryInventoryFailedEvent?.Invoke(error); }
        internal static void PurchaseSucceeded(GooglePurchase p)
        {
            purchaseCompleteAwaitingVerificationEvent?.Invoke(p.originalJson, p.signature);
            purchaseSucceededEvent?.Invoke(p);
        }
        internal static void PurchaseFailed(string error, int response) { purchaseFailedEvent?.Invoke(error, response); }
        internal static void ConsumeSucceeded(GooglePurchase p) { consumePurchaseSucceededEvent?.Invoke(p); }
        internal static void ConsumeFailed(string error) { consumePurchaseFailedEvent?.Invoke(error); }
    }

    public static class GoogleIAB
    {
        // Play Billing response codes used in the answers.
        const int ResponseUserCanceled = 1, ResponseBillingUnavailable = 3, ResponseItemAlreadyOwned = 7;

        static bool _approve;
        static bool _initialized;
        static int _orders;
        static readonly List<GooglePurchase> _owned = new List<GooglePurchase>();

        /// <summary>Every purchase made, approved or not, by product id, in order.</summary>
        public static readonly List<string> PurchaseRequests = new List<string>();

        /// <summary>For tests only: whether purchases are paid from now on (false at start).</summary>
        public static void TestApprovePurchases(bool approve) { _approve = approve; }

        public static void init(string publicKey)
        {
            _initialized = true;
            GoogleIABManager.BillingSupported();
        }

        public static void purchaseProduct(string sku, string developerPayload)
        {
            PurchaseRequests.Add(sku);
            if (!_initialized) { GoogleIABManager.PurchaseFailed("Billing service is not set up: call init first", ResponseBillingUnavailable); return; }
            if (!_approve) { GoogleIABManager.PurchaseFailed("Purchase of " + sku + " was not paid (User canceled)", ResponseUserCanceled); return; }
            if (_owned.Any(p => p.productId == sku)) { GoogleIABManager.PurchaseFailed("Item already owned: " + sku, ResponseItemAlreadyOwned); return; }

            var purchase = new GooglePurchase
            {
                packageName = Application.bundleIdentifier,
                // unique beyond this launch, as the server keeps the orders it has seen
                orderId = "GPA.STANDIN-" + (++_orders).ToString("D4") + "-" + Guid.NewGuid().ToString("N").Substring(0, 8),
                productId = sku,
                developerPayload = developerPayload ?? "",
                purchaseTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                purchaseState = GooglePurchase.GooglePurchaseState.Purchased,
                purchaseToken = Guid.NewGuid().ToString("N"),
            };
            purchase.originalJson = JsonSerializer.Serialize(new Dictionary<string, object>
            {
                ["orderId"] = purchase.orderId, ["packageName"] = purchase.packageName, ["productId"] = sku,
                ["purchaseTime"] = purchase.purchaseTime, ["purchaseState"] = 0, ["developerPayload"] = purchase.developerPayload,
                ["purchaseToken"] = purchase.purchaseToken,
            });
            purchase.signature = Signature(purchase.originalJson);
            _owned.Add(purchase);
            GoogleIABManager.PurchaseSucceeded(purchase);
        }

        /// <summary>The signature of a purchase: Base64 of SHA-256 over its originalJson (UTF-8).</summary>
        public static string Signature(string originalJson) { return Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(originalJson))); }

        public static void queryInventory(string[] skus)
        {
            if (!_initialized) { GoogleIABManager.InventoryFailed("Billing service is not set up: call init first"); return; }
            var wanted = new HashSet<string>(skus ?? new string[0]);
            GoogleIABManager.InventorySucceeded(
                _owned.Where(p => wanted.Contains(p.productId)).ToList(),
                wanted.Select(s => new GoogleSkuInfo { productId = s }).ToList());
        }

        public static void consumeProduct(string sku)
        {
            var purchase = _owned.FirstOrDefault(p => p.productId == sku);
            if (purchase == null) { GoogleIABManager.ConsumeFailed("Item not owned: " + sku); return; }
            _owned.Remove(purchase);
            GoogleIABManager.ConsumeSucceeded(purchase);
        }
    }
}

// Namespaces the game names only in usings; a namespace needs a type to exist.
namespace P31 { internal static class P31Placeholder { } }
namespace P31.Utils { internal static class UtilsPlaceholder { } }
namespace P31.Zero { internal static class ZeroPlaceholder { } }
