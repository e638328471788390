/*
 * Shows the texture whose list position equals the character id, so the textures must be ordered
 * by id, and an empty slot only logs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CharaDetailImageCtrl : MonoBehaviour
{
	[SerializeField]
	List<Texture> textures;
	[SerializeField]
	RawImage image;

	public void SetImage(int chara_id)
	{
		if (textures[chara_id] != null)
		{
			image.texture = textures[chara_id];
		}
		else
		{
			Debug.Log("Texture未設定　[CharaID : " + chara_id + "]");
		}
	}
}
