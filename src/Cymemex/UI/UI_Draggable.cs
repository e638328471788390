/*
 * Drags a UI element with the pointer when isDraggable is set; otherwise each drag event is handed
 * on through DoParentEventSystemHandler. Pointer positions are projected onto the element's plane,
 * and clickOffset keeps the grabbed point under the pointer. prePosition keeps the anchored
 * position from the start of the drag, and dropPosition keeps the one after the latest move.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Cymemex.UI
{
	public class UI_Draggable : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		public Camera uiCamera;
		protected RectTransform mTransform;
		public bool isDraggable = false;

		// ドラッグ開始時の位置
		public Vector3 prePosition{
			get;
			private set;
		}

		// カーソルが離されたときの位置
		public Vector3 dropPosition {
			get;
			set;
		}

		public Vector3 clickOffset{get;set;}

		void Start()
		{
			this.mTransform = this.GetComponent<RectTransform>();
		}

		public void OnBeginDrag(PointerEventData eventData)
		{
			if (isDraggable) {
				Vector3 pos = this.clickPositionToWorldPosition(eventData);
				// Example: with the element at (100,50) and the pointer at (110,40), the offset is
				// (-10,10). Moving the pointer to (130,40) then puts the element at (120,50).
				this.clickOffset = this.mTransform.position - pos;
				this.dropPosition = this.mTransform.anchoredPosition;
				this.prePosition = this.mTransform.anchoredPosition;
				var worldPos = this.clickPositionToWorldPosition(eventData);
				this.mTransform.position = worldPos + this.clickOffset;
				// Moving it last among its siblings makes it draw above them while it is dragged.
				this.mTransform.SetAsLastSibling();
			} else {
				transform.DoParentEventSystemHandler<IBeginDragHandler>((parent) => {
					parent.OnBeginDrag(eventData);
				});
			}
		}

		public void OnDrag(PointerEventData eventData)
		{
			if (isDraggable) {
				Vector3 v = this.clickPositionToWorldPosition(eventData);
				this.mTransform.position = v + this.clickOffset;
				this.dropPosition = this.mTransform.anchoredPosition;
			} else {
				transform.DoParentEventSystemHandler<IDragHandler>((parent) => {
					parent.OnDrag(eventData);
				});
			}
		}

		public void OnEndDrag(PointerEventData eventData)
		{
			if (isDraggable) {
				
			} else {
				transform.DoParentEventSystemHandler<IEndDragHandler>((parent) => {
					parent.OnEndDrag(eventData);
				});
			}
		}

		private Vector3 clickPositionToWorldPosition(PointerEventData eventData)
		{
			Vector3 worldPoint = Vector3.zero;
			if (uiCamera != null)
			{
				RectTransformUtility.ScreenPointToWorldPointInRectangle(this.mTransform, eventData.position, uiCamera, out worldPoint);
			}
			else
			{
				// RectTransformUtility expects a null camera for a Screen Space Overlay canvas.
				RectTransformUtility.ScreenPointToWorldPointInRectangle(this.mTransform, eventData.position, null, out worldPoint);
			}

			return worldPoint;
		}
	}
}
