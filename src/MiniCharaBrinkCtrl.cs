/*
 * Shows the texture at the given index of its texture array on a mini character's image; the index
 * must lie within the array.
 */
using UnityEngine;
using UnityEngine.UI;

public class MiniCharaBrinkCtrl : MonoBehaviour {

	[SerializeField]
	RawImage image;
	[SerializeField]
	Texture[] textrue;

	public void ChangeTexture(int idx){
		image.texture = textrue [idx];
	}
}
