/*
 * Drives one slot's progress slider and its gauge-max button, which are shown or hidden together,
 * and passes a tap on that button to the registered handler along with the slot index.
 */
using UnityEngine;
using UnityEngine.UI;

public class GaugeCtrl : MonoBehaviour {

    [SerializeField]
    Slider gauge;
    [SerializeField]
    GameObject gaugeMaxButton;

    public User.InstallationData instData { get; private set; }
    public System.Action<int> OnClickGaugeMaxAction { get; private set; }

    int idx = -1;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        
	}
    /// <summary>
    /// Empties the bar and binds the slot index and save data; this must run before the button is
    /// tapped, since the tap reads instData.
    /// </summary>
    public void Initialize(int idx,User.InstallationData instData) {
        gauge.value = 0f;
        this.idx = idx;
        this.instData = instData;
    }

    public void SetValue(float value) {
        gauge.value = value;

    }
    public void SetGaugeMaxAction(System.Action<int> action) {
        OnClickGaugeMaxAction = action;
    }
    public void SetGaugeActive(bool isActive) {
        gauge.gameObject.SetActive(isActive);
        gaugeMaxButton.SetActive(isActive);
    }

    public void OnGaugeMaxButton() {
        Debug.Log("Gauge Max");

		// The tap goes on only once a handler is set and the slot's character has appeared.
		if (OnClickGaugeMaxAction != null && instData.chara.isAppear == true) {
			OnClickGaugeMaxAction.Invoke (idx);
		}
    }
}
