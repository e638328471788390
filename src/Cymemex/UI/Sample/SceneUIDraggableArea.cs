/*
 * Same three-item selection flow as the plain draggable sample, but the selected item reports
 * whether it sits inside the object it overlaps. Update polls that flag every frame and enables OK
 * only while it is true. Start builds the items and hides OK. Item_LongPress selects one item and
 * moves it under itemArea. ButtonOk_Click releases the item and hides the button.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Cymemex.UI.Sample {
	
	/// <summary>
	/// サンプルシーン・ユーザーインターフェース・ドラッグ可能.
	/// </summary>
	public class SceneUIDraggableArea : MonoBehaviour {
		
		// //////////////////////////////
		// MARK:インスペクタ
		
		[SerializeField]
		private GameObject itemArea;
		
		[SerializeField]
		private UI_DraggableAreaItem itemOriginal;

		[SerializeField]
		private Button buttonOk;
		
		// //////////////////////////////
		// MARK:ローカル
		
		private UI_DraggableAreaItem currentItem;
	
		// //////////////////////////////
		// MARK:イベントハンドラ
		
		private void Start () {
			initialize();
			
			// OK stays hidden until an item is selected.
			buttonOk.gameObject.SetActive(false);
		}
		
		private void Update () {
			
			// Nothing is checked while no item is held.
			if (currentItem != null) {
				// Interactable is written only when it differs from the flag, so each frame with
				// no change does no work.
				if (!currentItem.inEnterObject && buttonOk.interactable) {
					buttonOk.interactable = false;
				}
				else if (currentItem.inEnterObject && !buttonOk.interactable) {
					buttonOk.interactable = true;
				}
			}
		}

		// //////////////////////////////
		// MARK:初期化
		
		/// <summary>
		/// 初期化.
		/// </summary>
		private void initialize() {

			// オリジナルを表示する
			itemOriginal.gameObject.SetActive(true);
			
			// Itemを複数生成する
			for (var i = 0; i < 3; ++i) {
				// Copy i is offset down by i template heights: with a height of 80, the copies sit
				// at y, y-80 and y-160, and the template is hidden after the loop.
				var item = GameObjectExtensions.Instantiate(this.itemOriginal.gameObject).GetComponent<UI_DraggableAreaItem>();
				// 生成した要素の親をオリジナルの親に設定する
				item.transform.SetParent(this.itemOriginal.transform.parent);
				// 生成した要素の座標をオリジナルからY方向にずらした位置に配置する
				item.transform.localPosition = new Vector3(
					this.itemOriginal.transform.localPosition.x,
					this.itemOriginal.transform.localPosition.y - this.itemOriginal.GetComponent<RectTransform>().rect.height * i,
					this.itemOriginal.transform.localPosition.z);
				// 生成した要素の名前に数字を付与する
				item.gameObject.name = "Item" + (i + 1);
			}
			
			// オリジナルを非表示にする
			itemOriginal.gameObject.SetActive(false);				
		}
		
		/// <summary>
		/// ボタンOkクリック.
		/// </summary>
		public void ButtonOk_Click() {
			// Ignored when nothing is selected; otherwise it releases the item so a new long press
			// is accepted.
			if (currentItem != null) {
				currentItem.Deselect();
				currentItem = null;

				buttonOk.gameObject.SetActive(false);
			}
		}
		
		/// <summary>
		/// アイテム長押し.
		/// </summary>
		public void Item_LongPress(UI_DraggableAreaItem item) {

			// A second long press is ignored while an item is already held.
			if (currentItem != null) {
				return;
			}
            
            // 選択したアイテム
            currentItem = item;

            // The button is shown before Select; Update then sets its interactable state from the
            // item's inEnterObject each frame.
            buttonOk.gameObject.SetActive(true);

            // 選択した状態にする
            currentItem.Select();
            
            // 親の下に持ってくる
            currentItem.gameObject.transform.SetParent(this.itemArea.transform);
		}
	}
}
