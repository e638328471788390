/*
 * Keeps three sample settings in step with UI toggles: a single on/off value, a set of three
 * independent options stored as bit flags, and a one-of-three choice. Start seeds the fields and
 * then pushes them onto the toggles. The three public click handlers take the toggle that fired,
 * read its isOn state back into the matching field and log the result. The toggle fields must be
 * assigned in the inspector because Start and the handlers read them directly.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Cymemex.UI.Sample {
	
	/// <summary>
	/// サンプルシーン・ユーザーインターフェース・チェックボックス.
	/// </summary>
	public class SceneUICheckbox : MonoBehaviour {
		
		[SerializeField]
		private Toggle toggleCheckbox;
		
		[SerializeField]
		private Toggle toggleCheckboxMulti1;
		
		[SerializeField]
		private Toggle toggleCheckboxMulti2;
		
		[SerializeField]
		private Toggle toggleCheckboxMulti3;
		
		[SerializeField]
		private Toggle toggleRadio1;
		
		[SerializeField]
		private Toggle toggleRadio2;
		
		[SerializeField]
		private Toggle toggleRadio3;
		
		// //////////////////////////////
		// MARK:ローカル
		
		private bool settingFirst;
		
		/// <summary>
		/// Each option has its own bit (1, 2, 4), so any mix fits in one value; OptionA | OptionC
		/// is 1 | 4 = 5.
		/// </summary>
		[Flags]
		public enum SampleCehckboxMultiOption {
			None = 0,
			OptionA = 1 << 0,
			OptionB = 1 << 1,
			OptionC = 1 << 2
		}
		/// <summary>
		/// Bit set holding which of the three multi toggles are on.
		/// </summary>
		private SampleCehckboxMultiOption settingSecond;
		
		/// <summary>
		/// Plain values rather than bits, because only one of these options is held at a time.
		/// </summary>
		public enum SampleRadiobuttonOption {
			None = 0,
			OptionA = 1,
			OptionB = 2,
			OptionC = 3
		}
		private SampleRadiobuttonOption settingThird;
		
		// //////////////////////////////
		// MARK:イベントハンドラ
		
		private void Start() {
			
			// Fields are set before the toggles, and the toggles are set from the fields, so the
			// UI starts out matching the stored state.
			settingFirst = true;
			
			// 1つ目を除いて何かしらにチェック済(オプション)
			settingSecond = SampleCehckboxMultiOption.OptionA | SampleCehckboxMultiOption.OptionC;
			
			settingThird = SampleRadiobuttonOption.OptionA;
			
			toggleCheckbox.isOn = settingFirst;
			// A toggle is on when its bit is set: with settingSecond = 5, Multi1 and Multi3 start
			// on and Multi2 starts off.
			toggleCheckboxMulti1.isOn = (settingSecond & SampleCehckboxMultiOption.OptionA) != 0;
			toggleCheckboxMulti2.isOn = (settingSecond & SampleCehckboxMultiOption.OptionB) != 0;
			toggleCheckboxMulti3.isOn = (settingSecond & SampleCehckboxMultiOption.OptionC) != 0;
			// Only the toggle whose value equals settingThird is turned on; None would leave all
			// three off.
			toggleRadio1.isOn = settingThird == SampleRadiobuttonOption.OptionA;
			toggleRadio2.isOn = settingThird == SampleRadiobuttonOption.OptionB;
			toggleRadio3.isOn = settingThird == SampleRadiobuttonOption.OptionC;
		}
		
		private void Update() {
			
		}
		
		// //////////////////////////////
		// MARK:メソッド
		
		public void ToggleCheckbox_Click(Toggle toggle) {
			
			Debug.Log(toggle.gameObject.name + " は " + toggle.isOn);
			
			settingFirst = toggle.isOn;
			
			Debug.Log("settingFirst は " + settingFirst);
		}
		
		public void ToggleCheckboxMulti_Click(Toggle toggle) {
			
			Debug.Log(toggle.gameObject.name + " は " + toggle.isOn);
			
			SampleCehckboxMultiOption target;
			// The sender is matched by reference to one of the three fields; any other toggle
			// returns without changing settingSecond.
			if (toggle == toggleCheckboxMulti1) {
				target = SampleCehckboxMultiOption.OptionA;
			} else if (toggle == toggleCheckboxMulti2) {
				target = SampleCehckboxMultiOption.OptionB;
			} else if (toggle == toggleCheckboxMulti3) {
				target = SampleCehckboxMultiOption.OptionC;
			} else {
				return;
			}
			
			if (toggle.isOn) {
				settingSecond |= target;
			} else {
				// Clears only the target bit: 5 & ~4 gives 1, so OptionA stays set.
				settingSecond = settingSecond & ~target;
			}
			
			Debug.Log("settingSecond は " + settingSecond);
		}
		
		public void ToggleRadioButton_Click(Toggle toggle) {
			Debug.Log(toggle.gameObject.name + " は " + toggle.isOn);
			
			// Calls for a toggle turning off are ignored, so settingThird follows the toggle that
			// was last switched on.
			if (toggle.isOn) {
				SampleRadiobuttonOption target;
				if (toggle == toggleRadio1) {
					target = SampleRadiobuttonOption.OptionA;
				} else if (toggle == toggleRadio2) {
					target = SampleRadiobuttonOption.OptionB;
				} else if (toggle == toggleRadio3) {
					target = SampleRadiobuttonOption.OptionC;
				} else {
					return;
				}
				
				settingThird= target;
				
				Debug.Log("settingThird は " + settingThird);
			}
		}
	}
}
