/*
 * Slider gauge that eases toward a target value. value holds the target; the first assignment
 * after Initialize also snaps the slider to it. Update then moves the slider 10% of the remaining
 * gap each frame and snaps it once the gap is under 1. Initialize must run after Awake, because it
 * writes to the slider.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Cymemex.UI.Sample {
	/// <summary>
	/// ゲージスムーズ.
	/// </summary>
	[RequireComponent(typeof(Slider))]
	public class UI_GaugeSmooth : MonoBehaviour {
		
		// //////////////////////////////
		// MARK:プロパティ
		
		public Slider slider {
			get;
			private set;
		}
		
		public float value {
			get {
				return this.value_;
			}
			private set {
				this.value_ = value;
				
				// Only the first set after Initialize jumps straight to the value; later sets
				// leave the slider to animate.
				if (this.initValue) {
					this.initValue = false;
					this.slider.value = value;
				}
			}
		}
		
		// //////////////////////////////
		// MARK:ローカル
		
		private float value_;
		
		/// <summary>
		/// True from the start, so the very first set also snaps the slider.
		/// </summary>
		private bool initValue = true;
		
		// //////////////////////////////
		// MARK:イベントハンドラ
		
		private void Awake() {
			slider = this.GetComponent<Slider>();
		}
	    
		private void Update() {
			
			if (slider.value != value) {
				
				// Covers 10% of the gap per frame: from 30 toward 80, the slider moves to 35, then
				// 39.5, and so on. Speed depends on frame rate.
				slider.value = Mathf.Lerp(slider.value, value, 0.1f);
				
				// The snap threshold is 1 in slider units, so on a 0..1 range any target is
				// reached on the first frame.
				if (Mathf.Abs(slider.value - value) < 1f) {
					slider.value = value;
				}
			}
		}
		
		// //////////////////////////////
		// MARK:メソッド
		
		public void Initialize(float value, float maxValue) {
			// Minimum is fixed at 0.
			Initialize(value, 0.0f, maxValue);
		}
		
		public void Initialize(float value, float minValue, float maxValue) {
			// Set before the value, so the assignment below snaps the slider instead of animating.
			this.initValue = true;
			
			slider.minValue = minValue;
			slider.maxValue = maxValue;
			// The slider may clamp the value to the new range, but value_ keeps the unclamped
			// target.
			this.value = value;
		}
		
		public void SetValue(float value) {
			this.value = value;
		}
	}
}
