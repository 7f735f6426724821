/*
 * Checks the game by playing the scene that Program builds, one frame at a time, and matching the
 * text report that each frame returns. xUnit makes a new GameTests instance for each test, so the
 * constructor rebuilds the scene with Program.Build. Through Scene.Load, that rebuild resets the
 * objects, the waiting routines, the time scale and the previous input. The player, the board and
 * the scene are all static, so the tests rely on that rebuild rather than on objects of their own.
 */
using System;
using UnityEngine;
using Xunit;

// Each test plays the start's scene from an Escape on.
public class GameTests
{
    static Transform Player => Program.player.transform;

    public GameTests()
    {
        Program.Build();
        Program.Play("Escape");
    }

    /// <summary>
    /// Plays the line the given number of times, at least once, and returns only the last frame's
    /// report.
    /// </summary>
    static string Play(string line, int frames = 1)
    {
        for (var i = 1; i < frames; i++) Program.Play(line);
        return Program.Play(line);
    }

    /// <summary>
    /// Moves the first active Enemy to player height, z ahead of the player's start; for this root
    /// object the setter's localPosition is its world position.
    /// </summary>
    static Transform Enemy(float z)
    {
        var enemy = GameObject.Find("Enemy").transform;
        enemy.position = new Vector3(0, 1.5f, z);
        return enemy;
    }

    [Fact]
    public void EscapeStartsThenPauses()
    {
        // 50 frames of 0.02 s make one second of play.
        Assert.Contains("time 59 enemies 500 bolts 0 zaps 0 pause off", Play("", 50));
        Play("Escape");
        Assert.Contains("time 59 enemies 500 bolts 0 zaps 0 pause on", Play("Mouse0", 100));
    }

    [Fact]
    public void WalkAlongFacingSprintAndReset()
    {
        Play("MouseX=45");
        Play("W D", 50);
        Assert.Contains("(4.00, 1.50, -4.00)", Play("S A", 10));
        Assert.Contains("(13.90, 1.50, -4.00)", Play("LeftControl W", 50));
        Assert.Contains("(19.00, 1.50, -4.00)", Play("W", 50));
        Assert.Contains("(0.00, 1.50, 0.00)", Play("L"));
    }

    [Fact]
    public void LookAimsOneBoltThatExpires()
    {
        Assert.Contains("looking (0.71, -0.71, 0.00)", Play("MouseX=45 MouseY=-30"));
        Assert.Contains("looking (0.71, 0.71, 0.00) score 0 time 60 enemies 500 bolts 1 zaps 1", Play("MouseY=60 Mouse0", 3));
        // Find gets the fired copy, since the Bolt template was never loaded into Scene.objects.
        var bolt = GameObject.Find("Bolt").transform.position;
        Assert.Equal((1.91, 3.58, 0), (Math.Round(bolt.x, 2), Math.Round(bolt.y, 2), Math.Round(bolt.z, 2)));
        Assert.Contains("bolts 0 zaps 1", Play("", 250));
    }

    [Fact]
    public void JumpOnlyFromTheGround()
    {
        Play("Space");
        Play("", 30);
        Play("Space");
        Assert.InRange(Player.GetComponent<Rigidbody>().velocity.y, 3, 5);
        Assert.Contains("(0.00, 1.50, 0.00)", Play("", 100));
    }

    [Fact]
    public void CrouchThenStand()
    {
        // Scaled to 0.6, the 2-high box has a half-height of 0.6, so Scene.Step rests it on the
        // ground top at 0.5 + 0.6 = 1.1; at scale 1 it returns to 0.5 + 1 = 1.5.
        Assert.Contains("(0.00, 1.10, 0.00)", Play("LeftShift", 10));
        Assert.Equal(0.6f, Player.localScale.y);
        Assert.Contains("(0.00, 1.50, 0.00)", Play(""));
        Assert.Equal(1, Player.localScale.y);
    }

    [Fact]
    public void WavesSpawnOnlyWhileTimeRuns()
    {
        Assert.All(Scene.objects.FindAll(g => g.name == "Enemy"), g => Assert.True(g.transform.position.y == 20
            && Math.Abs(g.transform.position.x) <= 500 && Math.Abs(g.transform.position.z) <= 500));
        Play("");
        Play("Escape");
        Assert.Contains("enemies 500", Play("", 300));
        Play("Escape");
        Play("W", 10);
        Assert.Contains("(0.00, 1.50, 1.00) looking (0.00, 0.00, 1.00) score 0 time 55 enemies 1000", Play("", 245));
    }

    [Fact]
    public void EnemiesChaseAndStopOnThePlayer()
    {
        var enemy = Enemy(5);
        Play("", 50);
        // The third argument compares to 2 decimal places.
        Assert.Equal(4, enemy.position.z, 2);
        // Scene.Live skips inactive objects, so the switched-off kill box no longer takes part in
        // trigger checks.
        GameObject.Find("KillBox").SetActive(false);
        Player.GetComponent<Rigidbody>().useGravity = false;
        Play("", 210);
        // Vector3 is a record struct, so this compares each coordinate exactly.
        Assert.Equal(Player.position, enemy.position);
    }

    [Fact]
    public void BoltHitScoresOnceKillBoxDoesNot()
    {
        var enemy = Enemy(5).gameObject;
        Play("Mouse0");
        Assert.Contains("score 1 time 65", Play("", 10));
        Assert.False(enemy.activeSelf);
        Play("", 250);
        // An object leaves Scene.objects only when the countdown set by Destroy runs out in
        // Scene.Frame.
        Assert.DoesNotContain(enemy, Scene.objects);
        // At z 1.2 the next enemy spans z 0.7 to 1.7, so it overlaps the kill box, which reaches z
        // 1, and meets the trigger in the next frame.
        Enemy(1.2f);
        Assert.Contains("score 1 time 60 enemies 998", Play("", 2));
    }

    [Fact]
    public void CountdownLosesAndThousandPointsWin()
    {
        // 30 frames run 0.6 s, past the 0.5 s left.
        Program.board.timeRemaining = 0.5f;
        Assert.Contains("pause off win off lose on", Play("", 30));
        Assert.Equal(0, Time.timeScale);
        // Rebuilding sets Time.timeScale back to 1 through Scene.Load.
        Program.Build();
        Play("Escape");
        Program.board.scoreTotal = 1000;
        Assert.Contains("time 763 enemies 500 bolts 0 zaps 0 pause off win on lose off", Play("", 2));
        Assert.Equal(0, Time.timeScale);
    }
}
