/*
 * Copies the current width and height of the optional WidthFit and HeightFit rects into the
 * LayoutElement's minimum size. This happens once, in Start, so later size changes are not
 * followed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Cymemex.UI
{
    [RequireComponent(typeof(LayoutElement))]
    public class UI_MinSizeFitter : MonoBehaviour
    {
		public RectTransform WidthFit;
		public RectTransform HeightFit;

		void Start()
		{
			var layout =  this.GetComponent<LayoutElement>();
			if (WidthFit != null) {
				layout.minWidth = WidthFit.rect.width;
			}
			if (HeightFit != null) {
				layout.minHeight = HeightFit.rect.height;
			}
		}
    }
}
