/*
 * A purchase dialog for one item. SetData shows the item and enables the Yes button only when the
 * user has enough points of the item's kind. OnYesBtn deducts the points, records the item, fires
 * the purchased callback, refreshes the header points and saves. Installation items then switch to
 * the main game scene in installation mode, while other types close the dialog. A failed point
 * deduction closes the dialog before anything is recorded. Before the tutorial is completed, item
 * 0 is shown as free and stays buyable.
 */
using UnityEngine;
using UnityEngine.UI;
using Cymemex.UI;
using Cymemex.Framework;

public class ShopDialog : DialogBase {

    [SerializeField]
    private UnityEngine.UI.RawImage itemThumbnail;
    [SerializeField]
    private Text itemPriceText;

    private ItemData itemData;

    public System.Action OnPurchased;

    [SerializeField]
    private Image priceImage;
    [SerializeField]
    private Sprite freePriceSprite;
    [SerializeField]
    private Sprite payPriceSprite;

    [SerializeField] private UnityEngine.UI.Button YesBtn;


	public void SetData(ItemData data)
    {
        itemData = data;

        itemThumbnail.texture = Resources.Load<Texture>("Image/Item/" + data.thumbnailName);
        if (itemPriceText != null)
        {
            itemPriceText.text = string.Format("{0:#,0}",data.price);
            switch (data.consumptionType)
            {
                case ItemData.ConsumptionType.None:
                    break;
                case ItemData.ConsumptionType.Free:
                    // Free items compare only freePoint with the price, and Pay items use
                    // SumPayPoint; None leaves the button state unchanged.
                    YesBtn.interactable = Core.I.App.user.PointData.freePoint >= data.price;
                    break;
                case ItemData.ConsumptionType.Pay:
                    YesBtn.interactable = Core.I.App.user.PointData.SumPayPoint >= data.price;
                    break;
            }

            // チュートリアル条件
            if( !Core.I.App.user.IsTutorialComp && itemData.id == 0)
            { 
                // This runs after the point checks, so it overrides a disabled Yes button during
                // the tutorial.
                itemPriceText.text = string.Format("{0:#,0}", 0);
                YesBtn.interactable = true;
            }

            if (data.consumptionType == ItemData.ConsumptionType.Pay)
            {
                priceImage.sprite = payPriceSprite;
            }
            else
            {
                priceImage.sprite = freePriceSprite;
            }
        }
	}
	
    /// <summary>
    /// 購入したときのイベント
    /// </summary>
    /// <param name="act"></param>
    public void SetOnPurchased(System.Action act)
    {
        // Only the first action is kept, and later calls are ignored while one is set.
        if(OnPurchased == null)
        {
            OnPurchased = act;
        }
    }

    public void OnYesBtn()
    {
        SoundManager.I.PlaySe(MST_SOUND.ROW.SE_002);

        //購入済みではなければ
        if(!Core.I.App.user.IsPurchasedItem(itemData.id))
        {
            //消費
            Debug.Log("Price = " + itemData.price);
            switch ( itemData.consumptionType )
            {
                case ItemData.ConsumptionType.None:
                    break;
                case ItemData.ConsumptionType.Free:
                    // While the tutorial is not completed, Free items skip the deduction, because
                    // the && short-circuits before SubPoint is called.
                    if (Core.I.App.user.IsTutorialComp && !Core.I.App.user.SubPoint(User.PointType.Free, itemData.price))
                    {
                        Exit();
                        return;
                    }
                    break;
                case ItemData.ConsumptionType.Pay:
                    // If SubPoint reports failure, the dialog exits before the item is recorded,
                    // so nothing is added or saved.
                    if (!Core.I.App.user.SubPoint(User.PointType.Pay, itemData.price))
                    {
                        Exit();
                        return;
                    }
                    break;
            }

            //購入
            Debug.Log("type = " + itemData.itemType);
            switch (itemData.itemType)
            {
                case ItemData.ItemType.None:
                    break;
                case ItemData.ItemType.Installation:
                    Core.I.App.user.ItemDataList.Add(itemData.id);
                    break;
                case ItemData.ItemType.BackGround:
                    Core.I.App.user.ItemDataList.Add(itemData.id);
                    // workValue indexes AreaDataList, so buying a background also opens that area.
                    Core.I.App.user.AreaDataList[itemData.workValue].isOpen = true;
                    break;
            }

            //削除（非表示）
            if (OnPurchased != null)
            {
                OnPurchased();
            }

            //ポイント更新
            CommonHeader.I.UpdatePoint();

            // Saving comes after the points, the item list and the area flags have all been
            // changed.
            Core.I.App.user.Save();

            switch(itemData.itemType)
            {
                case ItemData.ItemType.Installation:
                    GameMainManager.SetMode(AppDefine.GameMode.Installation, itemData.id);
                    Core.I.ChangeScene("SceneGameMain");
                    break;
                default:
                    Exit();
                    break;
            }
        }
    }

    public void OnNoBtn()
    {
        SoundManager.I.PlaySe(MST_SOUND.ROW.SE_001);
        Exit();
    }
}
