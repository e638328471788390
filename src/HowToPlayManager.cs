/*
 * Builds the how-to-play pages. Start copies every row of the how-to-play table into a list of id,
 * title and message, then hands the list and a page callback to the scroll base. When the scroll
 * base creates a page object for an index, the callback names that object and fills its
 * PageHowToPlay component from the list entry at the same index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Cymemex.Framework;

public class HowToPlayManager : ScrollBase {
    const int MAX_ELEMENT = 1;

	// Use this for initialization
	void Awake () {
		
	}

    public class HTPData {
        public int Id = 0;
        public string title = string.Empty;
        public string msg = string.Empty;
    }

    List<HTPData> dataList = new List<HTPData>();

    // Use this for initialization
    void Start() {
        SingletonMonoBehaviour<SoundManager>.I.PlayBgm(MST_SOUND.ROW.BGM_000);

        //遊び方一覧を取ってくる
        for (int i = 0; i < SingletonMonoBehaviour<Core>.I.App.HowToPlayDb.count; i++) {
            // Columns 0, 1 and 2 hold the id, title and message. The list is complete before the
            // scroll base is initialized, so every index it asks for already exists.
            HTPData data = new HTPData();
            data.Id = SingletonMonoBehaviour<Core>.I.App.HowToPlayDb.getInt(i, 0);
            data.title = SingletonMonoBehaviour<Core>.I.App.HowToPlayDb.getStr(i, 1);
            data.msg = SingletonMonoBehaviour<Core>.I.App.HowToPlayDb.getStr(i, 2);
            dataList.Add(data);
        }

        //初期化
        this.Initialize(dataList, OnPageChanged, MAX_ELEMENT);
    }

    // Update is called once per frame
    void Update() {
    }

    /// <summary>
    /// 遊び方ごとプレハブがcreateされたときに呼ばれる
    /// </summary>
    /// <param name="index"></param>
    /// <param name="obj"></param>
    public void OnPageChanged(int index, GameObject obj) {
        obj.name = "Item " + index.ToString();

        // The page prefab must carry a PageHowToPlay component, and index must fall within the
        // loaded list.
        var ctrl = obj.GetComponent<PageHowToPlay>();

        ctrl.UpdatePage(dataList[index]);
    }

    public void OnBackBtn() {
		if (SingletonMonoBehaviour<Core>.I.CanChangeScene) {
			SingletonMonoBehaviour<SoundManager>.I.PlaySe(MST_SOUND.ROW.SE_001);
			SingletonMonoBehaviour<Core>.I.BackScene();
		}
    }

}
