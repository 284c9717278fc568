// The rules that the jobs rest on: when a strike counts, what a hit does, how the rank reads.
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Checks single rules in isolation by setting controller and player fields directly or spawning
/// prefabs next to the player, then running a frame or two. A strike counts only in the open window
/// on its own side and with one direction key, a hit costs a life and is ignored while hurt, and
/// the result text follows the rank.
/// </summary>
public class RuleTests : Play
{
    [Fact]
    public void StrikeCountsOnlyInItsHalfBeatAndNotWithBothDirections()
    {
        Enter(0);
        // Ten spaces page the tutorial to where strikes are taken.
        for (int i = 0; i < 10; i++) Press("space");
        Until(() => Controller.beatSpace == 0);
        // Up while the window is shut is ignored.
        Engine.Frame("up");
        Assert.Equal(0, Player.state);
        Until(() => Controller.beatSpace == 1);
        // In window 1, down and a frame with both keys are ignored; only up strikes, giving state
        // 1 and combo 1.
        Engine.Frame("down");
        Engine.Frame("up", "down");
        Assert.Equal(0, Player.state);
        Engine.Frame("up");
        Assert.Equal((1, 1), (Player.state, Player.combo));
    }

    [Fact]
    public void HitCostsALifeIsHarmlessWhileHurtAndKillsAtNoLife()
    {
        Enter(0);
        var enemy = GameObject.Find("Tutorial").GetComponent<scriptTutorial>().enemy;
        Player.health = 2;
        // An enemy spawned at x 0.3 hits on the next frame: health 2 to 1, hurt state 4, score
        // −100.
        Object.Instantiate(enemy, new Vector3(0.3f, 0, 0), default);
        Engine.Frame();
        Assert.Equal((1, 4, -100), (Player.health, Player.state, Controller.score));
        // A second hit while hurt costs nothing.
        Object.Instantiate(enemy, new Vector3(0.3f, 0, 0), default);
        Engine.Frame();
        Assert.Equal(1, Player.health);
        Until(() => Player.state != 4);
        Object.Instantiate(enemy, new Vector3(0.3f, 0, 0), default);
        Engine.Frame();
        Assert.Equal(0, Player.health);
        Until(() => Player.state != 4);
        // Once the hurt state ends after the hit at one life, the player is dead (state 5) and win
        // is 3.
        Assert.Equal((5, 3), (Player.state, Controller.win));
    }

    [Fact]
    public void RankTextFollowsTheShareOfEnemiesMissed()
    {
        // With initRank 6, rank 0 reads SANS FAUTES and rank 6 reads PERDU; setting win 2 after a
        // frame brings up the result text.
        Controller.initRank = 6;
        foreach (var (rank, text) in new[] { (0, "SANS FAUTES!"), (2, "TRES BIEN!"), (3, "BIEN!"), (4, "PAS MAL!"), (6, "PERDU!") })
        {
            Controller.rank = rank;
            Engine.Frame();
            Controller.win = 2;
            Engine.Frame();
            Assert.StartsWith(text + "\n", Controller.scoreText.text);
        }
    }
}
