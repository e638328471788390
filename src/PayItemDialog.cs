using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Cymemex.Framework;

/// <summary>
/// Lists the pay items with the store's prices and buys them.
/// </summary>
public class PayItemDialog : DialogBase
{
    private const string TITLE_TEXT = "魔法石購入";
    private const string MESSAGE_TEXT = "購入する魔法石を選んでください";
    private const string SUCCESS_TEXT = "魔法石を{0}個購入しました";
    private const string FAILED_TEXT = "購入できませんでした";

    [SerializeField]
    private PagePayItem itemPrefab;
    [SerializeField]
    private Transform itemParent;

    private List<PayItemData> payItemList = new List<PayItemData>();
    private List<PagePayItem> itemList = new List<PagePayItem>();

    /// <summary>
    /// Sets the store up with the pay items' products, waits for it, then lists each item with the
    /// store's price. Called again on resume: the rows made before are reused.
    /// </summary>
    public IEnumerator Initialize()
    {
        var purchaser = Core.I.PurchaserManager;
        bool isFailed = false;
        payItemList = PayItemData.GetAllPayItemData();

        purchaser.onInitializedFailed = error => isFailed = true;
        purchaser.onPurchaseSuccess = OnPurchaseSuccess;
        purchaser.onPurchaseFailed = OnPurchaseFailed;
        purchaser.SetUp(payItemList.Select(x => x.inAppPurchaseItem).ToList());

        // SetUp returns at once when the store was set up before
        while (purchaser.GetProductList() == null && !isFailed)
        {
            yield return null;
        }

        SetTitleText(TITLE_TEXT);
        SetMessageText(MESSAGE_TEXT);
        for (int i = 0; i < payItemList.Count; i++)
        {
            if (itemList.Count <= i)
            {
                itemList.Add(Instantiate(itemPrefab, itemParent));
            }
            itemList[i].SetData(payItemList[i], purchaser.GetPriceStr(payItemList[i].inAppPurchaseItem.productId));
            itemList[i].SetOnClick(OnBuyBtn);
        }
    }

    public void OnBuyBtn(PayItemData data)
    {
        SoundManager.I.PlaySe(MST_SOUND.ROW.SE_002);

        // the store answers later, through OnPurchaseSuccess or OnPurchaseFailed
        if (!Core.I.PurchaserManager.BuyItem(data.inAppPurchaseItem.productId))
        {
            SetMessageText(FAILED_TEXT);
        }
    }

    private void OnPurchaseSuccess()
    {
        var purchaser = Core.I.PurchaserManager;
        var data = payItemList.First(x => x.inAppPurchaseItem.productId == purchaser.purchasedProduct.definition.id);

        Core.I.App.user.AddPoint(User.PointType.Pay, data.num);
        CommonHeader.I.UpdatePoint();
        Core.I.App.user.Save();

        // 課金成功時には最後に購入を確定する
        purchaser.ConfirmPurchasing();

        SetMessageText(string.Format(SUCCESS_TEXT, data.num));
    }

    private void OnPurchaseFailed(PurchaseFailureReason reason)
    {
        SetMessageText(FAILED_TEXT);
    }

    public void OnCloseBtn()
    {
        SoundManager.I.PlaySe(MST_SOUND.ROW.SE_001);
        Exit();
    }
}
