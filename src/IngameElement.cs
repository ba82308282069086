using UnityEngine;

/// <summary>
/// One piece of the board, on the element prefab beside its tk2dSprite. IngameField keeps one per
/// cell and sets its sprite; the piece keeps its type and moves itself: swaps, refused swaps,
/// falls and its explosion, each from a start time and a fraction of the duration.
/// </summary>
public class IngameElement : MonoBehaviour
{
	#region DECLARATION

	private const float TIME_TO_EXPLODE = 0.3f;
	private const float ERROR_SWAP_DISTANCE = 0.5f;	// share of a cell the refused swap goes

	//
	// Variables portion
	//
	private int m_ElementType;			// 0 for an empty cell, else the item number
	private bool m_IsResting = true;	// false while the piece moves
	private bool m_IsErrorSwap;			// the movement goes out and back
	private Vector3 m_ErrorSwapOffset;	// how far out the refused swap goes
	private bool m_IsExploding;
	private float m_MoveStartTime;
	private float m_MoveDuration;
	private Vector3 m_MoveStartPosition;
	private Vector3 m_MoveEndPosition;

	#endregion

	#region Update
	// Update is called once per frame
	void Update( )
	{
		if( m_IsExploding )
		{
			// The explosion is over: the object goes
			if( Time.time - m_MoveStartTime > TIME_TO_EXPLODE )
			{
				UnityEngine.Object.Destroy( this.gameObject );
			}
			return;
		}

		if( m_IsResting )
		{
			return;
		}

		float fraction = ( Time.time - m_MoveStartTime ) / m_MoveDuration;
		if( fraction >= 1.0f )
		{
			// Movement done
			gameObject.transform.localPosition = m_MoveEndPosition;
			m_IsResting = true;
		}
		else if( m_IsErrorSwap )
		{
			// Out for the first half, back for the second
			float way = ( fraction < 0.5f ) ? fraction * 2.0f : ( 1.0f - fraction ) * 2.0f;
			gameObject.transform.localPosition = m_MoveStartPosition + way * m_ErrorSwapOffset;
		}
		else
		{
			gameObject.transform.localPosition = m_MoveStartPosition + fraction * ( m_MoveEndPosition - m_MoveStartPosition );
		}
	}
	#endregion

	#region Public functions

	public void SetElementType( int elementType )
	{
		m_ElementType = elementType;
	}

	public int GetElementType( )
	{
		return m_ElementType;
	}

	public bool IsResting( )
	{
		return m_IsResting;
	}

	//
	// Moves one cell towards the direction (GlobalDefines.DIRECTION_N, _E, _S or _W) and stays there
	//
	public void Swap( int direction )
	{
		StartMoving( GetCellOffset( direction ), GlobalDefines.TIME_TO_SWAP_TWO_ELEMENTS, false );
	}

	//
	// Moves towards the neighbour in that direction and back to where it started
	//
	public void ShowErrorSwap( int direction )
	{
		StartMoving( GetCellOffset( direction ), GlobalDefines.TIME_TO_ERROR_SWAP, true );
	}

	//
	// Falls the number of rows; a piece still moving falls from the cell it was heading for
	//
	public void StartFallingDown( int rows )
	{
		StartMoving( new Vector3( 0.0f, -rows * GlobalDefines.ROW_SPACING, 0.0f ), rows * GlobalDefines.TIME_TO_FALL_ONE_ROW, false );
	}

	//
	// Matched away: shows no piece any more and goes when the explosion is over
	//
	public void Explode( )
	{
		gameObject.renderer.enabled = false;
		m_IsExploding = true;
		m_MoveStartTime = Time.time;
	}

	//
	// The board is left
	//
	public void StopExisting( )
	{
		UnityEngine.Object.Destroy( this.gameObject );
	}

	//
	// A copy of the state for the undo history, not a live object of the scene
	//
	public IngameElement Clone( )
	{
		return (IngameElement)MemberwiseClone( );
	}

	public void MakeCopyFrom( IngameElement historyElement )
	{
		m_ElementType = historyElement.GetElementType( );
		m_IsResting = true;
	}

	#endregion

	#region Private functions

	private Vector3 GetCellOffset( int direction )
	{
		switch( direction )
		{
			case GlobalDefines.DIRECTION_N:
				return new Vector3( 0.0f, GlobalDefines.ROW_SPACING, 0.0f );
			case GlobalDefines.DIRECTION_E:
				return new Vector3( GlobalDefines.COL_SPACING, 0.0f, 0.0f );
			case GlobalDefines.DIRECTION_S:
				return new Vector3( 0.0f, -GlobalDefines.ROW_SPACING, 0.0f );
			case GlobalDefines.DIRECTION_W:
				return new Vector3( -GlobalDefines.COL_SPACING, 0.0f, 0.0f );
		}
		return new Vector3( 0.0f, 0.0f, 0.0f );
	}

	private void StartMoving( Vector3 offset, float duration, bool errorSwap )
	{
		// A piece already moving goes on from where it is, towards its new cell; a refused swap
		// ends on its cell
		Vector3 fromCell = m_IsResting ? gameObject.transform.localPosition : m_MoveEndPosition;

		m_MoveStartPosition = gameObject.transform.localPosition;
		m_MoveEndPosition = errorSwap ? fromCell : fromCell + offset;
		m_ErrorSwapOffset = ERROR_SWAP_DISTANCE * offset;
		m_MoveStartTime = Time.time;
		m_MoveDuration = duration;
		m_IsErrorSwap = errorSwap;
		m_IsResting = false;
	}

	#endregion
}
