/*
 * Applies one of three preset scales to the character image, keeping it mirrored if its x scale is
 * negative. Example: with smallscale (0.5,0.5,1) and a current x of -1, the result is
 * (-0.5,0.5,1).
 */
using UnityEngine;
using UnityEngine.UI;

public class CharaScaleChanger : MonoBehaviour {

	public RawImage character;

	[SerializeField]
	private Vector3 smallscale;

	[SerializeField]
	private Vector3 midiumscale;

	[SerializeField]
	private Vector3 largescale;

	public void SmallButton()
	{
		scalechange (smallscale);

	}

	public void MidiumButton()
	{
		scalechange (midiumscale);
	}

	public void LargeButton()
	{
		scalechange (largescale);
	}

	private void scalechange(Vector3 vec)
	{
		if (character.rectTransform.localScale.x < 0f) {
			character.rectTransform.localScale = new Vector3 (-vec.x, vec.y, vec.z);
		} else {
			character.rectTransform.localScale = vec;
		}
	}

}
