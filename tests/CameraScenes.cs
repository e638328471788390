/*
 * Builds the camera screen from a blank ActiveCamera. It hides the preview, the save log and the
 * fake preview, then hangs the character image and the controllers that act on it beneath. Each
 * controller gets the same RawImage as its character, and fields named by string are filled
 * through GameWorld's Set.
 */
using UnityEngine;
using UnityEngine.UI;
using static GameWorld;

/// <summary>Scene builders for the camera screen.</summary>
public static class CameraScenes
{
    /// <summary>Camera: ActiveCamera over its preview, with the character and its move, scale and drag controls.</summary>
    public static void Camera()
    {
        Host.Blank<ActiveCamera>(c =>
        {
            c.picturepreview.SetActive(false);
            c.savelog.SetActive(false);
            c.fakepreview.gameObject.SetActive(false);
            var chara = Host.Child<RawImage>(c, "character");
            var mode = Host.Child<CharaMoveMode>(c);
            mode.character = chara;
            mode.mainscene05 = c.mainscene;
            // The mode popup needs a PopupAnimation with its RectTransform and the object it hides
            // when done.
            var popup = mode.charamove08.AddComponent<PopupAnimation>();
            Set(popup, "rectTransform", mode.charamove08.AddComponent<RectTransform>());
            Set(popup, "finishgameobject", mode.charamove08);
            mode.charamove08.SetActive(false);
            mode.charamove09.SetActive(false);
            var scale = Host.Child<CharaScaleChanger>(c);
            scale.character = chara;
            Set(scale, "smallscale", new Vector3(.8f, .8f, 1));
            Set(scale, "midiumscale", Vector3.one);
            Set(scale, "largescale", new Vector3(1.2f, 1.2f, 1));
            var drag = Host.Child<CharaMoveProcess>(c);
            drag.character = chara;
            // Speed 2 and limit 200 give the test's numbers: a drag of 100 moves the character 50,
            // and x stops at 200.
            Set(drag, "charamovespeed", 2);
            Set(drag, "widthlimit", 200f);
            // the pose picker: ThumbnailChanger's four pages of four thumbnails in a ScrollPage
            var poses = Host.Child<ThumbnailChanger>(c);
            poses.character = chara;
            var scroll = Host.Child<ScrollPage>(poses);
            scroll.content = Host.Child<RectTransform>(scroll, "content");
            // The scroll button is pointed back at the ScrollPage's object.
            scroll.scrollbutton_cs.AddComponent<ScrollButton>().scrollpage_cs = scroll.gameObject;
            poses.scrollpage_cs = scroll.gameObject;
            poses.content = scroll.content.gameObject;
            // Four pages of four thumbnails, each with an inner thumbnail image and a wak image,
            // under the paths the changer fills in.
            for (int i = 1; i <= 4; i++)
            {
                var page = Host.Child<RectTransform>(scroll.content, "page" + i);
                for (int j = 1; j <= 4; j++)
                {
                    var thumbnail = Host.Child<RawImage>(page, "thumbnail" + j);
                    Host.Child<RawImage>(thumbnail, "thumbnail");
                    Host.Child<RawImage>(thumbnail, "wak");
                }
            }
        });
    }
}
