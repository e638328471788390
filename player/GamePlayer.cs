// The start: does the Unity player's part. It builds the Core and System prefabs from blanks, runs
// Core.Init as Unity does, loads SceneSplash with its SplashManager and runs frames, printing the log.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Cymemex.Framework;

public static class GamePlayer
{
    /// <summary>
    /// Hands in the prefabs the game loads by path: "Core" (Core with its audio, loading screen and
    /// touch guard) and "System" (the header with its dialogs, the tutorial, sound and ads).
    /// </summary>
    public static void BuildPrefabs()
    {
        var mixer = new AudioMixer { name = "Mixer" };
        mixer.SetFloat("BgmVolume", 0f);
        mixer.SetFloat("SeVolume", 0f);
        var group = new AudioMixerGroup { name = "Master", audioMixer = mixer };

        var audio = Host.Blank<Transform>(null, true);
        audio.name = "Audio";
        Host.Child<BgmManager>(audio, "Bgm").GetComponent<AudioSource>().outputAudioMixerGroup = group;
        Host.Child<SeManager>(audio, "Se").GetComponent<AudioSource>().outputAudioMixerGroup = group;
        Host.Child<LoopSeManager>(audio, "LoopSe").GetComponent<AudioSource>().outputAudioMixerGroup = group;

        Host.Prefab<Core>("Core", core => core.audioPrefab = audio.gameObject);

        var system = Host.Blank<Transform>(null, true);
        system.name = "System";
        Host.Child<CommonHeader>(system).gameObject.AddComponent<Canvas>();
        // the tutorial's message, mask and guards stay hidden until a step shows them
        var tutorial = Host.Child<TutorialCtrl>(system);
        foreach (var hidden in new[] { "msgDialog", "maskObj", "maskBack", "touchGuard" }) tutorial.transform.Find(hidden).gameObject.SetActive(false);
        Host.Child<SoundManager>(system);
        Host.Child<AdfurikunManager>(system);
        Host.SetAsset("System", system.gameObject);
    }

    /// <summary>Builds SceneSplash's objects: the SplashManager with one logo.</summary>
    public static void BuildSplash()
    {
        Host.Blank<SplashManager>(splash =>
        {
            var logoParent = splash.transform.Find("logoParent");
            Host.Child<Image>(logoParent, "Logo");
        });
    }

    /// <summary>Resets the world and boots the game as Unity does, with SceneSplash as the first scene.</summary>
    public static void Boot(string saveDir, Action<string> buildScene, Application.LogCallback log = null)
    {
        Host.Reset();
        if (log != null) Application.logMessageReceived += log;
        Host.SetDataPaths(Path.Combine(saveDir, "persistent"), Path.Combine(saveDir, "cache"));
        BuildPrefabs();
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => buildScene(scene.name);
        Host.Start(typeof(Core).Assembly, "SceneSplash");
    }

    public static void Main(string[] args)
    {
        Boot(Path.Combine(Directory.GetCurrentDirectory(), "save"), name =>
        {
            Debug.Log("Scene loaded: " + name);
            if (name == "SceneSplash") BuildSplash();
        });
        Host.FramesUntil(() => Core.I.App.IsDbLoadEnd, 10);
        var app = Core.I.App;
        foreach (var table in new[] { "SoundDb", "ItemDataDb", "CharacterDb", "WordMessageDb", "AlbumDb", "AreaDb", "EventDb", "HowToPlayDb", "TutorialDb", "PayItemDb" })
            Debug.Log(table + ": " + ((Db)typeof(AppMain).GetField(table).GetValue(app)).count + " rows");

        // 30 frames a second for ten seconds: long enough for the splash's logo to fade in and out.
        float alpha = 0f;
        for (int i = 0; i < 300; i++)
        {
            Host.Frame();
            var logo = GameObject.Find("Logo");
            if (logo == null) continue;
            float a = logo.GetComponent<Image>().color.a;
            if (a >= 1f && alpha < 1f) Debug.Log("SceneSplash: logo faded in");
            if (a <= 0f && alpha > 0f) Debug.Log("SceneSplash: logo faded out");
            alpha = a;
        }
        Debug.Log("Player: ran 300 frames, scene " + Core.I.CurrentSceneName);
    }
}
