/*
 * Shows one shop item's name, thumbnail, formatted price and price icon. It marks purchased items
 * with an overlay and a grayed thumbnail, and passes its item id to a click callback.
 */
using UnityEngine;
using UnityEngine.UI;
using Cymemex.UI;
using Cymemex.Framework;

public class PageItem : MonoBehaviour
{
    [SerializeField]
    private Text itemNameText;
    [SerializeField]
    private Text itemPriceText;
    [SerializeField]
    private RawImage itemThumbnailImage;
    [SerializeField]
    private GameObject PurchasedObj;

    [SerializeField]
    private int itemId = -1;

    [SerializeField]
    private System.Action<int> onClickAction;

    [SerializeField]
    private Image priceImage;
    [SerializeField]
    private Sprite freePriceSprite;
    [SerializeField]
    private Sprite payPriceSprite;


    public void SetData(ItemData data)
    {
        itemId = data.id;
        itemNameText.text = data.name;
        itemThumbnailImage.texture = Resources.Load<Texture>("Image/Item/" + data.thumbnailName);
        if(itemPriceText!= null)
        {
            // The format "#,0" adds thousands separators and no decimals, so 12345 is shown as
            // 12,345.
            itemPriceText.text = string.Format("{0:#,0}",data.price);

            // チュートリアル条件
            if( !Core.I.App.user.IsTutorialComp && itemId == 0 )
            {
                itemPriceText.text = string.Format("{0:#,0}", 0);
            }

            // Only Pay items get the pay icon; Free and None both use the free icon.
            if (data.consumptionType == ItemData.ConsumptionType.Pay)
            {
                priceImage.sprite = payPriceSprite;
            }
            else
            {
                priceImage.sprite = freePriceSprite;
            }
        }
        //購入済みアイテムか？
        if(PurchasedObj != null)
        {
            // The thumbnail tint is updated only when the purchased overlay object is assigned.
            PurchasedObj.SetActive(Core.I.App.user.IsPurchasedItem(itemId));
            itemThumbnailImage.color = Core.I.App.user.IsPurchasedItem(itemId)? Color.gray : Color.white;
        }
    }

    /// <summary>
    /// クリックしたときのイベントを設定
    /// </summary>
    /// <param name="clickAction"></param>
    public void SetOnClick(System.Action<int> clickAction)
    {
        onClickAction = clickAction;
    }

    public void SetActive(bool isActive)
    {
        gameObject.SetActive(isActive);
    }

    public void OnClick()
    {
        if (onClickAction != null)
        {
            if (itemId != -1)
            {
                onClickAction(itemId);
            }
        }
    }
}
