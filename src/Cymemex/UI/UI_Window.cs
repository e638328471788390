using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Cymemex.Library;

namespace Cymemex.UI
{
	public class UI_Window : MonoBehaviour
	{
		/// <summary>
		/// ウィンドウオブジェクト
		/// </summary>
		[Tooltip("ウィンドウオブジェクト")]
		public GameObject window;


		/// <summary>
		/// タイトル
		/// </summary>
		[Tooltip("タイトル")]
		public GameObject title;


		/// <summary>
		/// OK ボタン
		/// </summary>
		[Tooltip("OK ボタン")]
		public Button buttonOk;

		/// <summary>
		/// はい ボタン
		/// </summary>
		[Tooltip("Yes ボタン")]
		public Button buttonYes;

		/// <summary>
		/// いいえ ボタン
		/// </summary>
		[Tooltip("No ボタン")]
		public Button buttonNo;


		/// <summary>
		/// 開始アニメーション。
		/// </summary>
		[Tooltip("開始アニメーション。")]
		public DoTweenControllerSetting openTween;


		/// <summary>
		/// 終了アニメーション。
		/// </summary>
		[Tooltip("終了アニメーション。")]
		public DoTweenControllerSetting closeTween;


		/// <summary>
		/// All three buttons start hidden, and UI_WindowController.Start shows the ones its Type
		/// needs. Each reference must be assigned in the prefab.
		/// </summary>
		void Awake()
		{
			buttonOk.gameObject.SetActive(false);
			buttonYes.gameObject.SetActive(false);
			buttonNo.gameObject.SetActive(false);
		}
	}
}
