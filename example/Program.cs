using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using com.xiaomi.ad.demo;

/// <summary>
/// The start: plays the engine's part. It builds the scene, runs frames of Time.fixedDeltaTime and
/// hands on the player's typed commands, then prints the HUD and the tower as the player sees them.
/// </summary>
public static class Program
{
    const string HELP = "Commands: start, drag DX, wait SECONDS, restart, revival, pause, resume, quit";

    public static void Main()
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        SceneBuilder.Build();
        Engine.Frame();
        Console.WriteLine(HELP);
        Print();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            LobbyWindow window = Window();
            switch (words[0])
            {
                case "start":
                    Click(window.coverBg, "start cover", window.OnClickStartGame);
                    break;
                case "drag":
                    Engine.Input(new Event { type = EventType.MouseDown, mousePosition = new Vector2(0, 0) });
                    Engine.Input(new Event { type = EventType.MouseDrag, mousePosition = new Vector2(Number(words), 0) });
                    break;
                case "wait":
                    for (int i = (int)Math.Round(Number(words) / Time.fixedDeltaTime); i > 0; i--) Engine.Frame();
                    break;
                case "restart":
                    Click(window.gameOver, "game-over panel", window.OnRestart);
                    break;
                case "revival":
                    Click(window.revival, "revival button", window.OnClickRevival);
                    break;
                case "pause":
                    Engine.Send("OnApplicationPause", true);
                    break;
                case "resume":
                    // The ad's own screen is closed before the game comes back.
                    AdApplication.CloseAd();
                    Engine.Send("OnApplicationPause", false);
                    break;
                case "quit":
                    return;
                default:
                    Console.WriteLine(HELP);
                    continue;
            }
            Print();
        }
    }

    static float Number(string[] words)
    {
        return words.Length > 1 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0f;
    }

    static void Click(GameObject button, string name, System.Action click)
    {
        if (button.activeInHierarchy) click();
        else Console.WriteLine("The " + name + " is not shown, so it cannot be clicked.");
    }

    static void Print()
    {
        LobbyWindow w = Window();
        var shown = new List<string>();
        foreach (var label in new[] { ("level", w.currentLevel), ("next level", w.nextLevel), ("score", w.curentScore), ("best", w.bestValue), ("completed", w.completedValue), ("tips", w.gameOverTips) })
            if (label.Item2.gameObject.activeInHierarchy) shown.Add(label.Item1 + " " + label.Item2.text);
        shown.Add("progress " + (w.progress.fillAmount * 100).ToString("F0", CultureInfo.InvariantCulture) + "%");
        Console.WriteLine("HUD: " + string.Join(" | ", shown) + " | cover " + Shown(w.coverBg) + ", game over " + Shown(w.gameOver) + ", revival " + Shown(w.revival));

        // The unbroken floors are the last ones still standing, one for each mark of the ruler.
        DataModel model = SingleInstance<DataModel>.Instance;
        List<Transform> floors = Floors();
        floors.RemoveRange(0, floors.Count - model.ruler.Count);
        var under = new List<string>();
        for (int i = 0; i < floors.Count && i < 3; i++) under.Add(UnderBall(floors[i]));
        Console.WriteLine("Tower: turned " + GameObject.Find("Tower").transform.localEulerAngles.y.ToString("F0", CultureInfo.InvariantCulture)
            + "°, " + model.ruler.Count + " floors left; under the ball: " + (under.Count == 0 ? "the bottom" : string.Join(", ", under)));
    }

    // The HUD window that Game shows under the UI camera.
    public static LobbyWindow Window()
    {
        return GameObject.Find("UICamera/LobbyWindow(Clone)").GetComponent<LobbyWindow>();
    }

    // The floors of the level now built, top first, broken ones that still fall among them.
    public static List<Transform> Floors()
    {
        var floors = new List<Transform>();
        Transform columns = GameObject.Find("Tower/columns").transform;
        for (int i = 0; i < columns.childCount; i++)
            for (int j = 0; j < columns.GetChild(i).childCount; j++)
                if (columns.GetChild(i).GetChild(j).GetComponent<FloorAnimator>() != null) floors.Add(columns.GetChild(i).GetChild(j));
        return floors;
    }

    static string Shown(GameObject go) { return go.activeInHierarchy ? "shown" : "hidden"; }

    // What lies under the falling ball's place on this floor, as its collider would meet it.
    static string UnderBall(Transform floor)
    {
        var ball = new Bounds { center = new Vector3(Define.BALL_BORN_X, 0, Define.BALL_BORN_Z), size = new Vector3(0.2f, 0, 0.2f) };
        string kind = "gap";
        bool pickup = false;
        for (int i = 0; i < floor.childCount; i++)
        {
            Collider c = floor.GetChild(i).GetComponent<Collider>();
            if (c == null) continue;
            Bounds b = c.bounds;
            b.center.y = 0;
            b.size.y = 0;
            if (!ball.Intersects(b)) continue;
            if (c.tag == Define.TAG_ACCELERATE) pickup = true;
            else kind = c.tag;
        }
        return pickup ? kind + " with a speed pickup" : kind;
    }
}
