/*
 * Sets the GridLayoutGroup's cell width and height from the sizes of WidthFit and HeightFit. Start
 * runs Exec once, and Exec can be called again after those rects change.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Cymemex.UI
{
    [RequireComponent(typeof(GridLayoutGroup))]
    public class UI_MinSizeFitterGrid : MonoBehaviour
    {
        public RectTransform WidthFit;
        public RectTransform HeightFit;

        void Start()
        {
			this.Exec();
        }

        public void Exec()
        {
            var layout = this.GetComponent<GridLayoutGroup>();
            if (WidthFit != null)
            {
				// Each axis is written on its own, so a missing reference leaves that axis at its
				// current cell size.
				layout.cellSize = new Vector2(WidthFit.rect.width , layout.cellSize.y);
            }
            if (HeightFit != null)
            {
				layout.cellSize = new Vector2(layout.cellSize.x , HeightFit.rect.height);
            }
        }
    }
}
