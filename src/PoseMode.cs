/*
 * Shows and hides the pose-selection panel from two button handlers.
 */
using UnityEngine;

public class PoseMode : MonoBehaviour {

	public GameObject posemode07;
	
	public void PoseMode07Button(){
		posemode07.SetActive (true);
	}
	
	public void Return()
	{
		posemode07.SetActive (false);
	}
}
