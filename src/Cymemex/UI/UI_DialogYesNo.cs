/*
 * A yes/no dialog. Start replaces the window controller's onYes and onNo with new events that only
 * close the dialog, which drops any listeners added before.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Cymemex.UI
{
	public class UI_DialogYesNo : UI_Dialog{

		void Start()
		{
			var wc = this.GetComponent<UI_WindowController>();
			wc.onYes = new UnityEvent();
			wc.onYes.AddListener(ButtonYes_Click);
			wc.onNo = new UnityEvent();
			wc.onNo.AddListener(ButtonNo_Click);
		}

		public void ButtonYes_Click() {
			UI_Dialog.CloseDialog(this);
		}

		public void ButtonNo_Click() {
			UI_Dialog.CloseDialog(this);
		}
	}
}
