/*
 * Builds the paged shop list from all item data, four items per page, and fills each page as the
 * scroll base reports it. Clicking an item once selects it and shows its hyphenated description.
 * Clicking the same item again opens the purchase dialog, whose purchase callback reloads the
 * list. If the tutorial is not completed, Start also advances the tutorial.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Cymemex.UI;
using Cymemex.Framework;


public class ShopManager : ScrollBase
{
    private const int MAX_ELEMENT = 4; //ページごとのアイテム最大表示数

    [SerializeField]
    private Text itemDescription;
    [SerializeField]
    private Text pageText;
    [SerializeField]
    private HyphenationJpn hyphenationJpn;
    [SerializeField]
    private GameObject dialogBg;

    [SerializeField]
    private ShopDialog shopDialog;

    List<ItemData> ItemList = new List<ItemData>();
    private int nowSelectItemId = -1;

    void Awake()
    {
    }

    // Use this for initialization
    void Start ()
    {
        SoundManager.I.PlayBgm(MST_SOUND.ROW.BGM_000);

        ItemList = ItemData.GetAllItemData();
        //全ページの生成
        Initialize(ItemList, OnPageChanged, MAX_ELEMENT);

        shopDialog.gameObject.SetActive(false);
        dialogBg.SetActive(false);
        pageText.text = GetPageIndex();

        if(!Core.I.App.user.IsTutorialComp)
        {
            TutorialCtrl.I.SetTouchGuradActive(true);
            TutorialCtrl.I.PlayNext();
        }
    }


    void Update()
    {
        pageText.text = GetPageIndex();
    }
	
    /// <summary>
    /// ページ送り通知
    /// </summary>
    public void OnPageChanged(int index,GameObject obj)
    {
        obj.name = "Item " + index;

        if (index < 0)
        {
            // Negative indexes wrap to pages counted from the end. With 3 pages, -1 gives
            // abs((1-1)%3 - 3) - 1 = 2, and -3 gives abs((3-1)%3 - 3) - 1 = 0.
            index = Mathf.Abs((Mathf.Abs(index) - 1) % maxPageNum - maxPageNum) - 1;
        }
        else if (index >= maxPageNum)
        {
            // Indexes past the end wrap around, so index 4 with 3 pages becomes page 1.
            index = Mathf.Abs(index) % maxPageNum;
        }

        //ページのアイテムを取得
        PageItem[] pageItem = obj.GetComponentsInChildren<PageItem>(true);

        // A page that runs past the end of the list is partial. With 10 items, page 2 needs 12, so
        // only 10 % 4 = 2 slots are filled and the other two are hidden.
        if (ItemList.Count < (index + 1) * MAX_ELEMENT)
        {
            //データの更新
            for (int i = 0; i < MAX_ELEMENT; i++)
            {
                if (i >= (ItemList.Count % MAX_ELEMENT))
                {
                    pageItem[i].SetActive(false);
                }
                else
                {
                    int cnt = index * MAX_ELEMENT + i;
                    ItemData item = ItemList[cnt];

                    UpdateItem( pageItem[i], item);
                }
            }
        }
        else
        {
            //データの更新
            for (int i = 0; i < MAX_ELEMENT; i++)
            {
                int cnt = index * MAX_ELEMENT + i;
                ItemData item = ItemList[cnt];

                UpdateItem ( pageItem [i], item);
            }
        }

    }

    public void UpdateItem(PageItem item,ItemData data)
    {
        if (item != null)
        {
            item.SetActive(true);
            //アイテムデータの更新
            item.SetData(data);

            //クリック時のイベントを設定
            item.SetOnClick(OnClickItem);
        }
    }

    public void OnClickItem(int selectIdx)
    {
        SoundManager.I.PlaySe(MST_SOUND.ROW.SE_000);

        // The repeat check comes before the selection update, so the first click only selects and
        // the second opens the dialog.
        if ( nowSelectItemId == selectIdx)
        {
            ByItem();
        }

        if (nowSelectItemId != selectIdx)
        {
            nowSelectItemId = selectIdx;
            // selectIdx is an item id used directly as a list index, so ids must match list
            // positions.
            string formatedText = hyphenationJpn.GetFormatedText(itemDescription, ItemList[nowSelectItemId].description);
            itemDescription.text = formatedText;
        }
    }

    public void ByItem()
    {
        // Items that are already purchased never open the dialog.
        if (Core.I.App.user.IsPurchasedItem(nowSelectItemId)) return;

        if (nowSelectItemId != -1)
        {
            dialogBg.SetActive(true);
            shopDialog.gameObject.SetActive(true);
            // The second event given to SetEvent hides the dialog background.
            shopDialog.SetEvent(null, () =>
            {
                dialogBg.SetActive(false);
            });
            shopDialog.SetData(ItemList[nowSelectItemId]);
            //購入したときの対応
            shopDialog.SetOnPurchased( () =>
            {
                scrExH.Reload();
            } );
            shopDialog.Enter();
        }
    }

    public void OnBuyBtn()
    {
        CommonHeader.I.OnPayBtn();
    }

    public void OnBackBtn()
    {
        if ( Core.I.CanChangeScene )
        {
            SoundManager.I.PlaySe(MST_SOUND.ROW.SE_001);
            Core.I.ChangeScene("SceneGameMain");
        }
    }
}
