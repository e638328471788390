/*
 * Swaps the flash button icon between two textures on each press, starting from f_state false; it
 * does not change the camera flash itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlashOnOff : MonoBehaviour {

	public Texture f_on ;
	public Texture f_off;

	public RawImage f_raw;

	private bool f_state;

	void Awake()
	{
		f_state = false;
	}

	public void onFlash()
	{
		if ( f_state ) 
		{
			f_state = false;
			f_raw.texture = f_on ; 
		}
		else if ( f_state == false )
		{
			f_state = true;
			f_raw.texture = f_off ; 
		}
	}
}
