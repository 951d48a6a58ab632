// Stand-in for the Unity In-App Purchasing service (namespace UnityEngine.Purchasing), answering
// as a store where nothing is paid: every purchase fails (payment declined) and nothing is ever
// restored. Prices come from the store's own small table. Only a test may make the next single
// purchase pay, by setting UnityPurchasing.TestPaysNext.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		NonConsumable = 1
	}

	public enum PurchaseProcessingResult
	{
		Complete
	}

	public enum PurchaseFailureReason
	{
		ProductUnavailable,
		PaymentDeclined
	}

	public interface IPurchasingModule
	{
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

		public static StandardPurchasingModule Instance()
		{
			return instance;
		}
	}

	public class ProductDefinition
	{
		public ProductDefinition(string id, ProductType type)
		{
			this.id = id;
			this.type = type;
		}

		public string id { get; private set; }

		public ProductType type { get; private set; }
	}

	public class ProductMetadata
	{
		public ProductMetadata(string localizedPriceString)
		{
			this.localizedPriceString = localizedPriceString;
		}

		public string localizedPriceString { get; private set; }
	}

	public class Product
	{
		internal Product(ProductDefinition definition, ProductMetadata metadata)
		{
			this.definition = definition;
			this.metadata = metadata;
		}

		public ProductDefinition definition { get; private set; }

		public ProductMetadata metadata { get; private set; }

		public bool availableToPurchase
		{
			get { return true; }
		}
	}

	public class ProductCollection
	{
		readonly Dictionary<string, Product> products = new Dictionary<string, Product>();

		internal void Add(Product product)
		{
			products[product.definition.id] = product;
		}

		/// <summary>The product with that id, or null.</summary>
		public Product WithID(string id)
		{
			Product product;
			return id != null && products.TryGetValue(id, out product) ? product : null;
		}
	}

	public class PurchaseEventArgs
	{
		internal PurchaseEventArgs(Product purchasedProduct)
		{
			this.purchasedProduct = purchasedProduct;
		}

		public Product purchasedProduct { get; private set; }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			products.Add(new ProductDefinition(id, type));
			return this;
		}
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);

		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);

		void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }

		void InitiatePurchase(Product product);
	}

	public interface IStoreExtension
	{
	}

	public interface IGooglePlayStoreExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public static class UnityPurchasing
	{
		/// <summary>
		/// Set only by a test: the next purchase is paid (once), then the store is unpaid again.
		/// Nothing in the game or the host sets it.
		/// </summary>
		public static bool TestPaysNext;

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			UnpaidStore store = new UnpaidStore(listener, builder);
			listener.OnInitialized(store, store);
		}
	}

	/// <summary>
	/// The store itself: its own price table, purchases declined unless a test paid for the next one.
	/// </summary>
	class UnpaidStore : IStoreController, IExtensionProvider, IGooglePlayStoreExtensions
	{
		const string RemoveAdsPrice = "$2.99";
		const string HatPrice = "$0.99";
		const string CharacterPrice = "$1.99";

		readonly IStoreListener listener;
		readonly ProductCollection productCollection = new ProductCollection();

		internal UnpaidStore(IStoreListener listener, ConfigurationBuilder builder)
		{
			this.listener = listener;
			foreach (ProductDefinition definition in builder.products)
			{
				productCollection.Add(new Product(definition, new ProductMetadata(PriceOf(definition.id))));
			}
		}

		public ProductCollection products
		{
			get { return productCollection; }
		}

		public void InitiatePurchase(Product product)
		{
			if (product == null || productCollection.WithID(product.definition.id) != product)
			{
				Debug.Log("Store: purchase failed, product unavailable");
				listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
				return;
			}
			if (!UnityPurchasing.TestPaysNext)
			{
				Debug.Log("Store: purchase of " + product.definition.id + " declined, not paid");
				listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
				return;
			}
			UnityPurchasing.TestPaysNext = false;
			Debug.Log("Store: purchase of " + product.definition.id + " paid (test)");
			listener.ProcessPurchase(new PurchaseEventArgs(product));
		}

		public T GetExtension<T>() where T : IStoreExtension
		{
			return (T)(object)this;
		}

		public void RestoreTransactions(Action<bool> callback)
		{
			// Nothing was ever paid, so the restore succeeds and brings back nothing.
			Debug.Log("Store: restore transactions, nothing to restore");
			callback(true);
		}

		static string PriceOf(string id)
		{
			if (id.EndsWith(".removeads", StringComparison.Ordinal))
			{
				return RemoveAdsPrice;
			}
			if (id.StartsWith("hat", StringComparison.Ordinal))
			{
				return HatPrice;
			}
			return CharacterPrice;
		}
	}
}
