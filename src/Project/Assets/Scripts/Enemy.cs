using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Player hit: the score is recorded and the highscore updated before level is reset. The player is
/// then replaced by the blast, and the game pauses after one second.
/// </summary>
public class Enemy : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D other) 
    {
        //when collision with player, then show this message
        if (other.tag == "Player") 
        {   
            Player.canMoveUp = true;

            //saving
            GameController.currentScore = ScoreManager.level;

            // GetInt returns 0 when no highscore has been saved, so the first positive level is
            // stored.
            if (PlayerPrefs.GetInt("highscore") < ScoreManager.level) 
            {
                PlayerPrefs.SetInt("highscore", ScoreManager.level);
            }

            // This reset must stay after currentScore and the highscore have read level.
            ScoreManager.level = 0; //reset value since we save

            //storing player location
            Vector3 playerLoc = other.transform.position;

            //destroying player
            Destroy(other.gameObject);

            //saving GameController
            GameController gameC = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();

            //blasting player
            Instantiate(gameC._blast, playerLoc, Quaternion.identity);
            
            //restart the game
            StartCoroutine(WaitAndRestart());
        }
    }

    IEnumerator WaitAndRestart() 
    {
        yield return new WaitForSeconds(1.0f);
        GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>().TriggerPauseButton();
    }
}
