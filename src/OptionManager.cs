/*
 * Options screen. It shows the BGM and sound effect levels as rows of icons, saves each new level
 * and passes it to the audio players. It also opens the paid-stone check dialog, moves to other
 * screens and deletes the save. Saved levels count from 1, while the icon handlers take an index
 * counted from 0.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Cymemex.Framework;

public class OptionManager : MonoBehaviour {
    [SerializeField]
    Sprite activeIcon;
    [SerializeField]
    Sprite deactiveIcon;

    [SerializeField]
    List<Image> bgmVolumeIcon;
    [SerializeField]
    List<Image> seVolumeIcon;

    [SerializeField]
    PayPointCheckDialog payPointCheckDialog;
    [SerializeField]
    GameObject dialogBg;

    // Use this for initialization
    void Awake () {
	}
	
	// Use this for initialization
	void Start () {
		SingletonMonoBehaviour<SoundManager>.I.PlayBgm(MST_SOUND.ROW.BGM_000);

        // Applies the saved levels on entry; these calls save the user data once more as a side
        // effect.
        OnBgmVolumeChange (SingletonMonoBehaviour<Core> .I.App.user.SoundSetting.bgmLevel - 1);
        OnSeVolumeChange(SingletonMonoBehaviour<Core>.I.App.user.SoundSetting.seLevel - 1);

        dialogBg.SetActive(false);
        payPointCheckDialog.SetActive(false);
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Icons at positions up to id are lit: id 2 lights the first three and stores level 3, while
    /// an id of -1 lights none and stores level 0.
    /// </summary>
    public void OnBgmVolumeChange(int id) {
        int count = 0;
        foreach (var item in bgmVolumeIcon) {
            if (count <= id) {
                item.sprite = activeIcon;
            } else {
                item.sprite = deactiveIcon;
            }
            count++;
        }

        SingletonMonoBehaviour<Core>.I.App.user.SoundSetting.bgmLevel = id+1;
        SingletonMonoBehaviour<Core>.I.App.user.Save();

        SingletonMonoBehaviour<Core>.I.Bgm.UpdateVolume();
    }

    public void OnSeVolumeChange(int id) {
        int count = 0;
        foreach (var item in seVolumeIcon) {
            if (count <= id) {
                item.sprite = activeIcon;
            } else {
                item.sprite = deactiveIcon;
            }
            count++;
        }

        SingletonMonoBehaviour<Core>.I.App.user.SoundSetting.seLevel = id+ 1;
        SingletonMonoBehaviour<Core>.I.App.user.Save();

        // Both the one-shot and the looping effect players take the new level.
        SingletonMonoBehaviour<Core>.I.Se.UpdateVolume();
        SingletonMonoBehaviour<Core>.I.LoopSe.UpdateVolume();
    }

    public void OnBackBtn() {
		if (SingletonMonoBehaviour<Core>.I.CanChangeScene) {
            SingletonMonoBehaviour<SoundManager>.I.PlaySe(MST_SOUND.ROW.SE_001);
            SingletonMonoBehaviour<Core>.I.ChangeScene("SceneGameMain");
        }
    }

    public void OnHowToPlayBtn() {
		if (SingletonMonoBehaviour<Core>.I.CanChangeScene) {
            SingletonMonoBehaviour<SoundManager>.I.PlaySe(MST_SOUND.ROW.SE_000);
            SingletonMonoBehaviour<Core>.I.ChangeScene("SceneHowToPlay");
        }
    }

    /// <summary>
    /// The backdrop shows with the dialog, and the closed action hides it again.
    /// </summary>
    public void OnPayPointCheck() {
        dialogBg.SetActive(true);
        payPointCheckDialog.SetActive(true);
        payPointCheckDialog.Initialize();
        payPointCheckDialog.Enter();
        payPointCheckDialog.SetClosedAction(()=> {
            dialogBg.SetActive(false);
        });
    }

    /// <summary>
    /// Deletes the save as the debug screen does and starts over from the splash as on a first run,
    /// tutorial included.
    /// </summary>
    public void DeleteSave() {
		// The order is: the save is deleted, a new user is created, tutorial progress is reset,
		// the header's point display is updated, and then the splash scene loads.
		if (SingletonMonoBehaviour<Core>.I.CanChangeScene) {
            SingletonMonoBehaviour<Core>.I.App.user.Delete();
            SingletonMonoBehaviour<Core>.I.App.InitUser();
            SingletonMonoBehaviour<TutorialCtrl>.I.ResetStep();
            SingletonMonoBehaviour<CommonHeader>.I.UpdatePoint();
			SingletonMonoBehaviour<Core>.I.ChangeScene("SceneSplash");
		}
    }
}
