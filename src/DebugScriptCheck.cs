/*
 * Panel that lists a character's event scripts or album entries as buttons for playback checks.
 * The caller sets the static type and chara_id before calling Initialize. Initialize sets the
 * title, fills the dropdown with every character name and selects chara_id. ButtonUpdate then
 * shows one button per entry and gives each button its script file name. chara_id is updated on
 * every selection, so the choice is kept when the panel is reopened.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DebugScriptCheck : MonoBehaviour
{
    public enum Type { Event, Album }

    [SerializeField]
    private Text title;
    [SerializeField]
    private Dropdown doropDown;

    [SerializeField]
    private List<DebugEventBtn> buttonList;

    public static int chara_id = 0;
    public static Type type { get; set; }

    public void SetActive(bool isActive)
    {
        gameObject.SetActive(isActive);
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Initialize()
    {
        switch(type)
        {
            case Type.Event:
                title.text = "イベント確認";
                break;
            case Type.Album:
                title.text = "アルバム確認";
                break;
        }
        
        var tableList = CharacterData.GetAllCharacterData();

        buttonList.ForEach(x => x.SetActive(false));

        doropDown.ClearOptions();

        foreach (var id in tableList)
        {
            doropDown.options.Add(new Dropdown.OptionData(id.name));
        }

        doropDown.value = chara_id;
        OnValueChanged(chara_id);
        doropDown.RefreshShownValue();
    }

    // ボタンの更新
    public void ButtonUpdate(int id)
    {
        chara_id = id;

        switch (type)
        {
            case Type.Event:

                List<EventData> eventDataList = EventData.GetSelectCharaEventList(id);

                buttonList.ForEach(x => x.SetActive(false));

                // buttonList must hold at least as many buttons as the character has entries,
                // otherwise indexing past its end throws.
                for (int i = 0; i < eventDataList.Count; i++)
                {
                    buttonList[i].gameObject.SetActive(true);
                    // Labels are numbered by position, so the third event is shown as Event02.
                    // Album labels add the id padded to three digits, for example "Title : 007".
                    buttonList[i].SetData(type, string.Format("Event{0:00}", i), id, eventDataList[i].script_file);
                }

                break;

            case Type.Album:

                List<AlbumData> albumDataList = AlbumData.SelectCharaAlbumDataList(id);

                buttonList.ForEach(x => x.SetActive(false));

                for (int i = 0; i < albumDataList.Count; i++)
                {
                    buttonList[i].gameObject.SetActive(true);
                    buttonList[i].SetData(type, albumDataList[i].title + " : " + string.Format("{0:000}", albumDataList[i].id), id, albumDataList[i].script_file_name);
                }

                break;
        }
    }

    public void OnValueChanged(int result)
    {
         ButtonUpdate(result);
    }

}
