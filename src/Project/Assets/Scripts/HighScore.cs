/*
 * Shows GameController.currentScore, the last saved score, in the highScore text when
 * ShowHighScore is called.
 */
using UnityEngine;
using TMPro;

namespace TMPro 
{
    public class HighScore : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI highScore;

        public void ShowHighScore() 
        {
            highScore.SetText(GameController.currentScore.ToString());
        }
    }
}
