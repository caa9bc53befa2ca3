using UnityEngine;

public class Player : MonoBehaviour
{
    [SerializeField]
    private float _speed = 10;
    [SerializeField]
    private float _upForce = 5;
    private float _oldX;
    private float _limitX;

    /// <summary>
    /// Static, so its value carries over into a reloaded or replayed scene.
    /// </summary>
    public static bool canMoveUp = true;

    private Rigidbody2D _playerRigid;
    //flying animation
    public static Animator anim;



    //audio
    private AudioSource _audio;

    private float _threeQuarterYScreen;

    // Start is called before the first frame update
    void Start()
    {
        _playerRigid = gameObject.GetComponent<Rigidbody2D>();

        //animation stuff
        anim = gameObject.GetComponent<Animator>();
        //audio
        _audio = gameObject.GetComponent<AudioSource>();

        // Integer division: with a height of 1080 this is 1080 - 270 = 810 pixels; touches at or
        // above it are ignored.
        _threeQuarterYScreen = Screen.height - (Screen.height / 4); //calculate three quarters of the screen height
    }

    // Update is called once per frame
    void Update()
    {
        //moving around
        Movement();

        // Stops the dash 11 past where the hold ended and lets gravity pull the player down.
        if (transform.position.x >= _limitX) 
        {
            transform.position = new Vector3(_limitX, transform.position.y);
            _playerRigid.gravityScale = 1; //let player falls
        }
        
    }

    private void Movement() 
    {
        //if press, then character will moving(jumping) otherwise will fly in a horizontal line

        if (Input.touchCount > 0) 
        {   
            Touch userTouch = Input.GetTouch(0);

            // The lift frame takes only this branch: its phase is Ended, not Stationary or Moved.
            if (Input.GetKeyUp(KeyCode.Space) || userTouch.phase == TouchPhase.Ended) //touch up, which means it throw the finger away from the screen
            {
                if (userTouch.position.y < _threeQuarterYScreen) //job done if player pressing within the screen
                {
                    canMoveUp = false;
                    _playerRigid.velocity = Vector3.right * _speed;
                    _playerRigid.gravityScale = 0; //disable gravity
                    // _oldX is the x at the last held frame, so a hold at x -5 caps the dash at 6.
                    _limitX = _oldX + 11; //the width of the space dividing the wall


                    //animation stuff
                    if (anim.GetBool("MoveForward") == false) 
                    {
                        anim.SetBool("MoveForward", true);
                    }

                    _audio.Play();
                }
            }

            if (Input.GetKey(KeyCode.Space) || userTouch.phase == TouchPhase.Stationary || userTouch.phase == TouchPhase.Moved)
            {
                if (canMoveUp == true)
                {
                    if (userTouch.position.y < _threeQuarterYScreen) //job done if player pressing within the screen
                    {
                        _playerRigid.velocity = new Vector2(0, _upForce);
                        _oldX = transform.position.x;

                        //animation stuff
                        if (anim.GetBool("Fly") == false) 
                        {
                            anim.SetBool("Fly", true);
                        }
                    }
                }
            }

            //top limit
            if (transform.position.y >= 4.55f) 
            {
                //setting coordinate
                transform.position = new Vector3(transform.position.x, 4.55f, transform.position.z);
            }
        }    
    }
}
