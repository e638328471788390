/*
 * Dialog without its own content: Start passes the inspector-set OK event to the required window
 * controller, and ButtonOk_Click closes the dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Cymemex.UI.Sample {
	
	/// <summary>
	/// ダイアログスクロールビューフル.
	/// </summary>
	[RequireComponent(typeof(UI_WindowController))]
	public class UI_DialogScrollViewFull : UI_Dialog {

		public UnityEvent onButtonOkClick;
		
		private void Start() {
			UI_WindowController window = GetComponent<UI_WindowController>();
			window.onOK = onButtonOkClick;
		}
		
		public void ButtonOk_Click() {
			CloseDialog(this);
		}
	}
}
