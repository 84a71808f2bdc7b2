// Stand-ins for the services the game signs up to, none of which can be reached here: the Appodeal
// ad service, the Facebook SDK with its server, and Unity IAP's store. Each answers in its own
// shape from this machine alone.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace AppodealAds.Unity.Api
{
    /// <summary>No ads are fetched: test ads of the types initialized count as loaded.</summary>
    public static class Appodeal
    {
        static int types;
        public static void disableLocationPermissionCheck() { }
        public static void setTesting(bool testing) { }
        public static void initialize(string appKey, int adTypes) => types |= adTypes;
        public static bool isLoaded(int adTypes) => (types & adTypes) != 0;

        /// <summary>
        /// This returns true and logs a line even for ad types that were never initialized, whereas
        /// the Appodeal SDK returns false when it has no loaded ad to show.
        /// </summary>
        public static bool show(int adTypes)
        {
            Debug.Log("Appodeal: test ad " + adTypes + " shown");
            return true;
        }
    }
}

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void FacebookDelegate<T>(T result) where T : IResult;
    public enum HttpMethod { GET, POST }

    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface ILoginResult : IResult { }
    public interface IGraphResult : IResult { }

    class Result : ILoginResult, IGraphResult
    {
        public string Error { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; } = new Dictionary<string, object>();
    }

    public class AccessToken
    {
        public string UserId { get; internal set; }
        public static AccessToken CurrentAccessToken { get; internal set; }
    }

    /// <summary>
    /// Signs in a stand-in user of this machine, keeps the scores posted to /me/scores and answers
    /// /app/scores with them, highest first; a photo posted to /me/photos is printed with its size.
    /// </summary>
    public static class FB
    {
        static Dictionary<string, (string name, int score)> scores = new Dictionary<string, (string, int)>();
        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;

        public static void Init(InitDelegate onInitComplete = null)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        /// <summary>
        /// The permissions are ignored and no login dialog appears. Once Init has run, the user is
        /// signed in at once with the fixed id 1, and the callback runs before this method returns.
        /// </summary>
        public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            var result = new Result { Error = IsInitialized ? null : "FB.Init has not been called" };
            if (IsInitialized) AccessToken.CurrentAccessToken = new AccessToken { UserId = "1" };
            callback(result);
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, WWWForm formData = null)
        {
            var result = new Result();
            string me = AccessToken.CurrentAccessToken?.UserId;
            if (me == null) result.Error = "not logged in";
            else if (query == "/me/scores" && method == HttpMethod.POST)
                scores[me] = (Environment.UserName, int.Parse((string)formData.fields["score"]));
            else if (query == "/app/scores")
                result.ResultDictionary["data"] = scores.OrderByDescending(s => s.Value.score).Select(s => (object)new Dictionary<string, object>
                {
                    ["score"] = (long)s.Value.score,
                    ["user"] = new Dictionary<string, object> { ["id"] = s.Key, ["name"] = s.Value.name },
                }).ToList();
            else if (query == "/me/photos" && method == HttpMethod.POST)
                Debug.Log($"Facebook: photo of {formData.fields.Values.OfType<byte[]>().Sum(b => b.Length)} bytes posted: {formData.fields.GetValueOrDefault("message")}");
            else result.Error = "unknown query " + query;
            callback?.Invoke(result);
        }
    }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable }
    public enum PurchaseProcessingResult { Complete }
    public enum PurchaseFailureReason { PaymentDeclined, ProductUnavailable }

    public class ProductDefinition
    {
        public string id { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public interface IStoreController
    {
        void InitiatePurchase(string productId);
    }

    public interface IExtensionProvider { }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal List<string> products = new List<string>();
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(id);
            return this;
        }
    }

    /// <summary>The store: every purchase is declined unless a test sets Pays.</summary>
    public class UnityPurchasing : IStoreController, IExtensionProvider
    {
        public static bool Pays;
        IStoreListener listener;
        ConfigurationBuilder builder;

        /// <summary>
        /// In this stub, initialization never fails and OnInitialized runs before Initialize
        /// returns. Unity IAP answers later and can report a failure instead.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new UnityPurchasing { listener = listener, builder = builder };
            listener.OnInitialized(store, store);
        }

        public void InitiatePurchase(string productId)
        {
            var product = new Product { definition = new ProductDefinition { id = productId } };
            // The value ProcessPurchase returns is never read, so no transaction is kept pending
            // or finished as Unity IAP would do.
            if (!builder.products.Contains(productId)) listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
            else if (!Pays) listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            else listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
        }
    }
}
