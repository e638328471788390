/*
 * Shows the brightness panel and sets the active camera's exposure bias from a bar index 0–12. The
 * index maps through the bias table from +6 down to -6, with index 6 giving 0. The chosen bar is
 * tinted grey by matching child object names against the index, and every other bar is reset to
 * white.
 */
using UnityEngine;
using UnityEngine.UI;
using NatCamU;

public class ExposureChanger : MonoBehaviour {

	public GameObject akarusamode;

	[SerializeField]
	private GameObject bars;

	private Texture bar;

	private int old_bias;

	private float[] bias;

	[SerializeField]
	private float rgb = 200;

	private void Awake()
	{
		bar = Resources.Load ("Sprites/UI/UI_WAK_AKARUSA") as Texture;

		foreach(Transform child in bars.transform)
		{
			child.gameObject.GetComponent<RawImage> ().texture = bar;
		}

		bias = new float[]{ 6.0f, 5.0f, 4.0f, 3.0f, 2.0f, 1.0f, 0.0f, -1.0f, -2.0f, -3.0f, -4.0f, -5.0f, -6.0f };
		
	}

	public void AkarusaActiv()
	{	
		akarusamode.SetActive (true);

		if (NatCam.ActiveCamera.ExposureBias == 0) {
			ButtonGray (6);
		}
	}

	private void ButtonGray(int i)
	{
		foreach(Transform child in bars.transform)
		{
			if(child.gameObject.name == i.ToString()){
				// With rgb at 200, each channel is 200/255 ≈ 0.78.
				child.gameObject.GetComponent<RawImage>().color = new Color (rgb / 255, rgb / 255, rgb / 255);
			}else{
				child.gameObject.GetComponent<RawImage>().color = new Color (1f, 1f, 1f);
			}

		}
	}


	public void Return()
	{
		PopupAnimation.finishanim = true;
	}

	public void SetExposureCompensation(int exposurebias)
	{
		ButtonGray (exposurebias);


		// An index outside 0–12 throws here, after the bars have already been recoloured.
		NatCam.ActiveCamera.ExposureBias = bias[exposurebias];

		Debug.Log ("ExposureBias : " + NatCam.ActiveCamera.ExposureBias + "");

		Return ();


	}
}
