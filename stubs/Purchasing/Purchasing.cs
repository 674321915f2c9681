// Stand-in for Unity IAP (UnityEngine.Purchasing): an offline store that answers on the next frame; no billing. Not the library.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule { }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable }
    public enum PurchaseProcessingResult { Complete }
    public enum InitializationFailureReason { }
    public enum PurchaseFailureReason { PaymentDeclined }

    /// <summary>
    /// The host's controls over the stand-in store (no script calls these). By default a purchase is
    /// declined (PaymentDeclined) and every price reads "N/A".
    /// </summary>
    public static class StandInStore
    {
        static readonly Dictionary<string, string> s_prices = new Dictionary<string, string>();

        /// <summary>True: purchases succeed (ProcessPurchase). False (default): they fail with PaymentDeclined.</summary>
        public static bool Paying { get; private set; }

        public static void SetPaying(bool paying) { Paying = paying; }

        /// <summary>Sets the localizedPriceString of a product id (read at the time it is asked for).</summary>
        public static void SetPrice(string id, string price) { s_prices[id] = price; }

        /// <summary>Paying false, no prices.</summary>
        public static void Reset()
        {
            Paying = false;
            s_prices.Clear();
        }

        internal static string PriceOf(string id)
        {
            string p;
            return id != null && s_prices.TryGetValue(id, out p) ? p : "N/A";
        }
    }

    public static class GooglePlay { public const string Name = "GooglePlay"; }

    /// <summary>Store-specific ids of a product: new IDs { { id, GooglePlay.Name } }.</summary>
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> m_ids = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (var s in stores) m_ids[s] = id;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return m_ids.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static readonly StandardPurchasingModule s_instance = new StandardPurchasingModule();
        public static StandardPurchasingModule Instance() { return s_instance; }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            products.RemoveAll(p => p.id == id);
            products.Add(new ProductDefinition(id));
            return this;
        }
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id) { this.id = id; }
        public string id { get; }
    }

    public class ProductMetadata
    {
        readonly string m_id;
        internal ProductMetadata(string id) { m_id = id; }
        /// <summary>"N/A" unless the host set a price with StandInStore.SetPrice.</summary>
        public string localizedPriceString { get { return StandInStore.PriceOf(m_id); } }
    }

    public class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            metadata = new ProductMetadata(definition.id);
        }

        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        public bool availableToPurchase { get { return true; } }
    }

    public class ProductCollection
    {
        internal ProductCollection(Product[] products) { all = products; }
        public Product[] all { get; }
        public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
    }

    public interface IStoreExtension { }
    public interface IGooglePlayStoreExtensions : IStoreExtension { }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs() { }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public static class UnityPurchasing
    {
        /// <summary>Calls listener.OnInitialized at once with a controller holding the builder's products.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new StandInController(listener, builder.products.Select(d => new Product(d)).ToArray());
            listener.OnInitialized(store, store);
        }
    }

    /// <summary>Answers a purchase on the next frame: ProcessPurchase when StandInStore.Paying, else OnPurchaseFailed(PaymentDeclined).</summary>
    class StandInController : IStoreController, IExtensionProvider, IGooglePlayStoreExtensions
    {
        readonly IStoreListener m_listener;

        public StandInController(IStoreListener listener, Product[] products)
        {
            m_listener = listener;
            this.products = new ProductCollection(products);
        }

        public ProductCollection products { get; }

        /// <summary>The store answers on the next frame, as a real store answers later.</summary>
        public void InitiatePurchase(string productId)
        {
            var go = new GameObject("StandInStoreAnswer");
            go.AddComponent<StoreAnswer>().StartCoroutine(answer(productId, go));
        }

        System.Collections.IEnumerator answer(string productId, GameObject go)
        {
            yield return null;
            Object.Destroy(go);
            var product = products.WithID(productId);
            if (StandInStore.Paying)
            {
                Debug.Log("[StandInStore] purchase paid: " + productId);
                m_listener.ProcessPurchase(new PurchaseEventArgs());
            }
            else
            {
                Debug.Log("[StandInStore] purchase declined (no billing): " + productId);
                m_listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return this is T ext ? ext : default(T);
        }
    }

    /// <summary>Runs the store's answer on the engine's frames.</summary>
    class StoreAnswer : MonoBehaviour { }
}
