/*
 * Shows ItemNum entries in a scrolling grid by recycling a few copies of ItemOriginal. The copies
 * are placed by hand from the disabled GridLayoutGroup's metrics, and the content is sized for
 * every entry. When a copy moves more than a cell past an edge of the view, OnValueChanged shifts
 * its index by a set of copies and calls OnChanged so the caller refills it. OnChanged must be set
 * before Initialize, because Initialize builds the copies and calls Reload.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using Cymemex.Library;

namespace Cymemex.UI
{
	/// <summary>
	/// 機能概要
	/// 水平or垂直ScrollRectをループスクロールする
	/// ScrollRect、GridLayoutGroupコンポーネントを使用し、
	/// 端がVIEW内に入ってきたら端の要素を反対側の端にループさせる（要素に入れた値を変更）
	/// </summary>

	[RequireComponent (typeof(ScrollRect))]
	public class UI_ScrollExt : MonoBehaviour {
		/// <summary>
		/// Holds one copy: its RectTransform and the entry index it shows now, which in loop mode
		/// can drop below 0.
		/// </summary>
		private class Item {
			public RectTransform rect;
			public int index;
		}

		[Tooltip("配置するゲームオブジェクト")]
		public RectTransform ItemOriginal;
		[Tooltip("スクロールしない方の数")]
		public int ColNum;
		[Tooltip("スクロールする方で見える数")]
		public int RowNum;
		[Tooltip("ループするか")]
		public bool isLoop;

		const int MIN_COUNT = 3;
		private ScrollRect scrollRect;
		private Item[] items;
		private GridLayoutGroup gridLayout;
		private float width;
		private float height;
		private bool isHorizontal;

		public int ItemNum{
			get;
			set;
		}

		public Action<int, GameObject> OnChanged{
			get;
			set;
		}

		void Awake ()
		{
			scrollRect = GetComponent<ScrollRect>();
			if( isLoop ) {
				// This lets the content scroll past its ends, which loop recycling needs.
				scrollRect.movementType = ScrollRect.MovementType.Unrestricted;
			}
			gridLayout = scrollRect.content.GetComponent<GridLayoutGroup>();
			// The grid only supplies metrics; while disabled it cannot move the copies placed by
			// hand.
			gridLayout.enabled = false;
			if( scrollRect.horizontal ) {
				isHorizontal = true;
			} else {
				isHorizontal = false;
			}
			// Each copy is one cell in size and anchored to the content's top-left corner, which
			// is where calcPosFromIndex measures from.
			ItemOriginal.sizeDelta = new Vector2(gridLayout.cellSize.x, gridLayout.cellSize.y);
			ItemOriginal.anchorMin = new Vector2(0.0f, 1.0f);
			ItemOriginal.anchorMax = new Vector2(0.0f, 1.0f);
		}

		void Start ()
		{
			scrollRect.onValueChanged.AddListener(OnValueChanged);
			width  = GetComponent<RectTransform>().rect.width;
			height = GetComponent<RectTransform>().rect.height;
		}

		public void Initialize(int itemNum)
		{
			Debug.Log ("UI_ScrollExt::Initialize " + itemNum);
			if( items != null ) {
				for(int i=0; i<items.Length; i++) {
					GameObject.Destroy(items[i].rect.gameObject);
				}
			}
			scrollRect.normalizedPosition = new Vector2(0.0f, 1.0f);
			ItemNum = itemNum;
			ItemOriginal.gameObject.SetActive(true);
			// (ItemNum+ColNum-1)/ColNum is the line count rounded up. Example: 10 items, ColNum 3,
			// cell 100, spacing 10 and no padding give 4 lines and 4*110-10 = 430.
			float x = (gridLayout.padding.left + gridLayout.padding.right + (gridLayout.cellSize.x + gridLayout.spacing.x) * ((ItemNum+ColNum-1) / ColNum) - gridLayout.spacing.x);
			float y = (gridLayout.padding.top + gridLayout.padding.bottom + (gridLayout.cellSize.y + gridLayout.spacing.y) * ((ItemNum+ColNum-1) / ColNum) - gridLayout.spacing.y);
			if( isHorizontal ) {
				scrollRect.content.sizeDelta = new Vector2(x, scrollRect.content.sizeDelta.y);
			} else {
				scrollRect.content.sizeDelta = new Vector2(scrollRect.content.sizeDelta.x, y);
			}
			// This makes enough copies to fill the visible lines, or fewer for a shorter list; 0
			// items give an empty array.
			int num = Mathf.Min(ColNum * RowNum, ItemNum);
			// A looping list with items gets at least MIN_COUNT copies even for fewer items. Reload
			// then shows indices modulo ItemNum, so 2 items across 3 copies show 0, 1, 0.
			if (num > 0 && num < MIN_COUNT && isLoop) {
				num = MIN_COUNT;
				items = new Item[num];
				for(int i=0; i<num; i++) {
					var o = GameObjectExtensions.Instantiate(ItemOriginal.gameObject);
					o.transform.SetParent(scrollRect.content, false);
					items[i] = new Item();
					items[i].rect = o.GetComponent<RectTransform>();
					items[i].rect.anchoredPosition = calcPosFromIndex(i);
					items[i].index = i;
				}
			} else {
				items = new Item[num];
				for(int i=0; i<num; i++) {
					var o = GameObjectExtensions.Instantiate(ItemOriginal.gameObject);
					o.transform.SetParent(scrollRect.content, false);
					items[i] = new Item();
					items[i].rect = o.GetComponent<RectTransform>();
					items[i].rect.anchoredPosition = calcPosFromIndex(i);
					items[i].index = i;
				}
			}
			ItemOriginal.gameObject.SetActive(false);
			Reload();
		}

		public void Reload()
		{
			if( items != null ) {
				for(int i=0; i<items.Length; i++) {
					// After Initialize(0) the array is empty, so this modulo does not run.
					if( ItemNum < MIN_COUNT ) {
						OnChanged(items[i].index % ItemNum, items[i].rect.gameObject);
					} else {
						// In loop mode these indices are passed without wrapping, so the handler
						// can get values outside 0..ItemNum-1.
						OnChanged(items[i].index, items[i].rect.gameObject);
					}
				}
			}
		}

		public int GetIndex(GameObject obj)
		{
			// Returns the copy's current logical index, or -1 for an object that is not one of the
			// copies.
			if( items != null ) {
				for(int i=0; i<items.Length; i++) {
					if( items[i].rect.gameObject == obj) {
						return items[i].index;
					}
				}
			}
			return -1;
		}

		public void SetScrollToIndex(int index, bool isSmooth = true)
		{
			UI_ScrollPageSnap snap = GetComponent<UI_ScrollPageSnap>();
            // This needs UI_ScrollPageSnap, and the direct jump also needs UI_ScrollOpt; only the
            // horizontal position is written.
            float normalizedPos = snap.SetNextPos(index);

			if (isSmooth)
			{
			}
			else
			{
                // カーソルの表示更新のため直接書き換えている
                UI_ScrollOpt opt = GetComponent<UI_ScrollOpt>();
				if (snap.IsLoop)
				{
				    snap.AnchoredPosition = normalizedPos;
				}
				else
				{
                    scrollRect.horizontalNormalizedPosition = normalizedPos;
				}
                opt.OnValueChanged(new Vector2(scrollRect.horizontalNormalizedPosition, scrollRect.verticalNormalizedPosition));
			}
		}

		public void OnValueChanged(Vector2 v)
		{
			if (items == null)
				return;
			if( isHorizontal ) {
				OnValueChangedH(v);
			} else {
				OnValueChangedV(v);
			}
		}

		public float GetSize()
		{
			if( isHorizontal ) {
				return gridLayout.cellSize.x + gridLayout.spacing.x;
			}
			return gridLayout.cellSize.y + gridLayout.spacing.y;
		}

		private Vector2 calcPosFromIndex(int index)
		{
			if( isHorizontal ) {
				return calcPosFromIndexH(index);
			}
			return calcPosFromIndexV(index);
		}

		private Vector2 calcPosFromIndexH(int index)
		{
			// The layout is column-major: index/ColNum is the column along the scroll and
			// index%ColNum the slot across it. Example: ColNum 2 and index 5 give column 2, slot
			// 1.
			int col = index / ColNum;
			int row = index % ColNum;
			float x = gridLayout.padding.left + (gridLayout.cellSize.x + gridLayout.spacing.x) * col + gridLayout.cellSize.x/2.0f;
			float y = gridLayout.padding.top  + (gridLayout.cellSize.y + gridLayout.spacing.y) * row + gridLayout.cellSize.y/2.0f;
			// Returns the cell centre, with y negated because positions run down from the top
			// anchor.
			return new Vector2(x,-y);
		}

		private Vector2 calcPosFromIndexV(int index)
		{
			int col = index % ColNum;
			int row = index / ColNum;
			float x = gridLayout.padding.left + (gridLayout.cellSize.x + gridLayout.spacing.x) * col + gridLayout.cellSize.x/2.0f;
			float y = gridLayout.padding.top  + (gridLayout.cellSize.y + gridLayout.spacing.y) * row + gridLayout.cellSize.y/2.0f;
			return new Vector2(x,-y);
		}

		private void OnValueChangedH(Vector2 v)
		{
			for(int i=0; i<items.Length; i++) {
				// a is the copy's centre x after the content's scroll offset. Recycling starts
				// when a drops below minus one cell or reaches width plus one cell.
				float a = items[i].rect.anchoredPosition.x + scrollRect.content.anchoredPosition.x;
				if( isLoop ) {
					if( ItemNum < MIN_COUNT ) {
						// Short looping lists shift by the copy count and wrap with Abs and
						// modulo. Example: with 2 items on 3 copies, copy 0 leaving on the left
						// becomes index 3 and shows 3 % 2 = 1.
						int num = items.Length;
						if( a < -gridLayout.cellSize.x ) {
							items[i].index += num;
							items[i].rect.anchoredPosition = calcPosFromIndex(items[i].index);
							OnChanged(Mathf.Abs(items[i].index) % ItemNum, items[i].rect.gameObject);
						}
						if( a >= width + gridLayout.cellSize.x ) {
							items[i].index -= num;
							items[i].rect.anchoredPosition = calcPosFromIndex(items[i].index);
							OnChanged(Mathf.Abs(items[i].index) % ItemNum, items[i].rect.gameObject);
						}
					} else {
						int num = ColNum * RowNum;
						if( a < -gridLayout.cellSize.x) {
							items[i].index += num;
							items[i].rect.anchoredPosition = calcPosFromIndex(items[i].index);
							OnChanged(items[i].index, items[i].rect.gameObject);
						}
						if( a >= width + gridLayout.cellSize.x  ) {
							items[i].index -= num;
							items[i].rect.anchoredPosition = calcPosFromIndex(items[i].index);
							OnChanged(items[i].index, items[i].rect.gameObject);
						}
					}
				} else {
					// Without looping, a copy moves forward only if its new index exists, and back
					// only if the index stays at 0 or more. Example: with ColNum 1, RowNum 5 and
					// ItemNum 20, copy 0 leaving on the left becomes 5, while copy 17 stays
					// because 22 does not exist.
					if( a < -gridLayout.cellSize.x && items[i].index + ColNum * RowNum < ItemNum ) {
						items[i].index += (ColNum * RowNum);
						items[i].rect.anchoredPosition = calcPosFromIndex(items[i].index);
						OnChanged(items[i].index, items[i].rect.gameObject);
					}
					if( a >= width + gridLayout.cellSize.x && items[i].index >= ColNum * RowNum  ) {
						items[i].index -= (ColNum * RowNum);
						items[i].rect.anchoredPosition = calcPosFromIndex(items[i].index);
						OnChanged(items[i].index, items[i].rect.gameObject);
					}
				}
			}
		}

		private void OnValueChangedV(Vector2 v)
		{
			for(int i=0; i<items.Length; i++) {
				// diff is the copy's centre y after the scroll offset. A copy more than a cell
				// above the top moves down one set, and one more than a cell below the view moves
				// up one set. isLoop is not checked here.
				float diff = items[i].rect.anchoredPosition.y + scrollRect.content.anchoredPosition.y;
				if( diff >= gridLayout.cellSize.y && items[i].index + ColNum * RowNum < ItemNum ) {
					items[i].index += (ColNum * RowNum);
					items[i].rect.anchoredPosition = calcPosFromIndex(items[i].index);
					OnChanged(items[i].index, items[i].rect.gameObject);
				}
				if( diff < (-height - gridLayout.cellSize.y) && items[i].index >= ColNum * RowNum  ) {
					items[i].index -= (ColNum * RowNum);
					items[i].rect.anchoredPosition = calcPosFromIndex(items[i].index);
					OnChanged(items[i].index, items[i].rect.gameObject);
				}
			}
		}
	}
}
