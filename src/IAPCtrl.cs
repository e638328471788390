/*
 * Connects the in-app purchase manager's callbacks to logging handlers in Start, then gives it the
 * serialized item list through SetUp. Each handler only writes to the console, with two
 * exceptions. Initialization success also checks payment restrictions. Purchase success logs the
 * purchased product's details and then confirms the purchase.
 */
using System.Collections.Generic;
using UnityEngine;

using Cymemex.Utility;

public class IAPCtrl : MonoBehaviour {
    public InAppPurchaseManager iapManager;
    public List<InAppPurchaseItem> iapItemList;


	// Use this for initialization
	void Start () {
		// The success, failure and purchase-failed callbacks pass an argument that these lambdas
		// drop, so the handlers take no parameters.
		iapManager.onInitializedSuccess = c => OnInitializedSuccess();
		iapManager.onInitializedFailed = r => OnInitializedFailed();
		iapManager.onRestoringPurchase = OnRestoringPurchase;
		iapManager.onNoRestorePurchaseItem = OnNoRestorePurchaseItem;
		iapManager.onWaitAskToBuy = OnWaitAskToBuy;
		iapManager.onPurchaseSuccess = OnPurchaseSuccess;
		iapManager.onPurchaseFailed = r => OnPurchaseFailed();
		iapManager.SetUp(iapItemList);
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    //IAPManagerで使うデリゲートです
    //リッスン場所はInAppPurchaseManager.csを参照してください。

    private void OnInitializedSuccess()
    {
        Debug.Log("初期化成功");

        // A true result is logged as no restriction and false as restricted.
        bool canPayment = iapManager.CheckPaymentRestrictions();
        Debug.Log("課金制限: " + (canPayment ? "無し" : "制限中"));
    }

    private void OnInitializedFailed()
    {
        Debug.Log("初期化失敗");
    }

    private void OnRestoringPurchase()
    {
        Debug.Log("レストア中");
    }

    private void OnNoRestorePurchaseItem()
    {
        Debug.Log("レストアアイテム無し");
    }

    private void OnWaitAskToBuy()
    {
        Debug.Log("Ask To Buy 待機中");
    }

    private void OnPurchaseSuccess()
    {
        Debug.Log("課金成功");
        Debug.Log("TID: " + iapManager.purchasedProduct.transactionID);
        Debug.Log("title: " + iapManager.purchasedProduct.metadata.localizedTitle);
        Debug.Log("desc: " + iapManager.purchasedProduct.metadata.localizedDescription);
        Debug.Log("price: " + iapManager.purchasedProduct.metadata.localizedPrice);
        Debug.Log("price_s: " + iapManager.purchasedProduct.metadata.localizedPriceString);
        Debug.Log("receipt: " + iapManager.purchasedProduct.receipt);

        // 課金成功時には最後に必ず以下を呼んでください。
        iapManager.ConfirmPurchasing();
    }

    private void OnPurchaseFailed()
    {
        //InAppPurchaseManager.csで、課金失敗時にどんな理由だったかをコンソール上に出力しています。
        Debug.Log("課金失敗");
    }
}
