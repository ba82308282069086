using UnityEngine;
using Xunit;

/// <summary>
/// The board's rules, through IngameField on small predefined boards, played by the pad.
/// </summary>
public class BoardTests : SceneTest
{
	// A level of puzzle (or, timed, of arcade) mode is on; its board is then replaced by a test board
	private void StartBoard( string gameMode, bool timed )
	{
		NewProfile( "Ann" );
		Do( "click Button_02", timed ? "click Button_03" : "click Button_04", "wait 1", "click Center_Button", "wait 1" );
		LoadBoard( gameMode );
	}

	private void LoadBoard( string gameMode )
	{
		GameMode mode = new GameMode( Game );
		mode.LoadGameModeFromFile( "../Data/Board/" + gameMode );
		Field.SetGameMode( mode );
		Field.MakeReset();
		Field.StartIngame();
		Do( "wait 1.2" );						// the pad counts a second after the start
	}

	private int[,] Board()
	{
		int col, row;
		return ReadBoard( out col, out row );
	}

	private int Count( int[,] board, int item )
	{
		int count = 0;
		foreach( int cell in board )
		{
			count += ( cell == item ) ? 1 : 0;
		}
		return count;
	}

	private int Highlighters()
	{
		return Engine.SceneObjects().FindAll( go => go.GetComponent<IngameChosenElement>() != null ).Count;
	}

	private float TimeBar()
	{
		return GameObject.Find( "Ingame_TimeBar_Fill" ).GetComponent<tk2dClippedSpriteSample>().clipTopRight.x;
	}

	[Fact]
	public void Swap_ClearsALineThePiecesAboveFallAndNewOnesFill_ElseItIsRefused()
	{
		StartBoard( "Fall", false );

		// Up and left held together on the d-pad count as left: from (5,4) to (4,4)
		int cursorCol, cursorRow;
		GamepadInput.GamePad.Set( new GamepadInput.GamepadState { Up = true, Left = true }, new Vector2( 0.0f, 0.0f ), new Vector2( 0.0f, 0.0f ) );
		Do( "wait 0.02" );
		GamepadInput.GamePad.Clear();
		Do( "wait 0.5" );
		ReadBoard( out cursorCol, out cursorRow );
		Assert.Equal( 4, cursorCol );

		int[,] before = Board();
		Swap( 8, 4, 9, 4 );						// no line: refused
		Assert.Equal( before, Board() );

		// From the refused swap's cell (8,4) to (0,2): a line of five in column 0, whose pieces above
		// fall five rows; the one falling into the cursor's cell is refused a swap, and still lands
		Do( "pad left", "pad left", "pad left", "pad left", "pad left", "pad left", "pad left", "pad left", "pad down", "pad down" );
		Do( "pad A", "pad right", "stick right right", "wait 1" );
		int[,] after = Board();
		for( int row = 0; row < GlobalDefines.NUMBER_OF_ROWS; row++ )
		{
			Assert.NotEqual( 0, after[0, row] );
		}

		// From (0,2) to (5,0); the line explodes with a sound
		Do( "pad right", "pad right", "pad right", "pad right", "pad right", "pad down", "pad down", "pad A", "pad up" );
		Assert.Contains( "SoundSource: - not playing at volume 1.00, one-shot Explode_", Do( "sound" ) );
		Do( "wait 1" );
		after = Board();
		Assert.Equal( 9, after[3, 0] );			// the two pieces above fell one row
		Assert.Equal( 15, after[3, 1] );
		Assert.Equal( 8, after[5, 0] );
		Assert.Equal( 0, after[4, 0] );
		Assert.Equal( 17, after[6, 0] );
		for( int col = 3; col <= 5; col++ )
		{
			Assert.NotEqual( 0, after[col, 8] );	// new pieces came in on top
		}
	}

	[Fact]
	public void SpecialPieces_BombsCoresKeysDynamiteAndFuse()
	{
		StartBoard( "Bomb", false );
		Swap( 7, 0, 7, 1 );
		int[,] board = Board();
		Assert.Equal( 1, Count( board, 4 ) );		// the rock beside the bombs is gone, the far one not
		Assert.Equal( 14, board[4, 0] );			// the lock stays, and falls
		Assert.Equal( 17, board[9, 0] );			// out of reach
		Assert.Equal( 0, Count( board, 2 ) );

		// The old cursor goes a moment after the board is made again
		LoadBoard( "Core" );
		Assert.Equal( 1, Highlighters() );
		Swap( 7, 4, 7, 5 );
		board = Board();
		foreach( int[] cell in new int[][] { new int[] { 4, 4 }, new int[] { 5, 4 }, new int[] { 7, 4 }, new int[] { 6, 3 } } )
		{
			Assert.Equal( 9, board[cell[0], cell[1]] );	// the cores' neighbours turned
		}
		Assert.Equal( 0, Count( board, 3 ) );

		LoadBoard( "Key" );
		Swap( 7, 0, 7, 1 );
		Assert.Equal( 1, Count( Board(), 14 ) );		// the lock beside the keys opened

		LoadBoard( "Dynamite" );
		Swap( 7, 0, 7, 1 );
		board = Board();
		Assert.Equal( 0, Count( board, 15 ) );		// every red piece
		Assert.Equal( 8, board[3, 3] );

		LoadBoard( "Fuse" );
		Swap( 7, 4, 7, 5 );
		board = Board();
		Assert.Equal( 3, 99 - Count( board, 0 ) );	// the whole row went
		Assert.Equal( 8, board[2, 5] );
		Assert.Equal( 4, board[10, 7] );
	}

	[Fact]
	public void Stopwatch_AddsTime_PauseStopsTheClock_QuitLeaves()
	{
		StartBoard( "Stopwatch", true );
		Do( "wait 20" );
		float before = TimeBar();
		Assert.InRange( before, 0.6f, 0.7f );
		Swap( 7, 0, 7, 1 );
		Assert.True( TimeBar() > 0.9f );

		Assert.Contains( "SafetyQuestion_Text: \"Quit this level?\"", Do( "click Ingame_Button_03", "screen" ) );
		float paused = TimeBar();
		Do( "wait 3" );
		Assert.Equal( paused, TimeBar() );
		Do( "click SafetyQuestion_Button_02", "wait 2" );
		Assert.True( TimeBar() < paused );
		Assert.True( InGame );
		Do( "click Ingame_Button_03", "click SafetyQuestion_Button_01", "wait 1" );
		Assert.Contains( "Button_02_Text: \"Play\"", Do( "screen" ) );
	}

	[Fact]
	public void Hint_ShowsAfter8AndAHalfSeconds_AndGoesWithTheMove()
	{
		StartBoard( "Hint", false );
		Do( "wait 6.8" );
		Assert.DoesNotContain( "?", Player.Board() );
		Do( "wait 1" );
		Assert.Equal( "01?", Player.Board().Split( '\n' )[7].Substring( 6, 3 ) );	// col 2, row 1
		Assert.Equal( 2, Highlighters() );

		// The other move: the hint is taken back and its highlighter goes a moment later
		Swap( 7, 0, 7, 1 );
		Assert.DoesNotContain( "?", Player.Board() );
		Assert.Equal( 2, Highlighters() );
		Do( "wait 1" );
		Assert.Equal( 1, Highlighters() );
	}

	[Fact]
	public void NoMoveLeft_ReshufflesOnlyWhereUndoIsOff_KeepingTheArcadeLevel()
	{
		NewProfile( "Ann" );
		Do( "click Button_02", "click Button_03", "wait 1", "click Center_Button", "wait 1" );
		PlayLevel( 10 );
		Do( "wait 1", "click Center_Button", "wait 1" );
		LoadBoard( "NoMove_UndoOff" );
		Assert.Contains( "Ingame_NoMovesText: \"No more moves\"", Do( "screen" ) );
		Assert.Equal( "Level 2", Text( "Ingame_LevelText" ) );		// a reshuffle is no retry
		LoadBoard( "NoMove_UndoOn" );
		Assert.DoesNotContain( "Ingame_NoMovesText", Do( "wait 1", "screen" ) );
	}

	[Fact]
	public void Undo_GoesBackMoveByMove_AsFarAsTheHistoryKeeps()
	{
		StartBoard( "Random", false );
		string[] boards = new string[7];
		boards[0] = Player.Board().Replace( "*", " " );
		for( int move = 1; move <= 6; move++ )
		{
			Assert.True( PlayMove() );
			boards[move] = Player.Board().Replace( "*", " " );
		}
		// The history keeps the five boards before the last moves, the first of them for good
		for( int undo = 5; undo >= 2; undo-- )
		{
			Do( "click Ingame_Button_01", "wait 0.5" );
			Assert.Equal( boards[undo], Player.Board().Replace( "*", " " ) );
		}
		Do( "click Ingame_Button_01", "wait 0.5" );
		Assert.Equal( boards[2], Player.Board().Replace( "*", " " ) );
	}

	[Fact]
	public void ComboTrophies_ForMoreThan5_10_20LinesInOneMove()
	{
		StartBoard( "Combo", false );
		Swap( 9, 0, 10, 0 );
		for( int trophy = 4; trophy <= 6; trophy++ )
		{
			Assert.True( Game.CurrentPlayerProfile().HasWonTrophy( trophy ) );
		}
		Assert.Contains( "TrophyWonPopUp: Trophy_6", Do( "screen" ) );
	}
}
