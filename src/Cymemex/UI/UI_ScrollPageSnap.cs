/*
 * Snaps a ScrollRect to whole pages: whenever no drag is in progress, Update eases the position
 * toward nextPos. OnEndDrag sets nextPos to the nearest page, or one page further on a quick
 * flick, and SetNextPos sets it to a chosen page. With a looping UI_ScrollExt, positions are the
 * first child's anchored offset in pixels; otherwise they are horizontalNormalizedPosition from 0
 * to 1. The buttonPre and buttonNex flags mark a button-driven move that ends once the target is
 * reached.
 */
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Cymemex.UI
{
	[RequireComponent(typeof(ScrollRect))]
	public class UI_ScrollPageSnap : MonoBehaviour, IBeginDragHandler, IEndDragHandler
	{
		//=================================================================
		//
		// Componentキャッシュ
		//
		//=================================================================
		ScrollRect _scrollRect;

		ScrollRect scrollRect
		{
			get
			{
				if(_scrollRect == null)
				{
					_scrollRect = GetComponent<ScrollRect>();
				}
				return _scrollRect;
			}
		}


		UI_ScrollExt _scrollExt;

		UI_ScrollExt scrollExt
		{
			get
			{
				if(_scrollExt == null)
				{
					_scrollExt = GetComponent<UI_ScrollExt>();
				}
				return _scrollExt;
			}
		}


		RectTransform _rectTransform;

		/// <summary>
		/// アンカーボジション
		/// </summary>
		/// <value>The anchored position.</value>
		public float AnchoredPosition
		{
			get
			{
				if(_rectTransform == null)
				{
					_rectTransform = this.transform.GetChild(0).GetComponent<RectTransform>();
				}

				// Reads x for a horizontal ScrollRect and the negated y otherwise, and the setter
				// negates in the same way.
				return !scrollRect.horizontal 
					? -_rectTransform.anchoredPosition.y 
					: _rectTransform.anchoredPosition.x;
			}

			set
			{
				if(_rectTransform == null)
				{
					_rectTransform = this.transform.GetChild(0).GetComponent<RectTransform>();
				}

				if(!scrollRect.horizontal)
				{
					_rectTransform.anchoredPosition =
						new Vector2(_rectTransform.anchoredPosition.x, -value);
				}
				else
				{
					_rectTransform.anchoredPosition =
						new Vector2(value, _rectTransform.anchoredPosition.y);
				}
			}
		}



		/// <summary>
		/// ボタン操作(前)
		/// </summary>
		/// <value>The just button.</value>
		public bool buttonPre{ get; set; }

		/// <summary>
		/// ボタン操作(次)
		/// </summary>
		/// <value>The just button.</value>
		public bool buttonNex{ get; set; }


		public bool button
		{
			get
			{ 
				return buttonPre || buttonNex;
			}
			set
			{
				buttonPre = value;
				buttonNex = value;
			}
		}


		/// <summary>
		///  ループ有効かどうか
		/// </summary>
		/// <value><c>true</c> if this instance is loop; otherwise, <c>false</c>.</value>
		public bool IsLoop
		{
			get
			{
				return scrollExt != null && scrollExt.isLoop;
			}
		}


		/// <summary>
		/// interpolation速度
		/// </summary>
		float snapSpd = 0.3f;


		bool isDrag; // ドラッグ中

		float nextPos; // スナップ位置

		float beginDragTime; // ドラッグ開始時間
		Vector2 beginDragPos; // ドラッグ開始位置


		int contentsNum; // コンテンツ数


		//=================================================================
		//
		// Event
		//
		//=================================================================

		void Start()
		{
			Debug.logger.Log("UI_ScrollPageSnap:Start");

			isDrag = false;
			button = false;
			nextPos = IsLoop ? AnchoredPosition : scrollRect.horizontalNormalizedPosition;
		}


		void Update()
		{
			if(IsLoop)
			{
				if(button)
				{
					// Lerp with snapSpd 0.3 covers 30% of the remaining gap per frame: going from
					// 0 toward -300 gives -90, then -153, and never lands exactly, so the checks
					// below set nextPos outright.
					AnchoredPosition = Mathf.Lerp(AnchoredPosition, nextPos, snapSpd);
					// A previous-page move ends once the position is above nextPos - 0.1, and a
					// next-page move ends once it is below nextPos + 1.
					if(buttonPre && AnchoredPosition > nextPos - 0.1f)
					{
						AnchoredPosition = nextPos;
						buttonPre = false;
					}
				
					if(buttonNex && AnchoredPosition < nextPos + 1f)
					{
						AnchoredPosition = nextPos;
						buttonNex = false;
					}
				}
				else if(!isDrag && scrollRect.enabled)
				{
					// Easing pauses during a drag and while the ScrollRect is disabled, as
					// UI_WindowController does to child ScrollRects during its opening tween.
					AnchoredPosition = Mathf.Lerp(AnchoredPosition, nextPos, snapSpd);
				}
			}
			else
			{
				if(button)
				{
					scrollRect.horizontalNormalizedPosition = Mathf.Lerp(scrollRect.horizontalNormalizedPosition, nextPos, snapSpd);
					// Once this threshold is passed, the idle branch below keeps easing toward the
					// same target.
					if(scrollRect.horizontalNormalizedPosition > nextPos - 0.0001f)
					{
						button = false;
					}
				}
				else if(!isDrag && scrollRect.enabled)
				{
					scrollRect.horizontalNormalizedPosition = Mathf.Lerp(scrollRect.horizontalNormalizedPosition, nextPos, snapSpd);
				}
			}
		}


		void OnEnable()
		{
			if(scrollRect != null)
			{
				contentsNum = GetContentsNum();
				nextPos = IsLoop ? AnchoredPosition : scrollRect.horizontalNormalizedPosition;
			}
		}


		public void OnBeginDrag(PointerEventData eventData)
		{
			isDrag = true;
			beginDragTime = Time.realtimeSinceStartup;
			beginDragPos = eventData.position;
		}


		/// <summary>
		/// 現在のインデックスを取得
		/// </summary>
		public int GetIndex()
		{	
			// ループ
			if(IsLoop)
			{
				var normalizePos = scrollRect.horizontalNormalizedPosition;
				contentsNum = GetContentsNum();
				var aIndex = Mathf.RoundToInt(normalizePos * contentsNum); 
				return aIndex;
			}

			// The added 0.1 absorbs float error: with contentsNum 3, page 2's target of 2/3 times
			// 3 may give 1.9999, which still floors to 2.
			return Mathf.FloorToInt(nextPos * contentsNum + 0.1f);
		}


		/// <summary>
		/// コンテンツ数を取得
		/// </summary>
		int GetContentsNum()
		{
			int aNum = 0;


			if(scrollExt != null)
			{
				aNum = scrollExt.ItemNum;
			}
			else
			{
				foreach(Transform child in scrollRect.content)
				{
					if(child.gameObject.activeSelf)
					{
						aNum++;
					}
				}
			}

			// The count becomes the number of steps from the first page to the last: 4 pages give
			// 3, so page i sits at i/3, and no pages give -1.
			aNum--;

			return aNum;
		}


		public void OnEndDrag(PointerEventData eventData)
		{
			isDrag = false;

			var normalizePos = scrollRect.horizontalNormalizedPosition;

			contentsNum = GetContentsNum();

			// Nearest page: with contentsNum 3 at position 0.4, 0.4 * 3 = 1.2 rounds to page 1.
			var aIndex = Mathf.RoundToInt(normalizePos * contentsNum); 

			// A drag shorter than 0.5 s counts as a flick and moves one page against its x
			// direction, so in the example a rightward flick goes to page 0 and a leftward one to
			// page 2.
			if(contentsNum > 0 && Time.realtimeSinceStartup - beginDragTime < 0.5f)
			{
				if((eventData.position - beginDragPos).x > 0f)
				{
					aIndex--;
				}
				else
				{
					aIndex++;
				}
			}


			// ループ
			if(IsLoop)
			{
				// Loop targets are unclamped pixel offsets: page 2 with GetSize() returning 200
				// gives -400.
				nextPos = aIndex * -scrollExt.GetSize();
			}
			else
			{
				// Non-loop targets are clamped to 0..1, so a flick past the last page stays on it.
				nextPos = Mathf.Clamp01((float)aIndex / (float)Mathf.Max(contentsNum, 1));
			}
		}


		/// <summary>
		/// ページをセット
		/// </summary>
		public float SetNextPos(int pos)
		{
			contentsNum = GetContentsNum();
			// ループ
			if(IsLoop)
			{
				// Gives the same target a drag would give for page pos, without the flick step,
				// and Update eases there afterwards.
				nextPos = pos * -scrollExt.GetSize();
			}
			else
			{
				nextPos = Mathf.Clamp01((float)pos / (float)Mathf.Max(contentsNum, 1));
			}

			return nextPos;
		}
	}
}
