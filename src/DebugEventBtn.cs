/*
 * Button in the script-check list that remembers a check type, a character id and a script id. On
 * click it sends them to AdventurManager as debug playback data and then loads the adventure
 * scene. Event checks pass EventType.None and album checks pass EventType.Album.
 */
using Cymemex.Framework;
using UnityEngine;
using UnityEngine.UI;

public class DebugEventBtn : MonoBehaviour
{
    [SerializeField]
    private Text label;

    private DebugScriptCheck.Type type;
    private int chara_id = -1;
    private string rid = string.Empty;

    public void SetActive(bool isActive)
    {
        gameObject.SetActive(isActive);
    }

    public void SetData(DebugScriptCheck.Type type, string label, int chara_id, string rid)
    {
        this.type = type;
        this.label.text = label;
        this.chara_id = chara_id;
        this.rid = rid;
    }

    public void OnClick()
    {
        // Does nothing while a scene change is already in progress.
        if (!Core.I.isChangeScene)
        {
            switch (type)
            {
                case DebugScriptCheck.Type.Event:

                    AdventurManager.SetDebugRid(AdventurManager.EventType.None, chara_id, rid);

                    break;
                case DebugScriptCheck.Type.Album:
                    AdventurManager.SetDebugRid(AdventurManager.EventType.Album, chara_id, rid);
                    break;
            }

            Core.I.ChangeScene("SceneAdventur", true);
        }
    }
}
