/*
 * Drives the game scene through Game.Play with the same typed lines as the console host, then
 * checks either the printed view or the ball's live velocity. Each test starts from a freshly
 * loaded SampleScene with time running at normal scale. Numbers are pulled from the view text by
 * label, so the assertions depend on the exact wording and order of the fields that Show prints.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Plays the game scene through the example's typed lines; one class, so the tests run in turn
public class GameTests
{
    public GameTests()
    {
        // timeScale is static and survives scene loads, so a test that ends paused would otherwise
        // freeze the next one.
        Time.timeScale = 1;
        // Loading clears every object left by the previous test before the game scene is built.
        Game.Open(1);
    }

    /// <summary>
    /// Only the view after the last line is returned; earlier lines just advance the game.
    /// </summary>
    private static string Play(params string[] lines)
    {
        string seen = null;
        foreach (string line in lines)
        {
            seen = Game.Play(line);
        }
        return seen;
    }

    /// <summary>
    /// Takes the first signed decimal after the label, so "speed 70" with the label "speed " reads
    /// 70.
    /// </summary>
    private static float Read(string seen, string label) =>
        float.Parse(Regex.Match(seen, label + @"(-?[\d.]+)").Groups[1].Value, CultureInfo.InvariantCulture);

    /// <summary>
    /// Reads the unrounded velocity rather than the two decimals shown in the view.
    /// </summary>
    private static Vector2 Ball() => GameObject.Find("Ball").GetComponent<Rigidbody2D>().velocity;

    [Fact]
    public void TitleButtonLoadsTheGame()
    {
        Game.Open(0);
        Assert.Equal("title screen", Play(""));
        string seen = Play("play");
        Assert.StartsWith("Score: 0 /", seen);
        Assert.Contains("screens: StartScreen |", seen);
        Assert.Contains("blocks: 6", seen);
    }

    [Fact]
    public void StartLaunchesTheBallAndTheClock()
    {
        string seen = Play("start");
        Assert.Contains("screens:  | controls: hidden", seen);
        Assert.Equal(70, Read(seen, "speed "), 1);
        Assert.True(Ball().y > 0);
        // wait 1 runs 50 frames of 0.02 s, which is one second of game time.
        Assert.Equal(1, Read(Play("wait 1"), "Time: "), 1);
    }

    [Fact]
    public void PaddleMovesOnlyAfterStartAndSpeedsUp()
    {
        Player paddle = GameObject.Find("Paddle").GetComponent<Player>();
        Assert.Contains("paddle x: 0 ", Play("right", ""));
        Play("start", "right", "right");
        Assert.Equal(132, paddle.speed);
        Assert.Contains("paddle x: 5.24 ", Play(""));
        Assert.Equal(134, paddle.speed);
        Play("");
        Assert.Equal(130, paddle.speed);
    }

    [Fact]
    public void HitsMirrorTheVelocity()
    {
        Play("start", "");
        Vector2 launched = Ball();
        Play("hit Grey1", "");
        Assert.Equal(launched.x, Ball().x, 3);
        Assert.Equal(-launched.y, Ball().y, 3);
        Play("hit LeftWall", "");
        Assert.Equal(-launched.x, Ball().x, 3);
    }

    [Fact]
    public void BlocksScoreWithTheChainAndLeave()
    {
        Play("start");
        Assert.StartsWith("Score: 1 ", Play("hit Grey1"));
        Assert.StartsWith("Score: 3 ", Play("hit Grey2"));
        Assert.StartsWith("Score: 9 ", Play("hit Yellow1"));
        string seen = Play("hit Red1");
        Assert.StartsWith("Score: 17 ", seen);
        Assert.Contains("blocks: 2", seen);
    }

    [Fact]
    public void PaddleEndsTheChain()
    {
        Play("start", "hit Grey1", "hit Paddle");
        Assert.StartsWith("Score: 2 ", Play("hit Grey2"));
    }

    [Fact]
    public void RedBoostDoublesSpeedEasesBackAndEnds()
    {
        string seen = Play("start", "hit Red1", "");
        Assert.Contains("colour: 1,0,0", seen);
        Assert.Equal(139.9, Read(seen, "speed "), 1);
        Assert.Equal(134.9, Read(Play("wait 1"), "speed "), 1);
        Assert.StartsWith("Score: 11 ", Play("hit Grey1"));
        seen = Play("wait 4.1");
        Assert.Contains("colour: 1,1,1", seen);
        Assert.Equal(70, Read(seen, "speed "), 1);
    }

    [Fact]
    public void MovingPaddleAddsSpeedUpToTheCap()
    {
        Assert.Equal(70, Read(Play("start", "hit Paddle", ""), "speed "), 1);
        Assert.Equal(83.1, Read(Play("right", "right", "hit Paddle", ""), "speed "), 1);
        Assert.Equal(169.9, Read(Play("hit Red1", "right", "right", "hit Paddle", ""), "speed "), 1);
    }

    [Fact]
    public void HitsPlaySounds()
    {
        // wait 0.28 is 14 frames and the later wait 0.04 two more; the sound is still playing
        // after the first and has stopped after the second.
        Assert.EndsWith("sounds: ImpactAudio", Play("start", "hit TopWall", "wait 0.28"));
        Assert.EndsWith("sounds: ", Play("wait 0.04"));
        Assert.Contains("BuffAudio", Play("hit Yellow1"));
        Assert.Contains("BuffAudio", Play("r", "start", "hit Red1"));
    }

    [Fact]
    public void BottomWallEndsTheGame()
    {
        string seen = Play("start", "hit BottomWall");
        Assert.Contains("screens: GameOverScreen | controls: hidden | running | ball: 0,0 ", seen);
        Assert.Equal(Read(seen, "Time: "), Read(Play("wait 1"), "Time: "));
    }

    [Fact]
    public void ClearingEveryBlockWins()
    {
        // All six hits arrive in one frame and are delivered in the order typed.
        string seen = Play("start", "hit Grey1 hit Grey2 hit Grey3 hit Grey4 hit Red1 hit Yellow1");
        Assert.Contains("screens: VictoryScreen |", seen);
        Assert.Contains("final: Your Score: 30 / Final Time: ", seen);
        Assert.Equal(Read(seen, "Time: "), Read(Play("hit BottomWall", "wait 1"), "Time: "));
        Assert.Contains("screens: VictoryScreen |", Play(""));
    }

    [Fact]
    public void PPausesAndResumes()
    {
        // The second p lands on the next frame while p is still held from the first, so GetKeyDown
        // is false and the pause toggles only once.
        string seen = Play("start", "p", "p");
        Assert.Contains("controls: shown | paused", seen);
        // With timeScale at 0, a frame skips FixedUpdate and collision delivery and adds no time,
        // so the hit on Grey1 is lost.
        string paused = Play("wait 1", "hit Grey1");
        Assert.Equal(Read(seen, "Time: "), Read(paused, "Time: "));
        Assert.Contains("blocks: 6", paused);
        // The previous frame held no key, so this p counts as a new press.
        Assert.Contains("controls: hidden | running", Play("p"));
    }

    [Fact]
    public void MouseZeroPausesOnlyInPlay()
    {
        Assert.Contains("running", Play("mouse0"));
        Assert.Contains("paused", Play("start", "mouse0"));
        Assert.Contains("running", Play("mouse0"));
    }

    [Theory]
    [InlineData("r")]
    [InlineData("mouse1")]
    public void RestartReloadsTheScene(string input)
    {
        string seen = Play("start", "hit Grey1", "p", input);
        Assert.StartsWith("Score: 0 /", seen);
        Assert.Contains("running", seen);
        Assert.Contains("screens: StartScreen |", seen);
        Assert.Contains("blocks: 6", seen);
    }
}
