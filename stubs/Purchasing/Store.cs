// Plain stand-in for Unity IAP (billing service), not Unity IAP itself: the store behind UnityPurchasing and
// its host side. Nothing is ever paid: a purchase answers OnPurchaseFailed(UserCancelled) unless a test's own
// StoreHost.Approve(productId) call approved it. Every answer is delivered at the start of the next frame.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Host side of the store (used by the player and the tests only). Its state (approvals, records,
    /// answers not yet delivered) is dropped by Host.Reset.
    /// </summary>
    public static class StoreHost
    {
        /// <summary>The price every product has (yen).</summary>
        public const decimal DefaultPrice = 120m;

        static readonly Dictionary<string, int> approvals = new Dictionary<string, int>();
        static readonly List<string> initiated = new List<string>();
        static readonly List<string> confirmed = new List<string>();
        static readonly List<Action> answers = new List<Action>();
        static int transactions;
        static int generation;

        static StoreHost()
        {
            World.BeforeFrame += Answer;
            Host.Resetting += Clear;
        }

        /// <summary>
        /// Approves one purchase of the product: the purchase of it in flight (or the next one started) is
        /// answered paid, through ProcessPurchase, instead of OnPurchaseFailed. Nothing else approves a purchase.
        /// </summary>
        public static void Approve(string productId)
        {
            int n;
            approvals.TryGetValue(productId, out n);
            approvals[productId] = n + 1;
        }

        /// <summary>Product ids of the purchases the game started, in order.</summary>
        public static IReadOnlyList<string> Initiated { get { return initiated.AsReadOnly(); } }

        /// <summary>Product ids of the paid purchases the game finished (ConfirmPendingPurchase, or Complete from ProcessPurchase), in order.</summary>
        public static IReadOnlyList<string> Confirmed { get { return confirmed.AsReadOnly(); } }

        internal static bool TakeApproval(string productId)
        {
            int n;
            if (!approvals.TryGetValue(productId, out n) || n <= 0) return false;
            if (n == 1) approvals.Remove(productId); else approvals[productId] = n - 1;
            return true;
        }

        internal static ProductMetadata Metadata(string productId)
        {
            return new ProductMetadata("¥" + DefaultPrice.ToString("#,0.##", CultureInfo.InvariantCulture), productId, productId, DefaultPrice);
        }

        internal static string NextTransactionId() { return "stand-in-" + (++transactions); }
        internal static void RecordInitiated(string productId) { initiated.Add(productId); }
        internal static void RecordConfirmed(string productId) { confirmed.Add(productId); }

        /// <summary>Queues an answer for the start of the next frame.</summary>
        internal static void Later(Action answer) { answers.Add(answer); }

        static void Answer()
        {
            if (answers.Count == 0) return;
            var now = answers.ToArray();
            answers.Clear();
            int g = generation;
            foreach (var a in now)
            {
                if (g != generation) break;
                // an exception in the listener is reported and the frame goes on, as in Unity
                try { a(); } catch (Exception e) { Debug.LogException(e); }
            }
        }

        static void Clear()
        {
            generation++;
            approvals.Clear();
            initiated.Clear();
            confirmed.Clear();
            answers.Clear();
            transactions = 0;
        }
    }

    /// <summary>The initialized store: the controller and its extensions (one object answers for every store).</summary>
    internal class Store : IStoreController, IExtensionProvider, IAppleExtensions
    {
        readonly IStoreListener listener;
        readonly ProductCollection collection;
        readonly HashSet<string> inFlight = new HashSet<string>();
        readonly Dictionary<string, Product> unconfirmed = new Dictionary<string, Product>();

        Store(IStoreListener listener, List<ProductDefinition> definitions)
        {
            this.listener = listener;
            collection = new ProductCollection(definitions.Select(d => new Product(d, StoreHost.Metadata(d.id)) { availableToPurchase = true }).ToArray());
        }

        internal static void Initialize(IStoreListener listener, List<ProductDefinition> definitions)
        {
            StoreHost.Later(() =>
            {
                if (definitions.Count == 0)
                {
                    listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                    return;
                }
                var store = new Store(listener, definitions);
                listener.OnInitialized(store, store);
            });
        }

        public ProductCollection products { get { return collection; } }

        public void InitiatePurchase(string productId)
        {
            var product = collection.WithID(productId);
            if (product == null) Debug.LogWarning("Unable to purchase unknown product with id: " + productId);
            InitiatePurchase(product);
        }

        public void InitiatePurchase(Product product)
        {
            if (product == null)
            {
                Debug.Log("Trying to purchase null Product");
                return;
            }
            string id = product.definition.id;
            StoreHost.RecordInitiated(id);
            var own = collection.WithID(id);
            if (own == null || !own.availableToPurchase)
            {
                StoreHost.Later(() => listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable));
                return;
            }
            if (!inFlight.Add(id))
            {
                StoreHost.Later(() => listener.OnPurchaseFailed(own, PurchaseFailureReason.ExistingPurchasePending));
                return;
            }
            StoreHost.Later(() =>
            {
                inFlight.Remove(id);
                if (!StoreHost.TakeApproval(id))
                {
                    // unpaid: the purchase sheet was closed without paying
                    listener.OnPurchaseFailed(own, PurchaseFailureReason.UserCancelled);
                    return;
                }
                string transaction = StoreHost.NextTransactionId();
                own.transactionID = transaction;
                own.receipt = "{\"Store\":\"fake\",\"TransactionID\":\"" + transaction + "\",\"Payload\":\"stand-in\"}";
                unconfirmed[transaction] = own;
                if (listener.ProcessPurchase(new PurchaseEventArgs(own)) == PurchaseProcessingResult.Complete) Finish(transaction);
            });
        }

        public void ConfirmPendingPurchase(Product product)
        {
            if (product == null)
            {
                Debug.Log("Unable to confirm purchase with null Product");
                return;
            }
            if (string.IsNullOrEmpty(product.transactionID))
            {
                Debug.Log("Unable to confirm purchase; Product has missing or empty transactionID");
                return;
            }
            Finish(product.transactionID);
        }

        void Finish(string transaction)
        {
            Product product;
            if (!unconfirmed.TryGetValue(transaction, out product)) return;
            unconfirmed.Remove(transaction);
            StoreHost.RecordConfirmed(product.definition.id);
        }

        public T GetExtension<T>() where T : class
        {
            var extension = this as T;
            if (extension == null) throw new ArgumentException("No binding for type " + typeof(T));
            return extension;
        }

        public void RestoreTransactions(Action<bool> callback)
        {
            // the restore succeeds; the stand-in replays no earlier purchase through ProcessPurchase
            if (callback != null) StoreHost.Later(() => callback(true));
        }

        public void RegisterPurchaseDeferredListener(Action<Product> callback) { } // no Ask to Buy here: never called back
    }
}
