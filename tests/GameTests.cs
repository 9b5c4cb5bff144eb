/*
 * Tests the game through the same statics as the console. The constructor gives each test a
 * freshly loaded scene. Each test holds axes with Hold to run 0.02 s frames, then checks
 * positions, velocities, texts, the menu and timeScale. Most expected numbers follow from walking
 * at 4 units a second and 50 frames a second.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Program;

// The engine stand-in keeps time, input and the scene in statics.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// Statics survive between tests. So the timeScale a finished game froze is reset,
    /// Menu.instance is cleared for the new menu, and a 0-second Hold releases both axes without
    /// running a frame.
    /// </summary>
    public GameTests()
    {
        Time.timeScale = 1;
        Menu.instance = null;
        Load();
        Hold(0, 0, 0);
    }

    static Vector3 At(GameObject o) => o.transform.position;
    static Vector2 Velocity => Player.GetComponent<Rigidbody2D>().velocity;
    static string Finish => MenuObject.GetComponent<Text>().text;

    [Fact]
    public void PlayerWalksAndTheCameraFollows()
    {
        Hold(1, 0, 1);
        // One second at 4 units a second is 50 frames of 0.08 each, which brings the player to x
        // 4.
        Assert.Equal(4, Velocity.x, 3);
        Assert.Equal(4, At(Player).x, 3);
        Assert.Equal(At(Player) + new Vector3(0, 0, -10), At(Camera));
    }

    // Frames between the flips of the player's angle, which is always +12 or -12.
    static List<int> Flips(float horizontal, float seconds)
    {
        List<int> flips = new();
        float last = Player.transform.eulerAngles.z;
        for (int frames = 1; frames <= seconds / Time.fixedDeltaTime; frames++)
        {
            Hold(horizontal, 0, Time.fixedDeltaTime);
            float angle = Player.transform.eulerAngles.z;
            Assert.Equal(12, Math.Abs(angle));
            if (angle != last && frames > 1)
            {
                flips.Add(frames);
            }
            last = angle;
        }
        // Gaps between successive flips: flips at frames 3, 8 and 13 give [5, 5].
        return flips.Zip(flips.Skip(1), (a, b) => b - a).ToList();
    }

    [Fact]
    public void PlayerWobblesFasterWhileWalking()
    {
        // While walking the player flips every 5 frames (0.1 s); standing still, every 30 frames
        // (0.6 s).
        Assert.Equal(Enumerable.Repeat(5, 8), Flips(1, 1.5f));
        Assert.Equal(Enumerable.Repeat(30, 4), Flips(0, 3));
    }

    [Fact]
    public void CatSlowsThePlayerForThreeSeconds()
    {
        // Walking left meets the Cat at x -4 within the first second; the speed drops from 4 to
        // 1.6, and MoveAnim's sp stays 0.6.
        Hold(-1, 0, 1);
        Assert.Equal(-1.6f, Velocity.x, 3);
        Assert.Equal(0.6f, Player.GetComponent<MoveAnim>().sp);
        Hold(-1, 0, 2.5f);
        Assert.Equal(-1.6f, Velocity.x, 3);
        Hold(-1, 0, 0.5f);
        Assert.Equal(-4, Velocity.x, 3);
    }

    [Fact]
    public void MeetingTheDogAgainWhileSlowedAddsNoSecondSlowdown()
    {
        // Creeping along the Dog's line, the player meets it again and again.
        Hold(0, 1, 0.75f);
        // Going up 3 units puts the player on y 3, the Dog's line. An axis of 0.01 gives 0.04
        // units a second unslowed, or 0.016 at the Cat's 1.6/4 ratio, and 0.03 lies between them.
        // Each entry counts a run of slow frames.
        List<int> slowRuns = new List<int> { 0 };
        for (int frame = 0; frame < 500; frame++)
        {
            Hold(0.01f, 0, Time.fixedDeltaTime);
            if (Velocity.x < 0.03f)
            {
                slowRuns[^1]++;
            }
            else if (slowRuns[^1] > 0)
            {
                slowRuns.Add(0);
            }
        }
        Assert.True(slowRuns.Count > 2);
        // The first and last runs may be cut off by the 500-frame window, so only the whole ones
        // are checked. Each must last 150 frames, 3 s.
        Assert.All(slowRuns.Skip(1).SkipLast(1), run => Assert.Equal(150, run));
    }

    [Fact]
    public void TouchingThePersonLosesAndFreezesTheGame()
    {
        Hold(0, -1, 1);
        Assert.True(MenuObject.activeSelf);
        Assert.Equal("Game Over", Finish);
        Assert.Equal(0, Time.timeScale);
        Vector3 player = At(Player), dog = At(Dog);
        // With timeScale 0 no FixedUpdate or physics step runs, so neither the player nor the Dog
        // moves.
        Hold(1, 0, 1);
        Assert.Equal(player, At(Player));
        Assert.Equal(dog, At(Dog));
    }

    [Fact]
    public void ReachingTheBackpackWins()
    {
        // Two seconds to the right bring the player within a unit of the Backpack at x 8.
        Hold(1, 0, 2);
        Assert.True(MenuObject.activeSelf);
        Assert.Equal("You reach the 'Backpack'", Finish);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void TimerCountsDownAndLosesAtZero()
    {
        Text text = TimerObject.GetComponent<Text>();
        Hold(0, 0, Time.fixedDeltaTime);
        Assert.Equal("Time: 60", text.text);
        // Thirty seconds take the text from 60 to 30 without ending the game; 31 more reach zero,
        // which ends it.
        Hold(0, 0, 30);
        Assert.Equal("Time: 30", text.text);
        Assert.False(MenuObject.activeSelf);
        Hold(0, 0, 31);
        Assert.Equal("Time: 0", text.text);
        Assert.Equal("Game Over", Finish);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void PlayAgainAfterAWinRestartsTheGame()
    {
        Hold(1, 0, 2);
        MenuObject.GetComponent<Menu>().PlayAgain();
        Assert.Equal(1, Time.timeScale);
        Assert.False(MenuObject.activeSelf);
        Assert.Equal("Time: 60", TimerObject.GetComponent<Text>().text);
        // The Dog is back at its start, and walking again moves the player 4 units in a second, so
        // the scene is rebuilt and time runs.
        Assert.Equal(new Vector3(0, 3), At(Dog));
        Hold(1, 0, 1);
        Assert.Equal(4, At(Player).x, 3);
    }

    [Fact]
    public void EnemiesPatrolTheirLineAndTurnAtBothEnds()
    {
        List<Vector3> dog = new(), cat = new();
        for (int frame = 0; frame < 150; frame++)
        {
            Hold(0, 0, Time.fixedDeltaTime);
            dog.Add(At(Dog));
            cat.Add(At(Cat));
        }
        Assert.All(dog, p => Assert.Equal(3, p.y));
        Assert.All(cat, p => Assert.Equal(-4, p.x));
        AssertPatrol(dog.Select(p => p.x).ToList());
        AssertPatrol(cat.Select(p => p.y).ToList());
    }

    // 4 units a second from 0, turning once past -1.2 and +1.2.
    static void AssertPatrol(List<float> line)
    {
        // Each frame moves 4 × 0.02 = 0.08; at the ends the patrol may pass 1.2 by up to two steps
        // plus 0.01.
        Assert.All(line.Zip(line.Skip(1), (a, b) => Math.Abs(b - a)), step => Assert.Equal(0.08f, step, 3));
        Assert.InRange(line.Min(), -1.2f - 0.17f, -1.2f);
        Assert.InRange(line.Max(), 1.2f, 1.2f + 0.17f);
    }

    [Fact]
    public void OnlyTheAlphaWallTurnsHalfTransparent()
    {
        Hold(0, 0, Time.fixedDeltaTime);
        Color glass = GlassWall.GetComponent<SpriteRenderer>().color;
        Assert.Equal(new Color { r = 0.2f, g = 0.4f, b = 0.6f, a = 0.5f }, glass);
        Assert.Equal(1, SolidWall.GetComponent<SpriteRenderer>().color.a);
    }

    [Fact]
    public void MenuInstanceStaysTheFirstMenuToWake()
    {
        MenuObject.SetActive(true);
        Hold(0, 0, Time.fixedDeltaTime);
        // A second Menu, woken a frame later on a new active object, must leave the first one as
        // the instance.
        new GameObject().AddComponent<Menu>();
        Hold(0, 0, Time.fixedDeltaTime);
        Assert.Same(MenuObject.GetComponent<Menu>(), Menu.instance);
    }
}
