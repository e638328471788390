/*
 * Sets the main background texture, loaded from Resources under Image/MainBg, from the user's
 * current area and the app's time of day. Initialize must run first, since Reload and
 * GetSetPosList use the area and date it caches.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Cymemex.Framework;

public class BackGroundCtrl : MonoBehaviour
{

	[SerializeField]
	RawImage bgImage;

	AppDefine.AreaPos nowArea = AppDefine.AreaPos.None;
	AppDefine.Date nowDate = AppDefine.Date.None;

	public void Initialize()
	{
		nowArea = SingletonMonoBehaviour<Core>.I.App.user.nowArea;
		nowDate = SingletonMonoBehaviour<Core>.I.App.nowDate;

		var filename = AreaData.GetNowAreaData(nowArea,nowDate).filename;
		Debug.Log("bg file = " + filename);
		Texture tex = Resources.Load<Texture>("Image/MainBg/" + filename);
		bgImage.texture = tex;
	}

	public void Reload()
	{
		// The texture is swapped only when the time of day has moved on and no debug date is
		// active, and the cached area is kept.
		if(!DebugManager.DebugDate.IsDebugDate && nowDate != SingletonMonoBehaviour<Core>.I.App.GetNowDate())
		{
			nowDate = SingletonMonoBehaviour<Core>.I.App.GetNowDate();

			var filename = AreaData.GetNowAreaData(nowArea, nowDate).filename;
			Debug.Log("bg file = " + filename);
			Texture tex = Resources.Load<Texture>("Image/MainBg/" + filename);
			bgImage.texture = tex;
		}
	}

	public List<Vector3> GetSetPosList()
	{
		return AreaData.GetNowAreaData(nowArea,nowDate).setPosList;
	}

}
