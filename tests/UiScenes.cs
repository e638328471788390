// Scene builders for the UI library's sample screens (J29-J31): each builds a scene's objects from
// blanks, setting only what the code needs beyond them (as the inspector had it); the helpers build
// tween settings, dialog prefabs and scroll views.
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Cymemex.Library;
using Cymemex.UI;
using Cymemex.UI.Sample;
using DG.Tweening;
using static Cymemex.Library.DoTweenController.TweenType;
using static GameWorld;

public static class UiScenes
{
    /// <summary>A tween step as the inspector holds it.</summary>
    public static DoTweenController.DoTweenParams Step(DoTweenController.TweenType type, float duration, float delay = 0, bool join = false, Vector3 v = default(Vector3),
        float value = 0, Color color = default(Color), GameObject target = null, Ease ease = Ease.Linear)
    {
        return new DoTweenController.DoTweenParams { tweenType = type, duration = duration, delay = delay, isJoin = join, finishVector3 = v, finishValue = value, finishColor = color, target = target, easeType = ease };
    }

    public static DoTweenControllerSetting Setting(int loops, LoopType loopType, bool playOnAwake, params DoTweenController.DoTweenParams[] steps)
    {
        var s = ScriptableObject.CreateInstance<DoTweenControllerSetting>();
        s.loopCount = loops; s.loopType = loopType; s.playOnAwake = playOnAwake;
        s.tweenList.AddRange(steps);
        return s;
    }

    /// <summary>An inspector event wired to one handler.</summary>
    public static UnityEvent Click(UnityAction a) { var e = new UnityEvent(); e.AddListener(a); return e; }

    /// <summary>
    /// A dialog prefab: T on a window controller whose window prefab (from blanks) gets a title text and
    /// scale-in/scale-out tweens of 0.25 s, with 300x200 contents.
    /// </summary>
    public static T Dialog<T>(UI_WindowController.Type type, Action<T> setup = null) where T : UI_Dialog
    {
        T d = null;
        Host.Blank<UI_WindowController>(wc =>
        {
            var win = wc.prefabWindow;
            win.window.AddComponent<RectTransform>().localScale = Vector3.zero;
            Host.Child<Text>(win.title.transform);
            win.openTween = Setting(1, LoopType.Restart, false, Step(Scale, 0.25f, v: Vector3.one));
            win.closeTween = Setting(1, LoopType.Restart, false, Step(Scale, 0.25f, v: Vector3.zero));
            wc.contents.AddComponent<RectTransform>().sizeDelta = new Vector2(300, 200);
            wc.type = type; wc.title = "Title";
            d = wc.gameObject.AddComponent<T>();
            setup?.Invoke(d);
        }, true);
        return d;
    }

    /// <summary>A UI_ScrollExt's scroll view: its content (first child) with the grid, its blank item (with a text) inside.</summary>
    public static ScrollRect Scroll(UI_ScrollExt s, bool horizontal, int cols, int rows, Vector2 view)
    {
        var sr = s.GetComponent<ScrollRect>();
        sr.horizontal = horizontal; sr.vertical = !horizontal;
        ((RectTransform)s.transform).sizeDelta = view;
        sr.content = (RectTransform)Host.Child<GridLayoutGroup>(s, "Content").transform;
        sr.content.SetAsFirstSibling();
        s.ItemOriginal.SetParent(sr.content, false);
        Host.Child<Text>(s.ItemOriginal, "Name");
        s.ColNum = cols; s.RowNum = rows;
        return sr;
    }

    static void UICanvas() { Host.Blank<Canvas>(c => c.gameObject.name = "UICanvas"); }

    /// <summary>A button that changes to the scene.</summary>
    static void Next(Component parent, string scene) { Host.Child<UI_ButtonSceneChange>(parent, "Next").sceneName = scene; }

    /// <summary>An item on its own UI_Draggable (and collider) in place of the blank children the fields got.</summary>
    static void Item(MonoBehaviour item, params string[] own)
    {
        item.gameObject.AddComponent<RectTransform>();
        foreach (var f in own)
        {
            var blank = Get<Component>(item, f);
            UnityEngine.Object.DestroyImmediate(blank.gameObject);
            Set(item, f, item.GetComponent(blank.GetType()));
        }
    }

    public static void ScrollView()
    {
        Host.Blank<SceneUIScrollView>(v =>
        {
            var h = Get<UI_ScrollExt>(v, "scrExH");
            Scroll(h, true, 1, 3, new Vector2(100, 100));
            h.gameObject.AddComponent<UI_ScrollPageSnap>();
            var opt = h.gameObject.AddComponent<UI_ScrollOpt>();
            opt.nextCursor = Host.Child<RectTransform>(h, "Next").gameObject;
            opt.prevCursor = Host.Child<RectTransform>(h, "Prev").gameObject;
            Scroll(Get<UI_ScrollExt>(v, "scrExV"), false, 2, 4, new Vector2(200, 300));
        });
    }

    public static void Checkbox()
    {
        Host.Blank<SceneUICheckbox>(s =>
        {
            var group = Host.Child<ToggleGroup>(s, "Radio");
            foreach (var f in new[] { "toggleCheckbox", "toggleCheckboxMulti1", "toggleCheckboxMulti2", "toggleCheckboxMulti3", "toggleRadio1", "toggleRadio2", "toggleRadio3" })
            {
                var t = Get<Toggle>(s, f);
                if (f.StartsWith("toggleRadio")) { t.group = group; t.onValueChanged.AddListener(on => s.ToggleRadioButton_Click(t)); }
                else if (f.Contains("Multi")) t.onValueChanged.AddListener(on => s.ToggleCheckboxMulti_Click(t));
                else t.onValueChanged.AddListener(on => s.ToggleCheckbox_Click(t));
            }
            Next(s, "SceneUIDialog");
        });
    }

    public static void DialogScene()
    {
        UICanvas();
        Host.Blank<SceneUIDialog>(s =>
        {
            Set(s, "dialogPrefab", Dialog<UI_DialogOk>(UI_WindowController.Type.Ok, d => d.onButtonOkClick = Click(d.ButtonOk_Click)));
            Next(s, "SceneUIDialogScrollView");
        });
    }

    public static void DialogScrollView()
    {
        UICanvas();
        Host.Blank<SceneUIDialogScrollView>(s =>
        {
            Set(s, "dialogScrollViewPrefab", Dialog<UI_DialogScrollView>(UI_WindowController.Type.Ok, d =>
            {
                d.onButtonOkClick = Click(d.ButtonOk_Click);
                var scroll = Host.Child<UI_ScrollExt>(d.GetComponent<UI_WindowController>().contents.transform, "Scroll");
                Scroll(scroll, false, 1, 4, new Vector2(300, 200));
                Set(d, "scrEx", scroll);
            }));
            Set(s, "dialogScrollViewFullPrefab", Dialog<UI_DialogScrollViewFull>(UI_WindowController.Type.Ok, d => d.onButtonOkClick = Click(d.ButtonOk_Click)));
        });
    }

    public static void Draggable()
    {
        Host.Blank<SceneUIDraggable>(s =>
        {
            Item(Get<UI_DraggableItem>(s, "itemOriginal"), "draggable");
            Next(s, "SceneUIDraggableArea");
        });
    }

    /// <summary>The item area is the collider the items are dropped into: 400x400 around the origin.</summary>
    public static void DraggableArea()
    {
        Host.Blank<SceneUIDraggableArea>(s =>
        {
            Item(Get<UI_DraggableAreaItem>(s, "itemOriginal"), "draggable", "boxCollider");
            Get<GameObject>(s, "itemArea").AddComponent<BoxCollider2D>().size = new Vector2(400, 400);
        });
    }

    /// <summary>The variety gauge's sprites change at 30%, 60% and full; the smooth gauge has a label; a footer leads to the draggables.</summary>
    public static void Gauge()
    {
        Host.Blank<SceneUIGauge>(s =>
        {
            var variety = Get<UI_GaugeVariety>(s, "gaugeVariety");
            Set(variety, "slider", variety.GetComponent<Slider>());
            variety.GetComponent<Slider>().fillRect = Host.Child<Image>(variety, "Fill").rectTransform;
            Set(variety, "stepVarietyNormalized", new[] { 0.3f, 0.6f, 1f });
            Set(variety, "spritesStepVariety", Array.ConvertAll(new[] { "Low", "Mid", "Full" }, n => new Sprite { name = n }));
            var spinner = Get<UI_Spinner>(s, "spinnerGauge");
            spinner.OnChanged.AddListener(() => s.Spinner_Change(spinner));
            var label = Get<UI_GaugeSmooth>(s, "gaugeGradually").gameObject.AddComponent<UI_GaugeLabel>();
            Set(label, "textValue", Host.Child<Text>(label, "Value"));
            Set(label, "textMax", Host.Child<Text>(label, "Max"));
            var footer = Host.Child<UI_Footer>(s);
            var drag = Host.Child<Button>(footer, "ButtonDrag");
            drag.onClick.AddListener(() => footer.ButtonFooter_Click(drag));
        });
    }
}
