// The game's scenes of ../shared/GAME.md, made in code, and the build list.
using System;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// LoadScene clears the scene's roots and then calls one of these makers, so every load builds
/// fresh objects and components.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // The array order sets the build indices, 0 to 3, which the menu buttons and the tests
        // use.
        SceneManager.buildList = new (string, Action)[]
        {
            ("MainMenu", Menu), ("Easy", () => Game(false, false)), ("Hard", () => Game(true, false)), ("Extreme", () => Game(true, true))
        };
    }

    // one frame of 1/60 s, with the finger at y pixels up, or none
    public static void Step(TouchPhase? phase = null, float y = 100)
    {
        // No touch is an empty array, so Input.touchCount is 0 for that frame.
        Input.touches = phase == null ? new Touch[0] : new[] { new Touch { phase = phase.Value, position = new Vector2(960, y) } };
        // Engine.Step scales the 1/60 s by Time.timeScale, so while the game is paused a frame
        // advances nothing.
        Engine.Step(1 / 60f);
    }

    // sets a field the way Unity's loader does, private [SerializeField] ones too
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

    /// <summary>
    /// The listeners run in the order given; for example, pause calls PauseGame and then
    /// ShowHighScore.
    /// </summary>
    static Button Button(string name, params UnityAction[] calls)
    {
        var button = new GameObject(name).AddComponent<Button>();
        Array.ForEach(calls, button.onClick.AddListener);
        return button;
    }

    /// <summary>
    /// The box is centred on the object's position, shifted only along y by offsetY.
    /// </summary>
    static void Box(GameObject go, float width, float height, float offsetY = 0)
    {
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.offset = new Vector2(0, offsetY);
    }

    static void Menu()
    {
        var menu = new GameObject("Menu");
        var main = menu.AddComponent<MainMenu>();
        var best = menu.AddComponent<GetHighscore>();
        // Best is its own root object, so PrintState and the tests can find it by name.
        Set(best, "highScore", new GameObject("Best").AddComponent<TextMeshProUGUI>());
        Button("easy", main.EasyModeSwitch);
        Button("hard", main.HardModeSwitch);
        Button("extreme", main.ExtremeModeSwitch);
        Button("best", best.GetHighScore);
        Button("exit", main.ExitGame);
    }

    // a pillar reaches 4 past its y towards the gap
    static GameObject Pillar(float offsetY)
    {
        // A prefab stays out of the scene until it is cloned, so it is not updated and not found.
        var pillar = GameObject.Prefab("Pillar", "Enemy");
        pillar.AddComponent<Enemy>();
        // With half the height 15 and offset -11, the box's top edge lies at y + 4; with offset
        // 11, its bottom edge lies at y - 4.
        Box(pillar, 1, 30, offsetY);
        return pillar;
    }

    static GameObject Platform(int id)
    {
        var platform = GameObject.Prefab("Platform", "Platform");
        Set(platform.AddComponent<MovingPlatform>(), "platformId", id);
        return platform;
    }

    // Easy, Hard and Extreme share one layout
    static void Game(bool platforms, bool narrow)
    {
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
        var player = new GameObject("Player") { tag = "Player" };
        // A gravityScale of 0 keeps Engine.Step from pulling the player down while it waits at
        // (-5, -2).
        player.transform.position = new Vector3(-5, -2);
        player.AddComponent<Player>();
        player.AddComponent<Rigidbody2D>().gravityScale = 0;
        player.AddComponent<Animator>();
        player.AddComponent<AudioSource>();
        Box(player, 0.5f, 0.5f);

        var controller = new GameObject("GameController") { tag = "GameController" };
        var game = controller.AddComponent<GameController>();
        // The music is already playing when the scene is made.
        controller.AddComponent<AudioSource>().Play();
        GameObject bottom = Pillar(-11), goal = new GameObject("Goal");
        // Goal is a child of the bottom pillar prefab, so every clone of that pillar brings its
        // own goal along.
        goal.transform.SetParent(bottom.transform);
        goal.transform.localPosition = new Vector3(1, 5.25f);
        goal.AddComponent<Goal>();
        goal.AddComponent<AudioSource>();
        // At 5.25 up with a height of 2.5, the goal spans 4 to 6.5 above the bottom pillar's y,
        // starting at its top edge, and sits 1 to the right of it.
        Box(goal, 0.2f, 2.5f);
        Set(game, "_pillars", new[] { bottom, Pillar(11) });
        Set(game, "_pillarParent", new GameObject("Pillars").transform);
        GameObject hinged = Platform(1);
        // With the joint disabled, Engine.Step leaves its angle alone until something enables it.
        hinged.AddComponent<HingeJoint2D>().enabled = false;
        Set(game, "_platforms", new[] { Platform(0), hinged });
        Set(game, "_isActivePlatform", platforms);
        // Only Extreme sets these two fields; the other modes keep GameController's own values.
        if (narrow)
        {
            Set(game, "_minYPos", 0.5f);
            Set(game, "_maxYPos", 1.2f);
        }
        GameObject play = Button("play", game.PlayGame).gameObject, replay = Button("replay", game.ReplayGame).gameObject;
        // Play's extra listener runs after PlayGame and hides the button again; both buttons start
        // hidden, so Find does not see them.
        play.GetComponent<Button>().onClick.AddListener(() => play.SetActive(false));
        play.SetActive(false);
        replay.SetActive(false);
        Set(game, "_playRe", new[] { play, replay });
        game._blast = GameObject.Prefab("Blast");
        var panel = new GameObject("PausePanel").AddComponent<HighScore>();
        Set(panel, "highScore", panel.gameObject.AddComponent<TextMeshProUGUI>());
        game.pauseBtn = Button("pause", game.PauseGame, panel.ShowHighScore);
        Button("menu", game.SwitchMainMenu);

        var score = new GameObject("Score").AddComponent<ScoreManager>();
        score.txtScore = score.gameObject.AddComponent<Text>();
        var background = new GameObject("Background").AddComponent<Background>();
        // The three layers sit at -20, 0 and 20, one _backgroundSize of 20 apart.
        Set(background, "_backgroundSize", 20f);
        for (int x = -20; x <= 20; x += 20)
        {
            var layer = new GameObject("Layer").transform;
            layer.SetParent(background.transform);
            layer.position = new Vector3(x, 0);
        }
    }
}
