/*
 * Shows a slider's current value, rounded down, and its maximum in two Text fields. It listens to
 * the slider from Start and updates once immediately.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Cymemex.UI.Sample {
	/// <summary>
	/// ゲージラベル.
	/// </summary>
	[RequireComponent(typeof(Slider))]
	public class UI_GaugeLabel : MonoBehaviour {
		
		// //////////////////////////////
		// MARK:参照
		
		[HeaderAttribute("Private Reference")]
		
		[SerializeField]
		private Text textValue;
		
		[SerializeField]
		private Text textMax;

		// //////////////////////////////
		// MARK:プロパティ
		
		public Slider slider {
			get;
			private set;
		}
	    
	    // //////////////////////////////
		// MARK:イベントハンドラ
		
		private void Awake() {
			// The slider is fetched in Awake so that Start can use it.
			slider = this.GetComponent<Slider>();
		}
		
		private void Start() {
			slider.onValueChanged.AddListener(UpdateLabel);
			// Initial call so the labels are right before the first value change.
			UpdateLabel(slider.value);
		}
		
		// //////////////////////////////
		// MARK:メソッド
		
		public void UpdateLabel(float value) {
			// Rounds down: 2.9 shows as "2", and -0.5 shows as "-1".
			textValue.text = "" + Mathf.FloorToInt(value);
			// The maximum is printed as a float without rounding.
			textMax.text = "" + this.slider.maxValue;
		}
	}
}
