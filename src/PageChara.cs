/*
 * One character slot: SetData stores the id and shows the name and a thumbnail from
 * Image/Chara/Thumbnail. OnClick sends the id to the callback set by SetOnClick, but only after
 * SetData has replaced the -1 default.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class PageChara : MonoBehaviour
{
	[SerializeField]
	Text charaNameText;
	[SerializeField]
	RawImage itemThumbnailImage;

	[SerializeField]
	System.Action<int> onClickAction;
	[SerializeField]
	int charaId = -1;

	public void SetData(CharacterData data)
	{
		this.charaId = data.id;
		charaNameText.text = data.name;
		itemThumbnailImage.texture = Resources.Load<Texture>("Image/Chara/Thumbnail/" + data.thumbnail_name);
	}

	public void SetOnClick(Action<int> clickAction)
	{
		onClickAction = clickAction;
	}

	public void SetActive(bool isActive)
	{
		gameObject.SetActive(isActive);
	}

	public void OnClick()
	{
		if (onClickAction != null && charaId != -1)
		{
			onClickAction(charaId);
		}
	}
}
