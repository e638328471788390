/*
 * One item slot: SetData shows the name and a thumbnail from Image/Item. When an installation
 * marker is assigned, it shows the marker and grays the thumbnail for installed items. OnClick
 * passes the stored item id to the callback set by SetOnClick.
 */
using UnityEngine;
using UnityEngine.UI;
using Cymemex.Framework;
using System;

public class PageBelongings : MonoBehaviour
{
	[SerializeField]
	Text itemNameText;
	[SerializeField]
	RawImage itemThumbnailImage;
	[SerializeField]
	GameObject installationObj;

	[SerializeField]
	Action<int> onClickAction;
	[SerializeField]
	int itemId = -1;

	public void SetData(ItemData data)
	{
		this.itemId = data.id;
		itemNameText.text = data.name;
		itemThumbnailImage.texture = Resources.Load<Texture>("Image/Item/" + data.thumbnailName);

		if (installationObj != null)
		{
			installationObj.SetActive(SingletonMonoBehaviour<Core>.I.App.user.IsInstallation(itemId));
			itemThumbnailImage.color = SingletonMonoBehaviour<Core>.I.App.user.IsInstallation(itemId) ?
										Color.gray : Color.white;
		}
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
		// itemId stays -1 until SetData runs, so an unfilled slot sends nothing.
		if (onClickAction != null && itemId != -1)
		{
			onClickAction(itemId);
		}
	}
}
