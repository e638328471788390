/*
 * Keeps a static list of open dialogs in the order they were opened, so the last entry is the top
 * dialog. OpenDialog instantiates a prefab under the object named UICanvas and registers it.
 * CloseDialog unregisters the dialog and destroys it, either at once or from the callback of
 * UI_WindowController.Close when that component is present.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Cymemex.Library;

namespace Cymemex.UI
{
	public class UI_Dialog : MonoBehaviour
	{
		public Button backButton;

		private static List<UI_Dialog> dialogs = new List<UI_Dialog>();

		public static T OpenDialog<T>(T prefab) where T : UI_Dialog
		{
			GameObject uiCanvas = GameObject.Find("UICanvas");

			T dlg = (T)Instantiate(prefab);
			// Passing false keeps the prefab's local layout instead of its world position.
			dlg.transform.SetParent(uiCanvas.transform, false);
			dialogs.Add(dlg);

			dlg.SetUpBackButton();
			return dlg;
		}

		public static void CloseDialog(UI_Dialog dlg)
		{
			Debug.Log("DialogManger:CloseDialog:" + dlg.name);
			dialogs.Remove(dlg);

			var wc = dlg.GetComponent<UI_WindowController>();
			if (wc != null) {
				wc.Close (()=>{
					GameObject.Destroy(dlg.gameObject);
				});
			} else {
				GameObject.Destroy(dlg.gameObject);
			}
		}

		void OnDestroy()
		{
			// This also covers dialogs destroyed without CloseDialog; removing a dialog that is
			// already gone does nothing.
			dialogs.Remove(this);
		}

		public static UI_Dialog GetTopDialog()
		{
			if (dialogs.Count > 0)
				return dialogs[dialogs.Count-1];

			return null;
		}

		private void SetUpBackButton()
		{
			if (this.backButton == null) {
				// This is deferred through the Invoke extension. When both buttons are active,
				// buttonOk is checked last, so it wins.
				this.Invoke (1, () => {
					var window = this.GetComponentInChildren<UI_Window>();
					if (window != null) {
						Debug.Log(window.buttonOk.name + " / " +	window.buttonOk.gameObject.activeSelf);
						Debug.Log(window.buttonNo.name + " / " +	window.buttonNo.gameObject.activeSelf);
						if (window.buttonNo.gameObject.activeSelf) {
							this.backButton = window.buttonNo;
						}
						if (window.buttonOk.gameObject.activeSelf) {
							this.backButton =  window.buttonOk;
						}
					}
				});
			}
		}
	}
}
