using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


/// <summary>
/// Spawns a bottom and top pillar, plus an optional platform, every 11 units. It moves the camera
/// to the next gap, destroys the previous pair once the camera has passed, and handles pause,
/// replay and menu.
/// </summary>
public class GameController : MonoBehaviour
{

    [SerializeField]
    private GameObject[] _pillars;
    [SerializeField]
    private Transform _pillarParent;
    [SerializeField]
    private float _maxYPos = 2.1f;
    [SerializeField]
    private float _minYPos = 0.8f;
    [SerializeField]
    private GameObject[] _platforms;
    [SerializeField]
    private bool _isActivePlatform = false;
    
    [SerializeField]
    private GameObject[] _playRe;

    //temp pillars for deleting
    float _yPos;
    float _upRange;
    GameObject[] _pilarGameobject;
    GameObject _platformGameobject;
    private bool _isBottom = true;

    //for destroying enviroment and pillars
    private float _oldXPillar = -8f;
    /// <summary>
    /// Snapshot of _oldXPillar taken before SpawnPillar advances it, so Update measures the camera
    /// against the previous pair's x.
    /// </summary>
    private float _oldXPillarInterval;

    private int _randomPlatform;
    private float _yPosPlatform;

    //audio
    private AudioSource _audio;
    //blast
    public GameObject _blast;

    public bool CameraMove = false;
    public float vecX;
    public Button pauseBtn;

    public static int currentScore;

    void Start()
    {
        _audio = gameObject.GetComponent<AudioSource>();
        
        //first spawning
        SpawnPillar();

        Screen.autorotateToLandscapeRight = true;
        Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
    }
    
    // Update is called once per frame
    void Update()
    {
        //checking position of camera
        if (Camera.main.transform.position.x - _oldXPillarInterval >= 8) 
        {
            //destroy enemy pillars, 2 pillar because currently it's 2 pillar at a time
            for (int i = 0; i < 2; i++)
            {
                Destroy(_pilarGameobject[i]);
            }
            
            Destroy(_platformGameobject);
        }
    }

    void FixedUpdate()
    {
        ChangeCamera();
    }

    public void GetOldXPillar() 
    {
        //passing the value of _oldXPillar to method local variable to prevent crashing
        _oldXPillarInterval = _oldXPillar;
    }

    public void GetPillars() 
    {
        // These finds run before SpawnPillar, so they hold only objects already in the scene, not
        // the pair about to be spawned.
        _pilarGameobject = GameObject.FindGameObjectsWithTag("Enemy");
        _platformGameobject = GameObject.FindGameObjectWithTag("Platform");
        _isBottom = true;
    }

    /// <summary>
    /// Each call advances x by 11, so the call from Start places pillars at 3 and the next at 14.
    /// </summary>
    public void SpawnPillar() 
    {
        //lenght of level
        _oldXPillar += 11f;

        // The int overload excludes the max, giving 0 or 1, which matches both switch cases and
        // the _platforms indices.
        _randomPlatform = UnityEngine.Random.Range(0, 2);

        float platformRotate = 0.0f;
        float platformXDistance = 0;
        float platformYDistance = 0f;

        switch (_randomPlatform)
        {
            case 0:
            platformRotate = 90f;
            platformXDistance = -1.1f;
            platformYDistance = 3.3f;
            break;

            case 1:
            platformRotate = 180f;
            platformYDistance = 4.2f;
            platformXDistance = -1.6f;
            break;
        }

        foreach (var item in _pillars)
        {
            //the pillars wouldn't just popped out, they will placed due to the distance between the pillars
            if (_isBottom == true) //first pillar config
            {
                // Only the first item is treated as the bottom pillar, because _isBottom is
                // cleared after it. Its y is also the platform's base.
                _yPos = UnityEngine.Random.Range(-0.8f, -5.3f);
                _yPosPlatform = _yPos;
            }
            else //second pillar config
            {
                _upRange = UnityEngine.Random.Range(_minYPos, _maxYPos);
                // The top pillar sits 8.2 plus _upRange above the bottom one, e.g. bottom -3 with
                // range 1.5 gives 6.7.
                _yPos += 8.2f; //the top of t-rex accessible even in the highest position
                _yPos += _upRange;
            }


            Instantiate(item, new Vector3(_oldXPillar, _yPos, 0), Quaternion.identity, _pillarParent);
            
            _isBottom = false;
        }

        // The platform is offset from the bottom pillar by the distances chosen for its rotation.
        if (_isActivePlatform == true) 
        {
            //spawning platform
            Instantiate(_platforms[_randomPlatform], new Vector3(_oldXPillar + platformXDistance, _yPosPlatform + platformYDistance, 0), Quaternion.Euler(new Vector3(0f, 0f, platformRotate)));
        }
        
        //player can move now, but it will be nulled after Replay and SwitchMainMenu
        Player.canMoveUp = true;
    }

    /// <summary>
    /// Moves 4 units per second until vecX is reached. The stop check runs after moving, so the
    /// camera can pass vecX by one step.
    /// </summary>
    public void ChangeCamera() 
    {
        if (CameraMove == true) 
        {
            Camera.main.transform.Translate(Vector3.right * 4f * Time.deltaTime);
        }

        if (Camera.main.transform.position.x >= vecX) 
        {
            CameraMove = false;
        }
    }

    public static void RestartGame() 
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// LoadScene finishes on the next frame, so resetting level and timeScale after the call still
    /// applies. timeScale is global, and leaving it at 0 would freeze the loaded scene.
    /// </summary>
    public void SwitchMainMenu() 
    {
        SceneManager.LoadScene("MainMenu");
        ScoreManager.level = 0;

        if (Time.timeScale == 0) 
        {
            Time.timeScale = 1;
        }
    }

    public void PauseGame()
    {
        //freeze game
        Time.timeScale = 0f;
        
        //checking it there any player in the scene, because player always to be hidden upon this event
        GameObject isThereAnyPlayer = GameObject.FindGameObjectWithTag("Player");

        // No player means Enemy destroyed it, so the replay button replaces the other one.
        if (isThereAnyPlayer == null) 
        {
            //Replay button(will be visible during pause)
            _playRe[1].SetActive(true);
            _playRe[0].SetActive(false);
        } 
        else 
        {
            _playRe[1].SetActive(false);
            _playRe[0].SetActive(true);
        }

        _audio.Stop();
    }

    public void ReplayGame() 
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        ScoreManager.level = 0;

        if (Time.timeScale == 0) 
        {
            Time.timeScale = 1;
        }
    }


    public void PlayGame() 
    {   
        Time.timeScale = 1f;
        _audio.Play();
    }

    public void TriggerPauseButton() 
    {
        // Runs the listeners wired to the button, the same as a tap.
        pauseBtn.onClick.Invoke();
    }
}
