/*
 * Handles the move screens for the character image. Entering move mode saves the image's position
 * and scale into static oldpos and oldscale, and sets the static charactermovemode flag that
 * CharaMoveProcess checks during drags. Cancel restores the saved values, while Default restores
 * the Awake position at unit scale. OK and Cancel both go through Sub_0905, which clears the flag
 * and shows the main panel again.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharaMoveMode : MonoBehaviour {

	public GameObject mainscene05;
	public GameObject charamove08;
	public GameObject charamove09;

	public RawImage character;

	public static bool charactermovemode;

	//DefaultP 
	private Vector3 defpos;

	//DefaultS
	private Vector3 defscale;

	public static Vector3 oldpos;

	public static Vector3 oldscale;


	void Awake()
	{
		//再ロード時にreset
		charactermovemode = false;

		//初期ポジション取得
		defpos = character.rectTransform.position;

		//初期スケール
		defscale = Vector3.one;

	}


	//Menu04から構図移動ボタン
	public void CharaMove05Button(){
		mainscene05.SetActive (false);
		charamove08.SetActive (true);
	}

	//モード選択画面から移動開始
	public void CharaMove08Button(){
		// Setting finishanim starts the closing animation of every active PopupAnimation popup.
		PopupAnimation.finishanim = true;
		charamove09.SetActive (true);
		charactermovemode = true;

		//元の被写体位置を取得
		oldpos = character.rectTransform.position;
		oldscale = character.rectTransform.localScale;
	}

	//デフォルト位置
	public void CharaMove09_DefaultPosButton(){
		character.rectTransform.position = defpos;
		character.rectTransform.localScale = defscale;
	}

	//OKボタン
	public void CharaMove09_OKButton(){
		Sub_0905();
	}


	//キャンセルボタン
	public void CharaMove09_CancelButton(){
		character.rectTransform.position = oldpos;
		character.rectTransform.localScale = oldscale;

		Sub_0905 ();
	}

	private void Sub_0905(){
		charamove09.SetActive (false);
		mainscene05.SetActive (true);
		charactermovemode = false;
	}

	//左右反転
	public void CharaMove09_ReversalButton(){
		// Mirroring negates the x scale; CharaScaleChanger keeps this sign when it applies a
		// preset size.
		character.rectTransform.localScale = new Vector3(-character.rectTransform.localScale.x, character.rectTransform.localScale.y, character.rectTransform.localScale.z);
	}
}
