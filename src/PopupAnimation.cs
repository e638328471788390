/*
 * Scales a popup from zero to full size over endTime seconds each time it is enabled. When the
 * static finishanim flag is set, it shrinks the popup and deactivates finishgameobject. Because
 * the flag is static, every active popup runs its finish animation. The per-instance finishing
 * flag keeps Update from restarting it each frame, and the finished coroutine clears both flags.
 */
using UnityEngine;
using System.Collections;

public class PopupAnimation : MonoBehaviour {

	[SerializeField]
	private float endTime;

	[SerializeField]
	private AnimationCurve startx = AnimationCurve.Linear(0.0f, 0f, 1.0f,1f);
	[SerializeField]
	private AnimationCurve starty = AnimationCurve.Linear(0.0f, 0f, 1.0f,1f);

	[SerializeField]
	private AnimationCurve finishx = AnimationCurve.Linear(0.0f, 1f, 1.0f,0f);
	[SerializeField]
	private AnimationCurve finishy = AnimationCurve.Linear(0f, 1f, 1.0f,0f);

	[SerializeField]
	private RectTransform rectTransform;

	[SerializeField]
	private GameObject finishgameobject;

	public static bool finishanim;

	// Set while this popup's finish animation runs, so the shared flag starts it only once.
	private bool finishing;

	private void Awake()
	{
		// Replaces any endTime set in the Inspector with 0.4 seconds.
		endTime = 0.4f;
		finishanim = false;
	}

	private void Update()
	{
		if (finishanim && !finishing) {
			FinishAnimation();
		}
	}

	void OnEnable()
	{
		finishing = false;
		StartCoroutine(AnimationCoroutine(false));
	}


	private void FinishAnimation()
	{
		finishing = true;
		StartCoroutine(AnimationCoroutine(true));
	}

	IEnumerator AnimationCoroutine(bool finish)
	{
		Vector3 initScale = new Vector3(0,0,1);
		float startTime = 0;
		float passTime = 0;
		while (passTime - startTime <= endTime)
		{

			float x;
			float y;

			if(finish){
				x = finishx.Evaluate(passTime - startTime);
				y = finishy.Evaluate(passTime - startTime);
			}else{
				x = startx.Evaluate(passTime - startTime);
				y = starty.Evaluate(passTime - startTime);
			}

			// initScale has z 1, so only x and y follow the curves.
			rectTransform.localScale = initScale + new Vector3(x, y,0);
			passTime += Time.deltaTime;
			yield return 0;
		}
		// Both animations end by setting the scale to (1,1,1), so a closing popup is back at full
		// size when it is deactivated.
		rectTransform.localScale = new Vector3(1, 1,1);


		if(finish){
			finishanim = false;
			finishing = false;
			finishgameobject.SetActive (false);
		}
				
		yield break;
	}
}
