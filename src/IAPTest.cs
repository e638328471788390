using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Cymemex.Utility;

/// <summary>
/// 課金処理マネージャー実行処理
/// </summary>
public class IAPTest : MonoBehaviour {
    // ログ用
    public Text logText;
    // 課金処理マネージャー
    public InAppPurchaseManager iapManager;

    // 課金アイテム一覧
    public Dropdown iapItemDropDown;
    // 課金アイテムリスト
    public List<InAppPurchaseItem> iapItemList;

    // ログ情報
    private List<string> mLogList;

    // ログ数
    private readonly int LOG_CAPACITY = 16;

    // 選択中のIAPアイテム
    private int mSelectedItemIdx;

    // Use this for initialization
    // 初期化実行
    void Start() {
        // -1 means nothing is chosen. onValueChanged fires only on a change, so to buy the option
        // shown at start, the user must first pick a different one.
        this.mSelectedItemIdx = -1;

        // プルダウンリスト登録
        foreach (var item in this.iapItemList) {
            // These are appended to any options already on the dropdown; indices match iapItemList
            // only if the dropdown starts empty.
            this.iapItemDropDown.options.Add(new Dropdown.OptionData(string.Format("{0} - {1}", item.productId, item.productType)));
        }
        this.iapItemDropDown.RefreshShownValue();
        // 選択変更時の挙動
        this.iapItemDropDown.onValueChanged.AddListener((selectedItem) => {
            this.AddLog("課金アイテム選択: " + selectedItem);
            this.mSelectedItemIdx = selectedItem;
        });

        // AddLog uses this list's Capacity as its limit and needs the list to exist.
        this.mLogList = new List<string>(this.LOG_CAPACITY);
    }

    /// <summary>
    /// 表示ログ追加
    /// ※ログは LOG_CAPACITY 件を貯めて割愛
    /// </summary>
    /// <param name="log"></param>
    private void AddLog(string log) {
        // 規定件数に達したら先頭から削除
        if (this.mLogList.Count >= this.mLogList.Capacity) {
            // Count never exceeds Capacity, so Capacity stays 16 and the list keeps the 16 newest
            // lines.
            this.mLogList.RemoveAt(0);
        }
        // 件数に空きがあるなら末尾に追加
        this.mLogList.Add(log);

        // Text表示に反映
        this.logText.text = string.Empty;
        foreach (string log_str in this.mLogList) {
            this.logText.text += string.Format("{0}\n", log_str);
        }
    }

    //------- 各種コールバック ---------
    private void OnInitializedSuccess() {
        AddLog("初期化成功");
        // true means payments are allowed, which is why true prints 無し.
        bool isRestricted = this.iapManager.CheckPaymentRestrictions();
        AddLog("課金制限: " + (isRestricted ? "無し" : "制限中"));
    }

    private void OnInitializedFailed() {
        AddLog("初期化失敗");
    }

    private void OnRestoringPurchase() {
        AddLog("レストア中");
    }

    private void OnNoRestorePurchaseItem() {
        AddLog("レストアアイテム無し");
    }

    private void OnWaitAskToBuy() {
        AddLog("Ask To Buy 待機中");
    }

    private void OnPurchaseSuccess() {
        AddLog("課金成功");
        // ProcessPurchase sets purchasedProduct before raising onPurchaseSuccess, so it is set
        // here.
        AddLog("TID: " + iapManager.purchasedProduct.transactionID);
        AddLog("title: " + iapManager.purchasedProduct.metadata.localizedTitle);
        AddLog("desc: " + iapManager.purchasedProduct.metadata.localizedDescription);
        AddLog("price: " + iapManager.purchasedProduct.metadata.localizedPrice);
        AddLog("price_s: " + iapManager.purchasedProduct.metadata.localizedPriceString);
        AddLog("receipt: " + iapManager.purchasedProduct.receipt);
        // Confirmation comes last and finishes the transaction that ProcessPurchase left pending.
        this.iapManager.ConfirmPurchasing();
    }

    private void OnPurchaseFailed() {
        AddLog("課金失敗");
    }
    //------- 各種コールバック ---------

    /// <summary>
    /// ボタンクリック処理
    /// </summary>
    /// <param name="obj"> ボタンObj</param>
    public void OnButtonClick(GameObject obj) {
        // Dispatches on the GameObject name; names must match exactly, and other names are
        // ignored.
        switch (obj.name) {
            case "Btn_Init":
                // 初期化処理
                this.AddLog("課金初期化開始");
                // 課金処理管理マネージャーインスタンスにコールバック登録
                this.iapManager.onRestoringPurchase = this.OnRestoringPurchase;
                this.iapManager.onNoRestorePurchaseItem = this.OnNoRestorePurchaseItem;
                this.iapManager.onPurchaseSuccess = this.OnPurchaseSuccess;
                // SetUp returns early once the store is initialized, so repeated presses only
                // reassign the callbacks.
                this.iapManager.SetUp(this.iapItemList);
                break;
            case "Btn_BuyItem":
                // Does nothing until a dropdown selection has been made.
                if (this.mSelectedItemIdx > -1) {
                    this.AddLog("購入開始");
                    // 課金処理開始
                    Debug.logger.Log("Btn_BuyItem: " + this.iapItemList[this.mSelectedItemIdx].productId);
                    if (this.iapManager.BuyItem(this.iapItemList[this.mSelectedItemIdx].productId)) {
                        this.AddLog("アイテム有効");
                        Debug.logger.Log("Btn_BuyItem: Success.");
                    } else {
                        this.AddLog("アイテム無効");
                        Debug.logger.Log("Btn_BuyItem: Failed.");
                    }
                }
                break;
            case "Btn_Restore":
                this.AddLog("リストア開始");
                this.iapManager.RestorePurchase();
                break;
        }
    }
}
