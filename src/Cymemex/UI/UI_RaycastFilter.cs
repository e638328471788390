/*
 * Accepts a raycast only when the screen point lies within radius of the transform's position.
 */
using UnityEngine;

namespace Cymemex.UI
{
    public class UI_RaycastFilter : MonoBehaviour, ICanvasRaycastFilter
    {
        public float radius = 50f;

        public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
        {
            return Vector2.Distance(sp, transform.position) < radius;
        }
    }
}
