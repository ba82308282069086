/*
 * Destroys its own game object a little over four seconds after KillMe is called; until then
 * Update does nothing, and a second KillMe call restarts the wait.
 */
using System;
using UnityEngine;

public class Helper_GameObjectKiller : MonoBehaviour
{
    float m_KillStartTime;
    bool m_Killing;

    // Use this for initialization
    void Awake()
    {
        m_Killing = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (m_Killing)
        {
            if (Time.time - m_KillStartTime > 4.0f)
            {
                UnityEngine.Object.Destroy(this.gameObject);
            }
        }
    }

    public void KillMe()
    {
        m_KillStartTime = Time.time;
        m_Killing = true;
    }

}
