/*
 * Plays press and release tweens on a Button from pointer events, using two DoTweenControllerEx
 * components added in Awake, one for each setting. onDown marks a press accepted while the button
 * was interactable, and onEnter marks whether the pointer is still over it. Leaving during a press
 * plays the release tween, and coming back replays the press tween. Push runs the same handlers
 * from code, with timed waits.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
using System.Collections;
using Cymemex.Library;

namespace Cymemex.UI
{
	[RequireComponent (typeof(UnityEngine.UI.Button))]
	public class UI_ButtonTween : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler,IPointerExitHandler
	{
		public DoTweenControllerSetting buttonDownTweenSetting;
		public DoTweenControllerSetting buttonUpTweenSetting;

		private DoTweenControllerEx buttonDown;
		private DoTweenControllerEx buttonUp;
		private Button button;

		private bool onDown;
		private bool onEnter;

		void Awake()
		{
			// The two controllers are added at runtime and read their settings here, so both
			// setting fields must be filled before Awake runs.
			buttonDown = gameObject.AddComponent<DoTweenControllerEx>();
			buttonDown.Initialize(buttonDownTweenSetting);
			buttonUp = gameObject.AddComponent<DoTweenControllerEx>();
			buttonUp.Initialize(buttonUpTweenSetting);
		}
		void Start()
		{
			button = GetComponent<Button>();

		}
		void Update()
		{
		}

		void OnEnable()
		{
			// Every enable starts at unit scale, whatever scale the object had when it was
			// disabled.
			transform.localScale = Vector3.one;
		}

		public void Push(Action animeComplete)
		{
			StartCoroutine(PushProc(animeComplete));
		}

		IEnumerator PushProc(Action animeComplete)
		{
			// The handlers never read the event data, so null is fine here. The 0.2 s hold and the
			// 0.1 s tail mean animeComplete runs about 0.3 s after Push.
			OnPointerDown(null);
			yield return new WaitForSeconds(0.2f);
			OnPointerUp(null);

			yield return new WaitForSeconds(0.1f);
			if (animeComplete != null) {
				animeComplete();
			}
		}

		public void OnPointerDown(PointerEventData eventData)
		{
			// button is fetched in Start, so this handler depends on Start having run first.
			if (button.interactable)
			{
				this.onDown = true;
				this.onEnter = true;
				if (this.buttonDown != null) {
					this.buttonDown.Restart();
				}
			}
		}

		public void OnPointerEnter (PointerEventData eventData)
		{
			if (this.onDown && this.onEnter == false)
			{
				if (this.buttonDown != null) {
					this.buttonDown.Restart();
				}
				this.onEnter = true;
			}
		}

		public void OnPointerExit (PointerEventData eventData)
		{
			if (this.onDown)
			{
				if (this.buttonDown != null) {
					this.buttonDown.Pause();
				}
				if (this.buttonUp != null) {
					this.buttonUp.Restart();
				}
			}
			this.onEnter = false;
		}

		/// <summary>
		/// Plays the release tween only if the press played its tween and the pointer is still
		/// inside. If it left, OnPointerExit has already played it.
		/// </summary>
		public void OnPointerUp(PointerEventData eventData)
		{
			if (this.onDown && this.onEnter)
			{
				if (this.buttonDown != null) {
					this.buttonDown.Pause();
				}
				if (this.buttonUp != null) {
					this.buttonUp.Restart();
				}
			}
			// This is cleared even when no tween played, so Enter and Exit do nothing until the
			// next accepted press.
			this.onDown = false;
		}
	}
}
