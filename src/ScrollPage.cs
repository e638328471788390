using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// A ScrollRect that snaps to whole pages. pagestate runs from 0 to horizontalPages-1 and drives
/// which arrows show.
/// </summary>
public class ScrollPage : ScrollRect {
	/// <summary>
	/// The flick.
	/// </summary>
	private bool flick;

	public GameObject right;
	public GameObject left;

	/// <summary>
	/// The smooth.
	/// </summary>
	[SerializeField]
	private float smooth;

	/// <summary>
	/// The is drag.
	/// </summary>
	private bool isDrag;

	/// <summary>
	/// The startx.
	/// </summary>
	private float startx;

	/// <summary>
	/// The finishx.
	/// </summary>
	private float finishx;

	/// <summary>
	/// The magine.
	/// </summary>
	[SerializeField]
	private float magine;
	
	/// <summary>
	/// The target position.
	/// </summary>
	public Vector2 targetPosition;
	public int pagestate;
	public int horizontalPages;

	public bool button;

	public GameObject scrollbutton_cs;
	private ScrollButton scrollbutton;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	protected override void Awake()
	{
		scrollbutton = scrollbutton_cs.GetComponent<ScrollButton>();

		button = false;

		flick = false;

		magine = 30f;

		/// 移動速度.
		smooth = 10f;

		/// フリックしているかどうか.
		isDrag = false;
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	protected override void Start()
	{
		base.Start();

		// Starts at the content pivot, then snaps to the nearest page.
		normalizedPosition = content.GetComponent<RectTransform>().pivot;

		targetPosition = FindSnapPosition();
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update()
	{

		// A button scroll eases toward its target and ends once x is within 0.0001 of it.
		if(button){

			normalizedPosition = Vector2.Lerp(normalizedPosition, scrollbutton.targetposition, smooth * Time.deltaTime);

			targetPosition = scrollbutton.targetposition;

			if(normalizedPosition.x >= (scrollbutton.targetposition.x-0.0001f)){
				button = false;
			}
		}

		if (flick)
		{
			normalizedPosition = Vector2.Lerp(normalizedPosition, targetPosition, smooth * Time.deltaTime);

			if (normalizedPosition.x >= (scrollbutton.targetposition.x-0.0001f))
			flick = false;


		}

		/// 離したフレームに指定の目標位置に移動する.
		if (!isDrag && normalizedPosition != targetPosition && !button && !flick)
		{
			normalizedPosition = Vector2.Lerp(normalizedPosition, targetPosition, smooth * Time.deltaTime);
		}

		if (pagestate == horizontalPages-1) {
			right.SetActive (false);
            left.SetActive(true);
		} else if (pagestate == 0) {
			right.SetActive(true);
			left.SetActive(false);
		}else{
			right.SetActive(true);
			left.SetActive(true);
		}
	}

    /// <summary>
    /// ドラッグ開始時フレームの横位置を取得.
    /// </summary>
	/// <param name="eventData">Event data.</param>
	public override void OnBeginDrag(PointerEventData eventData)
	{
		startx = eventData.position.x;
		
		base.OnBeginDrag(eventData);
	}

    /// <summary>
    /// ドラッグ時.
    /// </summary>
	/// <param name="eventData">Event data.</param>
	public override void OnDrag(PointerEventData eventData)
	{
		base.OnDrag(eventData);

		isDrag = true;
	}

    /// <summary>
    /// ドラック終了時.
    /// </summary>
	/// <param name="eventData">Event data.</param>
	public override void OnEndDrag(PointerEventData eventData)
	{
		finishx = eventData.position.x;
		
		base.OnEndDrag(eventData);
		
		// A release more than magine pixels from the start (30, set in Awake) counts as a flick
		// and turns one page from the page the drag began on; a shorter one snaps to the nearest.
		if (Mathf.Abs (finishx - startx) > magine) {

			Flick();
		} else {
			targetPosition = FindSnapPosition();
		}
		
		isDrag = false;
	}

	private void RightPage()
	{
		if(pagestate != horizontalPages-1){
			// Page positions are index/(pages-1): with 4 pages, 0, 1/3, 2/3, 1.
			targetPosition.x = ((float)pagestate + 1f)/((float)horizontalPages -1f);

			pagestate++;
		}

	}

	private void LeftPage()
	{
		if (pagestate != 0) {

			targetPosition.x = ((float)pagestate - 1f)/((float)horizontalPages -1f);

			pagestate--;
		}

	}

	private void Flick()
	{
		// A drag to the right goes to the previous page.
		if (finishx - startx > magine) 
		{
			LeftPage();

		}else if (finishx - startx < -magine) 
		{
			RightPage();

		}

		flick = true;
	}

	
	
	/// <summary>
	/// Find the snap position.
	/// </summary>
	/// <returns>The snap position.</returns>
	private Vector2 FindSnapPosition()
	{
		
		float x = 0f;

		Vector2 t_vec = new Vector2();
		
		for (int i = 0; i < horizontalPages; i++)
		{
			// Each boundary lies halfway between pages. With 4 pages, page 1 starts at 1/6 and
			// page 2 at 1/2; the last boundary passed also sets pagestate.
			t_vec.x = (2f * i -1f) / ((horizontalPages - 1f) * 2f);
			
			if (horizontalNormalizedPosition >= t_vec.x)
			{
				x = i / (horizontalPages - 1f);
				pagestate = i;
			}
		}
		
		Vector2 vec = new Vector2(x, 0f);

		return vec;
	}
}
