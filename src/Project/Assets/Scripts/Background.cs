/*
 * Keeps a strip of background layers endless. Start gathers the child transforms, and Update
 * checks each frame whether the main camera has come within viewZone of the rightmost layer; if
 * so, it moves the leftmost layer one _backgroundSize beyond it. leftIndex and rightIndex mark the
 * two ends of a ring over _layers, so the children are expected in left-to-right order.
 */
using UnityEngine;

public class Background : MonoBehaviour
{
    [SerializeField]
    private float _backgroundSize;

    private Transform[] _layers;
    private int leftIndex;
    private int rightIndex;

    private float viewZone = 10;

    // Start is called before the first frame update
    void Start()
    {   
        _layers = new Transform[transform.childCount];
        
        // collect the childcount
        for (int i = 0; i < transform.childCount; i++)
        {
            _layers[i] = transform.GetChild(i);
            
            leftIndex = 0;
            rightIndex = _layers.Length - 1;
        }
    }

    // Update is called once per frame
    void Update()
    {

        //Infinite Background
        if (Camera.main.transform.position.x > _layers[rightIndex].transform.position.x - viewZone)
        {
            ScrollRight();
        }
    }

    void ScrollLeft()
    {
        //background left movement
        _layers[rightIndex].position = Vector3.right * (_layers[leftIndex].position.x - _backgroundSize);
        leftIndex = rightIndex;
        rightIndex--;
        if (rightIndex < 0)
        {
            rightIndex = _layers.Length - 1;
        }
    }

    void ScrollRight() 
    {
        //background right movement
        _layers[leftIndex].position = Vector3.right * (_layers[rightIndex].position.x + _backgroundSize);
        // The moved layer is now the right end. For example, with three layers, left 0 and right 2
        // become left 1 and right 0.
        rightIndex = leftIndex;
        leftIndex++;
        if (leftIndex == _layers.Length)
        {
            leftIndex = 0;
        }
    }
}
