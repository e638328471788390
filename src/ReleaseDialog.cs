/*
 * Confirms taking an installed item away, and SetData picks one of two modes. If a character is
 * using the item, it shows a failure message with only an OK button; otherwise it asks about the
 * release with Yes and No buttons. Yes clears the installation in the user data, runs the stored
 * action and closes the dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using Cymemex.Framework;
using System;

public class ReleaseDialog : DialogBase
{
	/// <summary>
	/// The placeholders are the area name, then the item name, while the error format takes the
	/// character name, area name and item name.
	/// </summary>
	const string RELEASE_MESSAGE_FORMAT = "{0}に設置済みの\n「{1}」を\n片づけますか？";
	const string ERRORE_MESSAGE_FORMAT = "{0}が使っているため\n{1}に設置済みの\n「{2}」を\n片づけれません";
	[SerializeField]
	RawImage itemThumbnail;
	[SerializeField]
	GameObject YesNoButton;
	[SerializeField]
	GameObject OkButton;
	ItemData itemData;
	public System.Action OnYesAction;
	bool notRelease;

	public void SetData(ItemData data)
	{
		itemData = data;

		var installationData = SingletonMonoBehaviour<Core>.I.App.user.GetInstData(data.id);
		// A charaId above -1 means a character is using the installed item, so the release is
		// refused.
		if (installationData != null && installationData.chara.charaId > -1)
		{
			SetTitleText("解除失敗");
			var charaName = CharacterData.GetCharacterData(installationData.chara.charaId).name;
			var nowArea = SingletonMonoBehaviour<Core>.I.App.user.GetInstallationArea(data.id);
			var areaName = AreaData.GetAreaName(nowArea);
			SetMessageText(string.Format(ERRORE_MESSAGE_FORMAT, charaName, areaName, data.name));
			notRelease = true;
		}
		else
		{
			SetTitleText("設置解除");
			var nowArea = SingletonMonoBehaviour<Core>.I.App.user.GetInstallationArea(data.id);
			var areaName = AreaData.GetAreaName(nowArea);
			SetMessageText(string.Format(RELEASE_MESSAGE_FORMAT, areaName, data.name));
			notRelease = false;
		}

		YesNoButton.SetActive(!notRelease);
		OkButton.SetActive(notRelease);
		itemThumbnail.texture = Resources.Load<Texture>("Image/Item/" + data.thumbnailName);
	}

	public void SetOnYesAction(System.Action act)
	{
		// Only the first action is kept, and later calls on the same dialog are ignored.
		if(OnYesAction == null)
		{
			OnYesAction = act;
		}
	}

	public void OnYesBtn()
	{
		SingletonMonoBehaviour<SoundManager>.I.PlaySe(MST_SOUND.ROW.SE_000);
		SingletonMonoBehaviour<Core>.I.App.user.InstallationReleased(itemData.id);

		if(OnYesAction != null)
		{
			OnYesAction();
		}

		Exit();
	}

	public void OnNoBtn()
	{
		SingletonMonoBehaviour<SoundManager>.I.PlaySe(MST_SOUND.ROW.SE_001);
		Exit();
	}

	public void OnOkBtn()
	{
		SingletonMonoBehaviour<SoundManager>.I.PlaySe(MST_SOUND.ROW.SE_000);
		Exit();
	}
}
