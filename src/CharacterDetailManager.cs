/*
 * Shows one character's name, images, talk count and favorability, taken from the static
 * selectCharaId that another scene sets through SetCharaId before switching here. The buttons pass
 * that id on to the album or camera scene through their own statics, and the back button returns
 * to the previous scene.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.UI;
using Cymemex.Framework;

public class CharacterDetailManager : MonoBehaviour
{
	[SerializeField]
	Text charaNameText;

	[SerializeField]
	CharaDetailImageCtrl charadetailImage;
	[SerializeField]
	CharaDetailImageCtrl minicharaImage;
	[SerializeField]
	CharaDetailImageCtrl profileImage;

	[SerializeField]
	Text charaTalkCount;
	[SerializeField]
	Text charafFvorabilityRating;
	[SerializeField]
	Button PhotoBtn;
	/// <summary>
	/// This field is static so it survives the scene change, and -1 means no character was chosen,
	/// in which case Start leaves the screen as authored.
	/// </summary>
	public static int selectCharaId = -1;

	public static void SetCharaId(int id)
	{
		selectCharaId = id;
	}

	void Awake()
	{
	}

	// Use this for initialization
	void Start()
	{
		SingletonMonoBehaviour<SoundManager>.I.PlayBgm(MST_SOUND.ROW.BGM_000);
		if (selectCharaId != -1)
		{
			// First throws if no character has this id.
			var chara = CharacterData.GetAllCharacterData().First(x => x.id == selectCharaId);
			charaNameText.text = chara.name;
			charadetailImage.SetImage(chara.id);
			profileImage.SetImage(chara.id);
			minicharaImage.SetImage(chara.id);

			var data = SingletonMonoBehaviour<Core>.I.App.user.GetCharaData(chara.id);
			// The format groups thousands, so 12345 becomes 12,345 where the culture uses a comma
			// separator.
			var textformat = "{0:#,0}";
			charaTalkCount.text = string.Format(textformat, data.talk);
			charafFvorabilityRating.text = string.Format(textformat, data.favorability);

			// The photo button only works once the character's photo is unlocked.
			PhotoBtn.interactable = data.IsOpenPhoto;

		}
	}

	// Update is called once per frame
	void Update()
	{
	}

	/// <summary>
	/// ダイアリー画面へ以降する
	/// </summary>
	public void OnDialyBtn()
	{
		if (SingletonMonoBehaviour<Core>.I.CanChangeScene)
		{
			SingletonMonoBehaviour<SoundManager>.I.PlaySe(MST_SOUND.ROW.SE_000);

			AlbumManager.SetCharaId(selectCharaId);
			SingletonMonoBehaviour<Core>.I.ChangeScene("SceneAlbum", false);
		}
	}

	public void OnMemoryPhotoBtn()
	{
		if (SingletonMonoBehaviour<Core>.I.CanChangeScene)
		{
			SingletonMonoBehaviour<SoundManager>.I.PlaySe(MST_SOUND.ROW.SE_000);
			ThumbnailChanger.ID = selectCharaId;
			SingletonMonoBehaviour<Core>.I.ChangeScene("Camera", false);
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
			SingletonMonoBehaviour<Core>.I.BackScene(false);
		}
	}
}
