using static GameWorld;
using System;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Cymemex.Framework;
using Cymemex.Utility;
using Xunit;
using static DebugScenes;

public class DebugTests : IDisposable
{
    // The debug settings, the replay choice and the store controller are static: each test starts and ends without them.
    public DebugTests() { Dispose(); }

    public void Dispose()
    {
        DebugManager._DebugDate = null; DebugManager._DebugWaitTime = null; DebugManager._DebugAppearTime = null;
        typeof(DebugManager).GetField("mode", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, DebugManager.Mode.None);
        DebugScriptCheck.chara_id = 0;
        AdventurManager.advData = null;
        ClearStore();
    }

    /// <summary>Boots without the splash (so nothing moves on by itself) and goes to the given scene.</summary>
    static GameWorld Open(string scene = "SceneDebug")
    {
        var w = new GameWorld();
        w.Scenes.Remove("SceneSplash");
        w.Scenes["SceneDebug"] = SceneDebug;
        w.Scenes["SceneTest"] = DebugScenes.SceneTest;
        w.Boot();
        Core.I.ChangeScene(scene);
        w.WaitScene(scene);
        return w;
    }

    static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }
    static string[] Shown(DebugScriptCheck c) { return Get<System.Collections.Generic.List<DebugEventBtn>>(c, "buttonList").Where(b => b.gameObject.activeSelf).Select(b => Get<Text>(b, "label").text).ToArray(); }

    [Fact]
    public void EventAndAlbumListsReplayInAdventureAndComeBack()
    {
        using (var w = Open())
        {
            Find<DebugManager>().OnEventCheck();
            var check = Find<DebugScriptCheck>();
            Assert.Equal(new[] { "Event00", "Event01", "Event02", "Event03", "Event04" }, Shown(check));
            Get<Dropdown>(check, "doropDown").value = 1;
            Get<System.Collections.Generic.List<DebugEventBtn>>(check, "buttonList")[2].OnClick();
            w.WaitScene("SceneAdventur");
            var adv = AdventurManager.advData;
            Assert.True(adv.isDebug);
            Assert.Equal(AdventurManager.EventType.None, adv.type);
            Assert.Equal(1, adv.chara_id);
            Assert.Equal("ev_chara_001", adv.filename);
            // The end of the story: the scene's own way back, taken on an unplaced manager.
            Host.Blank<AdventurManager>(null, true).OnEndMessageAction();
            w.WaitScene("SceneDebug");
            check = Find<DebugScriptCheck>();
            Assert.NotNull(check);
            Assert.Equal("イベント確認", Get<Text>(check, "title").text);
            Assert.Equal(5, Shown(check).Length);
            Assert.Equal(1, Get<Dropdown>(check, "doropDown").value);

            var m = Find<DebugManager>();
            m.OnBack();
            m.OnAlbumCheck();
            Assert.Equal(new[] { "思い出その1 : 000", "思い出その2 : 001" }, Shown(check));
            Get<System.Collections.Generic.List<DebugEventBtn>>(check, "buttonList")[1].OnClick();
            w.WaitScene("SceneAdventur");
            Assert.Equal(AdventurManager.EventType.Album, AdventurManager.advData.type);
            Assert.Equal("album_000_02", AdventurManager.advData.filename);
        }
    }

    [Fact]
    public void LotterySimulationWritesACountPerCharacter()
    {
        using (var w = Open())
        {
            Find<DebugManager>().OnLotCheck();
            var lot = Find<DebugLotCtrl>();
            var counter = Get<InputField>(lot, "counter");
            counter.text = "5000";
            lot.OnLabelChanged();
            Assert.Equal("1000", counter.text);
            lot.Execute();
            var rows = Regex.Matches(Get<Text>(lot, "result").text, @"期待値\[ *(\d+)\]結果\[(\d+)\]").Cast<Match>().ToList();
            Assert.Equal(12, rows.Count);
            Assert.Equal(1000, rows.Sum(r => int.Parse(r.Groups[2].Value)));
        }
    }

    [Fact]
    public void AdChecksPlayTheMovieThrough()
    {
        using (var w = Open())
        {
            var m = Find<DebugManager>();
            m.OnAdCheck();
            m.OnMoveCheck();
            Host.Frames(4);
            Assert.Equal(new[] { "再生開始(stub)", "再生完了", "動画を閉じた" }, w.Log.Where(l => l.StartsWith("adfurikun-stub:")).Select(l => l.Substring(15)));
        }
    }

    [Fact]
    public void OverridesChangeTimeOfDayAndWaits()
    {
        using (var w = Open())
        {
            var app = Core.I.App;
            var real = app.GetIntDate(DateTime.Now);
            var forced = (AppDefine.Date)(((int)real + 1) % 3);
            var time = Find<DebugTimeCtrl>();
            time.OnToggle(true);
            time.OnValueChanged((int)forced);
            Assert.Equal(forced, app.GetNowDate());

            foreach (var c in UnityEngine.Object.FindObjectsOfType<DebugWaitTimeCtrl>())
            {
                Get<InputField>(c, "time").text = Get<DebugWaitTimeCtrl.Type>(c, "type") == DebugWaitTimeCtrl.Type.Wait ? "7" : "0";
                c.OnToggle(true);
            }
            var inst = Host.Blank<InstallationCtrl>();
            inst.Initialize(0, w.User.nowArea, AppDefine.GameMode.Installation);
            inst.SetItem(0);
            Assert.Equal(1f, inst.instData.chara.appearWaitingTime);
            Assert.NotEqual(-1, inst.instData.chara.charaId);
            inst.LotEvent();
            Assert.Equal(7f, inst.instData.chara.eventWaitingTime);

            time.OnToggle(false);
            Assert.Equal(real, app.GetNowDate());
        }
    }

    [Fact]
    public void PointCharaEditsReachTheProfileAndSaveDeleteStartsOver()
    {
        using (var w = Open())
        {
            w.User.IsTutorialComp = true;
            var pt = Find<DebugPointCtrl>();
            Get<InputField>(pt, "freePoint").text = "1234";
            pt.OnFreePointLabelChanged();
            pt.OnFreeSubmitBtn();
            Get<InputField>(pt, "payPoint").text = "2000000000";
            pt.OnPayPointLabelChanged();
            pt.OnPaySubmitBtn();
            var chara = Find<DebugCharaCtrl>();
            Get<Dropdown>(chara, "doropDown").value = 2;
            Get<InputField>(chara, "favorability").text = "150";
            chara.OnFavorabilityLabelChanged();
            chara.OnFavorabilitySubmitBtn();
            Get<InputField>(chara, "talk").text = "9";
            chara.OnTalkLabelChanged();
            chara.OnTalkSubmitBtn();
            var saved = User.Load();
            Assert.Equal(1234, saved.PointData.freePoint);
            Assert.Equal(999999999, saved.PointData.payPoint);
            Assert.Equal(150, saved.GetCharaData(2).favorability);
            Assert.Equal(9, saved.GetCharaData(2).talk);
            Assert.Equal(0, saved.GetCharaData(0).talk);

            Find<DebugManager>().OnSaveDelete();
            w.WaitScene("SceneSplash");
            Assert.Equal(0, w.User.PointData.freePoint);
            Assert.False(w.User.IsTutorialComp);
            Assert.Equal(0, User.Load().PointData.payPoint);
        }
    }

    static void Tap(string button) { GameObject.Find(button).GetComponent<Button>().OnPointerClick(null); }

    [Fact]
    public void IapTestScreenInitializesListsDeclinesAndRestores()
    {
        using (var w = Open("SceneTest"))
        {
            var t = Find<IAPTest>();
            Assert.Equal("pay_item_001 - Consumable", t.iapItemDropDown.options[0].text);
            Assert.Equal(4, t.iapItemDropDown.options.Count);
            // the header's pay dialog set the store up at boot: this screen sets it up anew
            ClearStore();
            w.Log.Clear();
            Tap("Btn_Init");
            Host.Frames(2);
            Assert.Contains("OnInitialized: SUCCESS", w.Log);
            Assert.Equal(4, t.iapManager.GetProductList().Length);
            t.iapItemDropDown.value = 2;
            Tap("Btn_BuyItem");
            Host.Frames(2);
            Assert.Equal(new[] { "pay_item_003" }, StoreHost.Initiated);
            Assert.Empty(StoreHost.Confirmed);
            Assert.Contains("OnPurchaseFailed() tid:  [reason]: UserCancelled", w.Log);
            Assert.Equal(0, w.User.PointData.payPoint);
            Tap("Btn_Restore");
            Assert.Contains("ResotrePurchase is not supported this platform.", w.Log);
            Assert.Equal("課金初期化開始\n課金アイテム選択: 2\n購入開始\nアイテム有効\nリストア開始\n", t.logText.text);
        }
    }

    [Fact]
    public void IapCtrlAttachesItsHandlersAndSetsUpTheStore()
    {
        using (var w = Open())
        {
            // the header's pay dialog set the store up at boot
            ClearStore();
            var c = Host.Blank<IAPCtrl>(x => x.iapItemList.Add(new InAppPurchaseItem { productId = "pay_item_001" }));
            Host.Frames(2);
            Assert.Contains("初期化成功", w.Log);
            Assert.True(c.iapManager.BuyItem("pay_item_001"));
            Host.Frames(2);
            Assert.Contains("課金失敗", w.Log);
        }
    }
}
