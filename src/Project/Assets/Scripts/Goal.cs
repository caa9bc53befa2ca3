using UnityEngine;

public class Goal : MonoBehaviour
{
    //value
    [SerializeField]
    private int scorePerLevel = 1;
    private AudioSource _audio;

    // Start is called before the first frame update
    void Start()
    {
        _audio = gameObject.GetComponent<AudioSource>();
    }

    //when collision with player
    void OnTriggerEnter2D(Collider2D other) 
    {
        if (other.tag == "Player") 
        {
            //adding value
            ScoreManager.level += scorePerLevel;
            
            //saving
            GameController.currentScore = ScoreManager.level;

            //saving GameController
            GameController gameC = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();

            gameC.CameraMove = true;

            // GetOldXPillar and GetPillars must both run before SpawnPillar moves x and adds new
            // tagged objects. Otherwise the new pair would be measured and destroyed instead of
            // the old one.
            gameC.GetOldXPillar(); //should be called before SpawnPillar()

            //moving camera ever 11 units from current camera position
            gameC.vecX = Camera.main.transform.position.x + 11;

            gameC.GetPillars(); //should be called before SpawnPillar()

            //then spawn new pillar
            gameC.SpawnPillar();

            //if player was able to flap, then reset back to initial facing
            if (Player.anim.GetBool("MoveForward") == true && Player.anim.GetBool("Fly") == true) 
            {
                Player.anim.SetBool("MoveForward", false);
                Player.anim.SetBool("Fly", false);
            }

            _audio.Play();
        }
    }
}
