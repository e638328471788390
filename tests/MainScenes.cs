// Scene builders for the main area and the screens that lead to it (SceneGameMain, SceneBelongings,
// SceneAreaSelect), from blanks as the scenes hold them; plus the mini character prefabs and field access.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Cymemex.Library;
using Cymemex.UI;
using static GameWorld;

public static class MainScenes
{
    /// <summary>SceneGameMain: "Manager" with its background, three spots, gauge-max dialog and debug panel.</summary>
    public static GameMainManager GameMain()
    {
        return Host.Blank<GameMainManager>(m =>
        {
            m.name = "Manager";
            for (int i = 0; i < 3; i++)
            {
                var spot = Host.Child<InstallationCtrl>(m, "Spot" + i);
                var balloon = spot.GetComponentInChildren<BalloonCtrl>(true);
                balloon.openTween = ScriptableObject.CreateInstance<DoTweenControllerSetting>();
                balloon.closeTween = ScriptableObject.CreateInstance<DoTweenControllerSetting>();
                Get<LetterText>(balloon, "message").gameObject.AddComponent<Text>();
                m.inst.Add(spot);
            }
            var item = Get<GameMainManager.DebugText>(m, "debugItem");
            item.date = Host.Child<Text>(m, "debugDate");
            item.area = Host.Child<Text>(m, "debugArea");
            Set(m, "debugInst", Enumerable.Range(0, 3).Select(i => new GameMainManager.DebugInstData
            {
                chara_id = Host.Child<Text>(m), item_id = Host.Child<Text>(m), event_id = Host.Child<Text>(m),
                appear_time = Host.Child<Text>(m), wait_time = Host.Child<Text>(m),
            }).ToList());
            foreach (var hidden in new[] { "gaugeMaxDialog", "dialogBg", "debugPanel" }) m.transform.Find(hidden).gameObject.SetActive(false);
        });
    }

    /// <summary>SceneBelongings: "Manager" with a paged scroll of four PageBelongings a page.</summary>
    public static BelongingsManager Belongings() { return Host.Blank<BelongingsManager>(m => Pages<PageBelongings>(m, 4)); }

    /// <summary>SceneAreaSelect: "Manager" with a paged scroll of six PageArea a page.</summary>
    public static AreaManager AreaSelect() { return Host.Blank<AreaManager>(m => Pages<PageArea>(m, 6)); }

    /// <summary>A ScrollBase's page scroll: one page in view of three pooled, its template holding perPage tiles.</summary>
    static void Pages<T>(ScrollBase m, int perPage) where T : Component
    {
        m.name = "Manager";
        var ext = Get<UI_ScrollExt>(m, "scrExH");
        ext.ColNum = 1;
        ext.RowNum = 3;
        var rect = ext.GetComponent<ScrollRect>();
        rect.vertical = false;
        rect.content = Host.Child<GridLayoutGroup>(ext, "content").GetComponent<RectTransform>();
        for (int i = 0; i < perPage; i++) Host.Child<T>(ext.ItemOriginal);
        UnityEngine.Object.DestroyImmediate(m.transform.Find("scrSnap").gameObject);
        Set(m, "scrSnap", ext.gameObject.AddComponent<UI_ScrollPageSnap>());
    }

    /// <summary>Hands in every character's mini prefab (Image/MiniChara/mini_filename) with its Animator.</summary>
    public static void MiniCharas()
    {
        foreach (var c in CharacterData.GetAllCharacterData())
            Host.Prefab<MiniCharaCtrl>("Image/MiniChara/mini_" + c.filename, m => { m.name = "mini_" + c.filename; m.gameObject.AddComponent<Animator>(); });
    }
}
