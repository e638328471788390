/*
 * Fires OnLongPress once when a press lasts more than one second. OnPointerDown starts a timer
 * that Update advances by Time.deltaTime, and releasing before then cancels it.
 * pointerDownEventData holds the press event until release.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Cymemex.UI
{
	public class UI_LongPress : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
	{
		public Button.ButtonClickedEvent OnLongPress;
		private bool pressStart;
		private float pressTime;
		public PointerEventData pointerDownEventData {get;set;}

		void Start()
		{
			pressStart = false;
			pressTime = 0.0f;
		}

		void Update()
		{
			if (pressStart) {
				pressTime += Time.deltaTime;

				if (pressTime > 1.0f) {
					this.OnLongPress.Invoke();
					// Clearing the flag stops a held press from firing again on every frame.
					pressStart = false;
				}
			}

		}
		public void OnPointerDown(PointerEventData eventData)
		{
			pressStart = true;
			pressTime = 0.0f;
			pointerDownEventData = eventData;
		}

		public void OnPointerUp(PointerEventData eventData)
		{
			pressStart = false;
			pointerDownEventData = null;
		}
	}
}
