/*
 * Sets up the Flurry agent at startup and sends analytics events, adding a fixed set of app and
 * player fields to each one.
 */
using FlurrySDK;
using System.Collections.Generic;


public class FlurryManager : SingleInstance<FlurryManager> {

    readonly string FLURRY_API_KEY = "YOUR_FLURRY_API_KEY";

    public void Init() {


        new Flurry.Builder()
            .WithCrashReporting(true)
            .WithLogEnabled(true)
            .WithLogLevel(Flurry.LogLevel.VERBOSE)
            .Build(FLURRY_API_KEY);

        UnityEngine.Debug.Log("AgentVersion: " + Flurry.GetAgentVersion());
        UnityEngine.Debug.Log("ReleaseVersion: " + Flurry.GetReleaseVersion());

        Flurry.SetReportLocation(true);

        Flurry.EventRecordStatus status = Flurry.LogEvent("Unity Event");
        UnityEngine.Debug.Log("Log Unity Event status: " + status);

        // Reads loginCount, so LocalStoreManager.Init must already have loaded it; Game.Init runs
        // it first.
        var dic = new Dictionary<string, string>() {
            { "count", SingleInstance<LocalStoreManager>.Instance.loginCount.ToString() }
        };


        status = Flurry.LogEvent("Login", dic, true);
        Flurry.EndTimedEvent("Login");
    }

    public void Log(string tag, Action action, Dictionary<string, string> desc) {
        // Adds to the caller's dictionary, so it must be fresh and free of these keys, since
        // Dictionary.Add throws on a duplicate key. The UUID is fetched from the Java side twice,
        // once for uuid and once for playerId.
        desc.Add("ac", "s_publishgame");
        desc.Add("uuid", SingleInstance<AdManager>.Instance.GetUUID());
        desc.Add("action", action.ToString());
        desc.Add("appId", "your_app_id");
        desc.Add("appVer", Define.VERSION);
        desc.Add("level", SingleInstance<DataModel>.Instance.currentLevel.ToString());
        desc.Add("platform", Define.ANDRIOD);
        desc.Add("playerId", SingleInstance<AdManager>.Instance.GetUUID());

        Flurry.EventRecordStatus status = Flurry.LogEvent(tag, desc, true);
        Flurry.EndTimedEvent(tag);
    }


}
