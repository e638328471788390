using UnityEngine;
using UnityEngine.Purchasing;

namespace Cymemex.Utility {
    /// <summary>
    /// アイテムパラメータ
    /// </summary>
    [System.Serializable]
    public class InAppPurchaseItem {
        /// <summary>
        /// 商品ID
        /// </summary>
        public string productId;

        /// <summary>
        /// Passed with productId to AddProduct in InAppPurchaseManager.SetUp.
        /// </summary>
        public ProductType productType;
    }
}
