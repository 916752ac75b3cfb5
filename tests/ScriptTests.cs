/*
 * Tests the scripts beneath play one at a time in the booted game: the level and model
 * configuration, the XML attribute helpers, saved progress, analytics logging, ads, sound pooling,
 * windows, resource caching and a few small behaviours. Tests that change shared singletons, such
 * as DataModel, LocalStoreManager and AdManager, save the values first and put them back at the
 * end. Boot.Log runs an action and returns what it logged, so the Flurry, vibration and error
 * lines can be checked as text.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using com.xiaomi.ad.demo;
using GameCore.Loader;
using UnityEngine;
using Xunit;

/// <summary>
/// Shares the "game" collection, so xUnit never runs these tests in parallel with the other tests
/// that drive the same game.
/// </summary>
[Collection("game")]
public class ScriptTests
{
    public ScriptTests() { Boot.Game(); }

    [Fact]
    public void ConfigurationLoadsEveryLevelAndModelAndThePresetFloors()
    {
        LevelXml levels = SingleInstance<LevelXml>.Instance;
        // Three levels are configured. Level 1 is preset with ten floors; level 2 is random and
        // has no preset floors.
        Assert.Equal(new[] { "1", "2", "3" }, levels.levels.ConvertAll(l => l.id));
        LevelConfig fixedLevel = levels.dicLevels["1"];
        Assert.False(fixedLevel.isRandom);
        Assert.Equal(new[] { "101", "102", "103", "104", "105", "106", "107", "108", "102", "105" }, fixedLevel.specialLevels.ConvertAll(s => s.modelId));
        Assert.Equal(new[] { -42f, -45, -90, 180, 0, 0, 90, 90, 135, 135 }, fixedLevel.specialLevels.ConvertAll(s => s.angle));
        LevelConfig random = levels.dicLevels["2"];
        Assert.True(random.isRandom);
        Assert.Null(random.specialLevels);
        Assert.Equal(30, random.temRate);
        // The model list named by the random level holds 8 models.
        Assert.Equal(8, SingleInstance<ModelXml>.Instance.dicModels[random.modelListId].count);
    }

    [Fact]
    public void XmlLoaderThrowsOnAMissingRequiredAttributeAndSkipsBadIntegers()
    {
        XElement em = XElement.Parse("<level id=\"9\" list=\"1,,x,3\"/>");
        // Without a default, GetAttribute throws KeyNotFoundException when the attribute is
        // missing; with a default, it returns the default.
        Assert.Throws<KeyNotFoundException>(() => em.GetAttribute("minFloor"));
        Assert.Equal(string.Empty, em.GetAttribute("configId", string.Empty));
        // GetIntArray drops empty and non-numeric entries, so "1,,x,3" gives [1, 3]. A missing
        // attribute gives an empty array.
        Assert.Equal(new[] { 1, 3 }, em.GetIntArray("list"));
        Assert.Empty(em.GetIntArray("none"));
        // LevelConfig.Load needs more than id and minFloor, and throws when a required attribute
        // is absent.
        Assert.Throws<KeyNotFoundException>(() => new LevelConfig().Load(XElement.Parse("<level id=\"9\" minFloor=\"1\"/>")));
    }

    [Fact]
    public void SavedProgressComesBackInANewStore()
    {
        DataModel model = SingleInstance<DataModel>.Instance;
        // Keeps the shared model's values so they can be restored at the end.
        int level = model.currentLevel, best = model.bestScore;
        var store = new LocalStoreManager();
        store.Init();
        model.currentLevel = 3;
        model.bestScore = 42;
        store.loginCount = 5;
        store.shakeState = 1;
        store.Save();
        // Clears the model, so the values seen after the second Init can only have come from the
        // save.
        model.currentLevel = 1;
        model.bestScore = 0;

        var again = new LocalStoreManager();
        // Init puts the saved level and best score back into the shared model and adds one to the
        // saved login count: 5 becomes 6.
        again.Init();
        Assert.Equal(3, model.currentLevel);
        Assert.Equal(42, model.bestScore);
        Assert.Equal(6, again.loginCount);
        Assert.Equal(1, again.shakeState);
        model.currentLevel = level;
        model.bestScore = best;
    }

    [Fact]
    public void AnalyticsRecordsTheEventWithItsTagAndAddedKeys()
    {
        FlurryManager flurry = SingleInstance<FlurryManager>.Instance;
        string log = Boot.Log(() =>
        {
            flurry.Init();
            flurry.Log("other_battleEnd", Action.Died, new Dictionary<string, string> { { "type", "1" } });
        });
        Assert.Contains("Flurry: Login {count=", log);
        // Log adds the ac and uuid keys after the ones passed in.
        Assert.Contains("Flurry: other_battleEnd {type=1, ac=s_publishgame, uuid=", log);
        Assert.Contains("action=Died, appId=your_app_id, appVer=0.1.5, level=", log);
        // Passing uuid, a key that Log adds itself, throws ArgumentException.
        Assert.Throws<ArgumentException>(() => flurry.Log("other_playAd", Action.PlayAd, new Dictionary<string, string> { { "uuid", "x" } }));
    }

    [Fact]
    public void AdsShowOnEveryFourthCallOnceReadyAndShakeOnlyWhenOn()
    {
        AdManager ads = SingleInstance<AdManager>.Instance;
        // Closes any ad still open from an earlier test before Init.
        AdApplication.CloseAd();
        ads.Init();
        Assert.True(ads.AdIsReady());
        // With the counter at 0, calls 1 to 3 only count. The 4th call plays the ad and resets
        // waittingCount to 0.
        ads.waittingCount = 0;
        string log = Boot.Log(() => { for (int i = 0; i < 3; i++) ads.ShowAd(false); });
        Assert.False(ads.IsPlayingAd());
        Assert.DoesNotContain("other_playAd", log);
        log = Boot.Log(() => ads.ShowAd(false));
        Assert.True(ads.IsPlayingAd());
        Assert.False(ads.AdIsReady());
        Assert.Equal(0, ads.waittingCount);
        Assert.Contains("Flurry: other_playAd {type=2, ac=s_publishgame", log);
        AdApplication.CloseAd();

        // The id is 36 lower-case hex digits and dashes, and it is the same on every call.
        Assert.Matches("^[0-9a-f-]{36}$", ads.GetUUID());
        Assert.Equal(ads.GetUUID(), ads.GetUUID());

        LocalStoreManager store = SingleInstance<LocalStoreManager>.Instance;
        int shake = store.shakeState;
        // Shake vibrates only when shakeState is 1. The state is restored afterwards.
        store.shakeState = 0;
        Assert.DoesNotContain("Vibrate", Boot.Log(() => ads.Shake(100)));
        store.shakeState = 1;
        Assert.Contains("Vibrate: 100 ms", Boot.Log(() => ads.Shake(100)));
        store.shakeState = shake;
    }

    [Fact]
    public void SoundPlaysUnderSceneAndIsReusedOnceItsClipHasEnded()
    {
        var sound = new SoundManager();
        sound.Play("victory");
        SoundAudio audio = Assert.Single(sound.workingAudios);
        // The audio's object is created under the object named Scene.
        Assert.Equal("Scene", audio.selfGo.transform.parent.name);
        Assert.Equal("victory", audio.selfGo.GetComponent<AudioSource>().clip.name);
        // After 1.42 s in all, the clip is still working. By 1.54 s it has ended, and the audio
        // has moved to the idle list.
        sound.Tick(1.4f);
        sound.Tick(0.02f);
        Assert.Single(sound.workingAudios);
        sound.Tick(0.1f);
        sound.Tick(0.02f);
        Assert.Empty(sound.workingAudios);
        Assert.Same(audio, Assert.Single(sound.idleAudios));

        // The next Play reuses the idle audio and swaps its clip, rather than making a new one.
        sound.Play("break");
        Assert.Same(audio, Assert.Single(sound.workingAudios));
        Assert.Empty(sound.idleAudios);
        Assert.Equal("break", audio.selfGo.GetComponent<AudioSource>().clip.name);
    }

    /// <summary>
    /// Counts OnShow and OnHide calls, so the tests can see when the manager makes them.
    /// </summary>
    class ProbeWindow : BaseWindow
    {
        public int shown, hidden;

        public override void OnShow() { shown++; }

        public override void OnHide() { hidden++; }
    }

    [Fact]
    public void WindowsAreMadeUnderTheUICameraShownHiddenAndReused()
    {
        var prefab = new GameObject("ProbeWindow");
        prefab.AddComponent<ProbeWindow>();
        // The prefab is registered under Prefab/, where Show finds a window of that name.
        Resources.Add("Prefab/ProbeWindow", prefab);
        var windows = new WindowsManger();
        windows.Init();

        windows.Show("ProbeWindow");
        // Show instantiates the prefab as a clone under UICamera.
        GameObject go = GameObject.Find("UICamera/ProbeWindow(Clone)");
        ProbeWindow window = go.GetComponent<ProbeWindow>();
        Assert.Equal(1, window.shown);
        windows.Hide("ProbeWindow");
        Assert.Equal(1, window.hidden);
        Assert.False(go.activeSelf);
        // A second Show reactivates the same object and calls OnShow again.
        windows.Show("ProbeWindow");
        Assert.True(go.activeSelf);
        Assert.Equal(2, window.shown);
        windows.HideAll();
        Assert.Equal(2, window.hidden);

        // An unknown window only logs an error and creates nothing.
        string log = Boot.Log(() => windows.Show("NoSuchWindow"));
        Assert.Contains("[Error] 创建NoSuchWindow窗口失败！", log);
        Assert.Null(GameObject.Find("UICamera/NoSuchWindow(Clone)"));
    }

    [Fact]
    public void ResourcesAreCachedReloadedAfterDestroyObjAndFoundUnderPrefabOrSound()
    {
        var resources = new ResourceManager();
        resources.Init();
        var first = new GameObject("first");
        Resources.Add("Prefab/probe", first);
        // LoadObj reads from Prefab/ and caches the result. Replacing the asset changes nothing
        // until DestroyObj drops the cached entry.
        Assert.Same(first, resources.LoadObj("probe"));
        Resources.Add("Prefab/probe", new GameObject("second"));
        Assert.Same(first, resources.LoadObj("probe"));
        resources.DestroyObj("probe");
        Assert.Equal("second", resources.LoadObj("probe").name);

        // The jiasubaoshi prefab is tagged Define.TAG_ACCELERATE, sounds load by clip name, and an
        // unknown name gives null.
        Assert.Equal(Define.TAG_ACCELERATE, resources.LoadObj("jiasubaoshi").tag);
        Assert.Equal("accelerate", resources.LoadSound("accelerate").name);
        Assert.Null(resources.LoadObj("missing"));
    }

    [Fact]
    public void CircleBuildsItsMeshOnStart()
    {
        var go = new GameObject("circle");
        go.AddComponent<Circle>();
        // One frame runs the component's start-up, which builds the mesh.
        Engine.Frame();
        Mesh mesh = go.GetComponent<MeshFilter>().mesh;
        // The mesh has 36 vertices and 204 triangle indices (68 triangles), and every index points
        // at one of the vertices.
        Assert.Equal(36, mesh.vertices.Length);
        Assert.Equal(204, mesh.triangles.Length);
        Assert.All(mesh.triangles, i => Assert.InRange(i, 0, 35));
        Assert.Equal(2f, mesh.vertices[1].y);
        Assert.Equal(-2f, mesh.vertices[0].y);
        // Destroyed so the object does not stay in the shared scene.
        UnityEngine.Object.Destroy(go);
    }

    [Fact]
    public void SelfRotationSwingsToSixtyAndBackAndStopsOnceTheGameIsOver()
    {
        DataModel model = SingleInstance<DataModel>.Instance;
        bool over = model.gameover;
        model.gameover = false;
        var go = new GameObject("swing");
        go.AddComponent<SelfRotation>();
        float most = 0;
        // Over 100 frames, the angle peaks between 60 and 60.9 and ends near 40 on its way back.
        for (int i = 0; i < 100; i++)
        {
            Engine.Frame();
            most = Math.Max(most, go.transform.localEulerAngles.y);
        }
        Assert.InRange(most, 60f, 60.9f);
        Assert.InRange(go.transform.localEulerAngles.y, 38f, 42f);
        // Once gameover is set, a further frame leaves the angle where it was.
        model.gameover = true;
        float stopped = go.transform.localEulerAngles.y;
        Engine.Frame();
        Assert.Equal(stopped, go.transform.localEulerAngles.y);
        model.gameover = over;
        UnityEngine.Object.Destroy(go);
    }

    [Fact]
    public void DestroySelfDestroysItsObjectOnceItsLifeHasPassed()
    {
        var go = new GameObject("spark");
        go.AddComponent<DestroySelf>().life = 0.1f;
        // At 0.08 s the object still exists. After 0.14 s in all, its 0.1 s life has passed and it
        // reads as null.
        Boot.Frames(0.08f);
        Assert.True(go != null);
        Boot.Frames(0.06f);
        Assert.True(go == null);
    }
}
