/*
 * Base class for paged scroll views. Initialize sets the page count from the item count and items
 * per page, then resets the scroller to page 0. GetPageIndex builds a "current/total" label, and
 * the Prev/Next buttons move one page and play a sound. Looping scrollers can report indexes
 * outside 0 to page count minus one, which GetPageIndex wraps.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Cymemex.Framework;
using System.Collections.Generic;
using Cymemex.UI;

public class ScrollBase : MonoBehaviour {
	[SerializeField] protected UI_ScrollExt			scrExH;
	[SerializeField] protected UI_ScrollPageSnap	scrSnap;
	[SerializeField] protected GameObject			cursorParent;

	protected int maxPageNum;
	protected int MaxElements{ get; private set; }

	public void Initialize<T>(List<T> list, Action<int, GameObject> OnItemChanged, int max = 1){
		this.MaxElements = max;
		
		// For example, 7 items with max 3 give ceil(2.33) = 3 pages; an empty list gives 0.
		maxPageNum = Mathf.CeilToInt((float)list.Count / (float)MaxElements);
		scrExH.OnChanged = OnItemChanged;
		scrExH.Initialize (Mathf.CeilToInt((float)list.Count / (float)MaxElements));
		scrExH.Reload ();
		scrExH.SetScrollToIndex (0, true);
		// When every item fits on one page, scrolling is disabled and the cursor objects are
		// hidden.
		if (list.Count <= MaxElements) {
			ScrollRect scr = scrExH.GetComponent<ScrollRect>();
			scr.enabled = false;
			cursorParent.SetActive (false);
		}
	}

	public string GetPageIndex(){
		if (scrExH != null && scrExH.isLoop) {
			int pos = scrSnap.GetIndex ();
			if (pos < 0) {
				// Wraps negative indexes backwards: with 3 pages, -1 becomes 2 and -2 becomes 1,
				// shown as 3/3 and 2/3.
				pos = Mathf.Abs ((Mathf.Abs (pos) - 1) % maxPageNum - maxPageNum) - 1;
			} else if(pos >= maxPageNum){
				pos = Mathf.Abs (pos) % maxPageNum;
			}
			return string.Format ("{0}/{1}", pos + 1, maxPageNum);	// + 1 スクロールに連動する数の為
		} else {
			return string.Format ("{0}/{1}", (scrSnap.GetIndex () < 0 ? 0 : scrSnap.GetIndex ()) + 1, maxPageNum);		// + 1 スクロールに連動する数の為
		}
	}

	public void OnPrevBtn(){
		scrSnap.buttonPre = true;
		if (scrExH.isLoop) {
			SoundManager.I.PlaySe (MST_SOUND.ROW.SE_000);
			scrExH.SetScrollToIndex (scrSnap.GetIndex () - 1, true);
		} else {
			// Without looping, a press on the first page does nothing, not even the sound.
			if (scrSnap.GetIndex () > 0) {
				SoundManager.I.PlaySe (MST_SOUND.ROW.SE_000);
				scrExH.SetScrollToIndex (scrSnap.GetIndex () - 1, true);
			} 
		}
	}
	public void OnNextBtn(){
		scrSnap.buttonNex = true;
		if (scrExH.isLoop) {
			SoundManager.I.PlaySe (MST_SOUND.ROW.SE_000);
			scrExH.SetScrollToIndex (scrSnap.GetIndex () + 1, true);
		} else {
			// The last index is maxPageNum - 1.
			if (scrSnap.GetIndex () < maxPageNum - 1) {
				SoundManager.I.PlaySe (MST_SOUND.ROW.SE_000);
				scrExH.SetScrollToIndex (scrSnap.GetIndex () + 1, true);
			} 
		}
	}
}
