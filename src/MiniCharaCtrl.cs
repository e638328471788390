/*
 * Makes a mini character blink at random intervals. Initialize sets a first wait of 5 to 10
 * seconds; Update counts it down and, on reaching zero, fires the animator's blink trigger and
 * draws the next wait.
 */
using UnityEngine;

public class MiniCharaCtrl : MonoBehaviour {

	const float INTERVAL_MIN = 5f;
	const float INTERVAL_MAX = 10f;

	Animator _animator;
	public Animator animator {
		// Fetched on first use and then cached.
		get {
			if (_animator == null)
			{
				_animator = GetComponent<Animator> ();
			}
			return _animator;
		}
	}
	float blinkInterval;

    public void Initialize() {
        blinkInterval = Random.Range(INTERVAL_MIN, INTERVAL_MAX);
    }

	// Update is called once per frame
	void Update () {
		if (blinkInterval >= 0) {
			blinkInterval -= Time.deltaTime;
			if (blinkInterval <= 0) {
				blinkInterval = Random.Range (5f, 10f);
				PlayBlink ();
			}
		}
	}

	public void PlayBlink() {
		animator.SetTrigger ("isBlink");
	}
}
