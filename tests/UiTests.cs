using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using Cymemex.Library;
using Cymemex.UI;
using Cymemex.UI.Sample;
using DG.Tweening;
using Cymemex.Framework;
using Xunit;
using static Cymemex.Library.DoTweenController.TweenType;

public class UiTests
{
    static void Near(float expected, float actual) { Assert.InRange(actual, expected - 0.01f, expected + 0.01f); }
    static void Near(Vector3 expected, Vector3 actual) { Near(expected.x, actual.x); Near(expected.y, actual.y); Near(expected.z, actual.z); }

    /// <summary>Boots without the splash (so nothing moves on by itself) and goes to the scene through the game's own scene change.</summary>
    static GameWorld Open(string scene, System.Action build = null)
    {
        var w = new GameWorld();
        w.Scenes.Remove("SceneSplash");
        if (build != null) w.Scenes[scene] = build;
        w.Boot();
        Core.I.ChangeScene(scene);
        w.WaitScene(scene);
        return w;
    }

    [Fact]
    public void TweenSettingPlaysStepsWithDelaysEasesAndLoopsThenCompletes()
    {
        using (var w = Open("SceneUITween"))
        {
            Image panel = null; Text label = null; int done = 0;
            var ctl = Host.Blank<DoTweenControllerEx>(c =>
            {
                panel = Host.Child<Image>(c, "Panel");
                label = Host.Child<Text>(panel, "Label");
                panel.rectTransform.anchoredPosition = new Vector2(10, 20);
                c.baseTarget = panel.gameObject;
                c.onComplete = new UnityEvent();
                c.onComplete.AddListener(() => done++);
                // 0-1 s move and (joined) scale; rotate after a 0.5 s delay; then fade and colours together: 2.5 s, twice
                c.setting = UiScenes.Setting(2, LoopType.Restart, true,
                    UiScenes.Step(Move, 1, v: new Vector3(100, 50, 0)),
                    UiScenes.Step(Scale, 1, join: true, v: new Vector3(2, 2, 1), ease: Ease.InQuad),
                    UiScenes.Step(Rotate, 0.5f, 0.5f, v: new Vector3(0, 0, 90)),
                    UiScenes.Step(Alpha, 0.5f, value: 0),
                    UiScenes.Step(ImageColor, 0.5f, join: true, color: new Color(1, 0, 0, 1)),
                    UiScenes.Step(TextColor, 0.5f, join: true, color: new Color(0, 0, 1, 1), target: label.gameObject));
            });
            var rt = panel.rectTransform;
            Host.Frames(4, 0.125f);  // 0.5 s
            Near(new Vector3(60, 45, 0), rt.localPosition);
            Near(new Vector3(1.25f, 1.25f, 1), rt.localScale);
            Host.Frames(8, 0.125f);  // 1.5 s: moved and scaled, the rotation still in its delay
            Near(new Vector3(110, 70, 0), rt.localPosition);
            Near(new Vector3(2, 2, 1), rt.localScale);
            Near(0, rt.eulerAngles.z);
            Host.Frames(2, 0.125f);  // 1.75 s
            Near(45, rt.eulerAngles.z);
            Host.Frames(4, 0.125f);  // 2.25 s: half faded
            Near(90, rt.eulerAngles.z);
            Near(0.5f, panel.GetComponent<CanvasGroup>().alpha);
            Assert.Equal(new Color(1, 0.5f, 0.5f, 1), panel.color);
            Assert.Equal(new Color(0.5f, 0.5f, 1, 1), label.color);
            Host.Frames(3, 0.125f);  // 2.625 s: the second loop has begun from the start values
            Near(new Vector3(22.5f, 26.25f, 0), rt.localPosition);
            Near(1, panel.GetComponent<CanvasGroup>().alpha);
            Assert.Equal(0, done);
            Host.Frames(21, 0.125f); // 5.25 s: both loops done
            Near(new Vector3(110, 70, 0), rt.localPosition);
            Near(new Vector3(2, 2, 1), rt.localScale);
            Near(90, rt.eulerAngles.z);
            Near(0, panel.GetComponent<CanvasGroup>().alpha);
            Assert.Equal(new Color(1, 0, 0, 1), panel.color);
            Assert.Equal(new Color(0, 0, 1, 1), label.color);
            Assert.Equal(1, done);
            Host.Frames(8, 0.125f);
            Assert.Equal(1, done);
            // Play on a finished setting plays it again from the start; Pause holds it
            ctl.Play();
            Host.Frames(4, 0.125f);
            Near(new Vector3(60, 45, 0), rt.localPosition);
            ctl.Pause();
            Host.Frames(4, 0.125f);
            Near(new Vector3(60, 45, 0), rt.localPosition);
        }
    }

    static UI_Window Win(UI_Dialog d) { return d.GetComponent<UI_WindowController>().uiWindow; }

    /// <summary>Opens a dialog from its prefab and lets its window open.</summary>
    static T OpenDialog<T>(T prefab) where T : UI_Dialog
    {
        var d = UI_Dialog.OpenDialog(prefab);
        Assert.Same(GameObject.Find("UICanvas").transform, d.transform.parent);
        Assert.Same(d, UI_Dialog.GetTopDialog());
        Host.Frames(10);
        Assert.Equal(Vector3.one, Win(d).window.transform.localScale);
        return d;
    }

    /// <summary>Taps a window button: the dialog leaves the stack at once and is gone when its close tween ends.</summary>
    static void Close(UI_Dialog d, System.Func<UI_Window, Button> button, UI_Dialog top)
    {
        button(Win(d)).OnPointerClick(null);
        Assert.Same(top, UI_Dialog.GetTopDialog());
        Host.Frame();
        Assert.InRange(Win(d).window.transform.localScale.x, 0.01f, 0.99f);
        Assert.True(Host.FramesUntil(() => d == null, 12));
    }

    [Fact]
    public void DialogsStackOnUICanvasAndTheirOkYesNoButtonsCloseThem()
    {
        using (var w = Open("SceneUITest", () => Host.Blank<Canvas>(c => c.gameObject.name = "UICanvas")))
        {
            var ok = OpenDialog(UiScenes.Dialog<UI_DialogOk>(UI_WindowController.Type.Ok, d => d.onButtonOkClick = UiScenes.Click(d.ButtonOk_Click)));
            var win = Win(ok);
            Assert.Same(win.window.transform, ok.GetComponent<UI_WindowController>().contents.transform.parent);
            Assert.Equal(new Vector2(300, 200), ((RectTransform)win.window.transform).sizeDelta);
            Assert.Equal("Title", win.title.GetComponentInChildren<Text>().text);
            Assert.Equal(new[] { true, false, false }, new[] { win.buttonOk, win.buttonYes, win.buttonNo }.Select(b => b.gameObject.activeSelf));
            Assert.Same(win.buttonOk, ok.backButton);
            var yn1 = OpenDialog(UiScenes.Dialog<UI_DialogYesNo>(UI_WindowController.Type.YesNo));
            var yn2 = OpenDialog(UiScenes.Dialog<UI_DialogYesNo>(UI_WindowController.Type.YesNo));
            Assert.Equal(new[] { false, true, true }, new[] { Win(yn2).buttonOk, Win(yn2).buttonYes, Win(yn2).buttonNo }.Select(b => b.gameObject.activeSelf));
            Assert.Same(Win(yn2).buttonNo, yn2.backButton);

            Close(yn2, x => x.buttonNo, yn1);
            Close(yn1, x => x.buttonYes, ok);
            Close(ok, x => x.buttonOk, null);
            Assert.Equal(3, w.Log.Count(l => l.StartsWith("DialogManger:CloseDialog:")));
        }
    }
}
