using UnityEngine;
using UnityEngine.UI;

namespace Cymemex.UI
{
	public class UI_DialogYesNo : UI_Dialog{

		/// <summary>
		/// Yes and No both only close the dialog. Neither records which one was chosen.
		/// </summary>
		public void ButtonYes_Click() {
			UI_Dialog.CloseDialog(this);
		}

		public void ButtonNo_Click() {
			UI_Dialog.CloseDialog(this);
		}
	}
}
