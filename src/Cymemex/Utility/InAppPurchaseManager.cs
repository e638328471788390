using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing;

namespace Cymemex.Utility {
    /// <summary>
    /// InApp処理マネージャー
    /// </summary>
    public class InAppPurchaseManager : MonoBehaviour, IStoreListener {
        #region AppStore情報

        /// <summary>
        /// LICENSE_KEY用
        /// AndroidのみGooglePlayアプリ内課金APPキー
        /// </summary>
        [SerializeField]
        private string API_KEY;

        #endregion AppStore情報

        // Unity IAP
        private static IStoreController mStoreCtrl;             // StoreControllerインスタンス
        /// <summary>
        /// Both fields are static, so all instances share one store. Once any instance has
        /// initialized, Initialized() is true for every instance.
        /// </summary>
        private static IAppleExtensions mAppleExtensionProvider;    // iOS独自拡張
        private string mTargetProductId;                    // 課金対象プロダクトID
        /// <summary>
        /// Set only in SetUp. On iOS, CheckPaymentRestrictions and getReceiptOnLocalStrage need
        /// SetUp to have run on this same instance.
        /// </summary>
        private ConfigurationBuilder mConfigBuilder;            // ConfigurationBuilderインスタンス

        // コールバック
        public Action<IStoreController> onInitializedSuccess;       // 初期化成功時に呼び出されるコールバック
        public Action<InitializationFailureReason> onInitializedFailed; // 初期化失敗時に呼び出されるコールバック
        public Action onRestoringPurchase;      // リストア中コールバック
        public Action onNoRestorePurchaseItem;  // リストア対象がない場合呼び出されるコールバック
        public Action onPurchaseSuccess;        // 購入成功時に呼び出されるコールバック
        public Action onWaitAskToBuy;           // 購入待機時に呼び出されるコールバック
        public Action<PurchaseFailureReason> onPurchaseFailed;  // 購入失敗時に呼び出されるコールバック

        /// <summary>
        /// Set true only by a successful BuyItem, and cleared by SetUp, ProcessPurchase and
        /// OnPurchaseFailed.
        /// </summary>
        public bool isPurchaseInProgress { get; private set; } // 購入処理が進行中かどうか
        /// <summary>
        /// Cleared at the start of each BuyItem attempt, and set only when ProcessPurchase sees the
        /// targeted ID.
        /// </summary>
        public Product purchasedProduct { get; private set; }   // 購入済み商品情報取得

        /// <summary>
        /// 初期化セットアップ
        /// </summary>
        /// <param name="iap_item_list">課金アイテムリスト</param>
        public void SetUp(List<InAppPurchaseItem> iap_item_list) {
            // 初期化、もしくは初期化中なら何もしない
            if (this.Initialized())
                return;

            // 初期化処理
            StandardPurchasingModule module = StandardPurchasingModule.Instance();
            // The early return above covers only a completed initialization, since the controller
            // is stored in OnInitialized.
            this.mConfigBuilder = ConfigurationBuilder.Instance(module);
            // 公開鍵
            if (Application.platform == RuntimePlatform.Android) {
                // GooglePlay使用時は公開鍵登録
                this.mConfigBuilder.Configure<IGooglePlayConfiguration>().SetPublicKey(API_KEY);
            }

            // 登録
            string item_txt = string.Empty;
            // A null list throws here; an empty one initializes with no products.
            foreach (var item in iap_item_list) {
                Debug.logger.Log("item[" + item.productId + ":" + item.productType + "]");
                this.mConfigBuilder.AddProduct(item.productId, item.productType);
                item_txt += string.Format("item: {0} - {1}\n", item.productId, item.productType);
            }
            Debug.logger.Log("-- purchase item --\n" + item_txt);

            // 初期化開始
            UnityPurchasing.Initialize(this, this.mConfigBuilder);

            // 初期化完了
            this.isPurchaseInProgress = false;
            // Initialize is asynchronous, so this runs before the store answers through
            // OnInitialized or OnInitializeFailed.
            Debug.logger.Log("SetUp: Done");
        }

        /// <summary>
        /// 課金制限確認
        /// </summary>
        /// <returns>課金制限が無ければ true</returns>
        public bool CheckPaymentRestrictions() {
            if (Application.platform == RuntimePlatform.IPhonePlayer) {
                // Returns true when the device allows payments; other platforms always report
                // true.
                return this.mConfigBuilder.Configure<IAppleConfiguration>().canMakePayments;
            } else {
                return true;
            }
        }

        /// <summary>
        /// 購入処理要求
        /// </summary>
        /// <param name="product_id">製品ID</param>
        /// <returns>true:OK / false:error </returns>
        public bool BuyItem(string product_id) {
            // 課金処理準備中、進行中はさらに課金処理できない
            if (this.isPurchaseInProgress)
                return false;

            // Stays false when the store isn't initialized, the product is missing or unavailable,
            // or InitiatePurchase throws. A false return leaves the in-progress flag unchanged.
            bool result = false;

            try {
                if (this.Initialized()) {
                    // 課金処理開始
                    purchasedProduct = null;
                    // WithID returns null for an ID that was not registered in SetUp.
                    Product product = mStoreCtrl.products.WithID(product_id);
                    if (product != null && product.availableToPurchase) {
                        mStoreCtrl.InitiatePurchase(product);
                        result = true;
                        // ターゲットプロダクトID保存
                        this.mTargetProductId = product_id;
                        // 購入処理中
                        this.isPurchaseInProgress = true;
                        Debug.logger.Log("BuyItem: Start Purchase[ " + product_id + " ]");
                    } else {
                        Debug.logger.Log("BuyItem: Product is not found or not available. " + product_id);
                    }
                }
            } catch (Exception e) {
                Debug.logger.Log("BuyItem Exception: " + e);
            }
            return result;
        }

        public string GetPriceStr(string product_id) {
            // Shown while the store isn't ready or the product can't be bought.
            string price_str = " - ";
            Product product = null;
            if (mStoreCtrl != null) {
                product = mStoreCtrl.products.WithID(product_id);
            }
            if (product != null && product.availableToPurchase)
                price_str = product.metadata.localizedPriceString;
            return price_str;
        }

        public bool IsAvailable(string product_id) {
            if (mStoreCtrl != null) {
                Product product = mStoreCtrl.products.WithID(product_id);
                return product != null && product.availableToPurchase;
            }
            return false;
        }

        /// <summary>
        /// ローカルストレージのレシートを取得
        /// </summary>
        /// <returns>レシート</returns>
        public string getReceiptOnLocalStrage() {
            if (Application.platform == RuntimePlatform.IPhonePlayer) {
                return this.mConfigBuilder.Configure<IAppleConfiguration>().appReceipt;
            } else {
                // Only iOS reads a local app receipt here.
                return string.Empty;
            }
        }

        /// <summary>
        /// リストア
        /// </summary>
        public void RestorePurchase() {
            // Before initialization this returns without calling either callback.
            if (!this.Initialized())
                return;
            if (Application.platform == RuntimePlatform.IPhonePlayer) {
                //リストア開始
                mAppleExtensionProvider.RestoreTransactions((bool result) => {
                    // true means the restore request succeeded; the restored purchases themselves
                    // arrive through ProcessPurchase.
                    if (result) {
                        if (this.onRestoringPurchase != null)
                            this.onRestoringPurchase();
                    } else {
                        // リストアアイテムがない場合
                        if (this.onNoRestorePurchaseItem != null)
                            this.onNoRestorePurchaseItem();
                    }
                    Debug.logger.Log("RestorePurchase: DONE : " + result); });
            } else {
                Debug.logger.Log("ResotrePurchase is not supported this platform.");
            }
        }

        /// <summary>
        /// 購入確定要求
        /// </summary>
        public void ConfirmPurchasing() {
            // 対象製品取得
            var product = mStoreCtrl.products.WithID(this.mTargetProductId);

            // 購入処理成功
            mStoreCtrl.ConfirmPendingPurchase(product);
            // This confirms only the product last passed to BuyItem, and needs initialization plus
            // a prior BuyItem for the lookup to resolve.
            Debug.logger.Log("ConfirmPurchasing: " + product.definition.id);
        }

        /// <summary>
        /// 初期化済みかどうか
        /// </summary>
        /// <returns>true:initilized / false:uninitilized</returns>
        private bool Initialized() {
            // Only OnInitialized sets the controller, so this stays false after
            // OnInitializeFailed.
            return (null != mStoreCtrl);
        }

        /// <summary>
        /// Ask to buy時にデフォルド支払いから課金ストア画面に遷移したときに通知される
        /// </summary>
        /// <param name="product">製品情報</param>
        private void OnDeffered(Product product) {
            // 購入待機中
            if (this.onWaitAskToBuy != null) {
                this.onWaitAskToBuy();
            }
            Debug.logger.Log("OnDeffered: " + product.definition.id);
        }

        public Product[] GetProductList() {
            // Returns null before initialization, so callers must check.
            if (this.Initialized()) {
                return mStoreCtrl.products.all;
            } else {
                return null;
            }
        }

        /// <summary>
        /// 初期化成功時
        /// </summary>
        /// <param name="controller">初期化済みコントローラ</param>
        /// <param name="extensions">プラットフォーム拡張機能</param>
        public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
            // StoreController保存
            mStoreCtrl = controller;

            // iOS拡張扱いで保存
            mAppleExtensionProvider = extensions.GetExtension<IAppleExtensions>();
            // The listener is registered on the shared static provider.
            mAppleExtensionProvider.RegisterPurchaseDeferredListener(this.OnDeffered);

            // 初期化成功通知
            if (this.onInitializedSuccess != null) {
                this.onInitializedSuccess(controller);
            }
            Debug.logger.Log("OnInitialized: SUCCESS");
        }

        /// <summary>
        /// 初期化失敗時
        /// </summary>
        /// <param name="error"></param>
        public void OnInitializeFailed(InitializationFailureReason error) {
            // 初期化失敗通知
            if (this.onInitializedFailed != null) {
                this.onInitializedFailed(error);
            }
            Debug.logger.Log("OnInitializeFailed: " + error);
        }

        /// <summary>
        /// 課金トランザクション成功時
        /// </summary>
        /// <param name="args">購入商品パラメータ</param>
        /// <returns>処理結果</returns>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {
            // 購入処理終了
            this.isPurchaseInProgress = false;
            // Compares ordinally, so the match is case-sensitive, against the ID saved by BuyItem.
            // Restored or other purchases go to the else branch and are not stored, and the
            // progress flag is cleared either way.
            if (string.Equals(args.purchasedProduct.definition.id, this.mTargetProductId, StringComparison.Ordinal)) {
                // 購入成功
                purchasedProduct = args.purchasedProduct;

                // 購入成功通知
                if (this.onPurchaseSuccess != null) {
                    this.onPurchaseSuccess();
                }
                Debug.logger.Log("ProcessPurchase: SUCCESS: " + purchasedProduct.definition.id);
            } else {
                // 購入失敗
                Debug.logger.Log("ProcessPurchase: FAILD. Invalid Product ID: " + args.purchasedProduct.definition.id);
            }
            // Pending keeps every transaction open until ConfirmPurchasing calls
            // ConfirmPendingPurchase; unconfirmed ones are delivered again on a later
            // initialization.
            return PurchaseProcessingResult.Pending;
        }

        /// <summary>
        /// 課金トランザクション失敗時
        /// </summary>
        /// <param name="i">失敗した製品</param>
        /// <param name="p">理由</param>
        public void OnPurchaseFailed(Product i, PurchaseFailureReason p) {
            // 購入処理終了
            this.isPurchaseInProgress = false;

            // 購入失敗通知
            if (this.onPurchaseFailed != null) {
                this.onPurchaseFailed(p);
            }
            Debug.logger.Log("OnPurchaseFailed() tid: " + i.transactionID + " [reason]: " + p);
        }
    }
}
