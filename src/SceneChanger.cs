/*
 * Goes back to the previous scene and resets the camera choice to rear, or stores a character
 * index and loads the camera scene.
 */
using UnityEngine;
using Cymemex.Framework;

public class SceneChanger : MonoBehaviour {

	public void ReturnDefault()
	{
		SingletonMonoBehaviour<Core>.I.BackScene(false);
		ActiveCamera.c_state = false;
		
	}
	
	public void Change(int id)
	{
		ThumbnailChanger.ID = id;
		
		UnityEngine.SceneManagement.SceneManager.LoadScene (SceneName.Camera);
	}
}
