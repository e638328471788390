/*
 * Footer tab handler: it switches scenes through Core.I based on the name of the clicked button's
 * GameObject.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Cymemex.Framework;

namespace Cymemex.UI.Sample {

	/// <summary>
	/// フッター.
	/// </summary>
	public class UI_Footer : MonoBehaviour {

		private static Dictionary<string, int> ft;
		
		public void ButtonFooter_Click(Button sender) {
			
			// Matches on the GameObject name, so renaming a footer button breaks its case; unknown
			// names do nothing.
			switch (sender.name) {
			// This tab does not change scene.
			case "ButtonButton":
				// ボタンシーン遷移だと自分自身に帰ってくるので、遷移処理しない
				break;
			case "ButtonDialog":
				Core.I.ChangeScene("SceneUIDialog", false);
				break;
			case "ButtonScroll":
				Core.I.ChangeScene("SceneUIScrollView", false);
				break;
			case "ButtonDrag":
				Core.I.ChangeScene("SceneUIDraggable", false);
				break;
			case "ButtonEtc":
				Core.I.ChangeScene("SceneUIDialog", false);
				break;
			}
		}
	}
}
