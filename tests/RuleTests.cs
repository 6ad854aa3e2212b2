/*
 * Plays the same fresh game as JobTests to check edge cases: prices one coin short, unknown names,
 * a missing file or object, and a restart. Each case must leave the game running, with nothing
 * bought or shown.
 */
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The rules and error paths that the jobs rest on.
public class RuleTests : Played
{
    [Fact]
    public void AnUpgradeWithTooFewCoinsDoesNothing()
    {
        Play(Intro);
        // A second at 1500 coins shows both upgrade panels. Each upgrade is then tried one coin
        // short of its price, 999 and 1499, and nothing changes.
        game.coins = 1500;
        Play("wait 1");
        game.coins = 999;
        Play("button ButtonTractor");
        game.coins = 1499;
        Play("button ButtonLine");
        Assert.Equal((1499, false, false), (game.coins, game.tractor, game.line));
        Assert.Equal((1, 1), (Alpha("PanelTractor"), Alpha("PanelLine")));
    }

    [Fact]
    public void AnUnknownAchievementIsIgnored()
    {
        Play(Intro);
        // Calls the non-public ShowAchievement by reflection with a name it does not know.
        typeof(Game).GetMethod("ShowAchievement", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(game, new object[] { "Nobody" });
        Assert.Equal(0, Alpha("PanelAchieve"));
    }

    [Fact]
    public void LoadWithNoSaveIsLoggedAndTheGameGoesOn()
    {
        File.Delete("Game.sav");
        Play(Intro + "|click 320 20|press LeftArrow 0.5");
        // The missing file shows up in errors, yet walking still works afterwards.
        Assert.Contains("FileNotFoundException", errors.ToString());
        Assert.Equal(5, At("Player").x, 0.2f);
    }

    [Fact]
    public void ThePillowButtonDropsNothingOnceTheCapsuleIsGone()
    {
        Play(Intro + "|press DownArrow 1|wait 1|click 470 20|wait 0.05");
        Assert.Null(GameObject.Find("Capsule(Clone)"));
        Assert.Equal("", errors.ToString());
    }

    [Fact]
    public void F5StartsAgainWithAFreshGame()
    {
        Play(Intro + "|press LeftArrow 0.8|press Space");
        Game first = game;
        Assert.Contains("level Opening", Play("press F5"));
        // Uses == instead of Assert.Null, which checks the plain reference; the old reference is
        // still held for NotSame below.
        Assert.True(first == null);
        Assert.Contains("label \"Loading...\"", Play("wait 3.1"));
        Assert.NotSame(first, game);
        Assert.Equal(0, game.wood);
    }
}
