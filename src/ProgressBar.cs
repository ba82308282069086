using UnityEngine;

/// <summary>
/// Progress bar that clips its fill sprite to a 0..1 fraction and places a light at the fill edge,
/// using ZeroXPosition and FullXPosition as local x.
/// </summary>
public class ProgressBar : MonoBehaviour {

    private tk2dClippedSpriteSample m_FillBar;
    private GameObject m_FillLight;
    public int ZeroXPosition;
    public int FullXPosition;

    private float m_FillPercentage;

	// Use this for initialization
	void Start () {
        m_FillBar = gameObject.GetComponentInChildren<tk2dClippedSpriteSample>();
        // Throws if the child "Ingame_ProgressBar_Light" is missing.
        m_FillLight = gameObject.transform.FindChild( "Ingame_ProgressBar_Light" ).gameObject;
	
        UpdateRendering();
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    // set the filled percentage
    public void ChangePercentage( float newPercentage ) {

        // crop to 0-1
        if( newPercentage < 0.0 ) {
            newPercentage = 0.0f;
        }
        if( newPercentage > 1.0f ) {
            newPercentage = 1.0f;
        }

        m_FillPercentage = newPercentage;

        UpdateRendering();
    }

    // update the sprites in the progress bar
    private void UpdateRendering() {
        // Only the right edge is clipped, so the fill shows the leftmost fraction.
        m_FillBar.clipTopRight = new Vector2( m_FillPercentage, 1.0f );

        // calculate new light position
        // calc new x-pos out of percentage
        float newXPos = ZeroXPosition + m_FillPercentage * ( FullXPosition - ZeroXPosition );

        m_FillLight.transform.localPosition = new Vector3( newXPos + 1.0f, 0.0f , -0.2f );

        // At exactly empty or full there is no moving edge, so the light is hidden.
        if( m_FillPercentage == 0.0f || m_FillPercentage == 1.0f ) {
            m_FillLight.renderer.enabled = false;
        }
        else {
            m_FillLight.renderer.enabled = true;
        }
    }
}
