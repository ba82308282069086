/*
 * Moves the object back and forth along one local axis, from the parent's origin out to
 * MoveDistance and back, once every TimeForOneMovement. UpDown picks Y over X, and
 * PositiveDirection picks the sign. The offset follows a triangle wave, rising linearly over the
 * first half period and falling over the second.
 */
using UnityEngine;

public class Helper_MoveObjectUpDownFromParent : MonoBehaviour
{
    public float MoveDistance;
    public float TimeForOneMovement;
    public bool UpDown;
    public bool PositiveDirection;

    float m_MovementStartTime;

    // Use this for initialization
    void Start()
    {
        m_MovementStartTime = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        //
        // decrement if outside of range ( in case of FPS frame )
        //
        while (Time.time - m_MovementStartTime > TimeForOneMovement)
        {
            // Whole periods are added to the start time so a long frame keeps the phase: with
            // period 2 and 5.3 seconds elapsed, the start moves on by 4 and 1.3 remains.
            // TimeForOneMovement must be above zero for this loop to end.
            m_MovementStartTime += TimeForOneMovement;
        }

        //
        // Move object
        //
        if (Time.time - m_MovementStartTime < TimeForOneMovement / 2.0f)
        {
            // Equals elapsed / (period / 2), so period 2 and 0.5 elapsed give 0.5. At zero elapsed
            // the float division yields infinity, and the result is 0.
            float absPos = 1.0f / ( TimeForOneMovement / 2.0f / (Time.time - m_MovementStartTime ) );
            if( UpDown )
            {
                if( PositiveDirection )
                {
                    gameObject.transform.localPosition = new Vector3( 0.0f, MoveDistance * absPos, 0.0f);
                }
                else
                {
                    gameObject.transform.localPosition = new Vector3( 0.0f, -1.0f * MoveDistance * absPos, 0.0f );
                }
            }
            else
            {
                if( PositiveDirection )
                {
                    gameObject.transform.localPosition = new Vector3( MoveDistance * absPos, 0.0f, 0.0f );
                }
                else
                {
                    gameObject.transform.localPosition = new Vector3( -1.0f * MoveDistance * absPos, 0.0f, 0.0f );
                }
            }
        }
        else
        {
            // Falls from 1 to 0 over the second half: period 2 and 1.5 elapsed give 1 - 0.5 / 1 =
            // 0.5.
            float absPos = 1.0f - ( Time.time - m_MovementStartTime - TimeForOneMovement/2.0f ) / ( TimeForOneMovement / 2.0f );
            if (UpDown)
            {
                if (PositiveDirection)
                {
                    gameObject.transform.localPosition = new Vector3(0.0f, MoveDistance * absPos, 0.0f);
                }
                else
                {
                    gameObject.transform.localPosition = new Vector3(0.0f, -1.0f * MoveDistance * absPos, 0.0f);
                }
            }
            else
            {
                if (PositiveDirection)
                {
                    gameObject.transform.localPosition = new Vector3(MoveDistance * absPos, 0.0f, 0.0f);
                }
                else
                {
                    gameObject.transform.localPosition = new Vector3(-1.0f * MoveDistance * absPos, 0.0f, 0.0f);
                }
            }
        }
    }
}
