// Stand-in for the Adfurikun ad SDK's banner/interstitial component (no ads are shown): the
// interstitial shows nothing and reports nothing.
using UnityEngine;

public class AdfurikunUtility : MonoBehaviour
{
    /// <summary>Shows nothing; no callback is sent to obj.</summary>
    public void showIntersAd(GameObject obj, int index) { }
}
