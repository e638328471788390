/*
 * Shows one character's album as pages of six slots and opens the adventure scene for a chosen
 * entry. SetCharaId stores the character in a static field that Start reads, so it has to be
 * called before this scene starts. Start loads that character's entries and passes them to the
 * ScrollBase Initialize, with OnPageChanged as the callback that fills each page. Every filled
 * slot gets OnClickStill as its click handler, which hands the matching entry to AdventurManager
 * and changes scene when Core allows it.
 */
using Cymemex.Framework;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AlbumManager : ScrollBase
{
    private const int MAX_ELEMENT = 6;

    private static int selectCharaId = -1;
    private List<AlbumData> AlbumDataList = new List<AlbumData>();

    public static void SetCharaId(int id)
    {
        selectCharaId = id;
    }

    private void Awake()
    {
    }

    // Use this for initialization
    private void Start()
    {
        SingletonMonoBehaviour<SoundManager>.I.PlayBgm(MST_SOUND.ROW.BGM_000);

        AlbumDataList = AlbumData.SelectCharaAlbumDataList(selectCharaId);

        Initialize(AlbumDataList, OnPageChanged, MAX_ELEMENT);
    }

    // Update is called once per frame
    private void Update()
    {
    }

    public void OnPageChanged(int index, GameObject obj)
    {
        obj.name = "Item " + index;
        var items = obj.GetComponentsInChildren<PageAlbum>(true);

        // A page is partial when the list ends before its last slot. For example, with 14 entries
        // on page 2, 14 < 18 and 14 % 6 = 2, so slots 0 and 1 show entries 12 and 13 and the other
        // four slots are hidden.
        if (AlbumDataList.Count < (index + 1) * MAX_ELEMENT)
        {
            for (int i = 0; i < MAX_ELEMENT; i++)
            {
                if (i >= (AlbumDataList.Count % MAX_ELEMENT))
                {
                    items[i].SetActive(false);
                }
                else
                {
                    var data = AlbumDataList[index * MAX_ELEMENT + i];
                    UpdateItem(items[i], data);
                }
            }
        }
        else
        {
            for (int i = 0; i < MAX_ELEMENT; i++)
            {
                var data = AlbumDataList[index * MAX_ELEMENT + i];
                UpdateItem(items[i], data);
            }
        }
    }

    public void UpdateItem(PageAlbum item, AlbumData data)
    {
        //コマをセット
        if (item != null)
        {
            item.SetActive(true);
            item.SetData(data);
            item.SetOnClick(OnClickStill);
        }
    }

    public void OnClickStill(int idx, string scriptName)
    {
        if (Core.I.CanChangeScene)
        {
            SingletonMonoBehaviour<SoundManager>.I.PlaySe(MST_SOUND.ROW.SE_000);
            // The entry is looked up by id, and First throws if no entry in the list has that id.
            AdventurManager.SetAlbumData(AlbumDataList.First(x=>x.id == idx));
            Core.I.ChangeScene("SceneAdventur", true);
        }
    }

    public void OnBackBtn()
    {
        if (Core.I.CanChangeScene)
        {
            SingletonMonoBehaviour<SoundManager>.I.PlaySe(MST_SOUND.ROW.SE_001);
            Core.I.BackScene(false);
        }
    }
}
