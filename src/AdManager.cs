/*
 * Bridges the game to a Java ad object on Android through AndroidJavaObject calls, passing the
 * current Unity activity where the Java side needs it. Init hands over the configured ids once.
 * ShowAd counts requests and asks the Java side to show an ad only every adInterval requests, once
 * AdIsReady reports true, and it preloads on the first request of each cycle. Shake, IsPlayingAd
 * and GetUUID are thin forwards, and every call into Java first builds a new object from AAR.
 */
using UnityEngine;

public class AdManager : SingleInstance<AdManager> {
    private static string APP_ID = "your_app_id";
    private static string APP_KEY = "fake_app_key";
    private static string APP_TOKEN = "fake_app_token";
    private static string AD_ID = "your_ad_id";

    private static bool debugOpen = false;

    /// <summary>
    /// Requests counted since the last shown ad; ShowAd resets it to 0 only when an ad is actually
    /// shown.
    /// </summary>
    public int waittingCount;

    /// <summary>
    /// Number of ShowAd requests needed before an ad is tried.
    /// </summary>
    public int adInterval = 4;

    //MainActivity
    public AndroidJavaObject mainActivity;

    //adManager
    public AndroidJavaObject javaAdManager;

    private const string AAR = "com.xiaomi.ad.demo.AdApplication";

    public void Init() {

        // Failures in the JNI calls are logged rather than thrown, so the rest of Game.Init keeps
        // running.
        try {
            javaAdManager = new AndroidJavaObject(AAR);

            mainActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");

            if (mainActivity == null || javaAdManager == null) return;
            
            javaAdManager.Call("Init", mainActivity, debugOpen, APP_ID, APP_KEY, APP_TOKEN, AD_ID);
        }
        catch (System.Exception e) {
            Debug.LogError("广告初始化失败" + e);
        }
    }

    public void LoadAd() {

        javaAdManager = new AndroidJavaObject(AAR);

        mainActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");

        if (mainActivity == null || javaAdManager == null) {
            javaAdManager.Call("Init", mainActivity, debugOpen, APP_ID, APP_KEY, APP_TOKEN, AD_ID);
        } else {
            javaAdManager.Call("CreateActivity", mainActivity);
        }
    }

    public void ShowAd(bool revival) {
        // Trace with adInterval 4: the first call sees 0, preloads and counts to 1, and calls two
        // and three return at 2 and 3. The fourth reaches 4 and shows if ready; if not, the count
        // stays at 4 or above, so every later call retries until an ad is shown.
        if (SingleInstance<AdManager>.Instance.waittingCount == 0) {
            SingleInstance<AdManager>.Instance.LoadAd();
        }
        SingleInstance<AdManager>.Instance.waittingCount++;

        if (waittingCount < adInterval) {
            return;
        } else {
            if (!SingleInstance<AdManager>.Instance.AdIsReady()) {
                SingleInstance<AdManager>.Instance.LoadAd();
                return;
            }

            SingleInstance<AdManager>.Instance.waittingCount = 0;

            javaAdManager = new AndroidJavaObject(AAR);

            mainActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");

            javaAdManager.Call("ShowAd");
        }
        // Only reached when an ad was shown, since every early return above skips it; revival
        // picks type 1, otherwise 2.
        var dict = new System.Collections.Generic.Dictionary<string, string>();
        dict.Add("type", revival ? "1" : "2");
        SingleInstance<FlurryManager>.Instance.Log("other_playAd", Action.PlayAd, dict);
    }

    public bool AdIsReady() {

        javaAdManager = new AndroidJavaObject(AAR);

        mainActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");

        return javaAdManager.Call<bool>("AdIsReady");
    }

    public void Shake(long time) {
        // A stored shakeState of 0 makes this a no-op.
        if (SingleInstance<LocalStoreManager>.Instance.shakeState == 0) return;

        javaAdManager = new AndroidJavaObject(AAR);

        mainActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");

        javaAdManager.Call("Shake", time);
    }

    public bool IsPlayingAd() {

        javaAdManager = new AndroidJavaObject(AAR);

        mainActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        return javaAdManager.Call<bool>("IsPlayingAd");
    }

    public string GetUUID() {

        javaAdManager = new AndroidJavaObject(AAR);

        mainActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");

        return javaAdManager.Call<string>("GetUUID", mainActivity);

    }
}
