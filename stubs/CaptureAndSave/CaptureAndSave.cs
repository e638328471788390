// Stand-in for the CaptureAndSave plug-in component (screenshots saved to the device gallery): the game
// only holds a reference to it (ActiveCamera's captureandsave field) and calls nothing on it, so it is
// a plain component with no members.
using UnityEngine;

public class CaptureAndSave : MonoBehaviour
{
}
