/*
 * Unity entry point: on Start it initializes nine manager singletons in a fixed order and opens
 * the lobby window. It then drives LifeManager from FixedUpdate and reports pause and resume as
 * analytics events.
 */
using System.Collections.Generic;
using UnityEngine;

public class Game : MonoBehaviour {

    public GameObject tower;

    private bool inited;

    private void Start() {

        Init();

        Work();

    }

    private void Init() {
        // inited turns true only after every Init returns, so an exception in any of them keeps
        // FixedUpdate from ticking.
        inited = false;


        SingleInstance<AdManager>.Instance.Init();

        SingleInstance<ResourceManager>.Instance.Init();

        SingleInstance<SoundManager>.Instance.Init();

        SingleInstance<LifeManager>.Instance.Init();

        SingleInstance<XmlManager>.Instance.Init();

        SingleInstance<WindowsManger>.Instance.Init();

        SingleInstance<DataModel>.Instance.Init();

        // Comes after DataModel.Init because Load writes into the model, and before
        // FlurryManager.Init, which reads loginCount.
        SingleInstance<LocalStoreManager>.Instance.Init();

        SingleInstance<FlurryManager>.Instance.Init();

        inited = true;

    }

    private void Work() {
        SingleInstance<WindowsManger>.Instance.Show("LobbyWindow");
    }

    private void FixedUpdate() {

        if (inited) {
            SingleInstance<LifeManager>.Instance.Tick(Time.fixedDeltaTime);

        }
    }

    void OnApplicationPause(bool pause) {
        var dict = new System.Collections.Generic.Dictionary<string, string>();
        dict.Add("initiative", "2");
        dict.Add("gameStatus", SingleInstance<AdManager>.Instance.IsPlayingAd() ? "2" : "1");
        SingleInstance<FlurryManager>.Instance.Log(pause ? "Logout" : "Login", pause ? Action.LoginOut : Action.Login, dict);
    }

}
