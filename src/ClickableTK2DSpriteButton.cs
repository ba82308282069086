using UnityEngine;

/// <summary>
/// A clickable area on a tk2d sprite button: hit in the frame the player presses the mouse button
/// inside it. The area is centred on the button's world position, ButtonSize wide and high, and
/// does not depend on the renderer, so hidden highlights stay clickable.
/// </summary>
public class ClickableTK2DSpriteButton : MonoBehaviour
{
	#region DECLARATION

	public Vector2 ButtonSize = new Vector2( 200.0f, 60.0f );

	#endregion

	#region Pubilc functions

	public bool WasButtonHit( )
	{
		Vector2 center = gameObject.transform.position;
		return InputHelper.Instance.ClickedArea( center - ButtonSize / 2.0f, ButtonSize );
	}

	#endregion
}
