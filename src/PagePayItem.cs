using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the pay dialog: the pay item's name, stone count and the store's price; a tap buys it.
/// </summary>
public class PagePayItem : MonoBehaviour
{
    [SerializeField]
    private Text itemNameText;
    [SerializeField]
    private Text itemNumText;
    [SerializeField]
    private Text itemPriceText;

    private PayItemData payItemData;
    private Action<PayItemData> onClickAction;

    public void SetData(PayItemData data, string priceText)
    {
        payItemData = data;
        itemNameText.text = data.name;
        itemNumText.text = string.Format("{0:#,0}個", data.num);
        itemPriceText.text = priceText;
    }

    public void SetOnClick(Action<PayItemData> clickAction)
    {
        onClickAction = clickAction;
    }

    public void OnClick()
    {
        if (onClickAction != null && payItemData != null)
        {
            onClickAction(payItemData);
        }
    }
}
