/*
 * Shows or hides the next and previous cursor objects according to a ScrollRect's normalized
 * position, and can scroll so that a given item sits in the centre. Start subscribes
 * OnValueChanged and caches the view rect. OnEnable refreshes the cursors after a delay so they
 * match the current position. Nothing changes while a looping UI_ScrollExt sits on the same
 * object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Cymemex.UI
{
	[RequireComponent (typeof(ScrollRect))]
	public class UI_ScrollOpt : MonoBehaviour {

		public GameObject nextCursor;
		public GameObject prevCursor;

		private UI_ScrollExt _scrollExt;
		private ScrollRect scrollRect;
		private Rect rect;

		UI_ScrollExt scrollExt
		{
			get
			{
				if (this._scrollExt == null) {
					this._scrollExt = this.GetComponent<UI_ScrollExt>();
				}

				return this._scrollExt;
			}
		}

		void Start () {
			Debug.Log ("UI_ScrollOpt:Start");
			scrollRect = GetComponent<ScrollRect>();
			scrollRect.onValueChanged.AddListener(OnValueChanged);
			rect = GetComponent<RectTransform>().rect;
		}

		void OnEnable()
		{
			// This is skipped on the first enable, since scrollRect stays null until Start.
			if (this.scrollRect != null) {
				this.Invoke(1, () => {
					this.OnValueChanged(new Vector2(this.scrollRect.horizontalNormalizedPosition,this.scrollRect.verticalNormalizedPosition));
				});
			}
		}

		public void OnValueChanged(Vector2 v)
		{
			if (this.scrollExt != null && this.scrollExt.isLoop) {
				return;
			}

			if( scrollRect.horizontal ) {
				float x = v.x;
				// Content no wider than the view cannot scroll, so both cursors hide. The 0.025
				// and 0.975 margins treat positions near an end as being at that end.
				if (rect.width >= scrollRect.content.rect.width) {
					this.prevCursor.SetActive(false);
					this.nextCursor.SetActive(false);
				} else
				if (x <= 0.025f) {
					this.nextCursor.SetActive(true);
					this.prevCursor.SetActive(false);
				} else
				if (x >= 0.975f) {
					this.nextCursor.SetActive(false);
					this.prevCursor.SetActive(true);
				} else {
					this.nextCursor.SetActive(true);
					this.prevCursor.SetActive(true);
				}
			} else {
				float y = v.y;
				if (rect.height >= scrollRect.content.rect.height) {
					this.prevCursor.SetActive(false);
					this.nextCursor.SetActive(false);
				} else
				if (y >= 0.975f) {
					this.nextCursor.SetActive(true);
					this.prevCursor.SetActive(false);
				} else
				if (y <= 0.025f) {
					this.nextCursor.SetActive(false);
					this.prevCursor.SetActive(true);
				} else {
					this.nextCursor.SetActive(true);
					this.prevCursor.SetActive(true);
				}
			}
		}

		public void ScrollHorizontal(RectTransform pos)
		{
			RectTransform rect = scrollRect.GetComponent<RectTransform>();
			float diff = scrollRect.content.sizeDelta.x - rect.rect.width;
			// This centres pos in the view. Example: with content 1000 wide and a view 400 wide,
			// diff is 600, and an item at x 500 gives (500-200)/600 = 0.5.
			float dest = (pos.anchoredPosition.x - rect.rect.width/2.0f)/diff;
			dest = Mathf.Clamp(dest, 0.0f, 1.0f);
			scrollRect.horizontalNormalizedPosition = dest;
		}

		public void ScrollVertical(RectTransform pos)
		{
			RectTransform rect = scrollRect.GetComponent<RectTransform>();
			float diff = scrollRect.content.sizeDelta.y - rect.rect.height;
			float dest = (pos.anchoredPosition.y - rect.rect.height/2.0f)/diff;
			dest = Mathf.Clamp(dest, 0.0f, 1.0f);
			scrollRect.verticalNormalizedPosition = dest;
		}
	}
}
