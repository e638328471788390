/*
 * One album slot. SetData shows an entry's title and its thumbnail from a per-character folder
 * under Resources. It marks the entry open only if the user's memories for that character contain
 * the entry id. Closed entries are tinted gray and ignore clicks, while open ones pass their id
 * and script name to the handler given to SetOnClick.
 */
using Cymemex.Framework;
using System;
using UnityEngine;
using UnityEngine.UI;

public class PageAlbum : MonoBehaviour
{
    [SerializeField]
    private Text stillNameText;

    [SerializeField]
    private RawImage stillThumbnailImage;

    [SerializeField]
    private int stillId = -1;

    [SerializeField]
    private Action<int, string> onClickAction;

    bool isOpen;
    string script_name = string.Empty;

    public void SetData(AlbumData data)
    {
        stillId = data.id;
        stillNameText.text = data.title;
        // For example, chara_id 3 gives Image/Still/still_chara_003/.
        string path = string.Format("Image/Still/still_chara_{0:000}/",data.chara_id);
        stillThumbnailImage.texture = Resources.Load<Texture>(path + data.thumbnail_name);

        isOpen = Core.I.App.user.GetCharaData(data.chara_id).memories.Contains(data.id);

        stillThumbnailImage.color = isOpen ? Color.white : Color.gray;

        script_name = data.script_file_name;
    }

    public void SetOnClick(Action<int, string> clickAction)
    {
        onClickAction = clickAction;
    }

    public void SetActive(bool isActive)
    {
        gameObject.SetActive(isActive);
    }

    public void OnClick()
    {
        if (isOpen && onClickAction != null && stillId != -1)
            onClickAction(stillId, script_name);
    }
}
