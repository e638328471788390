/*
 * Lists every character in a paged scroll of six per page, fills the PageChara slots for each
 * page, and opens the detail scene for the clicked character.
 */
using Cymemex.Framework;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CharacterListManager : ScrollBase
{
	const int MAX_ELEMENT = 6;
	List<CharacterData> CharaDataList = new List<CharacterData>();



	private void Awake()
	{
	}

	void Start()
	{
		SingletonMonoBehaviour<SoundManager>.I.PlayBgm(MST_SOUND.ROW.BGM_000);
		CharaDataList = CharacterData.GetAllCharacterData();

		this.Initialize<CharacterData>(CharaDataList, OnPageChanged, MAX_ELEMENT);

		// On return from the detail scene, the scroll jumps to the page holding the last viewed
		// character, so id 14 gives page 14 / 6 = 2.
		if (CharacterDetailManager.selectCharaId > -1)
		{
			scrExH.SetScrollToIndex(CharacterDetailManager.selectCharaId / MAX_ELEMENT, false);
		}

		// The id is reset after use, so the scroll position is restored for one return only.
		CharacterDetailManager.selectCharaId = -1;

	}

	void Update()
	{
	}

	public void OnPageChanged(int index, GameObject obj)
	{
		obj.name = "Item " + index;
		var items = obj.GetComponentsInChildren<PageChara>(true);
		// On a partial last page with 10 characters and page 1, 10 % 6 = 4, so positions 6 to 9
		// are shown and slots 4 and 5 are hidden.
		if (CharaDataList.Count < ((index + 1) * MAX_ELEMENT))
		{
			for (int i = 0; i < MAX_ELEMENT; i++)
			{
				if (i >= CharaDataList.Count % MAX_ELEMENT)
				{
					items[i].SetActive(false);
				}
				else
				{
					var data = CharaDataList[index * MAX_ELEMENT + i];
					UpdateItem(items[i], data);
				}
			}
		}
		else
		{
			for (int i = 0; i < MAX_ELEMENT; i++)
			{
				var data = CharaDataList[index * MAX_ELEMENT + i];
				UpdateItem(items[i], data);
			}
		}
	}

	public void UpdateItem(PageChara item, CharacterData data)
	{
		if (item != null)
		{
			item.SetActive(true);
			item.SetData(data);
			item.SetOnClick(OnClickChara);
		}
	}

	public void OnClickChara(int selectIdx)
	{
		// -1 is a slot's unset id, so nothing happens for it.
		if(selectIdx != -1)
		{
			SingletonMonoBehaviour<SoundManager>.I.PlaySe(MST_SOUND.ROW.SE_000);
			CharacterDetailManager.SetCharaId(selectIdx);
			SingletonMonoBehaviour<Core>.I.ChangeScene("SceneCharacterDetail", false);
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
