/*
 * Animates a platform in one of two ways, chosen by platformId. Id 0 shuttles it along its local x
 * axis at _speed, reversing at world-y bounds taken from its start position and 3.5 above it. Id 1
 * drives a HingeJoint2D motor back and forth between 0 and 90 degrees. Start records the bounds or
 * sets up the joint, and Update then flips the direction whenever a limit is reached.
 */
using UnityEngine;

public class MovingPlatform : MonoBehaviour
{
    [SerializeField]
    private float _speed = 0.5f;
    float yAxisNegative;
    float yAxisPositive;

    [SerializeField]
    int platformId;
    HingeJoint2D joint;
    
    // Start is called before the first frame update
    void Start()
    {
        switch (platformId)
        {
            case 0:
            yAxisNegative = transform.position.y;
            yAxisPositive = transform.position.y + 3.5f;
            break;

            case 1:
            joint = gameObject.GetComponent<HingeJoint2D>();
            SetHingeJoint();
            break;
        }
        
    }

    // Update is called once per frame
    void Update()
    {   
        switch (platformId)
        {
            case 0:
            // The _speed < 0 check means a platform that starts exactly at yAxisNegative with a
            // positive _speed is not reversed, so it moves away from the lower bound.
            if(transform.position.y <= yAxisNegative && _speed < 0)
            {
                _speed = -_speed;
            }
            
            else if(transform.position.y >= yAxisPositive) 
            {
                //making platform move vertical
                _speed = -_speed;
            }

            transform.Translate(Vector3.right * _speed * Time.deltaTime);
            break;

            case 1:
            JointMotor2D currentMotor = joint.motor;
                if (joint.jointAngle <= 0) 
                {
                    currentMotor.motorSpeed = 50;
                } 
                else if (joint.jointAngle >= 90) 
                {
                    currentMotor.motorSpeed = -50;
                }
            joint.motor = currentMotor;
            break;
        }

        
    }

    void SetHingeJoint() 
    {
        //setup
        if (!joint.enabled) 
        {
            joint.enabled = true; //enabling hinge joint, since we're not going to full disable it
        }

        JointMotor2D hingeJointMotor = joint.motor;
        hingeJointMotor.motorSpeed = 50;
        joint.motor = hingeJointMotor;
        joint.useMotor = true;
        
        //limit
        JointAngleLimits2D hingeJointRange = joint.limits;
        hingeJointRange.max = 90;
        hingeJointRange.min = 0;
        joint.limits = hingeJointRange;
        joint.useLimits = true;
    }
}
