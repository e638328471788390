/*
 * Slider gauge that changes its fill sprite by level. Each value set through the value property
 * calls updateGauge, which picks the first step threshold at or above the normalized value and
 * shows the sprite with the same index. The min and max properties write straight to the slider
 * and do not refresh the sprite.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Cymemex.UI.Sample {
	/// <summary>
	/// ゲージバリエーション.
	/// </summary>
	[RequireComponent(typeof(Slider))]
	public class UI_GaugeVariety : MonoBehaviour {
		
		// //////////////////////////////
		// MARK:インスペクタ
		
		[SerializeField]
		private Slider slider;

		/// <summary>
		/// Thresholds on a 0..1 scale, meant to be ascending and paired by index with
		/// spritesStepVariety.
		/// </summary>
		[SerializeField]
		private float[] stepVarietyNormalized;

		[SerializeField]
		private Sprite[] spritesStepVariety;
		
		// //////////////////////////////
		// MARK:プロパティ
		
		public float min {
			get {
				return this.slider.minValue;
			}
			private set {
				this.slider.minValue = value;
			}
		}
		
		public float max {
			get {
				return this.slider.maxValue;
			}
			private set {
				this.slider.maxValue = value;
			}
		}
		
		public float value {
			get {
				return this.slider.value;
			}
			private set {
				this.slider.value = value;
				
				// Each value change re-picks the fill sprite.
				updateGauge();
			}
		}
		
		// //////////////////////////////
		// MARK:メソッド
		
		public void Initialize(float value, float max, float min) {
			// Arguments come in the order value, max, min; the range is set before the value so
			// the sprite uses the new normalized position.
			this.min = min;
			this.max = max;
			this.value = value;
		}
		
		/// <summary>
		/// The minimum keeps whatever the slider already has.
		/// </summary>
		public void Initialize(float value, float max) {
			this.max = max;
			this.value = value;
		}
		
		public void SetValue(float value) {
			this.value = value;
		}
		
		private void updateGauge() {
			// With thresholds [0.3, 0.6, 1.0] and value 60 of 100, normalized 0.6 matches index 1.
			// If no threshold is at or above the value, the sprite is left unchanged.
			for (int i = 0; i < this.stepVarietyNormalized.Length; ++i) {
				if (this.stepVarietyNormalized[i] >= this.slider.normalizedValue) {
					// The fill object must carry an Image, and spritesStepVariety needs an entry
					// at index i.
					this.slider.fillRect.gameObject.GetComponent<Image>().sprite = this.spritesStepVariety[i];
					break;
				}
			}
		}
	}
}
