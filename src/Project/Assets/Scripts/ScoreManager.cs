using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour
{
    /// <summary>
    /// Static, so Goal and Enemy share it and it persists across scene loads. That is why Replay
    /// and SwitchMainMenu reset it explicitly.
    /// </summary>
    public static int level = 0;

    public Text txtScore;

    // Update is called once per frame   
    void Update()
    {
        txtScore.text = level.ToString();
    }
}
