/*
 * Shows the areas the player has unlocked as a paged scroll list and moves to the main scene when
 * one is picked. Start filters the morning area list by the user's open flags. It then hands that
 * list to the inherited Initialize with OnPageChanged as the per-page callback. Each page fills
 * six PageArea slots, and their clicks come back to OnClickArea.
 */
using Cymemex.Framework;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Linq;

public class AreaManager : ScrollBase
{
	private const int MAX_ELEMENT = 6;
	List<AreaData> AreaDataList = new List<AreaData>();

	private void Awake()
	{
	}

	void Start()
	{
		SingletonMonoBehaviour<SoundManager>.I.PlayBgm(MST_SOUND.ROW.BGM_000);
		// Only morning entries are listed, and each entry's idx indexes the user's AreaDataList to
		// read its open flag.
		this.AreaDataList = AreaData.GetSelectDateAreaData(AppDefine.Date.Morning)
								.FindAll(x => SingletonMonoBehaviour<Core>.I.App.user.AreaDataList[x.idx].isOpen);

		Initialize<AreaData>(AreaDataList, OnPageChanged, MAX_ELEMENT);
	}

	void Update()
	{
	}

	public void OnPageChanged(int index, GameObject obj)
	{
		obj.name = "Item " + index;
		var items = obj.GetComponentsInChildren<PageArea>(true);
		// Last, partial page: with 8 areas and index 1, 8 < 12 and 8 % 6 = 2, so slots 0 and 1
		// show areas 6 and 7 and slots 2 to 5 are hidden.
		if (AreaDataList.Count < ((index + 1) * MAX_ELEMENT))
		{
			for (int i = 0; i < MAX_ELEMENT; i++)
			{
				if (i >= AreaDataList.Count % MAX_ELEMENT)
				{
					items[i].SetActive(false);
				}
				else
				{
					var data = AreaDataList[index * MAX_ELEMENT + i];
					UpdateItem(items[i], data);
				}
			}
		}
		else
		{
			for (int i = 0; i < MAX_ELEMENT; i++)
			{
				var data = AreaDataList[index * MAX_ELEMENT + i];
				UpdateItem(items[i], data);
			}
		}
	}

	public void UpdateItem(PageArea item, AreaData data)
	{
		if (item != null)
		{
			item.SetActive(true);
			item.SetData(data);
			item.SetOnClick(OnClickArea);
		}
	}

	public void OnClickArea(AppDefine.AreaPos selectArea)
	{
		if (selectArea != AppDefine.AreaPos.None)
		{
			// The chosen area is stored in the user data and saved before the scene change, and
			// BackGroundCtrl.Initialize reads it from there.
			SingletonMonoBehaviour<Core>.I.App.user.nowArea = selectArea;

			SingletonMonoBehaviour<Core>.I.App.user.Save();
			SingletonMonoBehaviour<SoundManager>.I.PlaySe(MST_SOUND.ROW.SE_000);
			SingletonMonoBehaviour<Core>.I.ChangeScene("SceneGameMain", false);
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
