/*
 * Greys out a button's child Images and Texts when the Button becomes non-interactable, and
 * restores them when it becomes interactable again. Start records each child's original color.
 * Update compares the Button's interactable flag with the last value seen and, only on a change,
 * sets every recorded child to either its saved color or the button's disabled color.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace Cymemex.UI {

    /// <summary>
    /// ボタン.
    /// </summary>
    [RequireComponent(typeof(Button))]
    public class UI_Button : MonoBehaviour {
    	
		// //////////////////////////////
		// MARK:ローカル
		
        private Button button;
		
		/// <summary>
		/// The button's own Image is kept out of the color maps, so the Button's color tint handles
		/// it on its own.
		/// </summary>
		private Image image;

        /// <summary>
        /// Last interactable state seen; starts true, so a button that begins disabled is greyed
        /// out on the first Update.
        /// </summary>
        private bool interactable;

        /// <summary>
        /// Original child colors, keyed by component, used to restore them on re-enable.
        /// </summary>
        private Dictionary<Image, Color> imageColorDic;

        private Dictionary<Text, Color> textColorDic;
		
		// //////////////////////////////
		// MARK:イベントハンドラ
    
		void Start() {
		
            this.button = this.GetComponent<Button>();
            this.interactable = true;
			this.image = this.GetComponent<Image>();
            this.imageColorDic = new Dictionary<Image, Color>();
            // GetComponentsInChildren also returns this object's own Image, so it is skipped here;
            // inactive children are not returned and so are not recorded.
            foreach (var child in this.transform.GetComponentsInChildren<Image>()) {
                if (child != this.image) {
                    this.imageColorDic.Add(child, child.color);
                }
            }
            this.textColorDic = new Dictionary<Text, Color>();
            // Every Text is recorded, including one on this object.
            foreach (var child in this.transform.GetComponentsInChildren<Text>()) {
                this.textColorDic.Add(child, child.color);
            }
		}
		
		void Update() {

            // Only reacts to a change, so colors set on children by other code are left alone
            // while the state stays the same.
            if (this.interactable != this.button.interactable) {
                this.interactable = this.button.interactable;

                foreach (var child in this.transform.GetComponentsInChildren<Image>()) {
                    // Components added after Start are not in the map and keep their colors.
                    if (this.imageColorDic.ContainsKey(child)) {
                        // The disabled color replaces the child's color outright, and the saved
                        // color from Start is put back when the button becomes interactable again.
                        child.color = this.interactable ? this.imageColorDic[child] : this.button.colors.disabledColor;
                    }
                }

                foreach (var child in this.transform.GetComponentsInChildren<Text>()) {
                    if (this.textColorDic.ContainsKey(child)) {
                        child.color = this.interactable ? this.textColorDic[child] : this.button.colors.disabledColor;
                    }
                }
            }
		}
    }
}
