/*
 * Arrow handlers for ScrollPage: each sets the target normalized x for the next or previous page
 * and flags ScrollPage to animate there. Example: with 4 pages on page 1, Right gives (1+1)/3 ≈
 * 0.667 and moves to page 2.
 */
using UnityEngine;


public class ScrollButton : MonoBehaviour {

	public Vector2 targetposition;

	public GameObject scrollpage_cs;
	private ScrollPage scrollpage;

	void Awake()
	{
		scrollpage = scrollpage_cs.GetComponent<ScrollPage>();
		
	}

	public void RightButton()
	{
		scrollpage.button = true;
		targetposition.x = ((float)scrollpage.pagestate + 1f)/((float)scrollpage.horizontalPages -1f);

		scrollpage.pagestate++;

	}

	public void LeftButton()
	{

		scrollpage.button = true;
		targetposition.x = ((float)scrollpage.pagestate - 1f)/((float)scrollpage.horizontalPages -1f);
		
		scrollpage.pagestate--;

	}
}
