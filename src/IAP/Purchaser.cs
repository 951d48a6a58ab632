using System;
using UnityEngine;
using UnityEngine.Purchasing;

namespace IAP
{
	/// <summary>
	/// Buys the game's products through the store: removing ads, hats ("hat" + index) and
	/// characters (by prefab name). A product is granted only when the store reports it paid;
	/// otherwise LastError says why it was not.
	/// </summary>
	public class Purchaser : IStoreListener
	{
		public const string RemoveAdsProduct = "com.daldenia.bouncehouse.removeads";

		public static string LastError = string.Empty;

		static Purchaser listener;
		static IStoreController storeController;
		static IExtensionProvider storeExtensions;

		// The characters and hats come from the scene's UIManager; without one only the ad
		// removal is on sale until the store is set up again.
		static bool gameProductsAdded;

		static bool IsInitialized
		{
			get
			{
				return storeController != null && storeExtensions != null;
			}
		}

		static void InitializePurchasing()
		{
			if (IsInitialized && (gameProductsAdded || !UIManager.main))
			{
				return;
			}

			ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
			builder.AddProduct(RemoveAdsProduct, ProductType.NonConsumable);
			gameProductsAdded = false;
			if (UIManager.main)
			{
				foreach (UIManager.CharData c in UIManager.PlayerChars)
				{
					builder.AddProduct(c.Name, ProductType.NonConsumable);
				}
				// Accessory 0 is the "no hat" slot.
				for (int i = 1; i < UIManager.Accessories.Count; i++)
				{
					builder.AddProduct("hat" + i, ProductType.NonConsumable);
				}
				gameProductsAdded = true;
			}

			if (listener == null)
			{
				listener = new Purchaser();
			}
			UnityPurchasing.Initialize(listener, builder);
		}

		public static void BuyProductID(string productId)
		{
			LastError = string.Empty;
			InitializePurchasing();
			if (!IsInitialized)
			{
				LastError = "The store is not available.";
				Logger.Log("BuyProductID FAIL: " + LastError);
				return;
			}

			Product product = storeController.products.WithID(productId);
			if (product == null || !product.availableToPurchase)
			{
				LastError = "Product not found or not available: " + productId;
				Logger.Log("BuyProductID FAIL: " + LastError);
				return;
			}

			Logger.Log("Purchasing product: " + productId);
			storeController.InitiatePurchase(product);
		}

		/// <summary>
		/// The store's price text for the product, or an empty string for one it does not sell.
		/// </summary>
		public static string GetProductPrice(string productId)
		{
			InitializePurchasing();
			if (!IsInitialized)
			{
				return string.Empty;
			}
			Product product = storeController.products.WithID(productId);
			return product != null ? product.metadata.localizedPriceString : string.Empty;
		}

		/// <summary>
		/// Asks the store to restore earlier purchases. False when the request could not be made;
		/// what comes back is granted like a new purchase.
		/// </summary>
		public static bool RestorePurchases()
		{
			LastError = string.Empty;
			InitializePurchasing();
			if (!IsInitialized)
			{
				LastError = "The store is not available.";
				return false;
			}

			storeExtensions.GetExtension<IGooglePlayStoreExtensions>().RestoreTransactions((bool result) =>
			{
				if (!result)
				{
					LastError = "The store could not restore purchases.";
				}
				Logger.Log("RestorePurchases finished: " + result);
			});
			return true;
		}

		public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
		{
			storeController = controller;
			storeExtensions = extensions;
		}

		public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
		{
			string id = args.purchasedProduct.definition.id;
			Logger.Log("Purchase paid: " + id);
			Grant(id);
			return PurchaseProcessingResult.Complete;
		}

		public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
		{
			string id = product != null ? product.definition.id : "unknown product";
			LastError = "Purchase of " + id + " failed: " + failureReason;
			Logger.Log(LastError);
		}

		static void Grant(string id)
		{
			if (id == RemoveAdsProduct)
			{
				UIManager.main.DisableAds();
				return;
			}

			int hat;
			if (id.StartsWith("hat", StringComparison.Ordinal) && int.TryParse(id.Substring(3), out hat))
			{
				// The same flag CharacterSelection reads for an unlocked hat.
				PlayerPrefs.SetInt("hat" + hat, 1);
				return;
			}

			for (int i = 0; i < UIManager.PlayerChars.Count; i++)
			{
				if (UIManager.PlayerChars[i].Name == id)
				{
					CharacterSelection.UnlockCharacter(i);
					// The effects need the character screen to be open.
					if (UnityEngine.Object.FindObjectOfType<CharacterSelection>())
					{
						CharacterSelection.ShowUnlockFX(i);
					}
					return;
				}
			}
		}
	}
}
