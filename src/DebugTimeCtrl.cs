/*
 * Debug toggle and selector for forcing the time of day through DebugManager.DebugDate. Start
 * copies the stored toggle state and resets the forced time to morning. OnValueChanged maps
 * choices 0, 1 and 2 to morning, evening and night and logs the result.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugTimeCtrl : MonoBehaviour
{
    [SerializeField]
    private Toggle checkToggle;

    // Use this for initialization
    void Start()
    {
        checkToggle.isOn = DebugManager.DebugDate.IsDebugDate;
        DebugManager.DebugDate.DebugDate = AppDefine.Date.Morning;
    }

    public void OnToggle(bool flag)
    {
        DebugManager.DebugDate.IsDebugDate = flag;
    }

    public void OnValueChanged(int result)
    {
        // Any other value keeps the previous time.
        switch (result)
        {
            case 0:
                DebugManager.DebugDate.DebugDate = AppDefine.Date.Morning;
                break;
            case 1:
                DebugManager.DebugDate.DebugDate = AppDefine.Date.Evening;
                break;
            case 2:
                DebugManager.DebugDate.DebugDate = AppDefine.Date.Night;
                break;
        }

        var printDebug = new PrintDebug();
        printDebug.Add("res", result);
        printDebug.Add("time", DebugManager.DebugDate.DebugDate);
        Debug.Log(printDebug.GetString());
    }
}
