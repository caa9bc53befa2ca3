/*
 * Shows the highscore saved in PlayerPrefs, or 0 if none is saved, in the highScore text when
 * GetHighScore is called.
 */
using UnityEngine;
using TMPro;

namespace TMPro
{
    public class GetHighscore : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI highScore;

        public void GetHighScore() 
        {
            highScore.SetText(PlayerPrefs.GetInt("highscore").ToString());        
        }
    }
}
