using UnityEngine;
using Cymemex.Framework;
using Xunit;

public class TutorialTests
{
    static TutorialMsgDialog Msg { get { return TutorialCtrl.I.msg; } }
    static MaskButton Mask { get { return GameWorld.Get<MaskButton>(TutorialCtrl.I, "maskObj"); } }
    static GameObject Guard { get { return GameWorld.Get<GameObject>(TutorialCtrl.I, "touchGuard"); } }
    static T Find<T>() where T : Object { return Object.FindObjectOfType<T>(); }

    /// <summary>Waits for the tutorial message, checks its title and closes it by its button.</summary>
    static void Close(string title)
    {
        Assert.True(Host.FramesUntil(() => Msg.gameObject.activeInHierarchy), "no message " + title);
        Assert.Equal(title, GameWorld.Get<UnityEngine.UI.Text>(Msg, "titleText").text);
        Assert.True(Guard.activeSelf);
        Msg.OnPressBtn();
        Host.Frames(2);
        Assert.False(Msg.gameObject.activeInHierarchy);
    }

    /// <summary>Waits for the mask, checks it sits at pos and clicks it.</summary>
    static void Click(Vector3 pos)
    {
        Assert.True(Host.FramesUntil(() => Mask.gameObject.activeInHierarchy), "no mask at " + pos);
        Assert.Equal(pos, GameWorld.Get<UnityEngine.UI.Image>(Mask, "image").rectTransform.localPosition);
        Mask.OnClick();
        Assert.False(Mask.gameObject.activeInHierarchy);
    }

    [Fact]
    public void FirstMainScreenWalksMenuShopPlacementVisitGaugeAndEventToCompletion()
    {
        using (var w = new GameWorld())
        {
            w.Scenes.Remove("SceneSplash");
            w.Scenes["SceneGameMain"] = () => MainScenes.GameMain();
            w.Scenes["SceneShop"] = MenuScenes.Shop;
            w.Scenes["SceneAdventur"] = AdventureScenes.SceneAdventur;
            w.Boot();
            MainScenes.MiniCharas();
            AdventureScenes.Chara("chara_000", new Texture[] { new Texture2D(1, 1) });
            // as the prologue leaves it, with points the free item 0 (price 100) must not take
            w.User.FirstActive = true;
            w.User.AddPoint(User.PointType.Free, 150);
            Core.I.ChangeScene("SceneGameMain");
            w.WaitScene("SceneGameMain");

            // main: welcome, the menu opens itself, the mask on its shop button
            Close("チュートリアル");
            Click(new Vector3(0, 120, 0));
            w.WaitScene("SceneShop");

            // shop: message, mask on item 0 opens its dialog, mask on Yes buys it free
            Close("ショップ");
            Click(new Vector3(-150, 150, 0));
            Assert.NotNull(Find<ShopDialog>());
            Click(new Vector3(-120, -200, 0));
            w.WaitScene("SceneGameMain");
            Assert.Contains(0, w.User.ItemDataList);
            Assert.Equal(150, w.User.PointData.freePoint);

            // main in placement mode: message, mask on spot 0 places item 0
            Close("設置");
            Click(new Vector3(-240, -120, 0));
            w.WaitScene("SceneGameMain");
            var spot = Find<GameMainManager>().inst[0];
            Assert.Equal(0, spot.instData.item.itemId);

            // character 0 appears on spot 0; the gauge fills; the mask on the character opens the event
            Close("来客");
            Assert.Equal(0, spot.instData.chara.charaId);
            Assert.True(spot.instData.chara.isAppear);
            Close("ゲージ");
            Assert.True(Host.FramesUntil(() => spot.canEvent, 200));
            Click(new Vector3(-240, -60, 0));
            w.WaitScene("SceneAdventur");

            // the event plays to its reward dialog, which closes; the last message ends the tutorial
            var adv = Find<AdventurManager>();
            var reward = adv.transform.Find("advRewarddialog").GetComponent<AdvRewardDialog>();
            var text = adv.transform.Find("textCtrl").GetComponent<TextController>();
            Assert.True(Host.FramesUntil(() => text.isPlayStart));
            Assert.True(Host.FramesUntil(() => { text.OnClick(); return reward.gameObject.activeInHierarchy; }));
            Assert.False(User.Load().IsTutorialComp);
            reward.Exit();
            Close("完了");
            w.WaitScene("SceneGameMain");

            var saved = User.Load();
            Assert.True(saved.IsTutorialComp && saved.FirstActive);
            Assert.Contains(0, saved.ItemDataList);
            Assert.Equal(1, saved.GetCharaData(0).talk);
            Assert.False(Guard.activeSelf);
            Assert.False(Msg.gameObject.activeInHierarchy || Mask.gameObject.activeInHierarchy);
        }
    }
}
