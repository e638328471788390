/*
 * Builds a framed window at Start by cloning the window prefab under this object, sizing and
 * placing it from the contents, moving the contents inside it, and setting the title and buttons
 * from the inspector fields. Clicks are forwarded to onOK, onYes and onNo. Opening plays openTween
 * through a DoTweenControllerEx added here, calling onStart before and onOpened after. Close
 * disables the buttons and plays closeTween the same way before calling its callback.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Cymemex.Library;
using System;

namespace Cymemex.UI
{
	public class UI_WindowController : MonoBehaviour
	{
		/// UI_Window 関連

		/// <summary>
		/// 設置するウィンドウプレハブ。
		/// </summary>
		[Tooltip("設置するウィンドウプレハブ。")]
		public UI_Window prefabWindow;

		/// <summary>
		/// ウィンドウ配下に配置する GameObject 。
		/// </summary>
		[Tooltip("ウィンドウ配下に配置する GameObject 。")]
		public GameObject contents;


		/// <summary>
		/// ウィンドウタイプ。
		/// </summary>
		[Tooltip("ウィンドウタイプ。")]
		public Type type;

		/// <summary>
		/// サイズ。
		/// </summary>
		public Vector2 size {get;set;}

		/// <summary>
		/// タイトルの設定。空欄はタイトル非表示。
		/// </summary>
		[Tooltip("タイトルの設定。空欄はタイトル非表示。")]
		public string title  = string.Empty;

		/// <summary>
		/// UI_Window
		/// </summary>
		public UI_Window uiWindow {get;set;}

		/// <summary>
		/// OK ボタンクリック時のコールバック。
		/// </summary>
		public UnityEvent onOK {get;set;}

		/// <summary>
		/// Yes ボタンクリック時のコールバック。
		/// </summary>
		public UnityEvent onYes {get;set;}

		/// <summary>
		/// No ボタンクリック時のコールバック。
		/// </summary>
		public UnityEvent onNo {get;set;}


		/// <summary>
		/// ウィンドウ動作開始時にスクロールを停止して 動作終了時に動作を再開させます。<br />
		/// 問題があった場合は falseにして下さい。
		/// </summary>
		[Tooltip("開始アニメーション時にスクロールを止めます。問題があった場合は チェックを外して下さい。")]
		public bool openingScrollStop = true;

		/// <summary>
		/// ウィンドウが出現し始めた際のコールバック。
		/// </summary>
		public System.Action onStart {get;set;}

		/// <summary>
		/// ウィンドウが出現し終わった際のコールバック。
		/// </summary>
		public System.Action onOpened {get;set;}


		private DoTweenControllerEx tween;

		void Awake()
		{
			contents.SetActive(false);
		}

		void Start()
		{
			contents.SetActive(true);

			// UI_Windowの設定
			if(contents != null)
			{
				// サイズ
				RectTransform rect = contents.GetComponent<RectTransform>();
				if(rect != null)
				{
					// The window frame is sized from the contents' sizeDelta; without a
					// RectTransform, size keeps its zero default.
					size = rect.sizeDelta; 
				}
			}

			if(prefabWindow != null)
			{
				// The clone is parented with worldPositionStays false, so its own local layout is
				// kept under this object.
				uiWindow = prefabWindow.gameObject.Instantiate().GetComponent<UI_Window>();
				uiWindow.transform.SetParent(this.transform, false);
				uiWindow.transform.localScale = Vector3.one;
				uiWindow.window.GetComponent<RectTransform>().sizeDelta = new Vector2(size.x, size.y);
				// The window takes the contents' local position, and then the contents are zeroed
				// and moved inside it, so the window sits where the contents were placed and the
				// contents sit at its origin.
				uiWindow.window.transform.localPosition = contents.transform.localPosition;
				contents.transform.localPosition = Vector3.zero;

				contents.transform.SetParent(uiWindow.window.transform, false);
			}
			
			// タイトル
			if(!string.IsNullOrEmpty(title))
			{
				uiWindow.title.gameObject.SetActive(true);
				uiWindow.title.GetComponentInChildren<Text>().text = title;
			}
			else
			{
				uiWindow.title.gameObject.SetActive(false);
			}

			// コールバック
			uiWindow.buttonOk.onClick.AddListener(() => 
				{
					// Callbacks are looked up at click time, so they may be assigned after Start,
					// and an unset callback makes the click do nothing.
					if(onOK != null)
					{
						onOK.Invoke();
					}
				});

			uiWindow.buttonYes.onClick.AddListener(() => 
				{
					if(onYes != null)
					{
						onYes.Invoke();
					}
				});

			uiWindow.buttonNo.onClick.AddListener(() => 
				{
					if(onNo != null)
					{
						onNo.Invoke();
					}
				});

			// 各ボタンの初期設定
			switch(type)
			{
			// Only the buttons for the chosen type are shown; UI_Window's Awake hides all three
			// first.
			case Type.Ok:
				uiWindow.buttonOk.gameObject.SetActive(true);
				break;
			case Type.YesNo:
				uiWindow.buttonYes.gameObject.SetActive(true);
				uiWindow.buttonNo.gameObject.SetActive(true);
				break;
			}


			//=================
			//
			// Window 処理
			//
			//=================
			//scrollStop
			if(openingScrollStop && uiWindow.openTween != null)
			{
				// Scrolls are disabled only when an open tween will run, since only that tween's
				// onComplete enables them again.
				foreach(var scroll in this.GetComponentsInChildren<ScrollRect>())
				{
					scroll.enabled = false;
				}
			}

			// 出現開始
			if(onStart != null)
			{
				onStart.Invoke();
			}

			//=================
			//
			// オープンアニメーション
			//
			//=================
			if(uiWindow.openTween != null)
			{
				// Kept in tween so that Close reuses the same component rather than adding a
				// second one.
				tween = this.gameObject.AddComponent<DoTweenControllerEx>();

				tween.baseTarget = uiWindow.window;
				tween.onComplete = new UnityEvent();
				tween.onComplete.AddListener(() => 
					{
						//scrollStop
						if(openingScrollStop)
						{
							foreach(var scroll in this.GetComponentsInChildren<ScrollRect>())
							{
								scroll.enabled = true;
							}
						}

						// 出現完了
						if(onOpened != null)
						{
							onOpened.Invoke();
						}
					});
				tween.Initialize(uiWindow.openTween);
				tween.Play();
			}
			else if(onOpened != null)
			{
				// 出現完了
				onOpened.Invoke();
			}

		}

		/// <summary>
		/// ウィンドウを閉じる
		/// onClose : クローズ時に呼ばれるコールバック。 非アクティブになる前に呼ばれます。
		/// </summary>
		public void Close(System.Action onClose = null)
		{
			// 自己配下の UIボタンを無効にする
			foreach(var button in this.GetComponentsInChildren<Button>())
			{
				// Disabling each still-interactable Button component stops it from reacting to
				// clicks while the close animation plays.
				if(button.interactable)
				{
					Debug.Log("Remove:" + button.name);
					button.enabled = false;
				}
			}

			//=================
			//
			// Close アニメーション
			//
			//=================
			if(uiWindow.closeTween != null)
			{
				if(tween == null)
				{
					tween = this.gameObject.AddComponent<DoTweenControllerEx>();	
				}

				tween.baseTarget = uiWindow.window;
				tween.Initialize(uiWindow.closeTween);
				// A fresh UnityEvent replaces the opening listeners, so scroll re-enabling and
				// onOpened do not run again when the close tween finishes.
				tween.onComplete = new UnityEvent();
				tween.onComplete.AddListener(() => 
						{
							if(onClose != null)
							{
								onClose.Invoke();
							}
						});
				tween.Play();
			}
			else if(onClose != null)
			{
				// With no close tween the callback runs at once; this method itself neither
				// deactivates nor destroys the window.
				onClose.Invoke();
			}
		}


		/// <summary>
		/// ウィンドウウの種類。
		/// </summary>
		public enum Type
		{
			/// <summary>
			/// OKボタンのみ。
			/// </summary>
			Ok,

			/// <summary>
			/// YesNoボタンタイプ。
			/// </summary>
			YesNo,
		}

	}
}
