// Does the Unity engine's part: builds the game's two scenes in code, runs one frame for each
// typed line with what the player does in it, and prints what the player would see and hear.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Static host standing in for the engine's main loop: each Play call turns one typed line into
/// input for PlayerLoop.Frame and reads the resulting scene back as one line of text.
/// </summary>
public static class Game
{
    /// <summary>
    /// Registration order sets the build indexes that Open and LoadScene use: Title is 0 and
    /// SampleScene is 1. A builder runs each time LoadPending activates its index, so every load
    /// makes fresh objects.
    /// </summary>
    static Game()
    {
        SceneManager.scenesInBuild.Add(("Title", () => new GameObject("TitleScreen").AddComponent<StartGame>()));
        SceneManager.scenesInBuild.Add(("SampleScene", BuildSampleScene));
    }

    public static void Main()
    {
        Open(0);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Play(line));
        }
    }

    // Loads a scene as the engine does when the game starts
    public static void Open(int buildIndex)
    {
        // LoadScene only records the index as pending. The empty Play runs a frame whose end
        // builds the scene, and the extra frame in Play then starts its scripts.
        SceneManager.LoadScene(buildIndex);
        Play("");
    }

    // Runs the frames of one typed line and tells what the player sees after them
    public static string Play(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Only the exact form "wait N" spans several frames: N seconds over 0.02 s frames, so
        // "wait 1" gives 50 and "wait 0.28" gives 14. Every other line, the empty one included, is
        // one frame. An N below 0.01 gives no frame at all.
        int frames = words.Length == 2 && words[0] == "wait"
            ? (int)Math.Round(double.Parse(words[1], CultureInfo.InvariantCulture) / 0.02) : 1;
        for (int i = 0; i < frames; i++)
        {
            // Typed input belongs to the first frame only, so later frames of a wait get no keys,
            // buttons or hits.
            if (Frame(i == 0 ? words : new string[0]))
            {
                // A new scene is seen only after its first frame
                Frame(new string[0]);
            }
        }
        return Show();
    }

    private static bool Frame(string[] words)
    {
        // Words are read left to right. A later left or right overrides an earlier one, unknown
        // words are ignored, and hit consumes the following word as the name of what the ball
        // struck.
        var keys = new List<string>();
        var buttons = new List<int>();
        var collisions = new List<Collision2D>();
        float horizontal = 0;
        Action clicks = null;
        for (int i = 0; i < words.Length; i++)
        {
            switch (words[i])
            {
                case "left":
                    horizontal = -1;
                    break;
                case "right":
                    horizontal = 1;
                    break;
                case "p":
                case "r":
                    keys.Add(words[i]);
                    break;
                case "mouse0":
                case "mouse1":
                    // The sixth character is the digit, so mouse0 gives button 0 and mouse1 gives
                    // button 1.
                    buttons.Add(words[i][5] - '0');
                    break;
                case "play":
                    // Clicks are gathered here, and PlayerLoop fires them after physics and before
                    // Update. With no TitleScreen object, the click does nothing.
                    clicks += () => GameObject.Find("TitleScreen")?.GetComponent<StartGame>().LoadGame();
                    break;
                case "start":
                    clicks += ClickStart;
                    break;
                case "hit":
                    // A hit against an unknown name, or with no name after it, yields null and is
                    // dropped.
                    if (Hit(words.ElementAtOrDefault(++i)) is Collision2D collision)
                    {
                        collisions.Add(collision);
                    }
                    break;
            }
        }
        return PlayerLoop.Frame(keys, buttons, horizontal, collisions, clicks);
    }

    // The start button is only there while the start screen shows
    private static void ClickStart()
    {
        MainGame game = GameObject.Find("UI")?.GetComponent<MainGame>();
        if (game != null && game.startScreen.enabled)
        {
            game.StartGame();
        }
    }

    // The normal lies along the axis on which the two are farther apart, pointing at the ball
    private static Collision2D Hit(string name)
    {
        GameObject ball = GameObject.Find("Ball");
        GameObject other = GameObject.Find(name);
        if (ball == null || other == null)
        {
            return null;
        }
        Vector3 apart = ball.transform.position - other.transform.position;
        // Ties go to the y axis. With the ball at the origin, Grey1 at (-50, 100) gives apart (50,
        // -100) and normal (0, -1), and LeftWall gives (1, 0). Coinciding positions give a zero
        // normal.
        Vector2 normal = Math.Abs(apart.x) > Math.Abs(apart.y)
            ? new Vector2(Math.Sign(apart.x), 0) : new Vector2(0, Math.Sign(apart.y));
        // otherCollider is the ball, so PlayerLoop delivers OnCollisionEnter2D to the ball's
        // scripts and not to the object that was hit.
        return new Collision2D
        {
            collider = other.GetComponent<Collider2D>(),
            otherCollider = ball.GetComponent<Collider2D>(),
            contacts = new[] { new ContactPoint2D { normal = normal } }
        };
    }

    private static string Show()
    {
        MainGame game = GameObject.Find("UI")?.GetComponent<MainGame>();
        if (game == null)
        {
            return "title screen";
        }
        GameObject ball = GameObject.Find("Ball");
        Vector2 velocity = ball.GetComponent<Rigidbody2D>().velocity;
        Color colour = ball.GetComponent<Renderer>().material.GetColor("_Color");
        // Enabled screens are listed by object name. With none enabled the list is empty, which
        // prints "screens:  |".
        var screens = new[] { game.startScreen, game.gameOverScreen, game.victoryScreen }.Where(s => s.enabled);
        var sounds = new[] { "BuffAudio", "ImpactAudio" }.Where(n => GameObject.Find(n).GetComponent<AudioSource>().isPlaying);
        // Fields are joined with " | ", and newlines inside texts become " / ", so the whole view
        // stays on one line.
        string seen = string.Join(" | ", game.scoreText.text.Replace("\n", " / "),
            "screens: " + string.Join(" ", screens.Select(s => s.gameObject.name)),
            "controls: " + (game.controls.gameObject.activeSelf ? "shown" : "hidden"),
            Time.timeScale == 0 ? "paused" : "running",
            $"ball: {N(velocity.x)},{N(velocity.y)} speed {N(Math.Sqrt(velocity.x * velocity.x + velocity.y * velocity.y))}",
            $"colour: {N(colour.r)},{N(colour.g)},{N(colour.b)}",
            "paddle x: " + N(GameObject.Find("Paddle").transform.position.x),
            "blocks: " + GameObject.Find("Blocks").transform.childCount,
            "sounds: " + string.Join(" ", sounds));
        return game.finalScoreText.gameObject.activeSelf ? seen + " | final: " + game.finalScoreText.text.Replace("\n", " / ") : seen;
    }

    /// <summary>
    /// Gives at most two decimals in the invariant culture: 5.236 gives "5.24" and 70 gives "70".
    /// </summary>
    private static string N(double value) => value.ToString("0.##", CultureInfo.InvariantCulture);

    private static GameObject Make(string name, float x, float y, string tag = "Untagged")
    {
        var made = new GameObject(name) { tag = tag };
        made.transform.position = new Vector3(x, y, 0);
        return made;
    }

    // What the inspector holds for the game scene
    private static void BuildSampleScene()
    {
        MainGame game = new GameObject("UI").AddComponent<MainGame>();
        game.startScreen = new GameObject("StartScreen").AddComponent<Canvas>();
        game.gameOverScreen = new GameObject("GameOverScreen").AddComponent<Canvas>();
        game.victoryScreen = new GameObject("VictoryScreen").AddComponent<Canvas>();
        game.scoreText = new GameObject("Score").AddComponent<TextMesh>();
        game.finalScoreText = new GameObject("FinalScore").AddComponent<TextMesh>();
        game.victoryText = new GameObject("VictoryText").AddComponent<TextMesh>();
        game.controls = new GameObject("Controls").AddComponent<Text>();

        GameObject ball = Make("Ball", 0, 0);
        ball.AddComponent<Rigidbody2D>();
        ball.AddComponent<Renderer>().material.SetColor("_Color", new Color(1, 1, 1, 1));
        ball.AddComponent<Collider2D>();
        ball.AddComponent<BallController>();

        GameObject paddle = Make("Paddle", 0, -100, "Player");
        paddle.AddComponent<Rigidbody2D>();
        paddle.AddComponent<Collider2D>();
        paddle.AddComponent<Player>();

        Transform blocks = new GameObject("Blocks").transform;
        string[] names = { "Grey1", "Grey2", "Grey3", "Grey4", "Red1", "Yellow1" };
        for (int i = 0; i < 6; i++)
        {
            // Blocks sit at x -50 to 50 in steps of 20, at y 100. The tag drops the name's last
            // character, so Grey1 gets GreyBlock and Red1 gets RedBlock. Parenting them under
            // Blocks makes childCount the block count.
            GameObject block = Make(names[i], -50 + 20 * i, 100, names[i][..^1] + "Block");
            block.transform.parent = blocks;
            block.AddComponent<Collider2D>();
        }

        // Only the bottom wall carries a tag; the other walls stay Untagged.
        Make("BottomWall", 0, -150, "BottomWall").AddComponent<Collider2D>();
        Make("TopWall", 0, 150).AddComponent<Collider2D>();
        Make("LeftWall", -150, 0).AddComponent<Collider2D>();
        Make("RightWall", 150, 0).AddComponent<Collider2D>();
        // Show finds these audio objects by name, so the names must match those it looks up.
        new GameObject("BuffAudio").AddComponent<AudioSource>();
        new GameObject("ImpactAudio").AddComponent<AudioSource>();
    }
}
