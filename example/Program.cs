// Plays Unity's part for the game: starts in MainMenu, runs frames of 1/60 s and reads one command a line from standard input.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

bool quit = false;
float touchY = 100;
Application.quitting += () => quit = true;
Scenes.Register();
SceneManager.LoadScene(0);
PrintState();
for (string line; (line = Console.ReadLine()) != null;)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    int count = words.Length > 1 && int.TryParse(words[1], out int n) ? n : 1;
    switch (words.FirstOrDefault())
    {
        case "click":
            Button button = words.Length > 1 ? GameObject.Find(words[1])?.GetComponent<Button>() : null;
            if (button == null)
            {
                Console.WriteLine($"no button '{words.ElementAtOrDefault(1)}' is shown here");
                break;
            }
            button.onClick.Invoke();
            if (quit)
            {
                Console.WriteLine("quit");
                return;
            }
            Frame(null);
            break;
        case "hold":
            touchY = words.Length > 2 ? float.Parse(words[2], CultureInfo.InvariantCulture) : 100;
            for (int i = 0; i < count; i++)
            {
                Frame(i == 0 ? TouchPhase.Began : TouchPhase.Stationary);
            }
            break;
        case "release":
            Frame(TouchPhase.Ended);
            break;
        case "wait":
            for (int i = 0; i < count; i++)
            {
                Frame(null);
            }
            break;
        default:
            Console.WriteLine("commands: click NAME, hold N [Y], release, wait N");
            break;
    }
    PrintState();
}

// one frame, with the finger at touchY pixels from the bottom of the screen, or no touch
void Frame(TouchPhase? phase)
{
    Input.touches = phase == null ? new Touch[0] : new[] { new Touch { phase = phase.Value, position = new Vector2(960, touchY) } };
    Engine.Step(1 / 60f);
}

static string F(float value) => value.ToString("0.##", CultureInfo.InvariantCulture);

static string At(GameObject go) => go == null ? "gone" : $"({F(go.transform.position.x)}, {F(go.transform.position.y)})";

static void PrintState()
{
    string scene = SceneManager.GetActiveScene().name;
    if (scene == "MainMenu")
    {
        Console.WriteLine($"{scene}: best text '{GameObject.Find("Best").GetComponent<TextMeshProUGUI>().text}'");
        return;
    }
    var pairs = GameObject.FindGameObjectsWithTag("Enemy").Chunk(2)
        .Select(p => $"x {F(p[0].transform.position.x)} gap {F(p[0].transform.position.y + 4)}..{F(p[1].transform.position.y - 4)}");
    GameObject platform = GameObject.FindGameObjectWithTag("Platform"), blast = GameObject.Find("Blast");
    float? angle = platform?.GetComponent<HingeJoint2D>()?.jointAngle;
    Transform layers = GameObject.Find("Background").transform;
    string shown = GameObject.Find("play") != null ? "Play" : GameObject.Find("replay") != null ? "Replay" : "none";
    Console.WriteLine($"{scene}: score {GameObject.Find("Score").GetComponent<Text>().text} best {PlayerPrefs.GetInt("highscore")}"
        + $" | T-rex {At(GameObject.FindGameObjectWithTag("Player"))}" + (blast == null ? "" : $" blast {At(blast)}")
        + $" | camera x {F(Camera.main.transform.position.x)} | pairs {string.Join(", ", pairs)}"
        + (platform == null ? "" : $" | platform {At(platform)}" + (angle == null ? "" : $" angle {F(angle.Value)}"))
        + $" | background {string.Join(" ", Enumerable.Range(0, layers.childCount).Select(i => F(layers.GetChild(i).position.x)))}"
        + $" | timeScale {F(Time.timeScale)} | shown {shown} | music {(GameObject.FindGameObjectWithTag("GameController").GetComponent<AudioSource>().isPlaying ? "on" : "off")}"
        + $" | panel '{GameObject.Find("PausePanel").GetComponent<TextMeshProUGUI>().text}'");
}
