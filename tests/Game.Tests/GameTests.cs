/*
 * Drives the example's scenes through Scenes.Register and Scenes.Step, as Program does, but checks
 * the results with xUnit asserts instead of printing them. Static state carries over between
 * tests: the active scene, Time.timeScale, PlayerPrefs, ScoreManager.level, the engine's coroutine
 * list and the Application.quitting handlers. That is why parallel runs are turned off and why the
 * constructor resets part of it. Most tests first call Load so that every script in the new scene
 * has had Start, then run Frames and Dash to play the game. Finally they read positions, texts and
 * flags through the small helpers.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// a test a job of GAME.md, through the example's scenes
public class GameTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so these resets run before every test; Register
    /// comes first because LoadScene indexes SceneManager.buildList.
    /// </summary>
    public GameTests()
    {
        Scenes.Register();
        Time.timeScale = 1;
        ScoreManager.level = 0;
        PlayerPrefs.SetInt("highscore", 0);
    }

    static void Frames(int count, TouchPhase? phase = null, float y = 100)
    {
        for (int i = 0; i < count; i++)
        {
            Scenes.Step(phase, y);
        }
    }

    /// <summary>
    /// The one frame lets Engine.Step call Start on the new scene's scripts before the test reads
    /// anything.
    /// </summary>
    static void Load(int scene)
    {
        SceneManager.LoadScene(scene);
        Frames(1);
    }

    static void Click(string button) => GameObject.Find(button).GetComponent<Button>().onClick.Invoke();
    static GameObject Tagged(string tag) => GameObject.FindGameObjectWithTag(tag);
    static Vector3 At(string tag) => Tagged(tag).transform.position;
    static float[] Xs(string tag) => GameObject.FindGameObjectsWithTag(tag).Select(go => go.transform.position.x).ToArray();
    /// <summary>
    /// Score carries a UI Text, while Best and PausePanel carry a TextMeshProUGUI, so the second
    /// lookup covers those two.
    /// </summary>
    static string Text(string name) => GameObject.Find(name).GetComponent<Text>()?.text ?? GameObject.Find(name).GetComponent<TextMeshProUGUI>().text;
    /// <summary>
    /// The tuple holds the time scale, whether play is shown, whether replay is shown and whether
    /// the music plays; Find sees only active objects.
    /// </summary>
    static (float, bool, bool, bool) Paused() => (Time.timeScale, GameObject.Find("play") != null, GameObject.Find("replay") != null, Tagged("GameController").GetComponent<AudioSource>().isPlaying);

    // rises to the middle of the newest gap, moved by shift, then lifts the finger
    static void Dash(float shift = 0)
    {
        var pillars = GameObject.FindGameObjectsWithTag("Enemy");
        // The last two Enemy objects are the newest pair, bottom pillar then top, so their mean y
        // is the middle of the gap; for example, -5 and 4 give -0.5.
        float target = (pillars[^2].transform.position.y + pillars[^1].transform.position.y) / 2 + shift;
        Frames(1, TouchPhase.Began);
        // The do-while holds for at least one Stationary frame, and then for as long as the player
        // is still below the target.
        do
        {
            Frames(1, TouchPhase.Stationary);
        }
        while (At("Player").y < target);
        Frames(1, TouchPhase.Ended);
    }

    [Fact]
    public void MenuLoadsTheModesAndExitQuits()
    {
        // No frame is run after the click, because LoadScene builds the new scene at once and the
        // build index is already set.
        foreach (var (button, index) in new[] { ("easy", 1), ("hard", 2), ("extreme", 3) })
        {
            SceneManager.LoadScene(0);
            Click(button);
            Assert.Equal(index, SceneManager.GetActiveScene().buildIndex);
        }
        SceneManager.LoadScene(0);
        bool quit = false;
        Application.quitting += () => quit = true;
        Click("exit");
        Assert.True(quit);
    }

    [Fact]
    public void BestShowsTheSavedBestScore()
    {
        PlayerPrefs.SetInt("highscore", 7);
        SceneManager.LoadScene(0);
        Click("best");
        Assert.Equal("7", Text("Best"));
    }

    [Fact]
    public void GameStartsWithAPairAtThreeAPlatformInHardAndTheMusic()
    {
        foreach (var (scene, platform) in new[] { (1, false), (2, true) })
        {
            Load(scene);
            var ys = GameObject.FindGameObjectsWithTag("Enemy").Select(go => go.transform.position.y).ToArray();
            Assert.Equal(new[] { 3f, 3f }, Xs("Enemy"));
            // The top pillar's y is 9 to 10.3 above the bottom pillar's y.
            Assert.InRange(ys[1] - ys[0] - 8.2f, 0.8f, 2.1f);
            Assert.Equal((platform, true), (Tagged("Platform") != null, Paused().Item4));
        }
    }

    [Fact]
    public void HoldRaisesLiftDashesElevenOnAndTheTopIsIgnored()
    {
        Load(1);
        // Touches at y 900 are held and released, and the assert checks that the player has not
        // moved from (-5, -2).
        Frames(1, TouchPhase.Began, 900);
        Frames(9, TouchPhase.Stationary, 900);
        Frames(1, TouchPhase.Ended, 900);
        Assert.Equal(new Vector3(-5, -2), At("Player"));
        Dash();
        var body = Tagged("Player").GetComponent<Rigidbody2D>();
        Assert.True(Player.anim.GetBool("Fly") && Player.anim.GetBool("MoveForward"));
        Assert.Equal((10f, 0f), (body.velocity.x, body.gravityScale));
        Frames(70);
        Assert.Equal((6f, 1f), (At("Player").x, body.gravityScale));
        Frames(600, TouchPhase.Stationary);
        Assert.Equal(4.55f, At("Player").y);
    }

    [Fact]
    public void PassingAGapScoresMovesTheCameraAndSpawnsTheNextPair()
    {
        Load(2);
        Dash();
        Frames(60);
        Assert.Equal("1", Text("Score"));
        Assert.False(Player.anim.GetBool("Fly") || Player.anim.GetBool("MoveForward"));
        // Sixty frames after the dash a second pair stands at x 14; the 200 frames after that
        // leave only this pair.
        Assert.Equal(new[] { 3f, 3f, 14f, 14f }, Xs("Enemy"));
        Frames(200);
        Assert.InRange(At("MainCamera").x, 11, 11.1f);
        Assert.Equal(new[] { 14f, 14f }, Xs("Enemy"));
        Assert.InRange(Xs("Platform").Single(), 12, 14);
    }

    [Fact]
    public void ACrashBlastsSavesTheBestAndPausesWithReplay()
    {
        Load(1);
        Dash();
        Frames(250);
        // Aiming 1.5 below the middle of the gap is what the following asserts expect to end with
        // the player destroyed and a Blast at its height.
        Dash(-1.5f);
        float y = At("Player").y;
        Frames(50);
        Assert.Null(Tagged("Player"));
        Assert.Equal(y, GameObject.Find("Blast").transform.position.y);
        Assert.Equal((0, 1, 1f), (ScoreManager.level, PlayerPrefs.GetInt("highscore"), Time.timeScale));
        Frames(60);
        Assert.Equal((0f, false, true, false), Paused());
        Assert.Equal("1", Text("PausePanel"));
        Click("replay");
        Frames(1);
        Dash(-1.5f);
        Frames(50);
        // A crash with a score of 0 leaves the saved best at 1.
        Assert.Equal((null, 1), (Tagged("Player"), PlayerPrefs.GetInt("highscore")));
    }

    [Fact]
    public void PauseShowsPlayWhileAlivePlayResumesReplayAndMenuReload()
    {
        Load(1);
        Click("pause");
        Assert.Equal((0f, true, false, false), Paused());
        Click("play");
        Assert.Equal((1f, false, false, true), Paused());
        Dash(-1.5f);
        Frames(110);
        Click("replay");
        Frames(1);
        Assert.Equal(("Easy", 1f, -5f), (SceneManager.GetActiveScene().name, Time.timeScale, At("Player").x));
        Assert.Equal(new[] { 3f, 3f }, Xs("Enemy"));
        Click("pause");
        Click("menu");
        Assert.Equal(("MainMenu", 1f), (SceneManager.GetActiveScene().name, Time.timeScale));
    }

    [Fact]
    public void BackgroundMovesItsLeftmostLayerPastTheRightmostAndWraps()
    {
        Load(1);
        Transform layers = GameObject.Find("Background").transform;
        float[] Layers() => Enumerable.Range(0, 3).Select(i => layers.GetChild(i).position.x).ToArray();
        Dash();
        Frames(250);
        // Child order stays the same, so the leftmost layer, which started at -20, now reads 40.
        Assert.Equal(new[] { 40f, 0f, 20f }, Layers());
        // The camera jumps far ahead so that the layers must wrap several times within the next 5
        // frames.
        Tagged("MainCamera").transform.position = new Vector3(70.5f, 0, -10);
        Frames(5);
        Assert.Equal(new[] { 100f, 60f, 80f }, Layers());
    }

    [Fact]
    public void PlatformsRiseAndTurnBackAtTheirEnds()
    {
        foreach (bool hinged in new[] { false, true })
        {
            // Which platform a Hard scene shows is random, so the scene is reloaded until it
            // matches the kind this pass wants.
            do
            {
                Load(2);
            }
            while ((Tagged("Platform").GetComponent<HingeJoint2D>() != null) != hinged);
            var joint = Tagged("Platform").GetComponent<HingeJoint2D>();
            float start = At("Platform").y;
            var values = Enumerable.Range(0, 900).Select(_ =>
            {
                Frames(1);
                return hinged ? joint.jointAngle : At("Platform").y - start;
            }).ToList();
            // The values are taken from the peak onward: the peak is a rise of 3.5 or an angle of
            // 90, the lowest later value is near the start, and the last value above that minimum
            // shows the turn back.
            var after = values.Skip(values.IndexOf(values.Max()));
            Assert.InRange(values.Max(), hinged ? 90 : 3.5f, hinged ? 90 : 3.51f);
            Assert.InRange(after.Min(), -0.01f, 0);
            Assert.True(values[^1] > after.Min());
        }
    }
}
