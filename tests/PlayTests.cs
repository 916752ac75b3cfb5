/*
 * Plays whole games through Start.Run and checks the screen texts it returns, and the prefs file
 * each run writes. PlayRuleTests works in this process instead: its constructor boots the game,
 * Boot.Level builds a level by id and returns the shared DataModel, and Engine.Frame or
 * Boot.Frames move time on. The tests then read the model, the floor transforms and the scene
 * objects directly.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// A game from launch to its end, played through the start.
public class PlayTests
{
    /// <summary>
    /// Returns the first capture group of pattern as a number: "score (\\d+)" on "... score 7 |
    /// ..." gives 7. If nothing matches, int.Parse throws.
    /// </summary>
    static int Number(string screen, string pattern)
    {
        return int.Parse(Regex.Match(screen, pattern).Groups[1].Value);
    }

    [Fact]
    public void LaunchShowsLevelOneAndItsPresetTowerWithNoError()
    {
        // With no commands, only the launch screen comes back.
        List<string> screens = Start.Run(Start.NewPrefs());
        Assert.Contains("HUD: level 1 | next level 2 | score 0 | best 最佳:0 | progress 0% | cover shown, game over hidden, revival hidden", screens[0]);
        Assert.Contains("Tower: turned 0°, 10 floors left; under the ball: gap, gap, gap", screens[0]);
        Assert.DoesNotContain("[Error]", screens[0]);
    }

    [Fact]
    public void StartHidesTheCoverAndTheFallBreaksFloorsAndScores()
    {
        // screens[1] is taken straight after start, before any time passes, so all 10 floors are
        // still there. Each half-second wait then removes floors and raises the score and the
        // progress.
        List<string> screens = Start.Run(Start.NewPrefs(), "start", "wait 0.5", "wait 0.5");
        Assert.Contains("cover hidden", screens[1]);
        Assert.Contains("10 floors left", screens[1]);
        Assert.True(Number(screens[2], "(\\d+) floors left") < 10);
        Assert.True(Number(screens[3], "(\\d+) floors left") < Number(screens[2], "(\\d+) floors left"));
        Assert.True(Number(screens[3], "score (\\d+)") > Number(screens[2], "score (\\d+)"));
        Assert.True(Number(screens[3], "progress (\\d+)%") > Number(screens[2], "progress (\\d+)%"));
    }

    [Fact]
    public void DraggingTurnsTheTowerAndChangesWhatLiesUnderTheBall()
    {
        // The drag before start (screen 1) leaves the tower at 0°. The one after start turns it
        // 45°.
        List<string> screens = Start.Run(Start.NewPrefs(), "drag -150", "start", "drag -150");
        Assert.Contains("turned 0°", screens[1]);
        Assert.Contains("Tower: turned 45°, 10 floors left; under the ball: gap, safe, danger", screens[3]);
    }

    [Fact]
    public void LandingAfterThreePassedFloorsBreaksThatFloorAndPlayGoesOn()
    {
        // Floors 1 to 3 are passed for 1 + 2 + 3; the landing on floor 4 breaks it for 1 more.
        List<string> screens = Start.Run(Start.NewPrefs(), "start", "wait 1.5");
        // Four of the 10 floors are gone, which matches both 40% progress and 6 floors left.
        Assert.Contains("score 7 | progress 40% | cover hidden, game over hidden", screens[2]);
        Assert.Contains("6 floors left; under the ball: gap, safe, safe", screens[2]);
    }

    [Fact]
    public void LandingOnADangerPieceLosesAndSavesTheBestScore()
    {
        string prefs = Start.NewPrefs();
        // The -150 drag right after start puts a danger piece under the ball, and within two
        // seconds the ball lands on it.
        List<string> screens = Start.Run(prefs, "start", "drag -150", "wait 2");
        Assert.Contains("action=Died", screens[3]);
        Assert.Contains("score 2 | best 最佳:2 | completed 已完成:20% | tips 重新开始 | progress 20% | cover hidden, game over shown, revival shown", screens[3]);
        // The prefs file holds key=value lines. Here save_key_1 carries the best score, 2.
        Assert.Contains("save_key_1=2", File.ReadAllText(prefs));
    }

    [Fact]
    public void ReachingTheBottomWinsAndSavesTheNextLevel()
    {
        string prefs = Start.NewPrefs();
        // With no drag, six seconds are enough to fall to the bottom of level 1.
        List<string> screens = Start.Run(prefs, "start", "wait 6");
        Assert.Contains("action=PassLevel", screens[2]);
        Assert.Contains("score 16 | best 最佳:16 | completed 已完成:100% | tips 下一关 | progress 100% | cover hidden, game over shown, revival hidden", screens[2]);
        // save_key_0 now names the next level, 2.
        Assert.Contains("save_key_0=2", File.ReadAllText(prefs));
    }
}

// The rules beneath play, driven in this process.
[Collection("game")]
public class PlayRuleTests
{
    /// <summary>
    /// Each test starts from Boot.Game, and the shared "game" collection keeps these tests from
    /// running in parallel with the others.
    /// </summary>
    public PlayRuleTests() { Boot.Game(); }

    [Fact]
    public void ThePresetLevelIsBuiltFromItsFileWithTheRoofAtMinus42()
    {
        DataModel model = Boot.Level("1");
        List<Transform> floors = Program.Floors();
        Assert.Equal(10, floors.Count);
        // The y angles are level 1's preset angles, the same list the configuration test reads.
        // The first floor is the roof, at -42.
        Assert.Equal(new[] { -42f, -45, -90, 180, 0, 0, 90, 90, 135, 135 }, floors.ConvertAll(f => f.localEulerAngles.y));
        // The first floor sits under a clone of the roof prefab, which is placed at y -2.76.
        Assert.Equal(-2.76f, floors[0].parent.localPosition.y);
        Assert.Equal("roof(Clone)", floors[0].parent.name);
        Background background = GameObject.Find("Scene/Background").GetComponent<Background>();
        // The background's two materials take the start and end colours at the model's current
        // theme index.
        Assert.Equal(model.backStartColors[model.colorIndex], background.render.materials[0].color);
        Assert.Equal(model.backEndColors[model.colorIndex], background.childRender.materials[0].color);
    }

    [Fact]
    public void ARandomLevelKeepsItsFloorCountModelsThemeAndPickupLimit()
    {
        // Twenty builds in a row check the rules below across many random draws.
        DataModel model = SingleInstance<DataModel>.Instance;
        for (int n = 0; n < 20; n++)
        {
            int theme = model.colorIndex;
            Boot.Level("2");
            List<Transform> floors = Program.Floors();
            Assert.InRange(floors.Count, 12, 20);
            Assert.Equal(floors.Count, model.levelFloor);
            // No model name appears on two neighbouring floors.
            for (int i = 1; i < model.floorNames.Count; i++) Assert.NotEqual(model.floorNames[i - 1], model.floorNames[i]);
            // Each new level takes a theme other than the one before it.
            Assert.NotEqual(theme, model.colorIndex);
            // At most two floors carry a luobo child.
            Assert.InRange(floors.FindAll(f => f.Find("luobo") != null).Count, 0, 2);
        }
    }

    [Fact]
    public void ALandingAfterThreePassesBreaksTheFloorRedWithTheBreakSound()
    {
        DataModel model = Boot.Level("1");
        // Floor 4 (index 3) is the one the ball lands on after passing three floors, as in the
        // whole-game test.
        MeshRenderer piece = Program.Floors()[3].GetChild(0).GetComponent<MeshRenderer>();
        Program.Window().OnClickStartGame();
        // Runs at most 200 frames, stopping once four floors have fallen. The cap keeps a stuck
        // game from hanging the test.
        for (int i = 0; i < 200 && model.falledFloor < 4; i++) Engine.Frame();
        Assert.Equal(0, model.breakCount);
        Assert.Equal(Helper.ColorToOne(255, 36, 0), piece.materials[0].color);
        Assert.Contains(SingleInstance<SoundManager>.Instance.workingAudios, a => a.music == "break");
        // The score popups of the floors passed before rise as they fade.
        Transform window = Program.Window().transform;
        var popups = new List<ScoreTemplate>();
        // Collects the active score popups among the window's children.
        for (int i = 0; i < window.childCount; i++)
            if (window.GetChild(i).gameObject.activeSelf && window.GetChild(i).GetComponent<ScoreTemplate>() != null) popups.Add(window.GetChild(i).GetComponent<ScoreTemplate>());
        // At least one busy popup has risen above y 330, faded below full alpha and shows a "+"
        // score.
        Assert.Contains(popups, p => p.busy && p.transform.localPosition.y > 330 && p.tweenAlpha.value < 1 && p.scoreLabel.text.StartsWith("+"));
        // Running on from here, the rest of level 1 falls and the level ends in a win.
        Boot.Frames(6);
        Assert.True(model.gameover && model.win);
    }

    [Fact]
    public void ASpeedPickupGivesTheBuffForEightFloors()
    {
        DataModel model = Boot.Level("1");
        // On floor 2, turned -45 degrees, the ball falls at the floor's 225 degrees.
        GameObject item = SingleInstance<ResourceManager>.Instance.InstanceObj("jiasubaoshi");
        // Parenting the item to floor 2 makes it turn with that floor.
        item.transform.parent = Program.Floors()[1];
        // Radius 0.9 at 225 degrees: x = 0.9·sin 225° ≈ -0.64 and z = 0.9·cos 225° ≈ -0.64, at a
        // height of 0.2 above the floor.
        item.transform.localPosition = new Vector3(0.9f * Mathf.Sin(225 * Mathf.PI / 180), 0.2f, 0.9f * Mathf.Cos(225 * Mathf.PI / 180));
        Program.Window().OnClickStartGame();
        // Runs frames, up to 300, until the pickup is taken.
        for (int i = 0; i < 300 && !model.haveAccelerateBuff; i++) Engine.Frame();
        Assert.True(model.haveAccelerateBuff);
        // The taken item has been destroyed, and a destroyed object compares equal to null.
        Assert.True(item == null);
        int first = model.falledFloor;
        // Counts the floors fallen from the moment the buff starts until it ends. The count must
        // be 8.
        for (int i = 0; i < 300 && model.haveAccelerateBuff; i++) Engine.Frame();
        Assert.Equal(8, model.falledFloor - first);
        Boot.Frames(4);
        Assert.True(model.gameover && model.win);
    }
}
