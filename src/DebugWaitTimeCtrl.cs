/*
 * Debug toggle and number field for one time override, chosen by the serialized type:
 * DebugManager.DebugWaitTime or DebugAppearTime. Start shows the current flag and time. Toggling
 * stores the flag and then re-reads the field, so the stored time matches the field each time the
 * override is switched.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugWaitTimeCtrl : MonoBehaviour
{
    public enum Type { Wait, Appear }

    [SerializeField]
    private InputField time;
    [SerializeField]
    private Toggle checkToggle;

    [SerializeField]
    private Type type;

    // Use this for initialization
    void Start()
    {
        switch (type)
        {
            case Type.Wait:
                checkToggle.isOn = DebugManager.DebugWaitTime.IsDebugTime;
                time.text = string.Format("{0}", DebugManager.DebugWaitTime.DebugTime);
                break;

            case Type.Appear:
                checkToggle.isOn = DebugManager.DebugAppearTime.IsDebugTime;
                time.text = string.Format("{0}", DebugManager.DebugAppearTime.DebugTime);
                break;
        }

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnToggle(bool flag)
    {
        switch(type)
        {
            case Type.Wait:
                DebugManager.DebugWaitTime.IsDebugTime = flag;
                break;
            case Type.Appear:
                DebugManager.DebugAppearTime.IsDebugTime = flag;
                break;
        }

        // Re-reading here keeps the stored time in step with the field even if the field was
        // edited while the toggle was off.
        OnTimeLabelChanged();
    }

    public void OnTimeLabelChanged()
    {
        int num;
        switch (type)
        {
            case Type.Wait:
                // Only whole numbers are accepted; other text, such as a cleared field, counts as
                // 0. Zero or less becomes 1 so the time is never zero.
                DebugManager.DebugWaitTime.DebugTime = int.TryParse(time.text, out num) ? num : 0;
                if (DebugManager.DebugWaitTime.DebugTime <= 0.0f)
                {
                    DebugManager.DebugWaitTime.DebugTime = 1.0f;
                }
                break;
            case Type.Appear:
                // Same rule as the wait case: text that is not an integer becomes 0, and anything
                // at or below 0 becomes 1, so "-5" stores 1.
                DebugManager.DebugAppearTime.DebugTime = int.TryParse(time.text, out num) ? num : 0;
                if (DebugManager.DebugAppearTime.DebugTime <= 0.0f)
                {
                    DebugManager.DebugAppearTime.DebugTime = 1.0f;
                }
                break;
        }
    }
}
