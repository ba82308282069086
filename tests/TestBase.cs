using System;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;
using Xunit;

// The engine stand-in is static: no two tests run at once.
[assembly: CollectionBehavior( DisableTestParallelization = true )]

/// <summary>
/// Each test starts from a reset engine with its own prefs file and keeps what the game logs.
/// </summary>
public abstract class TestBase : IDisposable
{
	protected static readonly string GAME_RESOURCES = Path.Combine( AppContext.BaseDirectory, "Resources" );
	protected static readonly string TEST_RESOURCES = Path.Combine( AppContext.BaseDirectory, "Data" );

	protected readonly StringBuilder m_Log = new StringBuilder();
	protected readonly string m_PrefsPath = Path.Combine( Path.GetTempPath(), "prefs_" + Guid.NewGuid() + ".txt" );

	protected TestBase()
	{
		Engine.Reset();
		Engine.ResourcesPath = GAME_RESOURCES;
		Engine.Output = line => m_Log.AppendLine( line );
		Engine.PrefsPath = m_PrefsPath;
	}

	public void Dispose()
	{
		Engine.Reset();
		File.Delete( m_PrefsPath );
	}
}

/// <summary>
/// A test through the start program: its scene, its frames and its commands.
/// </summary>
public abstract class SceneTest : TestBase
{
	protected SceneTest()
	{
		Player.Start( 1, m_PrefsPath );
	}

	protected GameManager Game { get { return GameObject.Find( "GameManager" ).GetComponent<GameManager>(); } }

	// Runs the commands, then answers what the last one said
	protected string Do( params string[] commands )
	{
		int start = 0;
		foreach( string command in commands )
		{
			start = m_Log.Length;
			Player.Execute( command );
		}
		return m_Log.ToString( start, m_Log.Length - start );
	}

	protected IngameField Field { get { return GameObject.Find( "Ingame_Frame" ).GetComponent<IngameField>(); } }

	// The board is in and playable
	protected bool InGame { get { return Field.IsIngame() && GameObject.Find( "Ingame" ).GetComponent<PopUpScroller>().IsFadedIn(); } }

	/// <summary>
	/// The board as the "board" command shows it: item numbers by [col, row], 0 where no piece
	/// shows; the cursor's cell comes out too.
	/// </summary>
	protected int[,] ReadBoard( out int cursorCol, out int cursorRow )
	{
		string[] lines = Player.Board().Split( '\n' );
		int[,] board = new int[GlobalDefines.NUMBER_OF_COLS, GlobalDefines.NUMBER_OF_ROWS];
		cursorCol = cursorRow = -1;
		for( int row = 0; row < GlobalDefines.NUMBER_OF_ROWS; row++ )
		{
			string line = lines[8 - row].PadRight( 33 );
			for( int col = 0; col < GlobalDefines.NUMBER_OF_COLS; col++ )
			{
				string cell = line.Substring( col * 3, 3 );
				board[col, row] = cell.StartsWith( ".." ) ? 0 : int.Parse( cell.Substring( 0, 2 ) );
				if( cell[2] == '*' )
				{
					cursorCol = col;
					cursorRow = row;
				}
			}
		}
		return board;
	}

	// Items 04 (rock) and 14 (padlock) never make a line
	private static bool MakesLine( int[,] board, int col, int row )
	{
		int item = board[col, row];
		if( item == 0 || item == 4 || item == 14 )
		{
			return false;
		}
		int across = 1, up = 1;
		for( int c = col - 1; c >= 0 && board[c, row] == item; c-- ) { across++; }
		for( int c = col + 1; c < GlobalDefines.NUMBER_OF_COLS && board[c, row] == item; c++ ) { across++; }
		for( int r = row - 1; r >= 0 && board[col, r] == item; r-- ) { up++; }
		for( int r = row + 1; r < GlobalDefines.NUMBER_OF_ROWS && board[col, r] == item; r++ ) { up++; }
		return across >= 3 || up >= 3;
	}

	/// <summary>
	/// Finds a swap that makes a line, rather one of the grey pentagons (16), then one of any item
	/// but 01 and 08 (which the levels keep as a spare move); -1 when there is none.
	/// </summary>
	protected int FindSwap( int[,] board, out int toCol, out int toRow, out int fromRow )
	{
		int best = 0, fromCol = -1;
		toCol = toRow = fromRow = -1;
		for( int col = 0; col < GlobalDefines.NUMBER_OF_COLS; col++ )
		{
			for( int row = 0; row < GlobalDefines.NUMBER_OF_ROWS; row++ )
			{
				for( int dir = 0; dir < 2; dir++ )
				{
					int col2 = col + ( dir == 0 ? 1 : 0 ), row2 = row + ( dir == 1 ? 1 : 0 );
					if( col2 > 10 || row2 > 8 || board[col, row] == 0 || board[col2, row2] == 0 || board[col, row] == board[col2, row2] )
					{
						continue;
					}
					int[,] swapped = (int[,])board.Clone();
					swapped[col, row] = board[col2, row2];
					swapped[col2, row2] = board[col, row];
					int score = 0;
					foreach( int[] cell in new int[][] { new int[] { col, row }, new int[] { col2, row2 } } )
					{
						if( MakesLine( swapped, cell[0], cell[1] ) )
						{
							int item = swapped[cell[0], cell[1]];
							score = System.Math.Max( score, item == 16 ? 3 : ( item == 1 || item == 8 ) ? 1 : 2 );
						}
					}
					if( score > best )
					{
						best = score;
						fromCol = col; fromRow = row; toCol = col2; toRow = row2;
					}
				}
			}
		}
		return fromCol;
	}

	// Moves the pad's cursor to a cell, picks the piece up and swaps it with its right or upper
	// neighbour
	protected void Swap( int fromCol, int fromRow, int toCol, int toRow )
	{
		int cursorCol, cursorRow;
		ReadBoard( out cursorCol, out cursorRow );
		for( ; cursorCol < fromCol; cursorCol++ ) { Do( "pad right" ); }
		for( ; cursorCol > fromCol; cursorCol-- ) { Do( "pad left" ); }
		for( ; cursorRow < fromRow; cursorRow++ ) { Do( "pad up" ); }
		for( ; cursorRow > fromRow; cursorRow-- ) { Do( "pad down" ); }
		Do( "pad A", toCol > fromCol ? "pad right" : "pad up", "wait 1" );
	}

	// Plays a swap that makes a line, if there is one
	protected bool PlayMove()
	{
		int cursorCol, cursorRow, toCol, toRow, fromRow;
		int fromCol = FindSwap( ReadBoard( out cursorCol, out cursorRow ), out toCol, out toRow, out fromRow );
		if( fromCol < 0 || cursorCol < 0 )
		{
			return false;
		}
		Swap( fromCol, fromRow, toCol, toRow );
		return true;
	}

	protected StoryScene CurrentScene
	{
		get { return (StoryScene)typeof( GameManager ).GetField( "m_CurrentStoryScene", BindingFlags.Instance | BindingFlags.NonPublic ).GetValue( Game ); }
	}

	protected static string Text( string name ) { return GameObject.Find( name ).GetComponent<tk2dTextMesh>().text; }

	// What tells one level from the next: the profile's scene and level, the level text
	private string LevelMarker()
	{
		PlayerProfile profile = Game.CurrentPlayerProfile();
		return profile.GetCurrentScene() + profile.GetCurrentLevel() + GameObject.Find( "Ingame_LevelText" ).GetComponent<tk2dTextMesh>().text;
	}

	// Plays moves while the same level is on the board, at most the number given
	protected void PlayLevel( int moves )
	{
		Do( "wait 1" );
		string level = LevelMarker();
		for( int i = 0; i < moves && InGame && LevelMarker() == level; i++ )
		{
			if( !PlayMove() )
			{
				Do( "wait 1" );
			}
		}
	}

	// From the start, past the logos, a new profile is made and selected: the main menu shows
	protected void NewProfile( string name )
	{
		Do( "wait 1", "click 640 360", "wait 1", "click Profile_Button_03", "type " + name, "enter", "click Profile_Button_01", "wait 1" );
	}

	// Quits the program and starts it again on the same prefs file
	protected void Restart()
	{
		Engine.Shutdown();
		Player.Start( 1, m_PrefsPath );
	}
}
