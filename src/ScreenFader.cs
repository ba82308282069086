/*
 * Fades a tk2dSprite on the same GameObject between transparent and FADE_COLOR by changing its
 * alpha from Update. FadeToBlack and StartFadingBlackOut only set flags and record the start time.
 * While a fade runs, UpdateMovement computes the alpha from elapsed Time.time each frame. When the
 * duration has passed, it snaps to the end value and flips the flags that the query methods
 * report.
 */
using UnityEngine;

public class ScreenFader : MonoBehaviour {
    /// <summary>
    /// At most one of m_IsMovingIn and m_IsMovingOut is true at a time; m_IsFadedIn becomes true
    /// only when a fade-in completes, and starting either fade clears it.
    /// </summary>
    private bool m_IsMovingIn;
    private bool m_IsMovingOut;
    private bool m_IsFadedIn;
    private float m_FadeStartingTime;
    public float MOVING_IN_TIME = 0.22f;
    public float MOVING_OUT_TIME = 0.15f;
    public Color FADE_COLOR = new Color(0f,0f,0f,1.0f);
    
    // Use this for initialization
    void Start ()
    {
        m_IsMovingIn = false;
        m_IsMovingOut = false;
        m_IsFadedIn = false;
        m_FadeStartingTime = 0f;
    }
    
    // Update is called once per frame
    void Update ()
    {
        if (m_IsMovingIn || m_IsMovingOut)
        {
            UpdateMovement();
        } // end if
    }
    
    public bool IsBlackShown()
    {
        return m_IsFadedIn;
    }
    
    /// <summary>
    /// True only when no fade is running and the sprite is not held black, which is also the state
    /// Start sets up.
    /// </summary>
    public bool IsBlackCompletelyGone()
    {
        return ((m_IsFadedIn == false) && (m_IsMovingIn == false) && (m_IsMovingOut == false));
    }

    public bool IsFadingIn()
    {
        return m_IsMovingIn;
    }
    
    public bool IsFadingOut()
    {
        return m_IsMovingOut;
    }

    private void UpdateMovement()
    {
        if (true == m_IsMovingIn)
        {
            // Alpha rises linearly with elapsed time: with MOVING_IN_TIME 0.22, at 0.11 s after
            // FadeToBlack the alpha is 0.5.
            float elapsedTime = Time.time - m_FadeStartingTime;
            if (elapsedTime < MOVING_IN_TIME)
            {
                // fading in
                float normalizedProgress = elapsedTime / MOVING_IN_TIME;
                gameObject.GetComponent<tk2dSprite> ().color = new Color(FADE_COLOR.r,FADE_COLOR.g,FADE_COLOR.b,normalizedProgress);
            }
            else
            {
                // done fading in
                gameObject.GetComponent<tk2dSprite>().color = new Color(FADE_COLOR.r,FADE_COLOR.g,FADE_COLOR.b,1.0f);
                m_IsMovingIn = false;
                m_IsFadedIn = true;
            }
        }
        else if (true == m_IsMovingOut)
        {
            float elapsedTime = Time.time - m_FadeStartingTime;
            if (elapsedTime < MOVING_OUT_TIME)
            {
                // fading out
                float normalizedProgress = elapsedTime / MOVING_OUT_TIME;
                // Fade-out starts from alpha 1 whatever the alpha was when StartFadingBlackOut was
                // called, and falls linearly to 0 over MOVING_OUT_TIME.
                gameObject.GetComponent<tk2dSprite> ().color = new Color(FADE_COLOR.r,FADE_COLOR.g,FADE_COLOR.b, 1.0f - normalizedProgress);
            }
            else
            {
                // done fading out
                
                gameObject.GetComponent<tk2dSprite>().color = new Color(FADE_COLOR.r,FADE_COLOR.g,FADE_COLOR.b,0f);
                m_IsMovingIn = false;
                m_IsMovingOut = false;
                m_IsFadedIn = false;
            }
        }
    } // end of UpdateMovement
    
    public void FadeToBlack()
    {
        // Ignored while fading in or fully black; called during a fade-out, it restarts the
        // fade-in from alpha 0.
        if ((m_IsMovingIn == true) || (m_IsFadedIn == true))
        {
            return;
        }

        m_IsMovingIn = true;
        m_IsMovingOut = false;
        m_IsFadedIn = false;
        m_FadeStartingTime = Time.time;
    }
    
    public void StartFadingBlackOut()
    {
        // Only a running fade-out is ignored, so calling this while already clear still runs a
        // fade-out from full alpha.
        if (m_IsMovingOut == true)
        {
            return;
        }

        m_IsMovingIn = false;
        m_IsMovingOut = true;
        m_IsFadedIn = false;
        m_FadeStartingTime = Time.time;
    }
}
