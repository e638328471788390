/*
 * Draggable item that, while selected, tracks the first trigger collider it overlaps and whether
 * its own horizontal extent lies inside it. Awake sizes the box collider to the rect and starts
 * everything off. Select turns dragging, the collider and the navi object on; Deselect turns them
 * off. The trigger callbacks update enterObject and inEnterObject only while dragging is allowed,
 * and the area sample scene polls inEnterObject to enable its OK button.
 */
using UnityEngine;

namespace Cymemex.UI.Sample {
	
	/// <summary>
	/// ドラッグ可能エリアアイテム.
	/// </summary>
	[RequireComponent(typeof(BoxCollider2D))]
	[RequireComponent(typeof(Rigidbody2D))]
	[RequireComponent(typeof(UI_Draggable))]
	public class UI_DraggableAreaItem : MonoBehaviour {
		
		// //////////////////////////////
		// MARK:インスペクタ
		
		[SerializeField]
		private UI_Draggable draggable;
		
		[SerializeField]
		private BoxCollider2D boxCollider;
		
		[SerializeField]
		private GameObject navi;
		
		// //////////////////////////////
		// MARK:ローカル
		
		/// <summary>
		/// 入っているオブジェクト記憶用
		/// </summary>
		public GameObject enterObject {
			get;
			private set;
		}
		
		/// <summary>
		/// 入っているオブジェクトの内側に収まっているか
		/// </summary>
		public bool inEnterObject {
			get;
			private set;
		}
		
		// //////////////////////////////
		// MARK:イベントハンドラ
		
		private void Awake() {
			// The collider matches the rect's size at Awake; later size changes to the rect are
			// not followed.
			this.boxCollider.size = new Vector2(
				this.gameObject.GetComponent<RectTransform>().rect.width,
				this.gameObject.GetComponent<RectTransform>().rect.height);
			
			// Starts unselected: no dragging, no collisions and the marker hidden.
			this.draggable.isDraggable = false;
			this.boxCollider.enabled = false;
			this.navi.SetActive(false);
			
			this.enterObject = null;
			this.inEnterObject = false;
		}
		
		// //////////////////////////////
		// MARK:メソッド
		
		public void Select() {
			// Enables the draggable component as well, in case it was turned off.
			this.draggable.enabled = true;
			this.draggable.isDraggable = true;
			this.boxCollider.enabled = true;
			this.navi.SetActive(true);
			
		}
		
		/// <summary>
		/// Clears enterObject but leaves inEnterObject at its last value.
		/// </summary>
		public void Deselect() {
			this.draggable.isDraggable = false;
			this.boxCollider.enabled = false;
			this.navi.SetActive(false);
			
			this.enterObject = null;
		}
		
		private void OnTriggerEnter2D(Collider2D other) {
			
			// Contacts are ignored unless the item is selected, since isDraggable is true only
			// between Select and Deselect.
			if (this.draggable.isDraggable) {
				this.enterObject = other.gameObject;
			}
		}
		
		private void OnTriggerStay2D(Collider2D other) {

			if (this.draggable.isDraggable) {
				// Picks up an object here if it was already overlapping when the item was selected
				// and no enter event arrived.
				if (this.enterObject == null) {
					
					this.enterObject = other.gameObject;
					
				} else if (this.enterObject == other.gameObject) {
					
					// このオブジェクトの左端が、
					// 衝突したオブジェクトの左端より
					// 内側にあることを判定
					if (other.bounds.min.x < this.boxCollider.bounds.min.x) {
						
						// このオブジェクトの右端が、
						// 衝突したオブジェクトの右端より
						// 内側にあることを判定
						if ( this.boxCollider.bounds.max.x < other.bounds.max.x) {
							
							// Inside only when both edges are strictly within: with the other
							// object spanning x 0..300, 50..250 gives true, while 250..350 fails
							// on the right edge.
							this.inEnterObject = true;
	
						} else {
							
							this.inEnterObject = false;
						}
					} else {
						
						// The left edge is at or outside the other object's left edge.
						this.inEnterObject = false;
					}
				}
			}
		}
		
		private void OnTriggerExit2D(Collider2D other) {

			if (this.draggable.isDraggable) {
				// Only leaving the recorded object resets the state; leaving any other collider
				// changes nothing.
				if (this.enterObject == other.gameObject) {
				
					this.enterObject = null;
					this.inEnterObject = false;
				}
			}
	    }
	}
}
