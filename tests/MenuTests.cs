/*
 * Boots a GameWorld whose menu scenes come from MenuScenes, then drives each menu through its
 * manager's public handlers and checks the results through private UI fields read with
 * GameWorld.Get. Every test sets user data before it enters a scene, so the scene reads those
 * values as it sets up. Pay purchases go through StoreHost, whose Initiated and Confirmed lists
 * record each store call. Start clears the static store first, and each test disposes its world
 * with using.
 */
using static GameWorld;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Cymemex.Framework;
using Cymemex.Utility;
using Xunit;

public class MenuTests
{
    /// <summary>Boots with the menu scenes' builders, as a later run past the tutorial, and waits for main.</summary>
    static GameWorld Start()
    {
        // the store controller is static: a new manager would see the last test's store
        ClearStore();
        var w = new GameWorld();
        // These builders must be registered before Boot, so that each of these scenes is built
        // from MenuScenes whenever it loads.
        w.Scenes["SceneShop"] = MenuScenes.Shop;
        w.Scenes["SceneOption"] = MenuScenes.Option;
        w.Scenes["SceneCharacterList"] = MenuScenes.CharacterList;
        w.Scenes["SceneCharacterDetail"] = MenuScenes.CharacterDetail;
        w.Scenes["SceneAlbum"] = MenuScenes.Album;
        w.Scenes["SceneHowToPlay"] = MenuScenes.HowToPlay;
        w.Boot();
        // Both flags are set after Boot but before main is reached. J19 expects DeleteSave to turn
        // both back to false.
        w.User.FirstActive = true;
        w.User.IsTutorialComp = true;
        w.WaitScene("SceneGameMain");
        return w;
    }

    /// <summary>
    /// Every MenuScenes builder names its manager "Manager", so this finds the manager of the scene
    /// just loaded. GetComponent returns null if T is not on that object.
    /// </summary>
    static T Go<T>(GameWorld w, string scene) where T : Component
    {
        Core.I.ChangeScene(scene);
        w.WaitScene(scene);
        return GameObject.Find("Manager").GetComponent<T>();
    }

    static string Text(Component c, string field) { return GameWorld.Get<Text>(c, field).text; }
    /// <summary>
    /// GameObject.Find matches only active objects, but the true argument also returns inactive
    /// cells under the page. This is why J11 gets four cells on a page that shows only two.
    /// </summary>
    static T[] Cells<T>(int page) { return GameObject.Find("Item " + page).GetComponentsInChildren<T>(true); }
    /// <summary>
    /// A first tap on an item shows its description. A second tap opens the buy dialog, so the
    /// tests pass times 2 to get the dialog.
    /// </summary>
    static void Tap(PageItem cell, int times = 1) { for (int i = 0; i < times; i++) cell.OnClick(); Host.Frames(3); }

    [Fact]
    public void J11_ShopPagesDescribesThenBuysWithFreeOrPayPoints()
    {
        using (var w = Start())
        {
            // The amounts make each case exact: the cookie costs more than 100 free points, the
            // key item costs the full 10 pay points, and item 0 costs the full 100 free points.
            w.User.PointData.freePoint = 100;
            w.User.PointData.payPoint = 10;
            var shop = Go<ShopManager>(w, "SceneShop");
            Assert.Null(GameObject.Find("ShopDialog"));
            // With four cells per page, three pages with two cells lit on the last one means ten
            // items (4 + 4 + 2).
            Assert.Equal("1/3", Text(shop, "pageText"));
            Assert.Equal(new[] { "花束", "クッキー", "文庫本", "紅茶" }, Cells<PageItem>(0).Select(c => Text(c, "itemNameText")));
            Assert.Equal(new[] { true, true, false, false }, Cells<PageItem>(2).Select(c => c.gameObject.activeSelf));
            shop.OnNextBtn();
            // The page text is checked only after a frame has passed, not straight after
            // OnNextBtn.
            Host.Frame();
            Assert.Equal("2/3", Text(shop, "pageText"));

            // too few free points: the dialog's yes is off and a yes buys nothing
            var cookie = Cells<PageItem>(0)[1];
            Tap(cookie);
            Assert.Equal("焼きたてのクッキー。", Text(shop, "itemDescription").Replace("\n", ""));
            Assert.Null(GameObject.Find("ShopDialog"));
            Tap(cookie);
            var shopDialog = GameObject.Find("ShopDialog").GetComponent<ShopDialog>();
            Assert.False(GameWorld.Get<Button>(shopDialog, "YesBtn").interactable);
            // OnYesBtn is called directly despite the button being off, so the test shows that the
            // handler itself refuses the purchase.
            shopDialog.OnYesBtn();
            Host.Frames(3);
            Assert.False(w.User.IsPurchasedItem(1));
            Assert.Equal(100, w.User.PointData.freePoint);
            Assert.False(shopDialog.gameObject.activeSelf);

            // a background item spends pay stones, opens its area and is marked bought
            var key = Cells<PageItem>(2)[0];
            Tap(key, 2);
            shopDialog.OnYesBtn();
            Host.Frames(3);
            Assert.True(w.User.IsPurchasedItem(8));
            // 10 pay points minus the key's price leaves 0, and the header shows the same "0".
            Assert.Equal(0, w.User.PointData.payPoint);
            Assert.True(w.User.AreaDataList[4].isOpen);
            Assert.True(GameWorld.Get<GameObject>(Cells<PageItem>(2)[0], "PurchasedObj").activeSelf);
            Assert.Equal("0", Text(CommonHeader.I, "payPoint"));
            // Tapping an item already bought does not reopen the dialog.
            Tap(Cells<PageItem>(2)[0], 2);
            Assert.False(shopDialog.gameObject.activeSelf);

            // an installation item spends free points and opens placement on main
            GameMainManager.SetMode(AppDefine.GameMode.None, -1);
            Tap(Cells<PageItem>(0)[0], 2);
            shopDialog.OnYesBtn();
            w.WaitScene("SceneGameMain");
            Assert.Equal(0, w.User.PointData.freePoint);
            Assert.True(w.User.IsPurchasedItem(0));
            // mode and instItemId are private statics, so they are read by reflection. Item 0 sent
            // to placement sets instItemId to 0.
            Assert.Equal(AppDefine.GameMode.Installation, typeof(GameMainManager).GetField("mode", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
            Assert.Equal(0, typeof(GameMainManager).GetField("instItemId", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
        }
    }

    [Fact]
    public void J12_PayDialogListsStorePricesAndAddsStonesOnlyWhenApproved()
    {
        using (var w = Start())
        {
            // Free pay stones count toward the header total but are kept apart from paid ones: 21
            // bought plus these 3 gives the "24" below.
            w.User.PointData.freePayPoint = 3;
            var pay = CommonHeader.I.GetComponentInChildren<PayItemDialog>(true);
            CommonHeader.I.OnPayBtn();
            Host.Frames(2);
            Assert.True(pay.gameObject.activeInHierarchy);
            var rows = pay.GetComponentsInChildren<PagePayItem>();
            Assert.Equal(new[] { "魔法石5個", "魔法石21個", "魔法石43個", "魔法石110個" }, rows.Select(r => Text(r, "itemNameText")));
            Assert.Equal(new[] { "5個", "21個", "43個", "110個" }, rows.Select(r => Text(r, "itemNumText")));
            // the store's price, not the table's
            Assert.All(rows, r => Assert.Equal("¥120", Text(r, "itemPriceText")));

            // Nothing is approved yet, so the store call is made but fails. The dialog shows the
            // failure message and no stones are added.
            rows[0].OnClick();
            Host.Frames(2);
            Assert.Equal(new[] { "pay_item_001" }, StoreHost.Initiated);
            Assert.Equal("購入できませんでした", Text(pay, "messageText"));
            Assert.Equal(0, w.User.PointData.payPoint);
            Assert.Empty(StoreHost.Confirmed);

            // a second buy while one is in flight is refused; only the approved one adds its stones
            StoreHost.Approve("pay_item_002");
            rows[1].OnClick();
            rows[2].OnClick();
            Host.Frames(2);
            Assert.Equal(new[] { "pay_item_001", "pay_item_002" }, StoreHost.Initiated);
            Assert.Equal(21, w.User.PointData.payPoint);
            Assert.Equal(new[] { "pay_item_002" }, StoreHost.Confirmed);
            Assert.Equal("魔法石を21個購入しました", Text(pay, "messageText"));
            Assert.Equal("24", Text(CommonHeader.I, "payPoint"));
            // Reloading the save shows the 21 stones were written to it, not only held in memory.
            Assert.Equal(21, User.Load().PointData.payPoint);
            // on resume the dialog sets up again on the same rows
            CommonHeader.I.gameObject.SendMessage("OnApplicationPause", false);
            Host.Frames(2);
            Assert.Equal(4, pay.GetComponentsInChildren<PagePayItem>().Length);
            Assert.Equal("¥120", Text(rows[3], "itemPriceText"));
            pay.OnCloseBtn();
            Host.Frames(2);
            Assert.False(pay.gameObject.activeSelf);

            var option = Go<OptionManager>(w, "SceneOption");
            option.OnPayPointCheck();
            var check = GameWorld.Get<PayPointCheckDialog>(option, "payPointCheckDialog");
            // The check dialog shows the paid stones (21) and the free ones (3) on separate lines.
            Assert.Equal("有償分：21個", Text(check, "payPointText"));
            Assert.Equal("無料分：3個", Text(check, "freePayPointText"));
        }
    }

    [Fact]
    public void J13_HeaderCountsMenuOpensClosesAndLeadsToShopAndAreaSelect()
    {
        using (var w = Start())
        {
            var header = CommonHeader.I;
            w.User.PointData.freePoint = 12345;
            w.User.PointData.payPoint = 3;
            w.User.PointData.freePayPoint = 4;
            // The points were written straight to the user data, so the header only shows them
            // after UpdatePoint.
            header.UpdatePoint();
            Assert.Equal("12,345", Text(header, "freePoint"));
            // The pay total is payPoint plus freePayPoint: 3 + 4 = 7.
            Assert.Equal("7", Text(header, "payPoint"));

            var fade = GameWorld.Get<GameObject>(header, "blackFade");
            header.OnMenuBtn();
            Host.Frames(2);
            Assert.True(header.menu.gameObject.activeSelf && fade.activeSelf);
            Assert.Equal("メニュー", Text(header.menu, "titleText"));
            // Exit hides both the menu and the black fade behind it.
            header.menu.Exit();
            Host.Frames(2);
            Assert.False(header.menu.gameObject.activeSelf || fade.activeSelf);

            header.OnMenuBtn();
            Host.Frames(2);
            // Going to the shop from the menu also closes the menu and its fade.
            header.menu.OnPushShop();
            w.WaitScene("SceneShop");
            Assert.False(header.menu.gameObject.activeSelf || fade.activeSelf);

            header.OnMoveBtn();
            w.WaitScene("SceneAreaSelect");
        }
    }

    [Fact]
    public void J16_CharacterListPagesAndDetailShowsCountsAndPhotoAt1000()
    {
        using (var w = Start())
        {
            // A favorability of 999 is one short of the 1000 that turns the photo button on, which
            // the end of the test checks.
            w.User.GetCharaData(7).talk = 1234;
            w.User.GetCharaData(7).favorability = 999;
            var names = CharacterData.GetAllCharacterData().Select(c => c.name).ToArray();
            var list = Go<CharacterListManager>(w, "SceneCharacterList");
            // Pages hold six characters, so "1/2" with the rest on page two means between seven
            // and twelve characters.
            Assert.Equal("1/2", list.GetPageIndex());
            Assert.Equal(names.Take(6), Cells<PageChara>(0).Select(c => Text(c, "charaNameText")));
            Assert.Equal(names.Skip(6), Cells<PageChara>(1).Select(c => Text(c, "charaNameText")));

            // Cell 1 on the second page is character index 7 (6 + 1), the one given the counts
            // above.
            Cells<PageChara>(1)[1].OnClick();
            w.WaitScene("SceneCharacterDetail");
            var detail = GameObject.Find("Manager").GetComponent<CharacterDetailManager>();
            Assert.Equal(names[7], Text(detail, "charaNameText"));
            Assert.Equal("1,234", Text(detail, "charaTalkCount"));
            Assert.Equal("999", Text(detail, "charafFvorabilityRating"));
            // MenuScenes names the detail textures "chara" plus the character index, so this
            // checks that character 7's texture was picked.
            Assert.Equal("chara7", detail.transform.Find("charadetailImage/image").GetComponent<RawImage>().texture.name);
            Assert.False(GameWorld.Get<Button>(detail, "PhotoBtn").interactable);

            // back on the list at the page of the character seen
            detail.OnBackBtn();
            w.WaitScene("SceneCharacterList");
            Assert.Equal("2/2", GameObject.Find("Manager").GetComponent<CharacterListManager>().GetPageIndex());

            w.User.GetCharaData(7).favorability = 1000;
            Cells<PageChara>(1)[1].OnClick();
            w.WaitScene("SceneCharacterDetail");
            Assert.True(GameWorld.Get<Button>(GameObject.Find("Manager").GetComponent<CharacterDetailManager>(), "PhotoBtn").interactable);
        }
    }

    [Fact]
    public void J17_AlbumReplaysUnlockedSceneAndLockedOneIsGreyAndDoesNothing()
    {
        using (var w = Start())
        {
            // Memory 0 unlocks only the first scene, so the second one stays locked and grey.
            w.User.GetCharaData(0).memories.Add(0);
            // The character has to be chosen before the album scene loads.
            AlbumManager.SetCharaId(0);
            Go<AlbumManager>(w, "SceneAlbum");
            var cells = Cells<PageAlbum>(0);
            // Character 0 has two scenes, so only the first two of the page's six cells are shown.
            Assert.Equal(new[] { true, true, false, false, false, false }, cells.Select(c => c.gameObject.activeSelf));
            Assert.Equal(new[] { "思い出その1", "思い出その2" }, cells.Take(2).Select(c => Text(c, "stillNameText")));
            Assert.Equal(Color.white, GameWorld.Get<RawImage>(cells[0], "stillThumbnailImage").color);
            Assert.Equal(Color.gray, GameWorld.Get<RawImage>(cells[1], "stillThumbnailImage").color);

            // advData is cleared first so that the check below can show the locked cell set
            // nothing.
            AdventurManager.advData = null;
            cells[1].OnClick();
            Host.Frames(30);
            Assert.Equal("SceneAlbum", Core.I.CurrentSceneName);
            Assert.Null(AdventurManager.advData);

            cells[0].OnClick();
            w.WaitScene("SceneAdventur");
            Assert.Equal(AdventurManager.EventType.Album, AdventurManager.advData.type);
            Assert.Equal("album_000_01", AdventurManager.advData.filename);
        }
    }

    [Fact]
    public void J18_HowToPlayHasOnePagePerRow()
    {
        using (var w = Start())
        {
            Go<OptionManager>(w, "SceneOption").OnHowToPlayBtn();
            w.WaitScene("SceneHowToPlay");
            var htp = GameObject.Find("Manager").GetComponent<HowToPlayManager>();
            var titles = new[] { "遊び方", "アイテム", "イベント", "エリア" };
            for (int page = 0; page < titles.Length; page++)
            {
                // Each later page needs OnNextBtn and time for the page snap before the page index
                // changes.
                if (page > 0) { htp.OnNextBtn(); Host.Frames(30); }
                Assert.Equal((page + 1) + "/4", htp.GetPageIndex());
                Assert.Equal(titles[page], Text(GameObject.Find("Item " + page).GetComponent<PageHowToPlay>(), "title"));
            }
        }
    }

    [Fact]
    public void J19_SoundLevelsLightIconsSaveAndReachMixerAndDeleteSaveStartsOver()
    {
        using (var w = Start())
        {
            var option = Go<OptionManager>(w, "SceneOption");
            System.Func<string, string> icons = row => string.Join(" ", Enumerable.Range(0, 5).Select(i => GameObject.Find(row + i).GetComponent<Image>().sprite.name));
            // On a fresh save the BGM level is 3, so three icons are lit.
            Assert.Equal("on on on off off", icons("bgm"));
            var mixer = Core.I.Bgm.GetComponent<AudioSource>().outputAudioMixerGroup.audioMixer;
            float bgm, se;

            // The argument is a zero-based icon index: 1 saves level 2 and lights two icons, 4
            // saves level 5 and lights all five. The mixer gets -27 dB for BGM level 2 and 0 dB
            // for SE level 5.
            option.OnBgmVolumeChange(1);
            option.OnSeVolumeChange(4);
            Assert.Equal("on on off off off", icons("bgm"));
            Assert.Equal("on on on on on", icons("se"));
            Assert.Equal(2, User.Load().SoundSetting.bgmLevel);
            Assert.Equal(5, User.Load().SoundSetting.seLevel);
            mixer.GetFloat("BgmVolume", out bgm);
            mixer.GetFloat("SeVolume", out se);
            Assert.Equal(-27f, bgm, 3);
            Assert.Equal(0f, se, 3);

            // The points and the five tutorial steps give DeleteSave something to reset: the
            // header goes back to "0" and the tutorial to its first step.
            w.User.PointData.freePoint = 500;
            CommonHeader.I.UpdatePoint();
            for (int i = 0; i < 5; i++) TutorialCtrl.I.NextStep();
            option.DeleteSave();
            w.WaitScene("SceneSplash");
            // Deleting the save leaves the save file empty, and the game starts over at the
            // splash.
            Assert.Empty(Core.I.file.LoadText("goes_nana_dev.dat"));
            Assert.False(w.User.IsTutorialComp || w.User.FirstActive);
            Assert.Equal("0", Text(CommonHeader.I, "freePoint"));
            Assert.True(TutorialCtrl.I.CheckStep(TUTORIAL_DATA.ROW.HOME_000_000));
            // the splash plays the prologue as on a first run
            w.WaitScene("SceneAdventur");
            Assert.Equal(AdventurManager.EventType.Event, AdventurManager.advData.type);
        }
    }
}
