/*
 * Tests Core's scene changes and history, the User profile's save, load and point rules, and the
 * splash's choice of first scene. It also covers sound routing into the mixer, the transition
 * timing and the exception screen. The helpers give the profile file under the world folder and
 * whether CommonHeader's canvas is on. Each test boots its own GameWorld and puts back any culture
 * it changes.
 */
using System;
using System.Globalization;
using System.IO;
using File = System.IO.File;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Cymemex.Framework;
using Xunit;

public class CoreTests
{
    /// <summary>
    /// PlayerPrefs key of the profile backup, which Load falls back to.
    /// </summary>
    const string BackupKey = "BACK_UP_SAVE_DEV";
    /// <summary>
    /// Profile file under the world's persistent folder. It is only written once the tutorial is
    /// marked complete.
    /// </summary>
    static string SaveFile(GameWorld w) { return Path.Combine(w.Dir, "persistent", "goes_nana_dev.dat"); }
    static bool HeaderShown { get { return CommonHeader.I.GetComponent<Canvas>().enabled; } }

    [Fact]
    public void ChangeAndBackKeepHistoryFadeGuardAndHeader()
    {
        using (var w = new GameWorld().Boot())
        {
            // Boot on a new profile reaches the prologue, where the header stays hidden.
            w.WaitScene("SceneAdventur");
            Assert.False(HeaderShown);
            // Marked complete so the next ChangeScene also saves the profile.
            w.User.IsTutorialComp = true;

            Core.I.ChangeScene("SceneGameMain");
            Assert.True(File.Exists(SaveFile(w)));
            Core.I.ChangeScene("SceneShop");
            // SceneShop is asked for while the change to SceneGameMain is under way, yet
            // SceneGameMain is reached. Afterwards the header shows, the transition is open and
            // the guard is down.
            Host.Frames(3);
            Assert.True(Core.I.touchGurad.gameObject.activeSelf);
            Assert.False(Core.I.Transition.IsOpen);
            w.WaitScene("SceneGameMain");
            Assert.True(HeaderShown && Core.I.Transition.IsOpen && !Core.I.touchGurad.gameObject.activeSelf);
            // History holds the scenes left behind, not the current one.
            Assert.Equal(new[] { "SceneAdventur" }, Core.I.SceneHistoryList);

            Core.I.ChangeScene("SceneShop");
            w.WaitScene("SceneShop");
            Core.I.ChangeScene("SceneOption");
            w.WaitScene("SceneOption");
            Assert.Equal(new[] { "SceneAdventur", "SceneGameMain", "SceneShop" }, Core.I.SceneHistoryList);
            // BackScene goes to the last entry and drops it: from Option back to Shop leaves
            // Adventur and GameMain.
            Core.I.BackScene();
            w.WaitScene("SceneShop");
            Assert.Equal(new[] { "SceneAdventur", "SceneGameMain" }, Core.I.SceneHistoryList);
            Core.I.BackScene();
            w.WaitScene("SceneGameMain");
            Assert.Equal(new[] { "SceneGameMain" }, Core.I.SceneHistoryList);
        }
    }

    [Fact]
    public void ProfileKeepsNewerCopyRenewsCorruptOneAndSpendsPayFirst()
    {
        using (var w = new GameWorld().Boot())
        {
            var u = w.User;
            // During the tutorial Save writes nothing and logs that instead.
            u.Save();
            Assert.False(File.Exists(SaveFile(w)));
            Assert.Contains("Tutorial中のため保存は行われませんでした。", w.Log);

            // Free points cap at 999999999, so adding 5 at the cap keeps it there.
            u.AddPoint(User.PointType.Free, 999999999);
            u.AddPoint(User.PointType.Free, 5);
            Assert.Equal(999999999, u.PointData.freePoint);
            u.AddPoint(User.PointType.Pay, 30);
            u.AddPoint(User.PointType.FreePay, 50);
            // A Pay spend beyond the pay balance takes the rest from FreePay: 50 from 30 pay
            // leaves 0 pay and 50 − 20 = 30 free pay. A FreePay spend of 31 from 30 fails and
            // changes nothing.
            Assert.True(u.SubPoint(User.PointType.Pay, 50));
            Assert.Equal(0, u.PointData.payPoint);
            Assert.Equal(30, u.PointData.freePayPoint);
            Assert.False(u.SubPoint(User.PointType.FreePay, 31));
            Assert.Equal(30, u.PointData.freePayPoint);

            // the newer of the file and the PlayerPrefs backup loads
            u.IsTutorialComp = true;
            // Backdated so the JSON taken now is older than the next Save.
            u.LastSaveDate = DateTime.Now.AddHours(-1);
            var older = JsonUtility.ToJson(u);
            u.PointData.freePayPoint = 7;
            u.Save();
            // First the file holds the older copy and the backup the newer one, then the reverse.
            // Both ways the copy with 7 loads.
            File.WriteAllText(SaveFile(w), older);
            Assert.Equal(7, User.Load().PointData.freePayPoint);
            u.Save();
            PlayerPrefs.SetString(BackupKey, older);
            Assert.Equal(7, User.Load().PointData.freePayPoint);

            // corrupt data: the backup, or with none a new profile
            File.WriteAllText(SaveFile(w), "{corrupt");
            // With the file unreadable, the backup loads: the older copy with 30 free pay points.
            // Without a backup, Load gives a new profile, whose third area slot holds item id -1.
            Assert.Equal(30, User.Load().PointData.freePayPoint);
            PlayerPrefs.DeleteKey(BackupKey);
            var fresh = User.Load();
            Assert.False(fresh.IsTutorialComp);
            Assert.Equal(0, fresh.PointData.freePayPoint);
            Assert.Equal(-1, fresh.GetNowAreaInstList()[2].item.itemId);

            // written under one regional format, read under another
            var culture = CultureInfo.CurrentCulture;
            // Saved under en-GB and read under en-US, LastSaveDate keeps its value to the second.
            CultureInfo.CurrentCulture = new CultureInfo("en-GB");
            u.Save();
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            var loaded = User.Load();
            CultureInfo.CurrentCulture = culture;
            Assert.Equal(u.LastSaveDate.ToString("s"), loaded.LastSaveDate.ToString("s"));

            u.Delete();
            // Delete removes both the file and the backup key.
            Assert.False(File.Exists(SaveFile(w)) || PlayerPrefs.HasKey(BackupKey));
        }
    }

    [Fact]
    public void SplashPlaysPrologueOnFirstRunAndOpensMainLater()
    {
        using (var w = new GameWorld())
        {
            // GameMain gets a builder so the second boot can reach it.
            w.Scenes["SceneGameMain"] = () => MainScenes.GameMain();
            w.Boot();
            var logo = GameObject.Find("Logo").GetComponent<Image>();
            // The logo fades in, then out, before the splash moves on.
            Assert.True(Host.FramesUntil(() => logo.color.a >= 1f, 40));
            Assert.True(Host.FramesUntil(() => logo.color.a <= 0f, 70));
            w.WaitScene("SceneAdventur");
            // On a new profile the splash opens the prologue, EventData(0)'s script.
            Assert.Equal(new EventData(0).script_file, AdventurManager.advData.filename);
            Assert.True(Core.I.loadingManager.gameObject.activeSelf);   // left up for the story scene to take down

            // With both flags saved as true, a second boot goes to SceneGameMain. The loading
            // screen then comes down and the transition opens within 30 frames.
            w.User.FirstActive = w.User.IsTutorialComp = true;
            w.User.Save();
            w.Boot();
            w.WaitScene("SceneGameMain");
            Assert.True(Host.FramesUntil(() => !Core.I.loadingManager.gameObject.activeSelf && Core.I.Transition.IsOpen, 30));
        }
    }

    [Fact]
    public void SoundReachesSourcesAtProfileLevelsAndBgmFadesOut()
    {
        using (var w = new GameWorld().Boot())
        {
            // Each clip is registered under its path and named by it, so the clip that plays can
            // be compared by reference.
            Func<string, AudioClip> clip = path => { var c = new AudioClip { name = path }; Host.SetAsset(path, c); return c; };
            AudioClip bgm = clip("Sound/bgm/bgm_000"), se = clip("Sound/se/se_000"), loop = clip("Sound/se/se_004"), jingle = clip("Sound/Jingle/jingle_000");
            var mixer = Core.I.Bgm.source.outputAudioMixerGroup.audioMixer;
            Func<string, float> level = name => { float v; mixer.GetFloat(name, out v); return v; };
            // Mixer levels are in dB, and the default BGM level reads -18.
            Assert.Equal(-18f, level("BgmVolume"), 3);

            // Levels set before play: BGM level 5 gives 0 dB and SE level 1 gives -36 dB.
            w.User.SoundSetting.bgmLevel = 5;
            w.User.SoundSetting.seLevel = 1;
            SoundManager.I.PlayBgm(MST_SOUND.ROW.BGM_000);
            Assert.True(Core.I.Bgm.source.clip == bgm && Core.I.Bgm.source.isPlaying);
            Assert.Equal(0f, level("BgmVolume"), 3);
            SoundManager.I.PlaySe(MST_SOUND.ROW.SE_000);
            Assert.Same(se, Core.I.Se.baseSource.lastOneShot);
            SoundManager.I.PlayJingle(MST_SOUND.ROW.GINGLE_000);
            Assert.Same(jingle, Core.I.Se.baseSource.lastOneShot);
            SoundManager.I.PlayLoopSe(MST_SOUND.ROW.SE_004);
            Assert.True(Core.I.LoopSe.source.clip == loop && Core.I.LoopSe.source.isPlaying);
            Assert.Equal(-36f, level("SeVolume"), 3);
            Core.I.Se.Mute(true);   // the loop shares the effects' level, so it stays down
            SoundManager.I.PlayLoopSe(MST_SOUND.ROW.SE_004);
            Assert.Equal(-80f, level("SeVolume"), 3);

            // StopBgm fades: after 15 frames the level lies between -80 and 0 and the source still
            // plays. It stops within 20 more frames at -80.
            SoundManager.I.StopBgm();
            Host.Frames(15);
            Assert.InRange(level("BgmVolume"), -79f, -1f);
            Assert.True(Core.I.Bgm.source.isPlaying);
            Assert.True(Host.FramesUntil(() => !Core.I.Bgm.source.isPlaying, 20));
            Assert.Equal(-80f, level("BgmVolume"), 3);

            SoundManager.I.PlayBgm(MST_SOUND.ROW.BGM_000);   // stopped while muted, it stays stopped when unmuted
            SoundManager.I.MuteBgm(true);
            SoundManager.I.StopBgm();
            SoundManager.I.MuteBgm(false);
            Assert.False(Core.I.Bgm.source.isPlaying);
        }
    }

    /// <summary>
    /// Throws from Start, so the frame after it is added raises one exception for the debug screen.
    /// </summary>
    class Thrower : MonoBehaviour { void Start() { throw new InvalidOperationException("thrown by a behaviour"); } }

    [Fact]
    public void TransitionFadesOverItsIntervalAndDebugScreenListsExceptions()
    {
        using (var w = new GameWorld().Boot())
        {
            // Core.TransitionOpen: closes over 0.3 s (9 to 10 frames), takes the loading screen down, opens
            Core.I.loadingManager.SetActive(true);
            // Run as a coroutine on Core, so its steps can be checked frame by frame against the
            // 0.3 s interval.
            Core.I.StartCoroutine(Core.I.TransitionOpen(0.3f));
            Host.Frames(5);
            Assert.False(Core.I.Transition.IsOpen);
            Assert.True(Core.I.loadingManager.gameObject.activeSelf);
            Assert.True(Host.FramesUntil(() => !Core.I.loadingManager.gameObject.activeSelf, 6));
            Host.Frames(5);
            Assert.False(Core.I.Transition.IsOpen);
            Assert.True(Host.FramesUntil(() => Core.I.Transition.IsOpen, 6));

            // OnGUI returns the lines drawn: none before an exception, the exception line after
            // one, and none again once Close is pressed.
            Assert.Empty(Host.OnGUI());
            new GameObject("Thrower").AddComponent<Thrower>();
            Host.Frame();
            Assert.Single(w.Exceptions);
            w.Exceptions.Clear();
            Assert.Contains(Host.OnGUI(), line => line.Contains("InvalidOperationException: thrown by a behaviour"));
            Host.OnGUI("Close");
            Assert.Empty(Host.OnGUI());
        }
    }
}
