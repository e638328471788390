/*
 * Opens a dialog built from the inspector-assigned prefab when the button handler is called; Start
 * and Update do nothing.
 */
using UnityEngine;

namespace Cymemex.UI.Sample {
	
	/// <summary>
	/// サンプルシーン・ユーザーインターフェース・ダイアログ.
	/// </summary>
	public class SceneUIDialog : MonoBehaviour {
		
		// //////////////////////////////
		// MARK:インスペクタ
		
		[SerializeField]
		private UI_Dialog dialogPrefab;
		
		// //////////////////////////////
		// MARK:イベントハンドラ
		
		private void Start() {
		}

		private void Update() {
			
		}
		
		// //////////////////////////////
		// MARK:メソッド
		
		/// <summary>
		/// ダイアログを開く.
		/// </summary>
		public void ButtonOpenDialog_Click() {

			// ダイアログを開く
			UI_Dialog.OpenDialog<UI_Dialog>(dialogPrefab);
		}
	}
}
