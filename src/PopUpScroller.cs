/*
 * Brings a popup on and off screen, either by sliding it in a straight line between
 * START_POSITION_OFFSCREEN and END_POSITION_ONSCREEN or, with FADE_INSTEAD_OF_SCROLL, by fading
 * the alpha of all its tk2dSprite and tk2dTextMesh children. StartFadingIn and StartFadingOut
 * record the start time and set the flags, and Update then drives UpdateMovement each frame until
 * the timed move finishes. The flags give four states: sleeping, moving in, shown and moving out.
 * Progress is elapsed time divided by MOVING_IN_TIME or MOVING_OUT_TIME.
 */
using UnityEngine;

public class PopUpScroller : MonoBehaviour {

    // flag for moving in or out
    private bool m_IsMovingIn;
    private bool m_IsMovingOut;
    private bool m_IsFadedIn;
    /// <summary>
    /// Time.time when the current move or fade began; both directions share it.
    /// </summary>
    private float m_FadeStartingTime;

    public bool FADE_INSTEAD_OF_SCROLL;
    public float MOVING_IN_TIME = 0.22f;
    public float MOVING_OUT_TIME = 0.15f;

    /// <summary>
    /// With these defaults the scroll path is vertical, covering 640 units in y between the two
    /// points.
    /// </summary>
    public Vector3 START_POSITION_OFFSCREEN = new Vector3( 640.0f, -280.0f, 3.0f );
    public Vector3 END_POSITION_ONSCREEN = new Vector3( 640.0f, 360.0f, 3.0f );
	// Use this for initialization
	void Start () {
        m_IsMovingIn = false;
        m_IsMovingOut = false;
        m_IsFadedIn = false;
        m_FadeStartingTime = 0.0f;

        // start transparent
        if( FADE_INSTEAD_OF_SCROLL ) {
            // In fade mode everything starts fully transparent, so the popup stays hidden until
            // StartFadingIn; text meshes keep their colour channels and need Commit for the change
            // to show.
            tk2dSprite[] comps = gameObject.GetComponentsInChildren<tk2dSprite>();
            foreach( tk2dSprite comp in comps ) {
                comp.color = new Color( 1.0f, 1.0f, 1.0f, 0.0f );
            }
            tk2dTextMesh[] txtMeshComps = gameObject.GetComponentsInChildren<tk2dTextMesh>();
            foreach( tk2dTextMesh txtMeshComp in txtMeshComps ) {
                txtMeshComp.color = new Color( txtMeshComp.color.r, txtMeshComp.color.g, txtMeshComp.color.b, 0.0f );
                txtMeshComp.Commit();
            }
        }
	}
	
	// Update is called once per frame
	void Update () {
	    // Sleeping and shown popups do no per-frame work.
	    if( m_IsMovingIn || m_IsMovingOut ) {
            UpdateMovement();
        }
	}

    public void IncreaseStartAndEndYPos( float incVal ) {
        // Both ends of the path shift together; a move in progress follows the new points from the
        // next frame, since UpdateMovement reads them every time.
        START_POSITION_OFFSCREEN += new Vector3( 0.0f, incVal, 0.0f );
        END_POSITION_ONSCREEN += new Vector3( 0.0f, incVal, 0.0f );
    }
    public void IncreaseStartAndEndZPos( float incVal ) {
        START_POSITION_OFFSCREEN += new Vector3( 0.0f, 0.0f, incVal );
        END_POSITION_ONSCREEN += new Vector3( 0.0f, 0.0f, incVal );
    }

    public bool IsSleeping() {
        // True only when hidden and idle; a shown popup does not count as sleeping.
        return( !m_IsFadedIn && !m_IsMovingIn && !m_IsMovingOut );
    }

    public bool IsFadedIn() {
        return m_IsFadedIn;
    }

    // update doing the actual scrolling

    private void UpdateMovement() {
        if( !FADE_INSTEAD_OF_SCROLL ) {
            if( m_IsMovingIn ) {
                Vector3 displacement = END_POSITION_ONSCREEN - START_POSITION_OFFSCREEN;
                float timeSinceStart = Time.time - m_FadeStartingTime;

                // Linear interpolation from start to end. Example: with the default points and
                // 0.22 s, after 0.11 s y = -280 + 0.5 × 640 = 40.
                if( timeSinceStart < MOVING_IN_TIME ) {
                    // is still moving
                    gameObject.transform.position = START_POSITION_OFFSCREEN + ( timeSinceStart / MOVING_IN_TIME ) * ( displacement );
                }
                else {
                    // is done moving
                    gameObject.transform.position = END_POSITION_ONSCREEN;
                    // Snapping to the exact end point removes the shortfall left by the last
                    // frame's partial step.
                    m_IsMovingIn = false;
                    m_IsFadedIn = true;
                    ActivateRenderer( true );
                }
            }
            else if( m_IsMovingOut ) {
                // Moving out always starts from END_POSITION_ONSCREEN, whatever point an
                // interrupted move-in had reached.
                Vector3 displacement = START_POSITION_OFFSCREEN - END_POSITION_ONSCREEN;
                float timeSinceStart = Time.time - m_FadeStartingTime;

                if( timeSinceStart < MOVING_OUT_TIME ) {
                    // is still moving
                    gameObject.transform.position = END_POSITION_ONSCREEN + ( timeSinceStart / MOVING_OUT_TIME ) * ( displacement );
                }
                else {
                    // is done moving
                    gameObject.transform.position = START_POSITION_OFFSCREEN;
                    m_IsMovingOut = false;
                    m_IsFadedIn = false;
                    ActivateRenderer( false );
                }
            }
        }

        // its FADING IN or OUT
        else {
            // is moving in => fade in
            if( m_IsMovingIn ) {
                float timeSinceStart = Time.time - m_FadeStartingTime;
                if( timeSinceStart < MOVING_IN_TIME ) {
                    // is still fadeing
                    // apply fadein-percentage to sprite colors
                    float alpha = timeSinceStart / MOVING_IN_TIME;
                    // Alpha rises linearly from 0 to 1. Sprites are set to white with that alpha,
                    // which replaces any tint they had, while text meshes keep their RGB.
                    tk2dSprite[] comps = gameObject.GetComponentsInChildren<tk2dSprite>();
                    foreach( tk2dSprite comp in comps ) {
                        comp.color = new Color( 1.0f, 1.0f, 1.0f, alpha );
                    }
                    tk2dTextMesh[] txtMeshComps = gameObject.GetComponentsInChildren<tk2dTextMesh>();
                    foreach( tk2dTextMesh txtMeshComp in txtMeshComps ) {
                        txtMeshComp.color = new Color( txtMeshComp.color.r, txtMeshComp.color.g, txtMeshComp.color.b, alpha );
                        txtMeshComp.Commit();
                    }
                }
                else {
                    // is done fadeing
                    // reset all sprites
                    tk2dSprite[] comps = gameObject.GetComponentsInChildren<tk2dSprite>();
                    // The final frame sets alpha to exactly 1, so the popup ends fully opaque
                    // whatever the frame timing.
                    foreach( tk2dSprite comp in comps ) {
                        comp.color = new Color( 1.0f, 1.0f, 1.0f, 1.0f );
                    }
                    tk2dTextMesh[] txtMeshComps = gameObject.GetComponentsInChildren<tk2dTextMesh>();
                    foreach( tk2dTextMesh txtMeshComp in txtMeshComps ) {
                        txtMeshComp.color = new Color( txtMeshComp.color.r, txtMeshComp.color.g, txtMeshComp.color.b, 1.0f );
                        txtMeshComp.Commit();
                    }
                    m_IsMovingIn = false;
                    m_IsFadedIn = true;
                    ActivateRenderer( true );
                }
            }

            // is moving out => fade out
            else if( m_IsMovingOut ) {
                float timeSinceStart = Time.time - m_FadeStartingTime;
                // Example: with MOVING_OUT_TIME 0.15, after 0.05 s alpha = 1 - 0.05/0.15 ≈ 0.67.
                if( timeSinceStart < MOVING_OUT_TIME ) {
                    // is still moving
                    // apply fadeout-percentage to sprite colors
                    float alpha = 1.0f - ( timeSinceStart / MOVING_OUT_TIME );
                    tk2dSprite[] comps = gameObject.GetComponentsInChildren<tk2dSprite>();
                    foreach( tk2dSprite comp in comps ) {
                        comp.color = new Color( 1.0f, 1.0f, 1.0f, alpha );
                    }
                    tk2dTextMesh[] txtMeshComps = gameObject.GetComponentsInChildren<tk2dTextMesh>();
                    foreach( tk2dTextMesh txtMeshComp in txtMeshComps ) {
                        txtMeshComp.color = new Color( txtMeshComp.color.r, txtMeshComp.color.g, txtMeshComp.color.b, alpha );
                        txtMeshComp.Commit();
                    }
                }
                else {
                    // is done fadeing
                    // reset all sprites
                    tk2dSprite[] comps = gameObject.GetComponentsInChildren<tk2dSprite>();
                    // Ends fully transparent, with all flags cleared so the popup is back in the
                    // sleeping state.
                    foreach( tk2dSprite comp in comps ) {
                        comp.color = new Color( 1.0f, 1.0f, 1.0f, 0.0f );
                    }
                    tk2dTextMesh[] txtMeshComps = gameObject.GetComponentsInChildren<tk2dTextMesh>();
                    foreach( tk2dTextMesh txtMeshComp in txtMeshComps ) {
                        txtMeshComp.color = new Color( txtMeshComp.color.r, txtMeshComp.color.g, txtMeshComp.color.b, 0.0f );
                        txtMeshComp.Commit();
                    }
                    m_IsMovingIn = false;
                    m_IsMovingOut = false;
                    m_IsFadedIn = false;
                    ActivateRenderer( false );
                }
            }
        }

    }

    public void ActivateRenderer( bool renderActive ) {
    }

    // public functions for start fading / scrolling
    public void StartFadingIn() {
        // Ignored while already appearing or shown, so repeated calls do not restart the
        // animation.
        if( m_IsMovingIn || m_IsFadedIn ) {
            return;
        }
        m_IsMovingIn = true;
        m_IsMovingOut = false;
        m_IsFadedIn = false;
        m_FadeStartingTime = Time.time;
    }

    public void StartFadingOut() {
        // Only an ongoing move-out is ignored. Calling this while moving in cuts the fade-in
        // short, and calling it while sleeping plays the whole move-out again from the onscreen
        // position or full opacity.
        if( m_IsMovingOut ) {
            return;
        }
        m_IsMovingIn = false;
        m_IsMovingOut = true;
        m_IsFadedIn = false;
        m_FadeStartingTime = Time.time;
    }
}
