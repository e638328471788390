// Scene builders for the menu scenes (shop, options, character list and detail, album, how to play):
// each builds the scene's objects from blanks after sceneLoaded and sets what the code needs beyond them.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Cymemex.Framework;
using Cymemex.UI;
using static GameWorld;

public static class MenuScenes
{
    /// <summary>SceneShop: "Manager" with pages of four items and its "ShopDialog".</summary>
    public static void Shop()
    {
        Host.Blank<ShopManager>(m =>
        {
            m.name = "Manager";
            Pager<PageItem>(m, 4);
            Get<ShopDialog>(m, "shopDialog").name = "ShopDialog";
        });
    }

    /// <summary>SceneOption: five BGM and five SE level icons, lit and unlit sprites, the pay-stone check dialog.</summary>
    public static void Option()
    {
        Host.Blank<OptionManager>(m =>
        {
            m.name = "Manager";
            Set(m, "activeIcon", Sprite.Create(null, default(Rect), default(Vector2)));
            Set(m, "deactiveIcon", Sprite.Create(null, default(Rect), default(Vector2)));
            Get<Sprite>(m, "activeIcon").name = "on";
            Get<Sprite>(m, "deactiveIcon").name = "off";
            foreach (var list in new[] { "bgm", "se" })
                for (int i = 0; i < 5; i++)
                    Get<System.Collections.Generic.List<Image>>(m, list + "VolumeIcon").Add(Host.Child<Image>(m, list + i));
        });
    }

    /// <summary>SceneCharacterList: pages of six characters.</summary>
    public static void CharacterList()
    {
        Host.Blank<CharacterListManager>(m => { m.name = "Manager"; Pager<PageChara>(m, 6); });
    }

    /// <summary>SceneCharacterDetail: its three image holders carry one texture per character, named by id.</summary>
    public static void CharacterDetail()
    {
        Host.Blank<CharacterDetailManager>(m =>
        {
            m.name = "Manager";
            foreach (var ctrl in m.GetComponentsInChildren<CharaDetailImageCtrl>(true))
                Set(ctrl, "textures", Enumerable.Range(0, Core.I.App.CharacterDb.count).Select(i => (Texture)new Texture2D(1, 1) { name = "chara" + i }).ToList());
        });
    }

    /// <summary>SceneAlbum: pages of six scenes.</summary>
    public static void Album()
    {
        Host.Blank<AlbumManager>(m => { m.name = "Manager"; Pager<PageAlbum>(m, 6); });
    }

    /// <summary>SceneHowToPlay: the page template is one PageHowToPlay.</summary>
    public static void HowToPlay()
    {
        Host.Blank<HowToPlayManager>(m => { m.name = "Manager"; Pager<PageHowToPlay>(m, 0); });
    }

    /// <summary>
    /// A ScrollBase's pager as the scenes hold it: UI_ScrollExt, UI_ScrollPageSnap and UI_ScrollOpt on one
    /// horizontal scroll whose content carries the grid; a page is a cell, one in view, three pooled. The page
    /// template holds `cells` blank T, or is itself a T when cells is 0. The scroll is a root placed before the
    /// manager, so UI_ScrollOpt starts first (CharacterListManager.Start calls it on a return to a page).
    /// </summary>
    static void Pager<T>(ScrollBase m, int cells) where T : Component
    {
        Object.DestroyImmediate(Get<Component>(m, "scrExH").gameObject);
        Object.DestroyImmediate(Get<Component>(m, "scrSnap").gameObject);
        var cursor = Get<GameObject>(m, "cursorParent").transform;
        var ext = Host.Blank<UI_ScrollExt>(e =>
        {
            e.name = "Scroll";
            var opt = e.gameObject.AddComponent<UI_ScrollOpt>();
            opt.nextCursor = Host.Child<Transform>(cursor, "Next").gameObject;
            opt.prevCursor = Host.Child<Transform>(cursor, "Prev").gameObject;
            e.gameObject.AddComponent<UI_ScrollPageSnap>();
            e.GetComponent<ScrollRect>().content = (RectTransform)Host.Child<GridLayoutGroup>(e, "Content").transform;
            e.ColNum = 1;
            e.RowNum = 3;
            if (cells == 0)
            {
                var page = Host.Child<T>(e, "Page");
                page.gameObject.AddComponent<RectTransform>();
                Object.DestroyImmediate(e.ItemOriginal.gameObject);
                e.ItemOriginal = (RectTransform)page.transform;
            }
            for (int i = 0; i < cells; i++) Host.Child<T>(e.ItemOriginal, typeof(T).Name + i);
        });
        Set(m, "scrExH", ext);
        Set(m, "scrSnap", ext.GetComponent<UI_ScrollPageSnap>());
    }
}
