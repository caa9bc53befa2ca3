// Plays Unity's part: starts in MainMenu, runs frames of 1/60 s and reads one command a line.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Set by the Application.quitting handler when a clicked button calls Application.Quit; the click
// branch checks it.
bool quit = false;
// The finger height used by every frame of a hold, and kept for the release frame that follows.
float touchY = 100;
Application.quitting += () => quit = true;
// Register must come before LoadScene, which indexes SceneManager.buildList; build index 0 is
// MainMenu.
Scenes.Register();
SceneManager.LoadScene(0);
PrintState();
// The state is printed after every line, known or not, and the loop ends when input ends and
// ReadLine gives null.
for (string line; (line = Console.ReadLine()) != null; PrintState())
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    string name = words.ElementAtOrDefault(1);
    // "wait 30" gives a count of 30, while "wait" or "hold x" gives 1.
    int count = int.TryParse(name, out int n) ? n : 1;
    switch (words.FirstOrDefault())
    {
        case "click":
            // Only active objects in the scene are found, so a hidden play or replay button gives
            // the message; a missing name becomes "" so that Find is not given null.
            Button button = GameObject.Find(name ?? "")?.GetComponent<Button>();
            if (button == null)
            {
                Console.WriteLine($"no button '{name}' is shown here");
                break;
            }
            button.onClick.Invoke();
            // Quit is checked before any frame or print, so the program ends right after the exit
            // button.
            if (quit)
            {
                Console.WriteLine("quit");
                return;
            }
            // The frame lets a scene that a click has just loaded run Start on its scripts before
            // the state is printed.
            Frames(1, null, null);
            break;
        case "hold":
            // "hold 10 900" holds for 10 frames at y 900; with no third word, or one that does not
            // parse, the height is 100.
            touchY = float.TryParse(words.ElementAtOrDefault(2), out float y) ? y : 100;
            Frames(count, TouchPhase.Began, TouchPhase.Stationary);
            break;
        case "release":
            Frames(1, TouchPhase.Ended, null);
            break;
        case "wait":
            Frames(count, null, null);
            break;
        default:
            Console.WriteLine("commands: click NAME, hold N [Y], release, wait N");
            break;
    }
}

// frames with the finger at touchY, or none
void Frames(int count, TouchPhase? first, TouchPhase? after)
{
    // The first frame gets `first` and the rest get `after`, where null means no touch; a count of
    // zero or less runs no frames.
    for (int i = 0; i < count; i++)
    {
        Scenes.Step(i == 0 ? first : after, touchY);
    }
}

// Gives at most two decimals with a dot, so 3.456 gives "3.46" and 3 gives "3".
static string F(float value) => value.ToString("0.##", CultureInfo.InvariantCulture);

// "gone" covers the lookups that find nothing, such as the player after a crash.
static string At(GameObject go) => go == null ? "gone" : $"({F(go.transform.position.x)}, {F(go.transform.position.y)})";

static void PrintState()
{
    string scene = SceneManager.GetActiveScene().name;
    // Both of these objects get a TextMeshProUGUI in Scenes.
    TextMeshProUGUI text = GameObject.Find(scene == "MainMenu" ? "Best" : "PausePanel").GetComponent<TextMeshProUGUI>();
    if (scene == "MainMenu")
    {
        Console.WriteLine($"{scene}: best text '{text.text}'");
        return;
    }
    // Chunk(2) pairs the Enemy objects in scene order, bottom then top; each pillar reaches 4
    // towards the gap, so a bottom at -5 and a top at 6 print "gap -1..2".
    var pairs = GameObject.FindGameObjectsWithTag("Enemy").Chunk(2).Select(p => $"x {F(p[0].transform.position.x)} gap {F(p[0].transform.position.y + 4)}..{F(p[1].transform.position.y - 4)}");
    // The platform is absent in Easy, and the blast is absent until a crash.
    GameObject platform = GameObject.FindGameObjectWithTag("Platform"), blast = GameObject.Find("Blast");
    HingeJoint2D joint = platform?.GetComponent<HingeJoint2D>();
    Transform layers = GameObject.Find("Background").transform;
    // The best score here is read from PlayerPrefs "highscore", not from any text in the scene.
    Console.WriteLine($"{scene}: score {GameObject.Find("Score").GetComponent<Text>().text} best {PlayerPrefs.GetInt("highscore")}"
        + $" | T-rex {At(GameObject.FindGameObjectWithTag("Player"))}" + (blast == null ? "" : $" blast {At(blast)}")
        + $" | camera x {F(Camera.main.transform.position.x)} | pairs {string.Join(", ", pairs)}"
        + (platform == null ? "" : $" | platform {At(platform)}" + (joint == null ? "" : $" angle {F(joint.jointAngle)}"))
        + $" | background {string.Join(" ", Enumerable.Range(0, layers.childCount).Select(i => F(layers.GetChild(i).position.x)))}"
        + $" | timeScale {F(Time.timeScale)} | shown {(GameObject.Find("play") != null ? "Play" : GameObject.Find("replay") != null ? "Replay" : "none")}"
        + $" | music {(GameObject.FindGameObjectWithTag("GameController").GetComponent<AudioSource>().isPlaying ? "on" : "off")} | panel '{text.text}'");
}
