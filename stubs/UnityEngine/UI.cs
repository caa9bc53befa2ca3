// Stand-in for the Unity engine, written for this game: UI, events, scenes and TextMesh Pro.
using System;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        UnityAction _listeners;

        public void AddListener(UnityAction call) => _listeners += call;

        public void Invoke() => _listeners?.Invoke();
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Text : Behaviour
    {
        public string text;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text;

        public void SetText(string text) => this.text = text;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        // each scene's name and the code that makes it
        public static (string name, Action make)[] buildList;
        static int _active;

        public static Scene GetActiveScene() => new Scene { name = buildList[_active].name, buildIndex = _active };

        public static void LoadScene(string name) => LoadScene(Array.FindIndex(buildList, scene => scene.name == name));

        // takes the current scene's objects out and makes the new one
        public static void LoadScene(int buildIndex)
        {
            // Loads at once; Unity finishes LoadScene in the next frame.
            GameObject.Roots.Clear();
            _active = buildIndex;
            buildList[buildIndex].make();
        }
    }
}
