// Stand-in for the game's billing wrapper Assets.External.InAppPurchase.IAPManager: no store, every purchase answers unpaid.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.External.InAppPurchase
{
    // Answers come on the next PlayerLoop frame, as a store's would come later: a purchase answers PurchaseFailCB,
    // a restore answers false. Only a test's own call to PayNextPurchaseForTest makes the next purchase of a known
    // product answer PurchaseSuccessCB.
    public class IAPManager
    {
        public enum IAPType
        {
            Coin,
            Bundle,
        }

        public class IAPItem
        {
            public string ProductId;
            public string GoogleSku;
            public IAPType Type;
        }

        private static bool _payNextPurchase;
        private static int _transactions;

        private readonly List<IAPItem> _items = new List<IAPItem>();

        // (productId, transactionId, receipt)
        public event Action<string, string, string> PurchaseSuccessCB;
        // (productId, reason)
        public event Action<string, string> PurchaseFailCB;

        public void Init(List<IAPItem> items, string publicKey)
        {
            _items.Clear();
            _items.AddRange(items);
        }

        public void Purchase(string productId)
        {
            bool pay = _payNextPurchase;
            _payNextPurchase = false;
            bool known = _items.Exists(i => i.ProductId == productId);
            Debug.Log("IAP: purchase " + productId + (pay && known ? " (paid by a test)" : " (unpaid)"));
            PlayerLoop.Post(() =>
            {
                if (pay && known)
                {
                    _transactions++;
                    if (PurchaseSuccessCB != null)
                    {
                        PurchaseSuccessCB(productId, "test-transaction-" + _transactions, "test-receipt");
                    }
                }
                else if (PurchaseFailCB != null)
                {
                    PurchaseFailCB(productId, known ? "billing is not available" : "unknown product");
                }
            });
        }

        public void RestorePurchases(Action<bool> restoreCB)
        {
            PlayerLoop.Post(() =>
            {
                if (restoreCB != null)
                {
                    restoreCB(false);
                }
            });
        }

        // TEST ONLY: the next Purchase of a product given to Init answers PurchaseSuccessCB. Only tests call this.
        public static void PayNextPurchaseForTest()
        {
            _payNextPurchase = true;
        }
    }
}
