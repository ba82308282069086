/*
 * Spins the object about its local Z axis, the angle rising from 0 to 360 degrees over each
 * TimeForOneCircle. After a full turn it snaps to 0 and restarts timing from that frame, so time
 * past the period is dropped.
 */
using UnityEngine;

public class Helper_RotateObject : MonoBehaviour
{
    public float TimeForOneCircle;

    float m_CircleStartTime;

    // Use this for initialization
    void Start()
    {
        gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, 0.0f));
        m_CircleStartTime = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.time - m_CircleStartTime < TimeForOneCircle)
        {
            //
            // Rotate action
            //

            float angle = 360.0f * (Time.time - m_CircleStartTime) / TimeForOneCircle;

            gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, angle ));
        }
        else
        {
            gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, 0.0f));
            m_CircleStartTime = Time.time;
        }
    }
}
