// Stand-in for the Android ad library's Java class com.xiaomi.ad.demo.AdApplication, reached through
// AndroidJavaObject. No ad network is asked: an ad "loads" at once and plays until the host closes it.
// State is static, since AdManager makes a new object for every call.
using System;
using System.Security.Cryptography;
using System.Text;

namespace com.xiaomi.ad.demo
{
    public class AdApplication
    {
        static bool loaded;
        static bool playing;

        public void Init(object activity, bool debug, string appId, string appKey, string appToken, string adId) { loaded = true; }

        public void CreateActivity(object activity) { loaded = true; }

        public bool AdIsReady() { return loaded; }

        public void ShowAd()
        {
            if (!loaded) return;
            loaded = false;
            playing = true;
            UnityEngine.Debug.Log("Ad: showing");
        }

        public bool IsPlayingAd() { return playing; }

        // The host's part: the ad's own screen is closed.
        public static void CloseAd() { playing = false; }

        public void Shake(long ms) { UnityEngine.Debug.Log("Vibrate: " + ms + " ms"); }

        // This device's id, the same on every launch.
        public string GetUUID(object activity)
        {
            byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(Environment.MachineName));
            return new Guid(hash).ToString();
        }
    }
}
