/*
 * Moves the object around its parent on a circle of MoveRadius in the local X-Y plane, setting the
 * position outright each frame. The angle rises linearly from 0 to 360 degrees over
 * TimeForOneCircle, counterclockwise, and Start can place the object halfway round instead of at
 * angle 0. With UseRandomizer set, each frame jumps to a random point on the circle and the timing
 * is ignored.
 */
using System;
using UnityEngine;

public class Helper_MoveObjectInCircleAroundParent : MonoBehaviour
{
    public float MoveRadius;
    public float TimeForOneCircle;
    public bool StartHalfFinished;
    public bool UseRandomizer;

    float m_CircleStartTime;

    // Use this for initialization
    void Start()
    {

        if (!StartHalfFinished)
        {
            gameObject.transform.localPosition = new Vector3(this.MoveRadius * Mathf.Cos(0.0f),
                                                                 this.MoveRadius * Mathf.Sin(0.0f),
                                                                 0.0f);
            m_CircleStartTime = Time.time;
        }
        else
        {
            float angle = 180.0f;
            gameObject.transform.localPosition = new Vector3(	this.MoveRadius * Mathf.Cos( Mathf.Deg2Rad * angle ),
                                                                this.MoveRadius * Mathf.Sin( Mathf.Deg2Rad * angle ),
                                                                0.0f);

            // Backdating the start by half a period keeps the motion continuous: with
            // TimeForOneCircle 4, the first Update sees 2 seconds elapsed and computes 180
            // degrees, matching the position set here.
            m_CircleStartTime = Time.time - TimeForOneCircle / 2.0f;

        }
    }

    // Update is called once per frame
    void Update()
    {

        if( UseRandomizer )
        {
            float angle = 360.0f * UnityEngine.Random.value;
            gameObject.transform.localPosition = new Vector3(this.MoveRadius * Mathf.Cos(Mathf.Deg2Rad * angle),
                                                                 this.MoveRadius * Mathf.Sin(Mathf.Deg2Rad * angle),
                                                                 0.0f); 
        }
        else
        {
            if( Time.time - m_CircleStartTime < TimeForOneCircle )
            {
                //
                // Rotate action
                //

                float angle = 360.0f * ( Time.time - m_CircleStartTime ) / TimeForOneCircle;

                gameObject.transform.localPosition = new Vector3( 	this.MoveRadius * Mathf.Cos( Mathf.Deg2Rad * angle ),
                                                                    this.MoveRadius * Mathf.Sin( Mathf.Deg2Rad * angle ),
                                                                    0.0f ); 
            }
            else
            {
                // After a full period the object snaps to angle 0 and the clock restarts from this
                // frame, so any time past the period is dropped.
                gameObject.transform.localPosition = new Vector3(this.MoveRadius * Mathf.Cos(Mathf.Deg2Rad * 0.0f),
                                                                     this.MoveRadius * Mathf.Sin(Mathf.Deg2Rad * 0.0f),
                                                                     0.0f);
                m_CircleStartTime = Time.time;
            }
        }
    }
}
