/*
 * One area slot: SetData stores the area, name and thumbnail, and OnClick reports the stored area
 * to the callback from SetOnClick.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class PageArea : MonoBehaviour
{
	[SerializeField]
	AppDefine.AreaPos area;
	[SerializeField]
	Text areaNameText;
	[SerializeField]
	RawImage areaThumbnailImage;

	[SerializeField]
	System.Action<AppDefine.AreaPos> onClickAction;

	public void SetData(AreaData data)
	{
		// The area enum value is the data's idx, so the two orders must match, and OnClick never
		// reports None.
		this.area = (AppDefine.AreaPos)data.idx;
		areaNameText.text = data.area_name;
		areaThumbnailImage.texture = Resources.Load<Texture>("Image/MainBg/" + data.thumbnail_name);
	}

	public void SetOnClick(System.Action<AppDefine.AreaPos> clickAction)
	{
		onClickAction = clickAction;
	}

	public void SetActive(bool isActive)
	{
		gameObject.SetActive(isActive);
	}

	public void OnClick()
	{
		if (onClickAction != null && area != AppDefine.AreaPos.None)
		{
			onClickAction(area);
		}
	}
}
