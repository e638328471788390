/*
 * Drives SceneAdventur end to end through GameWorld. Each test boots a world, may pass through a
 * source scene, hands AdventurManager its AdvData and waits until the TextController has started.
 * It then taps through lines with Next and checks the textures, sounds, dialogs, profile values
 * and the scene the story ends in. World registers the scene builder and a default character
 * prefab before any test adds its own assets. Counts given to Next are lines, not taps.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Cymemex.Framework;
using Xunit;

public class AdventureTests
{
    /// <summary>
    /// A fresh 1×1 texture. Tests compare these by reference with Assert.Same, so each call has to
    /// give a distinct object.
    /// </summary>
    static Texture Tex() { return new Texture2D(1, 1); }
    /// <summary>
    /// Finds a child by its slash path under c and takes its component. A wrong path makes Find
    /// return null, and GetComponent on it throws, which fails the test at that call.
    /// </summary>
    static T Part<T>(Component c, string path) where T : Component { return c.transform.Find(path).GetComponent<T>(); }

    /// <summary>Boots (with no splash unless asked) with SceneAdventur's builder.</summary>
    static GameWorld World(bool splash = false)
    {
        var w = new GameWorld();
        // On a new profile the splash scene leads into the prologue, as
        // PrologueFromSplashGoesToMainWithFirstActive shows, so it is dropped unless a test wants
        // that path.
        if (!splash) w.Scenes.Remove("SceneSplash");
        // Swaps in the blank-based builder so the scene has the objects its scripts look up by
        // path.
        w.Scenes["SceneAdventur"] = AdventureScenes.SceneAdventur;
        w.Boot();
        // A default chara_000 prefab with two A poses and one B pose, so the story can load a
        // character without each test setting one. The event test hands in its own prefab
        // afterwards to compare textures.
        AdventureScenes.Chara("chara_000", new[] { Tex(), Tex() }, new[] { Tex() });
        return w;
    }

    /// <summary>Goes to the scene from, then into SceneAdventur with data, and waits for its first line.</summary>
    static AdventurManager Enter(GameWorld w, AdventurManager.AdvData data, string from = "SceneGameMain")
    {
        // The source scene is reached first, and the album test expects the story to end back in
        // it. The data is set before the change into SceneAdventur so it is in place when the
        // story scene starts.
        Core.I.ChangeScene(from);
        w.WaitScene(from);
        AdventurManager.SetAdvData(data);
        Core.I.ChangeScene("SceneAdventur");
        return Started(w);
    }

    /// <summary>
    /// Waits for the scene, then polls until TextController reports isPlayStart, and gives one more
    /// frame before the caller starts tapping.
    /// </summary>
    static AdventurManager Started(GameWorld w)
    {
        w.WaitScene("SceneAdventur");
        var adv = Object.FindObjectOfType<AdventurManager>();
        // FramesUntil reports whether the condition came true in time, so the test fails here if
        // the script never starts.
        Assert.True(Host.FramesUntil(() => Text(adv).isPlayStart));
        Host.Frame();
        return adv;
    }

    static TextController Text(AdventurManager adv) { return Part<TextController>(adv, "textCtrl"); }

    /// <summary>A tap while the line types completes it; the next tap moves on.</summary>
    static void Next(AdventurManager adv, int lines = 1)
    {
        // Each pass is two taps, each after a frame: the first finishes the typing line and the
        // second moves on. For example, lines = 3 spends six taps.
        for (int i = 0; i < lines; i++)
        {
            Host.Frame();
            Text(adv).OnClick();
            Host.Frame();
            Text(adv).OnClick();
        }
    }

    static AdvRewardDialog Dialog(AdventurManager adv) { return Part<AdvRewardDialog>(adv, "advRewarddialog"); }

    [Fact]
    public void EventScriptLoadsTypesTapsFollowsPosesAndEndsOnReward()
    {
        using (var w = World())
        {
            // Distinct textures and clips, so each Assert.Same can tell which asset the script
            // picked.
            Texture still = Tex(), a1 = Tex(), a2 = Tex(), b1 = Tex();
            AudioClip bgm = new AudioClip(), se = new AudioClip(), jingle = new AudioClip();
            // Registered before Enter so they are there when the script reaches them.
            Host.SetAsset("Image/AdventureBg/adv_bg_000", Tex());
            Host.SetAsset("Image/Still/still_chara_000/still_000_00", still);
            Host.SetAsset("Sound/bgm/bgm_001", bgm);
            Host.SetAsset("Sound/se/se_004", se);
            Host.SetAsset("Sound/Jingle/jingle_000", jingle);
            AdventureScenes.Chara("chara_000", new[] { a1, a2 }, new[] { b1 });
            var adv = Enter(w, new AdventurManager.AdvData(new EventData(1)));

            Text line = Part<Text>(adv, "textCtrl/uiText"), name = Part<Text>(adv, "textCtrl/nameText");
            // By its first line the script has already set the still as background, started the
            // BGM and put the character under charaParent with its first A pose.
            Assert.Same(still, Part<RawImage>(adv, "bg_image").texture);
            Assert.Same(bgm, Core.I.Bgm.source.clip);
            Assert.True(Core.I.Bgm.source.isPlaying);
            Assert.Same(adv.transform.Find("charaParent"), adv.charaImage.transform.parent);
            var chara = Part<RawImage>(adv.charaImage, "charaImage");
            Assert.Same(a1, chara.texture);
            Assert.Equal("キャラ01", name.text);

            // The line types over frames: within 10 frames some text is in, but not the whole
            // line, and one tap completes it.
            Assert.True(Host.FramesUntil(() => line.text.Length > 0, 10));
            Assert.NotEqual("来てくれたんだ！", line.text.Replace("\n", ""));
            Text(adv).OnClick();
            Host.Frame();
            Assert.Equal("来てくれたんだ！", line.text.Replace("\n", ""));
            // The second tap moves on. The next line switches to the second A pose and loads
            // se_004 into SoundManager's SE list.
            Text(adv).OnClick();
            Assert.Same(a2, chara.texture);
            Assert.Same(se, SoundManager.I.audioClipListSe["se_004"]);
            // No tap here: after 30 frames the next line has typed in full on its own.
            Host.Frames(30);
            Assert.Equal("少しお話ししようか。", line.text.Replace("\n", ""));
            Text(adv).OnClick();
            Assert.Same(b1, chara.texture);

            // The reward dialog stays hidden until the last line is tapped past. It then shows
            // over the dialogBg backdrop, with the jingle as the last one-shot.
            Assert.False(Dialog(adv).gameObject.activeInHierarchy);
            Next(adv);
            Assert.True(Dialog(adv).gameObject.activeInHierarchy);
            Assert.True(adv.transform.Find("dialogBg").gameObject.activeInHierarchy);
            Assert.Same(jingle, Core.I.Se.baseSource.lastOneShot);
            // Exit leaves the story for SceneGameMain, the scene Enter came from.
            Dialog(adv).Exit();
            w.WaitScene("SceneGameMain");
        }
    }

    [Fact]
    public void AlbumSceneGoesBackWithoutReward()
    {
        using (var w = World())
        {
            // Entered from the album, the script's three lines end back in SceneAlbum with no
            // reward dialog and no points or talk count added.
            var adv = Enter(w, new AdventurManager.AdvData(new AlbumData(0)), "SceneAlbum");
            Next(adv, 3);
            Assert.False(Dialog(adv).gameObject.activeInHierarchy);
            w.WaitScene("SceneAlbum");
            Assert.Equal(0, w.User.PointData.freePoint);
            Assert.Equal(0, w.User.GetCharaData(0).talk);
        }
    }

    [Fact]
    public void PrologueFromSplashGoesToMainWithFirstActive()
    {
        using (var w = World(true))
        {
            var loop = new AudioClip();
            Host.SetAsset("Sound/se/se_006", loop);
            // With the splash kept, boot itself reaches the prologue, so Started is used without
            // Enter.
            var adv = Started(w);
            Next(adv, 2);
            // After two lines se_006 plays as a loop, and the next line stops it.
            Assert.Same(loop, Core.I.LoopSe.source.clip);
            Assert.True(Core.I.LoopSe.source.isPlaying);
            Next(adv);
            Assert.False(Core.I.LoopSe.source.isPlaying);
            // FirstActive stays false while the prologue runs and turns true once it ends in
            // SceneGameMain.
            Assert.False(w.User.FirstActive);
            Next(adv);
            w.WaitScene("SceneGameMain");
            Assert.True(w.User.FirstActive);
        }
    }

    [Fact]
    public void RewardAddsPointsFavorabilityTalkAndMovieBonus()
    {
        using (var w = World())
        {
            // Starting at 100 makes the message read 100 → 100 + up_rate.
            w.User.GetCharaData(0).favorability = 100;
            var data = new AdventurManager.AdvData(new EventData(1));
            var adv = Enter(w, data);
            var dlg = Dialog(adv);
            // The reward is drawn and applied as the scene starts, before any tap: 10 to 20 free
            // points, favorability raised by up_rate and one talk counted. The header already
            // shows the new total.
            Assert.InRange(data.reward, 10, 20);
            Assert.Equal(data.reward, w.User.PointData.freePoint);
            Assert.Equal(100 + data.up_rate, w.User.GetCharaData(0).favorability);
            Assert.Equal(1, w.User.GetCharaData(0).talk);
            Assert.Equal(data.reward + "ポイント獲得!", Part<Text>(dlg, "messageText").text);
            Assert.Equal("好感度\n100 → <color=yellow>" + (100 + data.up_rate) + "</color>", Part<Text>(dlg, "up_message").text);
            Assert.Equal(data.reward.ToString(), Part<Text>(CommonHeader.I, "freePoint").text);

            Next(adv, 3);
            // PlayMove after the lines grants 1 to 5 free pay points within ten frames and opens
            // rewardDialog with that count.
            dlg.PlayMove();
            Assert.True(Host.FramesUntil(() => w.User.PointData.freePayPoint > 0, 10));
            int stones = w.User.PointData.freePayPoint;
            Assert.InRange(stones, 1, 5);
            var reward = Part<DialogBase>(dlg, "rewardDialog");
            Assert.True(reward.gameObject.activeInHierarchy);
            Assert.Equal("魔法石" + stones + "個獲得！", Part<Text>(reward, "messageText").text);
        }
    }

    [Fact]
    public void CrossingThousandShowsThousandAndOpensPhotoDialogOnClose()
    {
        using (var w = World())
        {
            w.User.GetCharaData(0).favorability = 980;
            var adv = Enter(w, new AdventurManager.AdvData(new EventData(1)));
            var dlg = Dialog(adv);
            // From 980 the message ends at 1000, and the photo is marked open.
            Assert.Equal("好感度\n980 → <color=yellow>1000</color>", Part<Text>(dlg, "up_message").text);
            Assert.True(w.User.GetCharaData(0).IsOpenPhoto);
            Next(adv, 3);
            // The photo dialog sits beside the reward dialog under the manager, placed there by
            // SceneAdventur's builder, so it can show after Exit hides the reward dialog.
            var photo = Part<DialogBase>(adv, "openPhotoDialog");
            dlg.Exit();
            Assert.True(Host.FramesUntil(() => photo.gameObject.activeInHierarchy, 10));
            Assert.Contains(CharacterData.GetCharacterData(0).name, Part<Text>(photo, "messageText").text);
            // Closing the photo dialog leads on to SceneGameMain.
            dlg.OnCloseOpenPhoto();
            w.WaitScene("SceneGameMain");

            // already at 1000: nothing more to gain, and closing goes straight back
            adv = Enter(w, new AdventurManager.AdvData(new EventData(1)));
            dlg = Dialog(adv);
            // Already at 1000 the message says no further rise, and Exit goes back with the photo
            // dialog left hidden.
            Assert.Equal("好感度\n好感度はこれ以上上がりません", Part<Text>(dlg, "up_message").text);
            Next(adv, 3);
            dlg.Exit();
            Host.Frames(2);
            Assert.False(Part<DialogBase>(adv, "openPhotoDialog").gameObject.activeInHierarchy);
            w.WaitScene("SceneGameMain");
        }
    }

    [Fact]
    public void NoNetworkOrNoMovieOpensErrorDialog()
    {
        using (var w = World())
        {
            var adv = Enter(w, new AdventurManager.AdvData(new EventData(1)));
            var dlg = Dialog(adv);
            var error = Part<DialogBase>(dlg, "errorDialog");
            Next(adv, 3);
            // With no network, PlayMove opens errorDialog instead of a movie. Closing it hides it
            // within ten frames and leaves the movie button disabled.
            Application.internetReachability = NetworkReachability.NotReachable;
            dlg.PlayMove();
            Assert.True(error.gameObject.activeInHierarchy);
            Assert.Equal("取得失敗", Part<Text>(error, "titleText").text);
            dlg.OnCloseMoveError();
            Assert.True(Host.FramesUntil(() => !error.gameObject.activeInHierarchy, 10));
            Assert.False(Part<Button>(dlg, "moveButton").interactable);

            // the ad service answers that no movie is ready
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            dlg.PlayMove();
            // The callback is delivered through SendMessage to the ad manager's object, with the
            // NOTPREPARED status first and two empty strings, and it opens the error dialog again.
            AdfurikunManager.I.gameObject.SendMessage("MovieRewardCallback", new ArrayList { (int)AdfurikunMovieRewardUtility.ADF_MovieStatus.NOTPREPARED, "", "" });
            Assert.True(error.gameObject.activeInHierarchy);
        }
    }
}
