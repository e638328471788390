/*
 * Turns the Button on the same object into a scene switch: Start adds a click listener that asks
 * Core.I to change to the scene named in sceneName.
 */
using UnityEngine;
using UnityEngine.UI;
using Cymemex.Framework;

namespace Cymemex.UI.Sample {
	/// <summary>
	/// ボタンシーン変更.
	/// </summary>
	[RequireComponent(typeof(Button))]
	public class UI_ButtonSceneChange : MonoBehaviour {
		
		// //////////////////////////////
		// MARK:インスペクタ
		
		/// <summary>
		/// 変更先シーン名.
		/// </summary>
		[Tooltip("変更先シーン名")]
		public string sceneName;
	
		// //////////////////////////////
		// MARK:イベントハンドラ
		
		/// <summary>
		/// 開始時に呼ばれます.
		/// </summary>
		void Start() {
			var button = GetComponent<Button>();
			
			// The lambda reads sceneName when clicked, so a change to the field after Start still
			// takes effect.
			button.onClick.AddListener(() => {
				Core.I.ChangeScene(sceneName, false);
			});
		}
	}
}
