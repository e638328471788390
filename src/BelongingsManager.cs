/*
 * Lists the player's owned items, minus background items, as a paged scroll of four per page, and
 * handles selecting, installing and releasing them. Start builds BelongingsIdList from item ids
 * that also index AllItemList. It passes that list to the inherited Initialize with OnPageChanged
 * as the page callback, and the page label is refreshed every frame. Clicks from PageBelongings
 * land in OnClickItem, which uses nowSelectItemId to tell a first click from a repeat.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Cymemex.Framework;
using UnityEngine.UI;

public class BelongingsManager : ScrollBase
{
	const int MAX_ELEMENT = 4;
	[SerializeField]
	Text itemDescription;
	[SerializeField]
	Text pageText;
	[SerializeField]
	HyphenationJpn hyphenationJpn;

	[SerializeField]
	GameObject dialogBg;
	[SerializeField]
	ReleaseDialog releaseDialog;

	List<ItemData> AllItemList = new List<ItemData>();
	List<int> BelongingsIdList = new List<int>();

	/// <summary>
	/// -1 means no item has been selected yet.
	/// </summary>
	int nowSelectItemId = -1;

	private void Awake()
	{
	}

	void Start()
	{
		SingletonMonoBehaviour<SoundManager>.I.PlayBgm(MST_SOUND.ROW.BGM_000);
		// 購入済みのアイテムを入手順に並び替え
		SingletonMonoBehaviour<Core>.I.App.user.ItemDataList.Sort();

		AllItemList = ItemData.GetAllItemData();

		BelongingsIdList =
			SingletonMonoBehaviour<Core>.I.App.user.ItemDataList
				.FindAll(x => (AllItemList[x].itemType != ItemData.ItemType.BackGround));

		Initialize<int>(BelongingsIdList, OnPageChanged, MAX_ELEMENT);

		releaseDialog.gameObject.SetActive(false);
		dialogBg.SetActive(false);

		pageText.text = GetPageIndex();
	}

	void Update()
	{
		pageText.text = GetPageIndex();
	}

	public void OnPageChanged(int index, GameObject obj)
	{
		obj.name = "Item " + index;
		var items = obj.GetComponentsInChildren<PageBelongings>(true);

		if (index < 0)
		{
			// Page indexes outside 0 to maxPageNum - 1 are wrapped: with maxPageNum 3, -1 gives |0
			// - 3| - 1 = 2 and -3 gives |2 - 3| - 1 = 0, while 4 gives 4 % 3 = 1.
			index = Mathf.Abs((Mathf.Abs(index) - 1) % maxPageNum - maxPageNum) - 1;
		}
		else if (index >= maxPageNum)
		{
			index = Mathf.Abs(index) % maxPageNum;
		}

		// On a partial last page with 6 ids and page 1, 6 % 4 = 2, so slots 0 and 1 get ids 4 and
		// 5 and slots 2 and 3 are hidden.
		if (BelongingsIdList.Count < ((index + 1) * MAX_ELEMENT))
		{
			for (int i = 0; i < MAX_ELEMENT; i++)
			{
				if (i >= BelongingsIdList.Count % MAX_ELEMENT)
				{
					items[i].SetActive(false);
				}
				else
				{
					var data = BelongingsIdList[(index * MAX_ELEMENT) + i];
					UpdateItem(items[i], AllItemList[data]);
				}
			}
		}
		else
		{
			for (int i = 0; i < MAX_ELEMENT; i++)
			{

				var dataId = BelongingsIdList[(index * MAX_ELEMENT) + i];
				UpdateItem(items[i], AllItemList[dataId]);
			}
		}
	}

	public void UpdateItem(PageBelongings item, ItemData data)
	{
		if (item != null)
		{
			item.SetActive(true);
			item.SetData(data);
			item.SetOnClick(OnClickItem);
		}
	}

	public void OnClickItem(int selectIdx)
	{
		SingletonMonoBehaviour<SoundManager>.I.PlaySe(MST_SOUND.ROW.SE_000);

		//選択中のアイテムを再度選択
		if (nowSelectItemId == selectIdx)
		{
			//アイテムが設置済みだったら設置解除ダイアログを表示
			if (SingletonMonoBehaviour<Core>.I.App.user.IsInstallation(nowSelectItemId))
			{
				dialogBg.SetActive(true);
				releaseDialog.gameObject.SetActive(true);
				// The second callback hides the dim background, and the Yes action reloads scrExH
				// after the release has been stored.
				releaseDialog.SetEvent(null, () => { dialogBg.SetActive(false); });
				releaseDialog.SetData(AllItemList[nowSelectItemId]);
				releaseDialog.SetOnYesAction(() =>
				{
					scrExH.Reload();
				});
				releaseDialog.Enter();
			}
			//アイテムが設置済みでなかったら画面遷移
			else
			{
				// When the item is not installed, the main scene is switched into installation
				// mode for this item id, and the scene changes only if that is allowed.
				GameMainManager.SetMode(AppDefine.GameMode.Installation, AllItemList[nowSelectItemId].id);

				if (SingletonMonoBehaviour<Core>.I.CanChangeScene)
				{
					SingletonMonoBehaviour<Core>.I.ChangeScene("SceneGameMain", false);
				}
			}
		}
		//初選択
		else
		{
			nowSelectItemId = selectIdx;
			string formattedText = hyphenationJpn.GetFormatedText(itemDescription, AllItemList[nowSelectItemId].description);
			itemDescription.text = formattedText;
		}
	}

	public void OnShopBtn()
	{
		if (SingletonMonoBehaviour<Core>.I.CanChangeScene)
		{
			SingletonMonoBehaviour<SoundManager>.I.PlaySe(MST_SOUND.ROW.SE_000);
			SingletonMonoBehaviour<Core>.I.ChangeScene("SceneShop", false);
		}
	}

	/// <summary>
	/// 戻る処理
	/// </summary>
	public void OnBackBtn()
	{
		if (SingletonMonoBehaviour<Core>.I.CanChangeScene)
		{
			SingletonMonoBehaviour<SoundManager>.I.PlaySe(MST_SOUND.ROW.SE_001);
			SingletonMonoBehaviour<Core>.I.ChangeScene("SceneGameMain", false);
		}
	}


}
