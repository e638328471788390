/*
 * Hides or shows the camera screen's navigation buttons on each press, starting with them shown.
 * When they are shown again, the flash button returns only if the rear camera supports flash and
 * ActiveCamera.c_state is false, the same rule ActiveCamera.SwitchCamera uses.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIOnOff : MonoBehaviour {

	private bool uistate;

	public GameObject modoru;
	public GameObject pause;
	public GameObject idou;
	public GameObject akarusa;
	public GameObject flash;
	public GameObject camerainout;


	public Texture u_on ;
	public Texture u_off;

	public RawImage uionoff;

	void Awake()
	{
		uistate = true;
	}

	public void UIOnOffMode(){
		
		//画面遷移のUIを非表示・表示する
		if(uistate){
			
			modoru.SetActive (false);
			pause.SetActive (false);
			idou.SetActive (false);
			akarusa.SetActive (false);
			flash.SetActive (false);
			camerainout.SetActive (false);
			
			uionoff.texture = u_on;
			
			uistate = false;
			
			
		}else if(!uistate){
			
			modoru.SetActive (true);
			pause.SetActive (true);
			idou.SetActive (true);
			akarusa.SetActive (true);

			//フロントカメラならフラッシュOff
			if(NatCamU.DeviceCamera.RearCamera.IsFlashSupported && ActiveCamera.c_state == false){
				flash.SetActive (true);}
			camerainout.SetActive (true);
			
			uionoff.texture = u_off;
			
			uistate = true;
		}	
	}



}
