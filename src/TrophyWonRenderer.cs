using UnityEngine;

/// <summary>
/// The pop-up telling that a trophy was won: it shows the trophy's sprite and comes in through its
/// PopUpScroller. Counted from when it came in, it scrolls out after TIME_TO_SHOW_TROPHYWINS and
/// is handed to its Helper_GameObjectKiller after TIME_TO_WAIT_BEFORE_KILLING_TROPHYWINS; the
/// killer removes the object 4 seconds later.
/// </summary>
public class TrophyWonRenderer : MonoBehaviour
{
	#region DECLARATION

	private bool m_IsShown;			// scrolled in (asked to)
	private bool m_IsLeaving;		// scrolled out (asked to)
	private bool m_IsKilled;		// handed to the killer
	private float m_ShowStartTime;

	#endregion

	#region Update
	// Update is called once per frame
	void Update( )
	{
		// The scroller starts with the first frame, after every Start
		if( !m_IsShown )
		{
			gameObject.GetComponent<PopUpScroller>( ).StartFadingIn( );
			m_IsShown = true;
			m_ShowStartTime = Time.time;
		}
		else if( !m_IsLeaving && Time.time - m_ShowStartTime > GlobalDefines.TIME_TO_SHOW_TROPHYWINS )
		{
			gameObject.GetComponent<PopUpScroller>( ).StartFadingOut( );
			m_IsLeaving = true;
		}
		else if( !m_IsKilled && Time.time - m_ShowStartTime > GlobalDefines.TIME_TO_WAIT_BEFORE_KILLING_TROPHYWINS )
		{
			gameObject.GetComponent<Helper_GameObjectKiller>( ).KillMe( );
			m_IsKilled = true;
		}
	}
	#endregion

	#region Pubilc functions

	// Called right after the pop-up is instantiated, before Start
	public void StartShowingTrophyWonPopUp( int trophyID )
	{
		tk2dSprite trophySprite = gameObject.GetComponentInChildren<tk2dSprite>( );
		trophySprite.spriteId = trophySprite.GetSpriteIdByName( "Trophy_" + trophyID );
	}

	#endregion
}
