/*
 * Opens one of two scroll view dialogs from inspector-assigned prefabs, one handler per button,
 * both through the same static UI_Dialog.OpenDialog call with the matching type argument.
 */
using UnityEngine;

namespace Cymemex.UI.Sample {

	/// <summary>
	/// サンプルシーン・ユーザーインターフェース・ダイアログスクロールビュー.
	/// </summary>
	public class SceneUIDialogScrollView : MonoBehaviour {
		
		// //////////////////////////////
		// MARK:インスペクタ
		
		[SerializeField]
		private UI_DialogScrollView dialogScrollViewPrefab;
		
		/// <summary>
		/// Prefab for the full variant; opened only by ButtonOpenDialogScrollViewFull_Click.
		/// </summary>
		[SerializeField]
		private UI_DialogScrollViewFull dialogScrollViewFullPrefab;
		
		// //////////////////////////////
		// MARK:イベントハンドラ
		
		private void Start() {
		}
		
		private void Update() {
			
		}
		
		// //////////////////////////////
		// MARK:メソッド
		
		/// <summary>
		/// ダイアログスクロールビューを開く.
		/// </summary>
		public void ButtonOpenDialogScrollView_Click() {

			// ダイアログスクロールビューを開く
			UI_Dialog.OpenDialog<UI_DialogScrollView>(dialogScrollViewPrefab);
		}

		/// <summary>
		/// ダイアログスクロールビューを開く.
		/// </summary>
		public void ButtonOpenDialogScrollViewFull_Click() {

			// ダイアログスクロールビューを開く
			UI_Dialog.OpenDialog<UI_DialogScrollViewFull>(dialogScrollViewFullPrefab);
		}
	}
}
