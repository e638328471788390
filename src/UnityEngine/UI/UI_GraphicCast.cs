using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.UI
{
    /// <summary>
    /// Empty graphic, used as a raycast target
    /// </summary>
    public class UI_GraphicCast : Graphic
    {
        /// <summary>
        /// Clears the mesh so nothing is drawn, while the rect still receives raycasts.
        /// </summary>
        protected override void OnPopulateMesh(VertexHelper vh)
        {
            base.OnPopulateMesh(vh);
            vh.Clear();
        }
    }
}
