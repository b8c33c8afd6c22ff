/*
 * Tests the static Config facade against a manifest of key=value lines, the Unity stub globals and
 * PlayerPrefs. WithManifest points GameManifestFinal.file at a temporary file for the length of
 * one action, then always restores the shipped path and deletes the file. Assertions inside it
 * therefore see the swapped values, and those outside see the shipped ones (production, CN,
 * version 1.2.3). All this state lasts across tests, so tests clear PlayerPrefs and reset the
 * Screen size where their checks depend on them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GameCore;
using NetworkFrame;
using StreamLoad;
using UnityEngine;
using Xunit;

public class ConfigTests
{
    // Runs the action with a manifest of the given lines in place of the shipped one.
    static void WithManifest(string lines, Action action)
    {
        // Semicolons stand for line breaks so a whole manifest fits in one string:
        // "env=sandbox;region=jp" becomes two lines.
        string file = Path.GetTempFileName(), shipped = GameManifestFinal.file;
        File.WriteAllText(file, lines.Replace(";", "\n"));
        GameManifestFinal.file = file;
        try { action(); }
        finally { GameManifestFinal.file = shipped; File.Delete(file); }
    }

    [Fact]
    public void EnvironmentAndVersionComeFromTheManifest()
    {
        Assert.Equal(EnvType.Production, Config.Env);
        Assert.Equal(Local.Local_CN, Config.CurLocal);
        Assert.Equal("1.2.3", Config.VersionName);
        Assert.False(Config.showGameSpalsh);
        WithManifest("env=sandbox;region=jp;version=10203;split=true;game-splash=false", () =>
        {
            Assert.Equal(EnvType.Sandbox, Config.Env);
            Assert.Equal(Local.Local_JP, Config.CurLocal);
            Assert.Equal("jp", Config.GetLocalName(Config.CurLocal));
            Assert.True(Config.SplitPackage);
            Assert.False(Config.showGameSpalsh);
            // version=10203 shows up as 102.0.3, followed by the current data version.
            Assert.Equal("102.0.3." + Config.curDataVersion, Config.FullVersionName);
            Config.affcode = "gp";
            // With affcode gp under the sandbox manifest, ResetServerBranch yields the branch of
            // the pfcode entry keyed "gp_dev".
            Single<GameInfo>.Instance.versionInfo = new VersionInfo { pfcode = new Dictionary<string, PfcodeInfo> { { "gp_dev", new PfcodeInfo { branch = "beta" } } } };
            Config.ResetServerBranch();
            Assert.Equal("beta", Config.ServerBranch);
        });
        // An env value Config does not know makes reading Env throw; Assert.Throws demands exactly
        // Exception, not a subclass.
        WithManifest("env=staging", () => Assert.Throws<Exception>(() => Config.Env));
    }

    [Fact]
    public void AddressesFollowRegionAndEnvironment()
    {
        WithManifest("env=production;region=tw", () =>
        {
            Config.InitLoginURL();
            Assert.Equal("login-tw.example", NetworkInitializer.LoginURL);
            Assert.Equal("res-tw.example", DownLoadUrl.ResBaseURL);
        });
        WithManifest("env=sandbox;region=eu", () =>
        {
            Config.InitLoginURL();
            // In sandbox with region eu the addresses are plain IP:port pairs rather than region
            // hosts.
            Assert.Equal("203.0.113.10:80", NetworkInitializer.LoginURL);
            Assert.Equal("203.0.113.20:80", DownLoadUrl.ResBaseURL);
        });
        Single<GameInfo>.Instance.versionInfo = new VersionInfo { usephp = 1 };
        // With usephp 1, argument 1 gives .php and 2 gives .gz; once usephp is 2, argument 2 gives
        // .php.
        Config.SwitchGZName(1);
        Assert.Equal(".php", DownLoadUnitReq.GZNAME);
        Config.SwitchGZName(2);
        Assert.Equal(".gz", DownLoadUnitReq.GZNAME);
        Single<GameInfo>.Instance.versionInfo.usephp = 2;
        Config.SwitchGZName(2);
        Assert.Equal(".php", DownLoadUnitReq.GZNAME);
    }

    [Fact]
    public void PlayerSettingsAreKept()
    {
        // Clearing prefs first lets the defaults, such as PublicRoom on, hold whatever earlier
        // tests stored.
        PlayerPrefs.DeleteAll();
        Config.SoundOpen = false;
        Config.MusicOpen = false;
        Assert.False(Config.SoundOpen || SoundMgr.GetSingle().seOn || Config.MusicOpen || SoundMgr.GetSingle().bgmOn);
        Assert.True(Config.PublicRoom);
        Config.PublicRoom = false;
        Assert.False(Config.PublicRoom);
        Config.HideNotice = true;
        Assert.True(Config.HideNotice);
        // HideNotice is read back from the "HideNotice" int, so lowering the stored value by one
        // turns it off.
        PlayerPrefs.SetInt("HideNotice", PlayerPrefs.GetInt("HideNotice", 0) - 1);
        Assert.False(Config.HideNotice);
        // Turning LOWFPS on sets the frame target to 30; InitFrameRate then overrides it directly.
        Config.LOWFPS = true;
        Assert.Equal(30, Application.targetFrameRate);
        Config.InitFrameRate(45);
        Assert.Equal(45, Application.targetFrameRate);
    }

    [Fact]
    public void QualitySetsScreenLevelShaderAndBloom()
    {
        PlayerPrefs.DeleteAll();
        // With no wait and 1024 MB of memory against the version info's AndroidLowMem of 2048,
        // Quality comes out LOW.
        Config.QualityWaitTime = 0;
        Single<GameInfo>.Instance.versionInfo = new VersionInfo { AndroidLowMem = 2048 };
        SystemInfo.systemMemorySize = 1024;
        Assert.Equal(QUALITY.LOW, Config.Quality);
        Assert.Equal(SETSTATE.LOW, Config.SettingState);

        GameObject camera = new GameObject("MainCamera");
        camera.AddComponent<Camera>();
        camera.AddComponent<MainCamera>();
        Config.Hdr = true;
        // FastBloom sits on the MainCamera object, where SettingState and HdrCheck switch it on
        // and off.
        FastBloom bloom = camera.AddComponent<FastBloom>();
        Screen.SetResolution(1920, 1080, true);
        Config.SettingState = SETSTATE.HIGH;
        Assert.Equal(new[] { 1920, 3, 1000 }, new[] { Screen.width, QualitySettings.GetQualityLevel(), Shader.globalMaximumLOD });
        Assert.True(bloom.enabled && Config.Hdr && !Config.LOWFPS);
        // HdrCheck disables the bloom even though Hdr is set and LOWFPS is off.
        Config.HdrCheck();
        Assert.False(bloom.enabled);

        // LOW halves a 1920x1080 screen to 960x540 and sets quality level 1 and shader LOD 600.
        Config.SettingState = SETSTATE.LOW;
        Assert.Equal(new[] { 960, 1, 600 }, new[] { Screen.width, QualitySettings.GetQualityLevel(), Shader.globalMaximumLOD });
        Assert.Equal(540, Screen.height);
        Assert.False(bloom.enabled);
        // Resets the size so later tests start from 1920x1080.
        Screen.SetResolution(1920, 1080, true);

        SystemInfo.systemMemorySize = 4000;
        Assert.False(Config.LowMem);
        Assert.Equal(3, ResourceLoad.ResLifeManager.LIFE_TIMES);
        Assert.Equal(3, UIHandler.LIFE_TIMES);
    }

    [Fact]
    public void LocalDataIsClearedByKind()
    {
        Directory.CreateDirectory(Config.FilePath);
        // FilePath is joined without a separator, so it ends with one; the name carries cn and the
        // current data version, which makes HasStaticData true.
        File.WriteAllText(Config.FilePath + "StaticData_cn_" + Config.curDataVersion + ".byte", "x");
        File.WriteAllText(Config.FilePath + "keep.txt", "x");
        Assert.True(Config.HasStaticData);
        // The check variant keeps current-version data, while ClearOldLocalData removes the static
        // data but leaves unrelated files.
        Config.ClearOldLocalDataWithCheck();
        Assert.True(Config.HasStaticData);
        Config.ClearOldLocalData();
        Assert.False(Config.HasStaticData);
        Assert.True(File.Exists(Config.FilePath + "keep.txt"));

        PlayerPrefs.SetInt("ModeTest", 1);
        // Clearing data and prefs together drops the ModeTest pref and deletes the whole data
        // folder.
        Config.ClearLocalDataAndPrefs();
        Assert.False(Config.ModeTest);
        Assert.False(Directory.Exists(Config.FilePath));
    }

    [Fact]
    public void CommonSetStartsTheGame()
    {
        PlayerPrefs.DeleteAll();
        Time.timeScale = 0;
        // With prefs cleared, CommonSet restores time scale 1, keeps the screen awake, sets the CN
        // resource address from the shipped manifest and targets 60 fps.
        Config.CommonSet();
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        Assert.Equal("res-cn.example", DownLoadUrl.ResBaseURL);
        Assert.Equal(60, Application.targetFrameRate);
    }

    [Fact]
    public void ScreenGeometryFollowsTheUIRoot()
    {
        // The stub's FindObjectOfType also sees inactive objects, so the UIRoot made by one test
        // is reused by later ones.
        if (UnityEngine.Object.FindObjectOfType<UIRoot>() == null) new GameObject("UIRoot").AddComponent<UIRoot>();
        Screen.SetResolution(1280, 720, true);
        Config.SetViewSize();
        Assert.Equal(640f / 720, Config.WorldToUiOffset, 4);
        // The UI is 640 units high, so at 1280x720 its width is 640 * 1280 / 720 = 1137.8,
        // expected here as 1138.
        Assert.Equal(new[] { 1138f, 640f }, new[] { Config.ViewSize.x, Config.ViewSize.y });
        Assert.True(Config.isBaseOnHeight);
        Assert.False(Config.isWideScreen);
        Screen.SetResolution(2400, 1080, true);
        // isWideScreen follows the current Screen size without another SetViewSize call; 2400x1080
        // is wider than 16:9.
        Assert.True(Config.isWideScreen);
        Screen.SetResolution(1920, 1080, true);
    }

    [Fact]
    public void MarketListShowsItsItemsAndHidesTheRest()
    {
        DyMarketViewGroup group = new DyMarketViewGroup { nodes = new List<Node>() };
        for (int i = 0; i < 3; i++) group.nodes.Add(new ExternalNode { Go = new GameObject("item" + i) });
        List<DynItem> items = new List<DynItem> { new DynItem(), new DynItem() };
        // Three nodes and two items: the first two nodes take an item and show, and the third
        // hides.
        group.SetInfo(items);
        Assert.Same(items[1], group.nodes[1].info);
        Assert.Equal(new[] { true, true, false }, group.nodes.ConvertAll(n => n.Go.activeSelf));
        // A value that is not a list does not throw, and the spare node stays hidden.
        group.SetInfo("not a list");
        Assert.False(group.nodes[2].Go.activeSelf);
        // More items than prepared nodes: the nodes there are show the first items.
        items.AddRange(new[] { new DynItem(), new DynItem() });
        group.SetInfo(items);
        Assert.Same(items[2], group.nodes[2].info);
        Assert.True(group.nodes[2].Go.activeSelf);
    }
}
