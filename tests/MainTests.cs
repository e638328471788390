using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Cymemex.Framework;
using Xunit;

public class MainTests
{
    /// <summary>
    /// Boots a later run (tutorial done, FirstActive) whose splash opens SceneGameMain; the profile is set
    /// before, the backgrounds and mini characters handed in.
    /// </summary>
    static GameWorld OpenMain(Action<User> profile = null, Action beforeMain = null)
    {
        var w = new GameWorld();
        w.Scenes["SceneGameMain"] = () => { if (beforeMain != null) beforeMain(); MainScenes.GameMain(); };
        w.Scenes["SceneBelongings"] = () => MainScenes.Belongings();
        w.Scenes["SceneAreaSelect"] = () => MainScenes.AreaSelect();
        w.Boot();
        MainScenes.MiniCharas();
        foreach (var a in AreaData.GetAllAreaData()) Host.SetAsset("Image/MainBg/" + a.filename, new Texture2D(1, 1) { name = a.filename });
        w.User.FirstActive = w.User.IsTutorialComp = true;
        if (profile != null) profile(w.User);
        w.WaitScene("SceneGameMain");
        return w;
    }

    static GameMainManager Manager { get { return UnityEngine.Object.FindObjectOfType<GameMainManager>(); } }
    static T Part<T>(Component c, string path) { return c.transform.Find(path).GetComponent<T>(); }
    static bool Shown(Component c, string path) { return c.transform.Find(path).gameObject.activeSelf; }
    static string Bg { get { return Part<RawImage>(Manager, "bgCtrl/bgImage").texture.name; } }
    static User.InstallationData Slot(User u, int area, int idx) { return u.AreaDataList[area].installationData[idx]; }

    [Fact]
    public void PlacementTapPlacesItemAndMainComesBackInNormalMode()
    {
        // each time main opens, the time of day has moved on since the last screen read it
        using (var w = OpenMain(u => u.nowArea = AppDefine.AreaPos.Courtyard, () => Core.I.App.nowDate = (AppDefine.Date)(((int)Core.I.App.GetNowDate() + 1) % 3)))
        {
            // the shop's or belongings' placement: main in placement mode, on the area's background (of the real time) and positions
            GameMainManager.SetMode(AppDefine.GameMode.Installation, 4);
            Core.I.ChangeScene("SceneGameMain");
            w.WaitScene("SceneGameMain");
            var m = Manager;
            Assert.Equal(AreaData.GetNowAreaData(AppDefine.AreaPos.Courtyard, Core.I.App.GetNowDate()).filename, Bg);
            Assert.Equal(new Vector3(0, -200, 0), m.inst[1].transform.localPosition);
            Assert.True(Shown(m, "instCancelBtn") && !Shown(m, "belongingsBtn") && Shown(m.inst[1], "setArea"));

            m.inst[1].OnClick();
            Assert.Equal(4, User.Load().AreaDataList[1].installationData[1].item.itemId);
            w.WaitScene("SceneGameMain");
            m = Manager;
            Assert.True(!Shown(m, "instCancelBtn") && Shown(m, "belongingsBtn") && !Shown(m.inst[1], "setArea"));
            Assert.True(m.inst[1].instData.chara.charaId > -1);

            // the debug panel: date, area and each spot
            m.OnShowDebug();
            Host.Frame();
            Assert.Equal(Core.I.App.nowDate.ToString(), Part<Text>(m, "debugDate").text);
            Assert.Equal("Courtyard", Part<Text>(m, "debugArea").text);
            var debug = GameWorld.Get<System.Collections.Generic.List<GameMainManager.DebugInstData>>(m, "debugInst");
            Assert.Equal("4", debug[1].item_id.text);
            Assert.Equal(m.inst[1].instData.chara.charaId.ToString(), debug[1].chara_id.text);
        }
    }

    [Fact]
    public void PlacedItemDrawsAbsentCharacterWhoVisitsAndPlaysItsEvent()
    {
        // item 0 placed in the classroom; every character but 5 already sits in another area
        var present = Enumerable.Range(0, 12).Where(c => c != 5).ToList();
        using (var w = OpenMain(u =>
        {
            Slot(u, 0, 0).item.itemId = 0;
            Slot(u, 0, 0).item.instDate = DateTime.Now;
            for (int i = 0; i < present.Count; i++) Slot(u, 1 + i / 3, i % 3).chara.charaId = present[i];
        }))
        {
            var spot = Manager.inst[0];
            var chara = spot.instData.chara;
            Assert.Equal(5, chara.charaId);
            Assert.False(chara.isAppear);
            Host.Frame();
            Assert.False(Shown(spot, "miniCharaParent"));

            // its wait passes (real clock: moved back in the profile)
            chara.instTime = DateTime.Now.AddSeconds(-4);
            Host.Frame();
            Assert.True(chara.isAppear && Shown(spot, "miniCharaParent"));
            Assert.NotNull(spot.transform.Find("miniCharaParent/mini_chara_005(Clone)"));
            Assert.Equal(5, new EventData(chara.evenetId).chara_id);

            // a balloon line of its time of day
            var line = Part<LetterText>(spot, "balloon/message");
            Assert.True(Host.FramesUntil(() => line.text != "", 40, 1f));
            Assert.Contains(line.text, WordMessageData.GetSelectCharaMessageList(Core.I.App.nowDate, 5).Select(x => x.message));
            // paused from its start, the line's reveal holds still
            line.SetText(line.text);
            line.SetPause(true);
            Host.Frames(30);
            Assert.Equal("", Part<Text>(spot, "balloon/message").text);

            // the gauge fills over the event wait
            chara.appearTime = DateTime.Now.AddSeconds(-chara.eventWaitingTime / 2);
            Host.Frame();
            Assert.InRange(Part<Slider>(spot, "gaugeCtrl/gauge").value, 0.45f, 0.55f);
            Assert.False(spot.canEvent);

            // a tap before full opens the character's detail
            spot.OnCharaTap();
            w.WaitScene("SceneCharacterDetail");
            Assert.Equal(5, CharacterDetailManager.selectCharaId);
            Core.I.BackScene();
            w.WaitScene("SceneGameMain");

            // full: a tap plays the event and clears the spot
            spot = Manager.inst[0];
            int ev = spot.instData.chara.evenetId;
            spot.instData.chara.appearTime = DateTime.Now.AddSeconds(-spot.instData.chara.eventWaitingTime - 1);
            Host.Frame();
            Assert.True(spot.canEvent && Shown(spot, "icon"));
            spot.OnCharaTap();
            w.WaitScene("SceneAdventur");
            Assert.Equal(new EventData(ev).script_file, AdventurManager.advData.filename);
            Assert.Equal(ev, w.User.GetCharaData(5).lastEventId);
            Assert.True(Slot(w.User, 0, 0).chara.charaId == -1 && Slot(w.User, 0, 0).item.itemId == -1);
        }
    }

    [Fact]
    public void MainSetsSpotsUpWhenLastSavedInThePreviousMonthOrAfterToday()
    {
        // saved on the previous month's last day, or tomorrow (the clock moved back; set as main loads, after the change's own save)
        foreach (var last in new[] { DateTime.Now.AddDays(-DateTime.Now.Day), DateTime.Now.AddDays(1) })
            using (OpenMain(null, () => Core.I.App.user.LastSaveDate = last))
                Assert.True(Host.FramesUntil(() => Manager.inst.All(s => s.instData != null), 40));
    }

    [Fact]
    public void CharacterWithNoLineForTheTimeOfDayShowsNoBalloon()
    {
        using (OpenMain(u =>
        {
            var c = Slot(u, 0, 0).chara;
            c.charaId = 0; c.evenetId = 1; c.isAppear = true; c.appearTime = DateTime.Now; c.eventWaitingTime = 300;
        }))
        {
            // character 0's three lines are the table's first rows
            Core.I.App.WordMessageDb.deleteRecord(0, 3);
            Host.Frames(60, 1f);
            Assert.False(Shown(Manager.inst[0], "balloon"));
        }
    }

    [Fact]
    public void GaugeMaxTakesThreePaidOrFreePaidStones()
    {
        using (var w = OpenMain(u =>
        {
            var c = Slot(u, 0, 0).chara;
            c.charaId = 2; c.evenetId = 11; c.isAppear = true; c.appearTime = DateTime.Now; c.eventWaitingTime = 300;
            u.AddPoint(User.PointType.FreePay, 2);
        }))
        {
            var spot = Manager.inst[0];
            Part<GaugeCtrl>(spot, "gaugeCtrl").OnGaugeMaxButton();
            var dialog = Part<GaugeMaxDialog>(Manager, "gaugeMaxDialog");
            var ok = Part<Button>(dialog, "OkButton");
            Host.Frame();
            Assert.True(dialog.gameObject.activeSelf && Shown(Manager, "dialogBg"));
            Assert.Matches("最大まで残り\n00 : 0[45] : [0-5][0-9]", Part<Text>(dialog, "time_msg").text);
            Assert.False(ok.interactable);
            dialog.OnYesButton();
            Assert.Equal(300, spot.instData.chara.eventWaitingTime);

            // five free-paid stones (none paid) pay for it
            w.User.AddPoint(User.PointType.FreePay, 3);
            Host.Frame();
            Assert.True(ok.interactable);
            dialog.OnYesButton();
            Assert.Equal(2, w.User.PointData.freePayPoint);
            Host.Frames(2);
            Assert.True(spot.canEvent);
            Assert.False(dialog.gameObject.activeSelf || Shown(Manager, "dialogBg"));
        }
    }

    [Fact]
    public void BelongingsPlacesUnplacedItemAndPutsAwayPlacedOneUnlessUsed()
    {
        using (var w = OpenMain(u =>
        {
            u.ItemDataList.AddRange(new[] { 6, 2, 1, 0 });
            Slot(u, 1, 0).item.itemId = 0;
            Slot(u, 1, 0).chara.charaId = 3;
            Slot(u, 1, 1).item.itemId = 1;
        }))
        {
            Manager.OnBelongings();
            w.WaitScene("SceneBelongings");
            var bm = UnityEngine.Object.FindObjectOfType<BelongingsManager>();
            var tiles = bm.GetComponentsInChildren<PageBelongings>().ToDictionary(t => GameWorld.Get<int>(t, "itemId"));
            Assert.Equal(new[] { 0, 1, 2 }, tiles.Keys.OrderBy(k => k));
            var release = Part<ReleaseDialog>(bm, "releaseDialog");

            // a placed item with no character: put away
            tiles[1].OnClick();
            tiles[1].OnClick();
            Assert.True(release.gameObject.activeSelf && Shown(release, "YesNoButton"));
            release.OnYesBtn();
            Assert.False(w.User.IsInstallation(1));
            Host.Frames(2);

            // one its character uses: refused
            tiles[0].OnClick();
            tiles[0].OnClick();
            Assert.True(Shown(release, "OkButton") && !Shown(release, "YesNoButton"));
            release.OnOkBtn();
            Assert.True(w.User.IsInstallation(0));

            // an unplaced item: main in placement mode; cancel goes back, and main is normal again
            tiles[2].OnClick();
            tiles[2].OnClick();
            w.WaitScene("SceneGameMain");
            Assert.True(Shown(Manager, "instCancelBtn") && Shown(Manager.inst[0], "setArea"));
            Manager.OnInstCancelBtn();
            w.WaitScene("SceneBelongings");
            UnityEngine.Object.FindObjectOfType<BelongingsManager>().OnBackBtn();
            w.WaitScene("SceneGameMain");
            Assert.False(Shown(Manager, "instCancelBtn") || Shown(Manager.inst[0], "setArea"));
        }
    }

    [Fact]
    public void AreaSelectListsOpenAreasAndOpensMainOnTheChoice()
    {
        using (var w = OpenMain(u => u.AreaDataList[2].isOpen = true))
        {
            CommonHeader.I.OnMoveBtn();
            w.WaitScene("SceneAreaSelect");
            var tiles = UnityEngine.Object.FindObjectOfType<AreaManager>().GetComponentsInChildren<PageArea>();
            Assert.Equal(new[] { 0, 1, 2 }, tiles.Select(t => (int)GameWorld.Get<AppDefine.AreaPos>(t, "area")));
            tiles[2].OnClick();
            Assert.Equal(AppDefine.AreaPos.HerbGarden, User.Load().nowArea);
            w.WaitScene("SceneGameMain");
            Assert.Equal(AreaData.GetNowAreaData(AppDefine.AreaPos.HerbGarden, Core.I.App.nowDate).filename, Bg);
        }
    }
}
