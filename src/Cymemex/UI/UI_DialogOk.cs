/*
 * An OK dialog. Start hands onButtonOkClick to the required UI_WindowController as onOK, and
 * ButtonOk_Click closes the dialog through UI_Dialog.CloseDialog.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Cymemex.UI
{
	[RequireComponent (typeof(UI_WindowController))]
	public class UI_DialogOk : UI_Dialog{
		public UnityEvent onButtonOkClick;

		void Start()
		{
			var wc = this.GetComponent<UI_WindowController>();
			wc.onOK = onButtonOkClick;
		}

		public void ButtonOk_Click() {
			UI_Dialog.CloseDialog(this);
		}
	}
}
