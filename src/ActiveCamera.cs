/*
 * Drives the NatCam camera screen: it creates a save folder four levels above the persistent data
 * path, hides the lock overlay once the first camera frame arrives, and handles the shutter,
 * flash, camera-switch and save buttons. A shutter press applies the flash choice to the rear
 * camera, hides the main UI, waits five frames, then captures. When the capture callback fires,
 * the current screen is read into preview_image and shown in the preview panel. Saving writes that
 * texture as a PNG and asks Android's media scanner to index it. Return then restores the live
 * view and, after further frame delays, shows the save notice and closes popups through
 * PopupAnimation.finishanim.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;
using System.IO;
using NatCamU;

public class ActiveCamera : UnitygramBase
{
	#region intspectorfield

	[Header("UI")]
	public Button switchCamButton;
	public Button flashButton;
	public GameObject mainscene;
	public GameObject picturepreview;
	public GameObject savelog;
	public GameObject locked;
	public GameObject uvscrolle;

	[SerializeField]
	private CaptureAndSave captureandsave;

	[SerializeField]
	private Canvas canvas;

	#endregion

	#region field;

	/// <summary>
	/// The user's flash choice, toggled by FlashButton. It reaches the camera only at the next
	/// shutter press on the rear camera, or on resume from pause.
	/// </summary>
	private bool flashmode;

	//カメラ切り替え
	public static bool c_state = false;

	//写真撮影
	public RawImage fakepreview;

	/// <summary>
	/// Static flag shared with other scripts: set once the delayed capture is requested, and
	/// cleared when the first delay in Return finishes.
	/// </summary>
	public static bool previewmode;

	//撮影画像
	private Texture2D preview_image;

	#endregion


	/// <summary>
	/// ScreenShot builds the same four-levels-up path string, so the folder name here and there
	/// must change together.
	/// </summary>
	private void Awake()
	{
		//save folder Direct
		if (!Directory.Exists(Application.persistentDataPath+"/../../../../Goes7Colle")) {
			Directory.CreateDirectory(Application.persistentDataPath+"/../../../../Goes7Colle");
		}
	}


	/// <summary>
	/// Polled every frame: whenever FirstFrameReceived is true, it hides the lock overlay and
	/// scrolling image that SwitchCamera and OnApplicationPause turn on.
	/// </summary>
	void Update()
	{
		//カメラ起動時のみ動作
		if(NatCamU.Internals.NatCamNativeInterface.FirstFrameReceived){
			
			locked.SetActive (false);
			uvscrolle.SetActive (false);
		}

	}


	/// <summary>
	/// OnApplicationPause also calls this on resume. Each run sets the flash to Off when the active
	/// camera supports it, or otherwise hides the flash button.
	/// </summary>
	public override void Start()
	{
		base.Start (); //2016.1.16 注意 : Cymemex.Framework.SingletonMonoBehaviour<Core>.I.BackScene()を使用して戻る場合、Core.cs内のOnApplicationPauseでapplicationが一度止まるため、
				       //2016.1.15 カメラが起動しない(not access as white list)などの先決作用が起きるので、アクティブカメラの起動はFrameworkを使用して戻った場合(Cymemex.参照)を想定して
				       //このStartメソッドの上ままに記述する必要がある。

		Debug.Log ("******* IsFlashMode : " + NatCam.ActiveCamera.IsFlashSupported + " *******");
		if(NatCam.ActiveCamera.IsFlashSupported)
			NatCam.ActiveCamera.FlashMode = FlashMode.Off;
		else
			flashButton.gameObject.SetActive (false);

		Debug.Log ("******* MaxEposureBias : " + NatCam.ActiveCamera.MaxExposureBias + " *******");
		Debug.Log ("******* MinEposureBias : " + NatCam.ActiveCamera.MinExposureBias + " *******");
	}

	//カメラボタン
	public void SatsueiButton()
	{
		// Hide the save notice from the previous shot before the screen is captured.
		if(savelog.activeInHierarchy){
			savelog.SetActive (false);
		}
		
		// The flash mode is changed only on the rear camera; with the front camera it is left as
		// it is.
		if (flashmode && NatCam.ActiveCamera == DeviceCamera.RearCamera)
		{
			if(NatCam.ActiveCamera.FlashMode == FlashMode.Off){
				NatCam.ActiveCamera.FlashMode = FlashMode.On;
			}
		}
		else if(!flashmode && NatCam.ActiveCamera == DeviceCamera.RearCamera)
		{
			if(NatCam.ActiveCamera.FlashMode == FlashMode.On){
				NatCam.ActiveCamera.FlashMode = FlashMode.Off;
			}
		}

		Debug.Log ("******* FlashMode : " + NatCam.ActiveCamera.FlashMode + " *******");

		// The main UI is hidden here and the capture runs five frames later, so the screen redraws
		// without the buttons before it is read back.
		mainscene.SetActive (false);

		StartCoroutine(DelayMethod(5, delegate(){
			Debug.Log ("******* start capture *******");
			// OnCapturedPhoto does not use the photo texture it receives; the preview is read from
			// the screen instead.
			NatCam.CapturePhoto(delegate(Texture2D photo){OnCapturedPhoto(photo);});
			previewmode = true;}));
	}

	public IEnumerator Coroutine()
	{
	    yield return new WaitForEndOfFrame();
	}

	private void OnCapturedPhoto(Texture2D photo) 
	{
		// Crops a 640:1136 strip centred in the canvas, with its width scaled from the canvas
		// height and clamped. Example: on a 1080x1920 canvas the ratio is 1920/1136 ≈ 1.690, so
		// the width is ≈ 1081.7, clamped to 1080, and x is ≈ -0.85, clamped to 0.
		float num_height = canvas.pixelRect.height;
		float num_ratio =  num_height/1136;
		float num_width = num_ratio * 640 ;
		float x =( canvas.pixelRect.width - num_width )/2;

		if (x < 0f) {
			x = 0f;
		}
		if (num_width > canvas.pixelRect.width) {
			num_width = canvas.pixelRect.width;
		}

		//スクリーンショットを撮ってScreenTextureを作っている。
		if (preview_image != null) {
			Destroy (preview_image);
		}
		// Width and offset are truncated to whole pixels; ReadPixels copies that rectangle from
		// the current render target.
		preview_image = new Texture2D((int)num_width,(int)canvas.pixelRect.height, TextureFormat.RGB24, false);
		//ReadPixelsで読み込む
		preview_image.ReadPixels(new Rect((int)x, 0, (int)num_width, (int)canvas.pixelRect.height),0,0);
		//Textureに記録する
		preview_image.Apply();

		//取得画像in
		fakepreview.gameObject.SetActive (true);
		fakepreview.texture = preview_image;

		//確認画面
		picturepreview.SetActive (true);
		Debug.Log ("******* preview mode *******");
	}


	/// <summary>
	/// Yields once per frame, so the action runs delayFrameCount frames after the coroutine starts;
	/// with 0 it runs at once inside StartCoroutine.
	/// </summary>
	private IEnumerator DelayMethod(int delayFrameCount, Action action)
	{
		for (int i = 0; i < delayFrameCount; i++) {
			yield return null;
		}
		action();
	}

	/// <summary>
	/// The PNG comes from preview_image, captured earlier, so hiding the panel here does not change
	/// what is saved.
	/// </summary>
	public void SavePic()
	{
		picturepreview.SetActive (false);
		StartCoroutine (ScreenShot());
	}


	public IEnumerator ScreenShot() {
		// UI等を含めた画面全体を撮るためにフレームの最後まで待つ
		yield return new WaitForEndOfFrame();
		
		// プレビュー画像をPNGにエンコードする
		byte[] bytes = preview_image.EncodeToPNG();
		
		// Month, day and time are zero-padded, giving a name of the form yyyyMMdd_HHmmss.png. Two
		// saves within the same second share a name, and the later one overwrites the earlier.
		int year = DateTime.Now.Year;
		int month = DateTime.Now.Month;
		int day = DateTime.Now.Day;
		string folder = year.ToString () + month.ToString ("00") + day.ToString ("00");
		
		int hour = DateTime.Now.Hour;
		int minute = DateTime.Now.Minute;
		int second = DateTime.Now.Second;
		string name = hour.ToString ("00") + minute.ToString ("00") + second.ToString ("00");
		
		File.WriteAllBytes (Application.persistentDataPath + "/../../../../Goes7Colle/" + folder + "_" + name + ".png", bytes);
		
		//save andoroid folder
		using (var jcUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (var joActivity = jcUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				using(var joContext = joActivity.Call<AndroidJavaObject>("getApplicationContext"))
				{
					using(var jcMediaScannerConnection = new AndroidJavaClass("android.media.MediaScannerConnection"))
					{
						using(var jcEnvironment = new AndroidJavaClass("android.os.Environment"))
						{
							using(var joExternalStorageDirectory = jcEnvironment.CallStatic<AndroidJavaObject>("getExternalStorageDirectory"))
							{
								string path = Application.persistentDataPath + "/../../../../Goes7Colle/" + folder + "_" + name + ".png";
								
								Debug.Log ("search path : " + path);
								// The path given to scanFile is the same one the PNG was written
								// to, so the media store indexes that file.
								jcMediaScannerConnection.CallStatic("scanFile", joContext, new string[]{path}, null, null);
							}
						}
					}
				}
			}
		}
		
		Debug.Log ("******* save picture *******");

		// Returning with save true restores the live view and schedules the save notice.
		Return (true);


	}

	//プレビューモードから戻る
	public void Return(bool save)
	{
		// With save false, the live view comes back without the save notice. With true, the main
		// UI returns after 15 frames, the notice after 30 and finishanim after 60, because the
		// inner delays start from the first one.
		picturepreview.SetActive (false);

		RawImage.texture = NatCam.Preview;

		fakepreview.gameObject.SetActive (false);


		StartCoroutine (DelayMethod (15, delegate() {
			mainscene.SetActive (true);

			previewmode = false;

			Debug.Log("******* retunr play *******");

			//撮影時のみ再生
			if(save){
				StartCoroutine (DelayMethod(15, delegate{
					savelog.SetActive (true);
				}));

				StartCoroutine (DelayMethod(45, delegate{
					PopupAnimation.finishanim = true;
				}));

			}
		}));
	}


	//他カメラ切り替え
	public void SwitchCamera()
	{
		// Pauses the preview and shows the lock overlay, which Update hides again once a first
		// frame is received, then flips to the other camera and resumes.
		NatCam.Pause ();

		//鍵画像の表示開始
		uvscrolle.SetActive (true);
		locked.SetActive (true);

		// c_state false means the rear camera is active. The flash button is shown again only on
		// the rear camera, and only if that camera supports flash.
		if (c_state == false) {
			c_state = true;
			flashButton.gameObject.SetActive (false);

			NatCam.ActiveCamera = DeviceCamera.FrontCamera;

			Debug.Log ("******* FrontCamera *******");
		} else if (c_state == true) {
			c_state = false;
			if(DeviceCamera.RearCamera.IsFlashSupported)
				flashButton.gameObject.SetActive (true);

			NatCam.ActiveCamera = DeviceCamera.RearCamera;

			Debug.Log ("******* RearCamera *******");		
		}

		NatCam.Play ();
	}

	//フラッシュ切り替え
	public void FlashButton()
	{
		// Only flips the flag; the camera's flash is set at the next shutter press.
		if (flashmode) {
			flashmode = false;
		} else if (flashmode == false) {
			flashmode = true;
		}
	}

	/// <summary>
	/// On pause, the exposure bias is reset to 0 and the camera is released. On resume, Start runs
	/// again, then the saved flash choice and the front-camera selection are reapplied.
	/// </summary>
	private void OnApplicationPause(bool paused)
	{
		if (paused) {
			//鍵画像の表示開始
			uvscrolle.SetActive (true);
			locked.SetActive (true);

			NatCam.ActiveCamera.ExposureBias = 0;

			NatCam.Release();
		} else {

			Start();

			if(flashmode){
				NatCam.ActiveCamera.FlashMode = FlashMode.On;
			}
			if(c_state){
				NatCam.ActiveCamera = DeviceCamera.FrontCamera;
			}


		}
	}

}
