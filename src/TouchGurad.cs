/*
 * Keeps one guard object alive across scenes and shows or hides it on request, skipping SetActive
 * when the state already matches.
 */
using UnityEngine;
using UnityEngine.UI;
using Cymemex.Framework;

public class TouchGurad : SingletonMonoBehaviour<TouchGurad> {
	
	void Awake () {
		if (checkInstance ()) {
			DontDestroyOnLoad (this.gameObject);
		}
	}
	public void SetActive(bool isActive){
		if (this.gameObject.activeSelf != isActive) {
			this.gameObject.SetActive (isActive);
		}
	}
}
