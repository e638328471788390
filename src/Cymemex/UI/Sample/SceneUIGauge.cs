/*
 * Sets up the gauge sample: three sliders with fixed starting values, a stepped-sprite gauge and a
 * number spinner, both starting at 60 of 100, and a smoothly animated gauge starting at 30 of 100.
 * Spinner changes are forwarded to the stepped gauge, and button clicks pass an integer target to
 * the smooth gauge.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Cymemex.UI.Sample {
	
	/// <summary>
	/// サンプルシーン・ユーザーインターフェース・ゲージ.
	/// </summary>
	public class SceneUIGauge : MonoBehaviour {

		[SerializeField]
		private Slider sliderGauge1;
		
		[SerializeField]
		private Slider sliderGauge2;
		
		[SerializeField]
		private Slider sliderGauge3;
		
		[SerializeField]
		private UI_GaugeVariety gaugeVariety;
		
		[SerializeField]
		private UI_Spinner spinnerGauge;

		[SerializeField]
		private UI_GaugeSmooth gaugeGradually;
		
		/// <summary>
		/// 開始時に呼ばれます.
		/// </summary>
		private void Start () {
	
			sliderGauge1.value = 0.6f;
			
			sliderGauge2.value = 0.6f;
			
			// The range is set before the value, so 2 lies inside 0..7.
			sliderGauge3.minValue = 0.0f;
			
			sliderGauge3.maxValue = 7.0f;
			
			sliderGauge3.value = 2.0f;

			float MaxValue = 100.0f;
			
			float DefaultValue = 60.0f;
			
			// The two-argument overload sets only the maximum, so the minimum stays whatever the
			// slider already has.
			this.gaugeVariety.Initialize(DefaultValue, MaxValue);
			
			// The spinner takes integers, so the float values are truncated; 100.0 and 60.0
			// convert exactly.
			this.spinnerGauge.Max = (int)MaxValue;
			
			this.spinnerGauge.Value = (int)DefaultValue;
			
			// Starts the smooth gauge at half the default, 60 / 2 = 30.
			this.gaugeGradually.Initialize(DefaultValue/2.0f, MaxValue);
		}
		
		/// <summary>
		/// 更新時に呼ばれます.
		/// </summary>
		private void Update () {
			
		}
		
		/// <summary>
		/// スピナー(数値入力欄)が変更したら呼ばれます.
		/// </summary>
		public void Spinner_Change(UI_Spinner spinner) {
			
			// Keeps the stepped gauge in step with the spinner's integer value.
			gaugeVariety.SetValue(spinner.Value);
		}

	    public void ButtonValueNum_Click(int num) {
			// Sets the smooth gauge's target; the slider then eases toward it frame by frame.
			gaugeGradually.SetValue(num);
	    }
	}
}
