// Unity IAP (UnityEngine.Purchasing): plain stand-in; the store knows the products the builder added and every purchase answers unpaid.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    /// <summary>
    /// No failure reasons are declared here, while Unity IAP's enum has members such as
    /// PurchasingUnavailable and NoProductsAvailable.
    /// </summary>
    public enum InitializationFailureReason
    {
    }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }

        /// <summary>
        /// The type argument is dropped, where Unity IAP's definition keeps it as its type.
        /// </summary>
        public ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public bool availableToPurchase { get; private set; }

        // Tests build a product this way to hand ProcessPurchase a paid purchase.
        public Product(string id, ProductType type) : this(new ProductDefinition(id, id, type))
        {
        }

        public Product(ProductDefinition definition)
        {
            this.definition = definition;
            // Every product counts as purchasable, where in Unity IAP this flag comes from what
            // the store reports.
            availableToPurchase = true;
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }

        public PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
    }

    public class ProductCollection
    {
        readonly List<Product> all = new List<Product>();

        internal void Add(Product product)
        {
            all.Add(product);
        }

        public Product WithID(string id)
        {
            return all.Find(p => p.definition.id == id);
        }
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension
    {
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    /// <summary>
    /// Only two callbacks are declared, while Unity IAP's listener also has OnInitializeFailed and
    /// ProcessPurchase; nothing in this stub calls either of those.
    /// </summary>
    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IPurchasingModule
    {
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public static class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }

    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    // Store-specific ids of one product: { id, storeName } pairs in a collection initializer.
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> byStore = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (var store in stores)
                byStore[store] = id;
        }

        internal string ForStore(string store, string fallback)
        {
            string id;
            return byStore.TryGetValue(store, out id) ? id : fallback;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return byStore.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        /// <summary>
        /// Both module arguments are ignored, where in Unity IAP the module supplies the store that
        /// purchases go through.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        // The device is an Android phone, so the store-specific id is the Google Play one.
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            string storeId = storeIDs != null ? storeIDs.ForStore(GooglePlay.Name, id) : id;
            products.Add(new ProductDefinition(id, storeId, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        // Initialization succeeds at once with every product the builder added.
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var controller = new StoreController(listener);
            foreach (var definition in builder.products)
                controller.products.Add(new Product(definition));
            EngineHost.Print("Purchasing: initialized with " + builder.products.Count + " products");
            listener.OnInitialized(controller, new ExtensionProvider());
        }

        class StoreController : IStoreController
        {
            readonly IStoreListener listener;

            public ProductCollection products { get; private set; }

            public StoreController(IStoreListener listener)
            {
                this.listener = listener;
                products = new ProductCollection();
            }

            // Nobody pays here: every purchase fails as declined.
            public void InitiatePurchase(Product product)
            {
                EngineHost.Print("Purchasing: purchase of " + product.definition.id + " not paid");
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }

        class ExtensionProvider : IExtensionProvider
        {
            public T GetExtension<T>() where T : IStoreExtension
            {
                if (typeof(T) == typeof(IAppleExtensions))
                    return (T)(IStoreExtension)new AppleExtensions();
                return default(T);
            }
        }

        class AppleExtensions : IAppleExtensions
        {
            public void RestoreTransactions(Action<bool> callback)
            {
                EngineHost.Print("Purchasing: restore transactions (nothing to restore)");
                callback(true);
            }
        }
    }
}
