/*
 * Builds a column of three draggable items from a template and lets one of them be picked at a
 * time. Start clones the template and hides the OK button. A long press on an item selects it,
 * shows OK and moves it under itemArea. OK deselects it and hides the button again. currentItem is
 * the shared state that blocks a second selection until OK is pressed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Cymemex.UI.Sample {

	/// <summary>
	/// サンプルシーン・ユーザーインターフェース・ドラッグ可能.
	/// </summary>
	public class SceneUIDraggable : MonoBehaviour {
		
		// //////////////////////////////
		// MARK:インスペクタ
		
		[SerializeField]
		private GameObject itemArea;

		[SerializeField]
		private UI_DraggableItem itemOriginal;

		[SerializeField]
		private Button buttonOk;
		
		// //////////////////////////////
		// MARK:ローカル
		
		private UI_DraggableItem currentItem;
	
		// //////////////////////////////
		// MARK:イベントハンドラ
		
		private void Start() {
			// Items are created first; the OK button stays hidden until an item is chosen.
			initialize();
			
			buttonOk.gameObject.SetActive(false);
		}
		
		private void Update() {
			
		}

		// //////////////////////////////
		// MARK:初期化
		
		/// 初期化
		private void initialize() {

			// オリジナルを表示する
			itemOriginal.gameObject.SetActive(true);
			
			// Itemを複数生成する
			for (var i = 0; i < 3; ++i) {
				// Copy i sits one template height below the previous one: with y = 0 and a height
				// of 80, the copies land at 0, -80 and -160. The first copy covers the template's
				// own spot, which is why the template is hidden afterwards.
				var item = GameObjectExtensions.Instantiate(this.itemOriginal.gameObject).GetComponent<UI_DraggableItem>();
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

		// //////////////////////////////
		// MARK:アクセサ
		
		/// <summary>
		/// ボタンOkクリック.
		/// </summary>
		public void ButtonOk_Click() {
			// Does nothing when no item is selected. Otherwise it releases the item so the next
			// long press is accepted.
			if (currentItem != null) {
				currentItem.Deselect();
				currentItem = null;
				
				buttonOk.gameObject.SetActive(false);
			}
		}
		
		/// <summary>
		/// アイテム長押し.
		/// </summary>
		public void Item_LongPress(UI_DraggableItem item) {
			
			// Only one item can be selected at a time; later long presses are ignored until OK
			// clears currentItem.
			if (currentItem != null) {
				return;
			}
            
            // 選択したアイテム
            currentItem = item;
            
            // The button shows only while an item is held.
            buttonOk.gameObject.SetActive(true);

            // 選択した状態にする
            currentItem.Select();

            // 親の下に持ってくる
            currentItem.gameObject.transform.SetParent(this.itemArea.transform);
		}
	}
}
