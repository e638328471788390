/*
 * Plays open and close tweens on a speech balloon. Enter shows the text only after the open tween
 * ends and then unpauses it. Close clears the text and hides the object once the close tween ends.
 */
using UnityEngine;
using Cymemex.Library;

public class BalloonCtrl : MonoBehaviour
{
	[SerializeField]
	LetterText message;

	[Tooltip("開始アニメーション。")]
	public DoTweenControllerSetting openTween;

	[Tooltip("終了アニメーション。")]
	public DoTweenControllerSetting closeTween;

	DoTweenControllerEx tween;
	protected DoTweenControllerEx tweenEx
	{
		get
		{
			// The tween controller is added on first use, so one instance serves both tweens.
			if (tween == null)
			{
				tween = gameObject.AddComponent<DoTweenControllerEx>();
			}
			return tween;
		}
	}

	public bool IsActive
	{
		get
		{
			return gameObject.activeSelf;
		}
	}

	void Update()
	{
	}

	public void SetActive(bool isActive)
	{
		gameObject.SetActive(isActive);
	}

	public void onOpened()
	{
		message.SetPause(false);
	}

	public void onClosed()
	{
		message.text = string.Empty;
		SetActive(false);
	}

	public void Enter(string message)
	{
		if (openTween != null)
		{
			tweenEx.baseTarget = gameObject;
			// A fresh event on each call drops listeners left over from an earlier Enter or Close.
			tweenEx.onComplete = new UnityEngine.Events.UnityEvent();
			tweenEx.onComplete.AddListener(() =>
			{
				this.message.text = message;
				onOpened();
			});
			tweenEx.Initialize(openTween);
			tweenEx.Play();
		}
	}

	public void Close()
	{
		if (closeTween != null && closeTween != null)
		{
			tweenEx.baseTarget = gameObject;
			tweenEx.Initialize(closeTween);
			tweenEx.onComplete = new UnityEngine.Events.UnityEvent();
			tweenEx.onComplete.AddListener(() =>
			{
				onClosed();
			});
			tweenEx.Play();
		}
	}
}
