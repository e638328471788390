using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Cymemex.Framework;
using NatCamU;
using Xunit;

public class CameraTests
{
    [Fact]
    public void PreviewCaptureSaveSwitchAndCharacterControls()
    {
        using (var w = new GameWorld())
        {
            w.Scenes[SceneName.Camera] = CameraScenes.Camera;
            w.Boot();
            // pose art for character 0 (TSU): page 1's second thumbnail and its pose
            Host.SetAsset("Sprites/THU/THU_TSU_PA_B", new Texture2D(2, 2) { name = "THU_TSU_PA_B" });
            var pose = new Texture2D(2, 2) { name = "CHA_TSU_PA_B" };
            Host.SetAsset("Sprites/CHA/CHA_TSU_PA_B", pose);
            ThumbnailChanger.ID = 0;
            // the photo folder is four levels above persistentDataPath: keep it inside the test's folder
            Host.SetDataPaths(Path.Combine(w.Dir, "p", "1", "2", "3", "4"), Path.Combine(w.Dir, "c"));
            Core.I.ChangeScene(SceneName.Camera);
            w.WaitScene(SceneName.Camera);
            var cam = Object.FindObjectOfType<ActiveCamera>();
            Assert.NotNull(NatCam.Preview);
            Assert.Same(NatCam.Preview, cam.RawImage.texture);
            Assert.False(cam.locked.activeSelf);
            Assert.True(cam.flashButton.gameObject.activeSelf);

            // capture with the flash chosen: the screen grab is shown for confirmation
            cam.FlashButton();
            cam.SatsueiButton();
            Assert.False(cam.mainscene.activeSelf);
            Assert.Equal(FlashMode.On, DeviceCamera.RearCamera.FlashMode);
            Assert.True(Host.FramesUntil(() => cam.picturepreview.activeSelf, 10));
            var shot = (Texture2D)cam.fakepreview.texture;
            Assert.True(cam.fakepreview.gameObject.activeSelf);
            Assert.Equal(new[] { Screen.width, Screen.height }, new[] { shot.width, shot.height });

            cam.SavePic();
            var folder = Path.Combine(w.Dir, "p", "Goes7Colle");
            Assert.True(Host.FramesUntil(() => Directory.GetFiles(folder, "*.png").Length == 1, 5));
            var saved = Directory.GetFiles(folder)[0];
            // named by date and time, each part two digits
            Assert.Matches(@"^20\d{6}_\d{6}\.png$", Path.GetFileName(saved));
            var png = new Texture2D(1, 1);
            png.LoadImage(System.IO.File.ReadAllBytes(saved));
            Assert.Equal(new[] { shot.width, shot.height }, new[] { png.width, png.height });
            Assert.Equal(shot.GetPixel(3, 3), png.GetPixel(3, 3));
            Assert.False(cam.fakepreview.gameObject.activeSelf);
            Assert.Same(NatCam.Preview, cam.RawImage.texture);
            Assert.True(Host.FramesUntil(() => cam.mainscene.activeSelf && cam.savelog.activeSelf, 40));

            // front camera hides the flash button, rear shows it again
            cam.SwitchCamera();
            Assert.Same(DeviceCamera.FrontCamera, NatCam.ActiveCamera);
            Assert.False(cam.flashButton.gameObject.activeSelf);
            Assert.True(cam.locked.activeSelf);
            Host.Frame();
            Assert.False(cam.locked.activeSelf);
            cam.SwitchCamera();
            Assert.Same(DeviceCamera.RearCamera, NatCam.ActiveCamera);
            Assert.True(cam.flashButton.gameObject.activeSelf);

            // pose thumbnails: four pages for character 0; a tap on one changes the character's pose
            var poses = Object.FindObjectOfType<ThumbnailChanger>();
            var scroll = Object.FindObjectOfType<ScrollPage>();
            Assert.Equal(4, scroll.horizontalPages);
            var thumb = poses.content.transform.Find("page1/thumbnail2/thumbnail").gameObject;
            Assert.Equal("THU_TSU_PA_B", thumb.GetComponent<RawImage>().texture.name);
            poses.Thumbnailbutton(thumb);
            Assert.Same(pose, poses.character.texture);
            // a flick of more than half a page from page 0 turns one page
            scroll.content.sizeDelta = new Vector2(300, 0);
            scroll.OnBeginDrag(new PointerEventData(null) { position = new Vector2(300, 0) });
            scroll.OnDrag(new PointerEventData(null) { delta = new Vector2(-75, 0) });
            scroll.OnEndDrag(new PointerEventData(null) { position = new Vector2(100, 0) });
            Assert.Equal(1, scroll.pagestate);

            // the character: move mode, drag, flip, scale (flip kept), OK
            var mode = Object.FindObjectOfType<CharaMoveMode>();
            var chara = mode.character.rectTransform;
            mode.CharaMove05Button();
            Host.Frames(15);
            mode.CharaMove08Button();
            Assert.True(mode.charamove09.activeSelf);
            // the mode popup shrinks along its curve (1 to 0 over 1 s) for 0.4 s, then hides
            Host.Frames(9);
            Assert.InRange(mode.charamove08.transform.localScale.x, .65f, .8f);
            Assert.True(Host.FramesUntil(() => !mode.charamove08.activeSelf, 10));
            System.Action<float> drag = dx => Object.FindObjectOfType<CharaMoveProcess>().OnDrag(new PointerEventData(null) { delta = new Vector2(dx, 0) });
            drag(100);
            Assert.Equal(50f, chara.localPosition.x);
            // up to the limit (200), no further; from there a drag back toward the centre applies
            for (int i = 0; i < 4; i++) drag(100);
            Assert.Equal(200f, chara.localPosition.x);
            drag(-100);
            Assert.Equal(150f, chara.localPosition.x);
            mode.CharaMove09_ReversalButton();
            Assert.Equal(-1f, chara.localScale.x);
            Object.FindObjectOfType<CharaScaleChanger>().LargeButton();
            Assert.Equal(new Vector3(-1.2f, 1.2f, 1), chara.localScale);
            mode.CharaMove09_OKButton();
            Assert.True(cam.mainscene.activeSelf);
            Assert.False(mode.charamove09.activeSelf);
        }
    }
}
