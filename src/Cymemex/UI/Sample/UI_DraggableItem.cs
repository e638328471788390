/*
 * Simpler draggable item without collision tracking: Awake starts it undraggable with the navi
 * marker hidden, Select turns both on, and Deselect turns both off.
 */
using UnityEngine;

namespace Cymemex.UI.Sample {
	
	/// <summary>
	/// ドラッグ可能アイテム.
	/// </summary>
	[RequireComponent(typeof(UI_Draggable))]
	public class UI_DraggableItem : MonoBehaviour {
		
		// //////////////////////////////
		// MARK:インスペクタ
		
		[SerializeField]
		private UI_Draggable draggable;
		
		[SerializeField]
		private GameObject navi;
		
		// //////////////////////////////
		// MARK:ローカル

		/// <summary>
		/// 入っているオブジェクト記憶用.
		/// </summary>
		public GameObject enterObject {
			get;
			private set;
		}
		
		/// <summary>
		/// 入っているオブジェクトの内側に収まっているか.
		/// </summary>
		public bool inEnterObject {
			get;
			private set;
		}
		
		// //////////////////////////////
		// MARK:イベントハンドラ
		
		private void Awake() {
			// Starts unselected, so the item cannot be dragged until Select is called.
			this.draggable.isDraggable = false;
			this.navi.SetActive(false);
		}
		
		// //////////////////////////////
		// MARK:メソッド
		
		public void Select() {
			// Also enables the draggable component in case it was disabled.
			this.draggable.enabled = true;
			this.draggable.isDraggable = true;
			this.navi.SetActive(true);
		}
		
		/// <summary>
		/// Leaves the component enabled and only stops dragging.
		/// </summary>
		public void Deselect() {
			this.draggable.isDraggable = false;
			this.navi.SetActive(false);
		}
	}
}
