/*
 * Builds the store's in-app purchase catalog from the user's product list and relays purchase,
 * restore and result callbacks to an IAPManager. Init must run first, since every other method
 * uses the manager it creates.
 */
using UnityEngine;
using Facebook.Unity;
using Assets.External.InAppPurchase;
using System.Collections.Generic;

namespace ZALNOLOR.Services
{
	public class IAPService
	{
		IAPManager _iapManager;
		System.Action<string, string, string> _purchaseSuccessAction;
		System.Action<string, string> _purchaseFailAction;

		public IAPService()
		{
		}

		/// <summary>
		/// A second call returns at once, so the catalog is built once per instance.
		/// </summary>
		public void Init(UserService userService)
		{
			if (_iapManager != null)
				return;

			_iapManager = new IAPManager();

			List<IAPManager.IAPItem> itemList = new List<IAPManager.IAPItem>();
			foreach (var item in userService.StoreProductList)
			{
				// Only products whose PurchaseType is "IAP" enter the catalog, and the Sku serves
				// as both product id and Google SKU.
				if (item.PurchaseType == "IAP")
				{
					var iapItem = new IAPManager.IAPItem();
					iapItem.ProductId = item.Sku;
					iapItem.GoogleSku = item.Sku;
					// "Bundle" and "RemoveAds" products map to the Bundle type, and any other
					// product type maps to Coin.
					iapItem.Type = (item.ProductType == "Bundle" || item.ProductType == "RemoveAds") ? IAPManager.IAPType.Bundle : IAPManager.IAPType.Coin;
					itemList.Add(iapItem);
				}
			}

			_iapManager.Init(itemList, ZALNOLORApplicationDetails.CurrentDetails.AndroidIapKey);
		}

		public void Purchase(string productId)
		{
			_iapManager.Purchase(productId);
		}

		public void Restore(System.Action<bool> restoreCB)
		{
			_iapManager.RestorePurchases(restoreCB);
		}

		/// <summary>
		/// The field holds only the latest handler, which is the one ClearAllDelegate later
		/// unsubscribes.
		/// </summary>
		public void AddPurchaseSuccessAction(System.Action<string, string, string> purchaseSuccessAction)
		{
			_purchaseSuccessAction = purchaseSuccessAction;
			_iapManager.PurchaseSuccessCB += _purchaseSuccessAction;
		}

		public void AddPurchaseFailAction(System.Action<string, string> purchaseFailAction)
		{
			_purchaseFailAction = purchaseFailAction;
			_iapManager.PurchaseFailCB += _purchaseFailAction;
		}

		public void ClearAllDelegate()
		{
			if (_purchaseSuccessAction != null)
				_iapManager.PurchaseSuccessCB -= _purchaseSuccessAction;
			if (_purchaseFailAction != null)
				_iapManager.PurchaseFailCB -= _purchaseFailAction;
		}


	}
}
