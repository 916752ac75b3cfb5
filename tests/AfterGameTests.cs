/*
 * Each whole-game test hands Start.Run a fresh prefs file from Start.NewPrefs and a list of
 * commands, and gets back one screen text per step: screens[0] is the launch, and screens[i] is
 * taken after the i-th command. The asserts then read the HUD, tower and Flurry lines from those
 * texts. Passing the same prefs file to a second Run stands for a later launch that reads what the
 * first one saved. NextLevelRuleTests instead drives the model in this process through Boot.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// After a game, through the start: restart, next level, revival, progress across launches, pause.
public class AfterGameTests
{
    /// <summary>
    /// Reads the count from the tower line: "Tower: turned 0°, 10 floors left" gives 10. If the
    /// screen has no such text, int.Parse throws and the test fails.
    /// </summary>
    static int FloorsLeft(string screen)
    {
        return int.Parse(Regex.Match(screen, "(\\d+) floors left").Groups[1].Value);
    }

    [Fact]
    public void RestartAfterALossPlaysTheSameLevelAgainFromTheTop()
    {
        // The -150 drag right after start puts a danger piece under the ball, and within two
        // seconds it lands on it and loses, so this restart follows a loss.
        List<string> screens = Start.Run(Start.NewPrefs(), "start", "drag -150", "wait 2", "restart", "wait 1");
        Assert.Contains("action=RestartLevel", screens[4]);
        Assert.Contains("level=1", screens[4]);
        Assert.Contains("HUD: level 1 | next level 2 | score 0 | progress 0% | cover hidden, game over hidden", screens[4]);
        Assert.Contains("Tower: turned 0°, 10 floors left", screens[4]);
        // A second after the restart the ball is breaking floors again, so the rebuilt tower is in
        // play.
        Assert.True(FloorsLeft(screens[5]) < 10);
    }

    [Fact]
    public void RestartAfterAWinBuildsTheNextLevelAndCarriesTheScore()
    {
        // Six seconds with no drag take the ball to the bottom of level 1 for a win with 16
        // points, the same run the play tests check.
        List<string> screens = Start.Run(Start.NewPrefs(), "start", "wait 6", "restart", "wait 1");
        Assert.Contains("action=NewLevel", screens[3]);
        Assert.Contains("HUD: level 2 | next level 3 | score 16 | progress 0%", screens[3]);
        // Level 2 is random and has 12 to 20 floors.
        Assert.InRange(FloorsLeft(screens[3]), 12, 20);
        Assert.True(FloorsLeft(screens[4]) < FloorsLeft(screens[3]));
    }

    [Fact]
    public void RevivalShowsTheAdAndDropsTheBallBackWithScoreKeptOncePerGame()
    {
        // Commands 1 to 3 lose; command 4 revives; the waits of commands 5 and 6 bring a second
        // loss; command 7 tries to revive again.
        List<string> screens = Start.Run(Start.NewPrefs(), "start", "drag -150", "wait 2", "revival", "wait 1", "wait 2", "revival");
        Assert.Contains("Ad: showing", screens[4]);
        Assert.Contains("Flurry: other_playAd {type=1,", screens[4]);
        Assert.Contains("score 2 | progress 20% | cover hidden, game over hidden", screens[4]);
        // The danger piece she died on counts as safe: she lands on it and it breaks.
        Assert.Contains("game over hidden", screens[5]);
        Assert.True(FloorsLeft(screens[5]) < 8);
        Assert.Contains("tips 重新开始", screens[6]);
        Assert.Contains("revival hidden", screens[6]);
        Assert.Contains("The revival button is not shown", screens[7]);
    }

    [Fact]
    public void ASecondLaunchShowsTheLevelReachedAndTheBestScoreAndOneMoreLogin()
    {
        string prefs = Start.NewPrefs();
        // The first run wins level 1, and the second run with the same file shows what that win
        // saved: level 2, best 16 and a login count one higher.
        Assert.Contains("Flurry: Login {count=2}", Start.Run(prefs, "start", "wait 6")[0]);
        string launch = Start.Run(prefs)[0];
        Assert.Contains("Flurry: Login {count=3}", launch);
        Assert.Contains("HUD: level 2 | next level 3 | score 0 | best 最佳:16", launch);
    }

    [Fact]
    public void PauseAndResumeAreReportedWithWhetherAnAdIsPlaying()
    {
        // The first pause (command 5) comes while the revival ad plays and reports gameStatus=2.
        // After the resume, the next pause reports gameStatus=1.
        List<string> screens = Start.Run(Start.NewPrefs(), "start", "drag -150", "wait 2", "revival", "pause", "resume", "pause");
        Assert.Contains("Flurry: Logout {initiative=2, gameStatus=2, ac=s_publishgame", screens[5]);
        Assert.Contains("action=LoginOut", screens[5]);
        Assert.Contains("Flurry: Login {initiative=2, gameStatus=1, ac=s_publishgame", screens[6]);
        Assert.Contains("Flurry: Logout {initiative=2, gameStatus=1,", screens[7]);
    }
}

/// <summary>
/// Sharing the "game" collection keeps xUnit from running these tests in parallel with the other
/// in-process tests that drive the same game.
/// </summary>
[Collection("game")]
public class NextLevelRuleTests
{
    public NextLevelRuleTests() { Boot.Game(); }

    [Fact]
    public void AWinOnTheLevelBeforeTheLastPlaysTheLastAndPlayStaysOnIt()
    {
        // Level "2" is loaded with currentLevel set to 2, so the win moves play to level 3, the
        // last configured level.
        DataModel model = Boot.Level("2");
        model.currentLevel = 2;
        model.GameOver(true);
        Program.Window().OnRestart();
        Assert.Equal(3, model.currentLevel);
        Assert.Equal("3", model.levelConfig.id);

        model.GameOver(true);
        // save_key_0 holds the level to play next. A win on the last level saves 3 again, not 4.
        Assert.Equal(3, PlayerPrefs.GetInt("save_key_0", -1));
        Program.Window().OnRestart();
        Assert.Equal(3, model.currentLevel);
        Assert.Equal("3", model.levelConfig.id);
        // Puts the shared model back so that later tests in the collection start from level 1.
        model.win = false;
        model.currentLevel = 1;
    }
}
