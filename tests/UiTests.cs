/*
 * Drives the UI library inside a booted game world, one xunit fact per area. Each fact opens a
 * scene with Open, builds or finds components, advances frames with fixed time steps through Host,
 * and checks positions, colours, stack order and log lines against hand-worked values. OpenDialog
 * and Close wrap the dialog-stack checks that several facts share. Rows and Label read which
 * pooled scroll items are active and what they show. Each fact creates its own world in a using
 * block, so every fact starts from a fresh boot.
 */
using static GameWorld;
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
using static UiScenes;

public class UiTests
{
    /// <summary>
    /// The tolerance is ±0.01 on each component, so tween values that land a float step off the
    /// worked number still pass.
    /// </summary>
    static void Near(float expected, float actual) { Assert.InRange(actual, expected - 0.01f, expected + 0.01f); }
    static void Near(Vector3 expected, Vector3 actual) { Near(expected.x, actual.x); Near(expected.y, actual.y); Near(expected.z, actual.z); }

    /// <summary>Boots without the splash (so nothing moves on by itself) and goes to the scene through the game's own scene change.</summary>
    static GameWorld Open(string scene, System.Action build = null)
    {
        var w = new GameWorld();
        w.Scenes.Remove("SceneSplash");
        // A build action replaces that scene's builder by key. This lets a fact seed a scene, such
        // as the Canvas named UICanvas that the dialog helpers look up.
        if (build != null) w.Scenes[scene] = build;
        w.Boot();
        // The scene is requested through Core first and then waited for, so the returned world
        // already holds that scene's objects for FindObjectOfType calls.
        Core.I.ChangeScene(scene);
        w.WaitScene(scene);
        return w;
    }

    [Fact]
    public void TweenSettingPlaysStepsWithDelaysEasesAndLoopsThenCompletes()
    {
        using (var w = Open("SceneUITween"))
        {
            // done counts onComplete calls. It stays 0 through the first loop and ends at 1 after
            // both loops; replaying and pausing later add nothing.
            Image panel = null; Text label = null; int done = 0;
            var ctl = Host.Blank<DoTweenControllerEx>(c =>
            {
                panel = Host.Child<Image>(c, "Panel");
                label = Host.Child<Text>(panel, "Label");
                // The start of (10, 20) makes Move checkable as relative: it ends at (10+100,
                // 20+50) = (110, 70).
                panel.rectTransform.anchoredPosition = new Vector2(10, 20);
                c.baseTarget = panel.gameObject;
                c.onComplete = new UnityEvent();
                c.onComplete.AddListener(() => done++);
                // 0-1 s move and (joined) scale; rotate after a 0.5 s delay with the text colour joined to it (1.5-2 s);
                // then fade and image colour together: 2.5 s, twice
                c.setting = Setting(2, LoopType.Restart, true,
                    Step(Move, 1, v: new Vector3(100, 50, 0)),
                    Step(Scale, 1, join: true, v: new Vector3(2, 2, 1), ease: Ease.InQuad),
                    Step(Rotate, 0.5f, 0.5f, v: new Vector3(0, 0, 90)),
                    Step(TextColor, 0.5f, join: true, color: new Color(0, 0, 1, 1), target: label.gameObject),
                    Step(Alpha, 0.5f, value: 0),
                    Step(ImageColor, 0.5f, join: true, color: new Color(1, 0, 0, 1)));
            });
            var rt = panel.rectTransform;
            Host.Frames(4, 0.125f);  // 0.5 s
            // Halfway through the 1 s linear move gives (10 + 0.5·100, 20 + 0.5·50) = (60, 45).
            // The joined InQuad scale gives 1 + 0.5²·1 = 1.25.
            Near(new Vector3(60, 45, 0), rt.localPosition);
            Near(new Vector3(1.25f, 1.25f, 1), rt.localScale);
            Host.Frames(8, 0.125f);  // 1.5 s: moved and scaled, the rotation still in its delay
            // Rotate waits 0.5 s after the move ends at 1 s, so at 1.5 s z is still 0 and the text
            // colour joined to it is still white.
            Near(new Vector3(110, 70, 0), rt.localPosition);
            Near(new Vector3(2, 2, 1), rt.localScale);
            Near(0, rt.eulerAngles.z);
            Assert.Equal(Color.white, label.color);
            Host.Frames(2, 0.125f);  // 1.75 s
            // 1.75 s is halfway through the 1.5–2 s rotate, so z is 90·0.5 = 45. The label is
            // halfway from white to blue, which is (0.5, 0.5, 1, 1).
            Near(45, rt.eulerAngles.z);
            Assert.Equal(new Color(0.5f, 0.5f, 1, 1), label.color);
            Host.Frames(4, 0.125f);  // 2.25 s: half faded
            // Alpha and image colour run from 2 to 2.5 s. At 2.25 s alpha is 1 − 0.5 = 0.5, and
            // the panel is halfway from white to red.
            Near(90, rt.eulerAngles.z);
            Near(0.5f, panel.GetComponent<CanvasGroup>().alpha);
            Assert.Equal(new Color(1, 0.5f, 0.5f, 1), panel.color);
            Host.Frames(3, 0.125f);  // 2.625 s: the second loop has begun from the start values
            // One loop lasts 2.5 s, so 2.625 s is 0.125 s into loop two: (10 + 0.125·100, 20 +
            // 0.125·50) = (22.5, 26.25). Restart loops put alpha back to 1.
            Near(new Vector3(22.5f, 26.25f, 0), rt.localPosition);
            Near(1, panel.GetComponent<CanvasGroup>().alpha);
            Assert.Equal(0, done);
            // The two loops end at 5 s; the extra 0.25 s checks that the end values hold and
            // nothing starts a third loop.
            Host.Frames(21, 0.125f); // 5.25 s: both loops done
            Near(new Vector3(110, 70, 0), rt.localPosition);
            Near(new Vector3(2, 2, 1), rt.localScale);
            Near(90, rt.eulerAngles.z);
            Near(0, panel.GetComponent<CanvasGroup>().alpha);
            Assert.Equal(new Color(1, 0, 0, 1), panel.color);
            Assert.Equal(new Color(0, 0, 1, 1), label.color);
            Host.Frames(8, 0.125f);
            // Play on a finished setting plays it again from the start; Pause holds it
            ctl.Play();
            Host.Frames(4, 0.125f);
            // After Play, 0.5 s in gives the same (60, 45) as the first run, so the replay started
            // from the original (10, 20), not from the finished position.
            Near(new Vector3(60, 45, 0), rt.localPosition);
            ctl.Pause();
            Host.Frames(4, 0.125f);
            // While paused, four more frames leave the position where it was.
            Near(new Vector3(60, 45, 0), rt.localPosition);
            Assert.Equal(1, done);
        }
    }

    /// <summary>
    /// Shortcut to the window object that a dialog's controller holds.
    /// </summary>
    static UI_Window Win(UI_Dialog d) { return d.GetComponent<UI_WindowController>().uiWindow; }

    /// <summary>Opens a dialog from its prefab and lets its window open.</summary>
    static T OpenDialog<T>(T prefab) where T : UI_Dialog
    {
        var d = UI_Dialog.OpenDialog(prefab);
        // The dialog must hang under the object named UICanvas, which the fact's scene build has
        // to supply.
        Assert.Same(GameObject.Find("UICanvas").transform, d.transform.parent);
        Assert.Same(d, UI_Dialog.GetTopDialog());
        // Ten default frames cover the open tween; a scale of exactly one means it finished.
        Host.Frames(10);
        Assert.Equal(Vector3.one, Win(d).window.transform.localScale);
        return d;
    }

    /// <summary>Taps a window button: the dialog leaves the stack at once and is gone when its close tween ends.</summary>
    static void Close(UI_Dialog d, System.Func<UI_Window, Button> button, UI_Dialog top)
    {
        // The click goes straight to the Button with null event data; no raycast is involved.
        button(Win(d)).OnPointerClick(null);
        // The stack drops the dialog before its tween runs, so the dialog below is on top at once.
        Assert.Same(top, UI_Dialog.GetTopDialog());
        Host.Frame();
        // One frame in, the scale lies strictly between 0.01 and 0.99, showing the close animates
        // rather than snapping shut.
        Assert.InRange(Win(d).window.transform.localScale.x, 0.01f, 0.99f);
        // d == null uses Unity's overloaded equality, which turns true once the object is
        // destroyed; twelve frames is the limit.
        Assert.True(Host.FramesUntil(() => d == null, 12));
    }

    [Fact]
    public void DialogsStackOnUICanvasAndTheirOkYesNoButtonsCloseThem()
    {
        // The build callback adds a Canvas named UICanvas, which OpenDialog requires as the dialog
        // parent.
        using (var w = Open("SceneUITest", () => Host.Blank<Canvas>(c => c.gameObject.name = "UICanvas")))
        {
            var ok = OpenDialog(Dialog<UI_DialogOk>(UI_WindowController.Type.Ok, d => d.onButtonOkClick = Click(d.ButtonOk_Click)));
            var win = Win(ok);
            // The window wraps the contents: the contents are reparented directly under it.
            Assert.Same(win.window.transform, ok.GetComponent<UI_WindowController>().contents.transform.parent);
            Assert.Equal(new Vector2(300, 200), ((RectTransform)win.window.transform).sizeDelta);
            Assert.Equal("Title", win.title.GetComponentInChildren<Text>().text);
            // Type Ok shows only buttonOk, while type YesNo shows only Yes and No. backButton is
            // the button that closes, Ok or No respectively.
            Assert.Equal(new[] { true, false, false }, new[] { win.buttonOk, win.buttonYes, win.buttonNo }.Select(b => b.gameObject.activeSelf));
            Assert.Same(win.buttonOk, ok.backButton);
            var yn1 = OpenDialog(Dialog<UI_DialogYesNo>(UI_WindowController.Type.YesNo));
            var yn2 = OpenDialog(Dialog<UI_DialogYesNo>(UI_WindowController.Type.YesNo));
            Assert.Equal(new[] { false, true, true }, new[] { Win(yn2).buttonOk, Win(yn2).buttonYes, Win(yn2).buttonNo }.Select(b => b.gameObject.activeSelf));
            Assert.Same(Win(yn2).buttonNo, yn2.backButton);

            // Closing newest first: each close must leave the previous dialog on top, and the last
            // close leaves an empty stack.
            Close(yn2, x => x.buttonNo, yn1);
            Close(yn1, x => x.buttonYes, ok);
            Close(ok, x => x.buttonOk, null);
        }
    }

    [Fact]
    public void WindowsWithoutTweensOpenWithTheirScrollsAndCloseAtOnce()
    {
        using (var w = Open("SceneUITest", () => Host.Blank<Canvas>(c => c.gameObject.name = "UICanvas")))
        {
            var yn = UI_Dialog.OpenDialog(Dialog<UI_DialogYesNo>(UI_WindowController.Type.YesNo, d =>
            {
                var wc = d.GetComponent<UI_WindowController>();
                // With null open and close tweens on the window prefab, both open and close finish
                // within a single frame.
                wc.prefabWindow.openTween = wc.prefabWindow.closeTween = null;
                // A ScrollRect inside the contents lets the fact check that the window enables
                // scroll views once it is open.
                Host.Child<ScrollRect>(wc.contents.transform);
            }));
            int opened = 0;
            // onOpened is set after OpenDialog returns and still fires once, so the open completes
            // on a later frame.
            yn.GetComponent<UI_WindowController>().onOpened = () => opened++;
            Host.Frame();
            Assert.True(yn.GetComponentInChildren<ScrollRect>().enabled);
            Assert.Equal(1, opened);
            Win(yn).buttonYes.OnPointerClick(null);
            Host.Frame();
            // One frame after Yes, the dialog is destroyed, with no close tween to wait for.
            Assert.True(yn == null);
        }
    }

    /// <summary>The rows the pooled items of a scroll view show (their names are "Item n").</summary>
    static int[] Rows(ScrollRect sr) { return sr.content.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => int.Parse(t.name.Substring(4))).OrderBy(i => i).ToArray(); }
    /// <summary>
    /// Finds an item by its exact name and returns the first Text beneath it.
    /// </summary>
    static string Label(ScrollRect sr, string item) { return sr.content.Find(item).GetComponentInChildren<Text>().text; }

    [Fact]
    public void ScrollViewsPoolThreeHundredRowsRecycleThemAndSnapPages()
    {
        using (var w = Open("SceneUIScrollView", ScrollView))
        {
            var view = Object.FindObjectOfType<SceneUIScrollView>();
            var v = Get<UI_ScrollExt>(view, "scrExV").GetComponent<ScrollRect>();
            Assert.Equal(Enumerable.Range(0, 8), Rows(v));
            Assert.Equal("アイテム\n1", Label(v, "Item 0"));
            // 300 rows of 50 units make the content 15000 tall, yet only eight rows are active at
            // the top.
            Assert.Equal(15000, v.content.sizeDelta.y);
            // down to the bottom a third of a row at a time, then back up
            for (int i = 299; i >= 0; i--) v.verticalNormalizedPosition = i / 300f;
            // At the bottom the active rows are 292–299. Nine children in all means the pool
            // reuses its objects rather than making one per row.
            Assert.Equal(Enumerable.Range(292, 8), Rows(v));
            Assert.Equal(9, v.content.childCount);
            Assert.Equal("アイテム\n300", Label(v, "Item 299"));
            // Row 299 sits at y = −299·50 = −14950. The labels show index + 1.
            Assert.Equal(new Vector2(150, -14950), ((RectTransform)v.content.Find("Item 299")).anchoredPosition);
            for (int i = 1; i <= 300; i++) v.verticalNormalizedPosition = i / 300f;
            // Scrolling back up brings rows 0–7 back from the same pool.
            Assert.Equal(Enumerable.Range(0, 8), Rows(v));

            // the horizontal one pages: a quick swipe of 2.3 pages snaps on to page 3
            var hs = Get<UI_ScrollExt>(view, "scrExH");
            var h = hs.GetComponent<ScrollRect>();
            var snap = hs.GetComponent<UI_ScrollPageSnap>();
            var opt = hs.GetComponent<UI_ScrollOpt>();
            // Three pages show at once. On the first page only the next cursor is on.
            Assert.Equal(new[] { 0, 1, 2 }, Rows(h));
            Assert.True(opt.nextCursor.activeSelf);
            Assert.False(opt.prevCursor.activeSelf);
            // The swipe goes from x 300 to 70, which is 230 units left. At 100 units a page that
            // is 2.3 pages, and it settles on index 3.
            var e = new PointerEventData(null) { position = new Vector2(300, 50) };
            snap.OnBeginDrag(e);
            e.position = new Vector2(70, 50);
            e.delta = new Vector2(-230, 0);
            h.OnDrag(e);
            snap.OnEndDrag(e);
            Host.Frames(30);
            Assert.Equal(3, snap.GetIndex());
            // Index 3 at 100 per page puts the content at x = −300, with rows 2–4 active around
            // it.
            Near(-300, h.content.anchoredPosition.x);
            Assert.Equal(new[] { 2, 3, 4 }, Rows(h));
            // Two jumps in a row; after three frames the index is 8, with rows 7–9 active and both
            // cursors on in mid-list.
            hs.SetScrollToIndex(5, false);
            hs.SetScrollToIndex(8, false);
            Host.Frames(3);
            Assert.Equal(8, snap.GetIndex());
            Assert.Equal(new[] { 7, 8, 9 }, Rows(h));
            Assert.Equal("アイテム\n9", Label(h, "Item 8"));
            Assert.True(opt.nextCursor.activeSelf && opt.prevCursor.activeSelf);
        }
    }

    [Fact]
    public void ShortScrollViewsSnapOnOnePageAndLoopTwoItems()
    {
        using (var w = Open("SceneUITest"))
        {
            // one page, not looping: setting it and a swipe both snap to its start
            var one = Host.Blank<UI_ScrollExt>(s => { Scroll(s, true, 1, 3, new Vector2(100, 100)); s.gameObject.AddComponent<UI_ScrollPageSnap>(); });
            Host.Frame();
            // Naming each item "Item n" lets Rows read back the row index it was handed.
            one.OnChanged = (i, o) => o.name = "Item " + i;
            one.Initialize(1);
            var snap = one.GetComponent<UI_ScrollPageSnap>();
            // With one item only page 0 exists, and SetNextPos(0) returns position 0.
            Assert.Equal(0f, snap.SetNextPos(0));
            var e = new PointerEventData(null) { position = new Vector2(50, 50) };
            snap.OnBeginDrag(e);
            e.position = new Vector2(20, 50);
            // A 30-unit swipe left still settles at 0, since there is no other page to reach.
            snap.OnEndDrag(e);
            Host.Frames(3);
            Assert.Equal(0f, one.GetComponent<ScrollRect>().content.anchoredPosition.x);

            // looping: no items make no copies; two items fill three copies, and one scrolled out steps on by all three
            var loop = Host.Blank<UI_ScrollExt>(s => { Scroll(s, true, 1, 3, new Vector2(100, 100)); s.isLoop = true; });
            Host.Frame();
            loop.OnChanged = (i, o) => o.name = "Item " + i;
            var sr = loop.GetComponent<ScrollRect>();
            loop.Initialize(0);
            // Zero items activate nothing, even in looping mode.
            Assert.Empty(Rows(sr));
            loop.Initialize(2);
            // Normalized 1.6 is past the end. In looping mode the copies step on instead of
            // clamping, to x 150, 250 and 350, and two items fill three slots, so one row repeats.
            sr.horizontalNormalizedPosition = 1.6f;
            Assert.Equal(new[] { 150f, 250, 350 }, sr.content.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => ((RectTransform)t).anchoredPosition.x).OrderBy(x => x));
            Assert.Equal(new[] { 0, 1, 1 }, Rows(sr));
        }
    }

    [Fact]
    public void ControlsAnswerPressesDragsStepsAndTyping()
    {
        using (var w = Open("SceneUITest"))
        {
            // a long press fires once after more than a second held; letting go earlier cancels it
            int presses = 0;
            var lp = Host.Blank<UI_LongPress>(x => x.OnLongPress.AddListener(() => presses++));
            Host.Frame();
            lp.OnPointerDown(null);
            // Held for 0.75 s, released, then 1 s more passes: no press fires, so an early release
            // cancels.
            Host.Frames(3, 0.25f);
            lp.OnPointerUp(null);
            Host.Frames(4, 0.25f);
            lp.OnPointerDown(null);
            Host.Frames(4, 0.25f);
            // A second hold of exactly 1 s (four 0.25 s frames) still fires nothing, because the
            // threshold must be passed.
            Assert.Equal(0, presses);
            Host.Frames(4, 0.25f);
            // After 2 s held it has fired once, and only once, though the finger never lifted.
            Assert.Equal(1, presses);

            // a spinner steps within Min..Max, round when it loops, held at the ends when not
            var sp = Host.Blank<UI_Spinner>(x => { x.Min = 1; x.Max = 3; });
            int changes = 0;
            sp.OnChanged.AddListener(() => changes++);
            sp.Value = 3;
            sp.OnButtonUpClick();
            // 3 is Max, so stepping up loops round to Min 1. Stepping down from 1 loops back to 3,
            // which the text child shows.
            Assert.Equal(1, sp.Value);
            sp.OnButtonDownClick();
            Assert.Equal("3", sp.GetComponentInChildren<Text>().text);
            sp.IsLoop = false;
            sp.OnButtonUpClick();
            // With looping off, stepping up from Max stays at 3. Assigning −5 clamps to Min 1.
            Assert.Equal(3, sp.Value);
            sp.Value = -5;
            Assert.Equal(1, sp.Value);
            // The count of 5 matches the five value-setting calls made after the listener was
            // added.
            Assert.Equal(5, changes);

            // a drag moves a draggable with the finger; a fixed one hands the drag to the scroll view around it
            var scroll = Host.Blank<ScrollRect>(x => x.content = Host.Child<RectTransform>(x, "Content"));
            var drag = Host.Child<UI_Draggable>(scroll.content);
            // The draggable needs a RectTransform, because its anchoredPosition is what the drag
            // moves.
            drag.gameObject.AddComponent<RectTransform>();
            // A sibling added after the draggable lets the fact see whether a drag brings the item
            // to the front.
            Host.Child<RectTransform>(scroll.content, "Other");
            Host.Frame();
            drag.isDraggable = true;
            var e = new PointerEventData(null) { position = new Vector2(10, 10) };
            drag.OnBeginDrag(e);
            e.position = new Vector2(40, -10);
            drag.OnDrag(e);
            drag.OnEndDrag(e);
            // The pointer moves from (10, 10) to (40, −10), which adds (30, −20) to a start of
            // zero. dropPosition records the same point.
            Assert.Equal(new Vector2(30, -20), ((RectTransform)drag.transform).anchoredPosition);
            Assert.Equal(new Vector3(30, -20, 0), drag.dropPosition);
            // Sibling index 1 puts the dragged item after "Other", so it draws on top.
            Assert.Equal(1, drag.transform.GetSiblingIndex());
            drag.isDraggable = false;
            e.delta = new Vector2(0, 25);
            drag.OnDrag(e);
            // With dragging off, the 25-unit delta moves the ScrollRect content instead, and the
            // item stays put.
            Assert.Equal(new Vector2(0, 25), scroll.content.anchoredPosition);
            Assert.Equal(new Vector2(30, -20), ((RectTransform)drag.transform).anchoredPosition);

            // a button tween shrinks on press and grows back on release; the tap's callback follows
            var bt = Host.Blank<UI_ButtonTween>(x =>
            {
                // The down setting scales to 0.8 over 0.1 s and the up setting scales back to 1
                // over 0.1 s, each played once.
                x.buttonDownTweenSetting = Setting(1, LoopType.Restart, false, Step(Scale, 0.1f, v: new Vector3(0.8f, 0.8f, 1)));
                x.buttonUpTweenSetting = Setting(1, LoopType.Restart, false, Step(Scale, 0.1f, v: Vector3.one));
            });
            Host.Frame();
            int pushed = 0;
            // Push plays press then release. After 0.2 s the scale is 0.8; after 0.4 s more it is
            // back at 1 and the callback has run once.
            bt.Push(() => pushed++);
            Host.Frames(4, 0.05f);
            Near(new Vector3(0.8f, 0.8f, 1), bt.transform.localScale);
            Host.Frames(8, 0.05f);
            Near(Vector3.one, bt.transform.localScale);
            Assert.Equal(1, pushed);
            bt.GetComponent<Button>().interactable = false;
            // A non-interactable button ignores the press, and its scale stays exactly one.
            bt.OnPointerDown(null);
            Host.Frames(4, 0.05f);
            Assert.Equal(Vector3.one, bt.transform.localScale);

            // a button greys its child graphics while it cannot be pressed
            var ub = Host.Blank<UI_Button>(x => Host.Child<Text>(x).color = new Color(1, 0, 0, 1));
            Host.Frame();
            var b = ub.GetComponent<Button>();
            b.interactable = false;
            Host.Frame();
            // While disabled, the child Text takes the Button's disabledColor. Once enabled again,
            // its own red returns, so the original colour is kept.
            Assert.Equal(b.colors.disabledColor, ub.GetComponentInChildren<Text>().color);
            b.interactable = true;
            Host.Frame();
            Assert.Equal(new Color(1, 0, 0, 1), ub.GetComponentInChildren<Text>().color);

            // a message text types itself one character per step
            var shown = new System.Collections.Generic.List<string>();
            // A speed of 0.25 with 0.125 s frames gives about two frames per character.
            var msg = Host.Blank<UI_MessageText>(x => { x.GetComponent<Text>().text = "abc"; x.playOnAwake = true; x.speed = 0.25f; });
            Host.Frame();
            // The loop samples the text each frame until isStop, with a cap of 40 frames.
            Assert.True(Host.FramesUntil(() => { shown.Add(msg.text.text); return msg.isStop; }, 40, 0.125f));
            // Distinct keeps first-seen order: empty text, then one more character at each step.
            Assert.Equal(new[] { "", "a", "ab", "abc" }, shown.Distinct());
            // Four states at about two frames each give 8 to 10 samples.
            Assert.InRange(shown.Count, 8, 10);

            // size fitters take their targets' sizes; the raycast filter answers within its radius
            var fit = Host.Blank<UI_MinSizeFitter>(x => { x.WidthFit.sizeDelta = new Vector2(320, 10); x.HeightFit.sizeDelta = new Vector2(10, 80); });
            // With HeightFit null on the grid, the cell height stays 100 while the width follows
            // WidthFit.
            var grid = Host.Blank<UI_MinSizeFitterGrid>(x => { x.WidthFit.sizeDelta = new Vector2(320, 10); x.HeightFit = null; });
            Host.Frame();
            // Min width comes from WidthFit's width of 320 and min height from HeightFit's height
            // of 80; the other axes are ignored.
            Assert.Equal(new[] { 320f, 80f }, new[] { fit.GetComponent<LayoutElement>().minWidth, fit.GetComponent<LayoutElement>().minHeight });
            Assert.Equal(new Vector2(320, 100), grid.GetComponent<GridLayoutGroup>().cellSize);
            var filter = Host.Blank<UI_RaycastFilter>(x => x.transform.position = new Vector3(100, 100, 0));
            // From the centre (100, 100), the point (130, 130) is about 42.4 away and passes,
            // while (140, 140) is about 56.6 away and fails, so the radius lies between the two.
            Assert.True(filter.IsRaycastLocationValid(new Vector2(130, 130), null));
            Assert.False(filter.IsRaycastLocationValid(new Vector2(140, 140), null));
        }
    }

    /// <summary>
    /// GameObject.Find returns only active objects, so the button must be active and its name
    /// unique in the scene.
    /// </summary>
    static void Tap(string button) { GameObject.Find(button).GetComponent<Button>().OnPointerClick(null); }

    [Fact]
    public void SampleScreensCheckboxesDialogsAndSceneChangeButtons()
    {
        using (var w = Open("SceneUICheckbox", Checkbox))
        {
            // Later scenes are registered before the Next buttons lead to them.
            w.Scenes["SceneUIDialog"] = DialogScene;
            w.Scenes["SceneUIDialogScrollView"] = DialogScrollView;
            var s = Object.FindObjectOfType<SceneUICheckbox>();
            System.Func<string, Toggle> t = n => Get<Toggle>(s, "toggle" + n);
            var names = new[] { "Checkbox", "CheckboxMulti1", "CheckboxMulti2", "CheckboxMulti3", "Radio1", "Radio2", "Radio3" };
            Assert.Equal(new[] { true, true, false, true, true, false, false }, names.Select(n => t(n).isOn));
            t("CheckboxMulti2").OnPointerClick(null);
            t("CheckboxMulti1").OnPointerClick(null);
            t("Checkbox").OnPointerClick(null);
            t("Radio3").OnPointerClick(null);
            // Clicking the selected radio again keeps it on.
            t("Radio3").OnPointerClick(null);
            Assert.Equal(new[] { false, false, true, true, false, false, true }, names.Select(n => t(n).isOn));
            // Skip(4) drops the first four setting lines. The four left are one for each changed
            // setting; the repeated Radio3 press adds none.
            Assert.Equal(new[] { "settingSecond は OptionA, OptionB, OptionC", "settingSecond は OptionB, OptionC", "settingFirst は False", "settingThird は OptionC" },
                w.Log.Where(l => l.StartsWith("setting")).Skip(4));

            Tap("Next");
            w.WaitScene("SceneUIDialog");
            Object.FindObjectOfType<SceneUIDialog>().ButtonOpenDialog_Click();
            var d = UI_Dialog.GetTopDialog();
            Assert.Same(GameObject.Find("UICanvas").transform, d.transform.parent);
            // Ten frames cover the open tween before Close checks the close tween.
            Host.Frames(10);
            Close(d, x => x.buttonOk, null);

            Tap("Next");
            w.WaitScene("SceneUIDialogScrollView");
            var sv = Object.FindObjectOfType<SceneUIDialogScrollView>();
            sv.ButtonOpenDialogScrollView_Click();
            var list = (UI_DialogScrollView)UI_Dialog.GetTopDialog();
            var sr = Get<UI_ScrollExt>(list, "scrEx").GetComponent<ScrollRect>();
            Host.Frame();
            // The list's ScrollRect is off while its dialog is opening and on afterwards.
            Assert.False(sr.enabled);
            Host.Frames(10);
            Assert.True(sr.enabled);
            // These items are named "Item0" with no space. Rows still reads them, because
            // Substring(4) leaves "0", just as it leaves " 0" from "Item 0", which int.Parse
            // accepts.
            Assert.Equal(new[] { 0, 1, 2, 3 }, Rows(sr));
            Assert.Equal("アイテム1", Label(sr, "Item0"));
            Close(list, x => x.buttonOk, null);
            sv.ButtonOpenDialogScrollViewFull_Click();
            var full = UI_Dialog.GetTopDialog();
            // The full variant opens as its own dialog type.
            Assert.IsType<UI_DialogScrollViewFull>(full);
            Host.Frames(10);
            Close(full, x => x.buttonOk, null);
        }
    }

    [Fact]
    public void SampleScreensGaugesAndDraggables()
    {
        using (var w = Open("SceneUIGauge", Gauge))
        {
            w.Scenes["SceneUIDraggable"] = Draggable;
            w.Scenes["SceneUIDraggableArea"] = DraggableArea;
            var s = Object.FindObjectOfType<SceneUIGauge>();
            System.Func<string, Slider> slider = n => Get<Component>(s, n).GetComponent<Slider>();
            Assert.Equal(new[] { 0.6f, 0.6f, 2, 7 }, new[] { slider("sliderGauge1").value, slider("sliderGauge2").value, slider("sliderGauge3").value, slider("sliderGauge3").maxValue });
            var fill = slider("gaugeVariety").fillRect.GetComponent<Image>();
            Assert.Equal(60, slider("gaugeVariety").value);
            // At value 60 the fill shows the "Mid" sprite. One spinner step to 61 switches it to
            // "Full", so the spinner drives both the slider and the sprite.
            Assert.Equal("Mid", fill.sprite.name);
            var spinner = Get<UI_Spinner>(s, "spinnerGauge");
            Assert.Equal("60", spinner.GetComponentInChildren<Text>().text);
            spinner.OnButtonUpClick();
            Assert.Equal(61, slider("gaugeVariety").value);
            Assert.Equal("Full", fill.sprite.name);
            var smooth = slider("gaugeGradually");
            // Reads the Value and Max texts beside the slider as "value/max".
            System.Func<string> label = () => smooth.transform.Find("Value").GetComponent<Text>().text + "/" + smooth.transform.Find("Max").GetComponent<Text>().text;
            Assert.Equal(30, smooth.value);
            Assert.Equal("30/100", label());
            s.ButtonValueNum_Click(60);
            Host.Frame();
            // The gradual gauge moves in steps: one frame after asking for 60 from 30 the label
            // reads 33, and it reaches 60 within 60 frames.
            Assert.Equal("33/100", label());
            Assert.True(Host.FramesUntil(() => smooth.value == 60, 60));
            Assert.Equal("60/100", label());

            Tap("ButtonDrag");
            w.WaitScene("SceneUIDraggable");
            var d = Object.FindObjectOfType<SceneUIDraggable>();
            var items = new[] { "Item1", "Item2", "Item3" }.Select(n => GameObject.Find(n).GetComponent<UI_DraggableItem>()).ToArray();
            // The three items are stacked 100 units apart.
            Assert.Equal(new[] { 0f, -100, -200 }, items.Select(i => i.transform.localPosition.y));
            Assert.False(Get<UI_DraggableItem>(d, "itemOriginal").gameObject.activeSelf);
            var ok = Get<Button>(d, "buttonOk");
            Assert.False(ok.gameObject.activeSelf);
            d.Item_LongPress(items[1]);
            d.Item_LongPress(items[2]);
            // Only Item2 shows its navi and is draggable; the later long press on Item3 leaves
            // Item3 unchanged.
            Assert.Equal(new[] { false, true, false }, items.Select(i => Get<GameObject>(i, "navi").activeSelf && i.GetComponent<UI_Draggable>().isDraggable));
            // The pressed item is moved under itemArea.
            Assert.Same(Get<GameObject>(d, "itemArea").transform, items[1].transform.parent);
            Assert.True(ok.gameObject.activeSelf);
            d.ButtonOk_Click();
            // OK ends the editing: the item can no longer be dragged and the button hides.
            Assert.False(items[1].GetComponent<UI_Draggable>().isDraggable);
            Assert.False(ok.gameObject.activeSelf);

            Tap("Next");
            w.WaitScene("SceneUIDraggableArea");
            var a = Object.FindObjectOfType<SceneUIDraggableArea>();
            var item = GameObject.Find("Item1").GetComponent<UI_DraggableAreaItem>();
            var box = item.GetComponent<BoxCollider2D>();
            var area = Get<GameObject>(a, "itemArea").GetComponent<BoxCollider2D>();
            ok = Get<Button>(a, "buttonOk");
            // The item's collider is 100 by 100 and stays off until a long press.
            Assert.Equal(new Vector2(100, 100), box.size);
            Assert.False(box.enabled);
            a.Item_LongPress(item);
            Assert.True(box.enabled);
            // the physics engine's part: the item enters the area and stays inside it, then is dragged half out
            item.SendMessage("OnTriggerEnter2D", area);
            item.SendMessage("OnTriggerStay2D", area);
            Host.Frame();
            // After enter and stay, one frame later the item counts as inside and OK becomes
            // interactable.
            Assert.True(item.inEnterObject && ok.interactable);
            var e = new PointerEventData(null) { position = Vector2.zero };
            item.GetComponent<UI_Draggable>().OnBeginDrag(e);
            // Dragging 180 units right takes the item half out, and the next stay clears both
            // flags.
            e.position = new Vector2(180, 0);
            item.GetComponent<UI_Draggable>().OnDrag(e);
            item.SendMessage("OnTriggerStay2D", area);
            Host.Frame();
            Assert.False(item.inEnterObject || ok.interactable);
            item.SendMessage("OnTriggerExit2D", area);
            // Exit clears the stored enterObject.
            Assert.Null(item.enterObject);
            a.ButtonOk_Click();
            // OK turns the collider off and hides the button.
            Assert.False(box.enabled || ok.gameObject.activeSelf);
        }
    }
}
