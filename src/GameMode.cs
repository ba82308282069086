/*
 * Holds the setup of one level and answers queries about it during play. LoadGameModeFromFile
 * reads a key=value text resource into the fields, and a background name in that file immediately
 * triggers LoadBckMap to fill a column-by-row grid of booleans. SetPuzzleMapName and
 * SetArcadeMapName then override the objective, map and predefined settings for puzzle or arcade
 * play. Arcade levels add per-level increments to the loaded time and target, and RegisterReset
 * subtracts them again before returning to level 1. GetTutorialText looks the tutorial key up in a
 * language file chosen through the GameManager.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Summary description for GameMode.
/// Describes all kind of attributes and functions one GameMode needs.
/// One GameMode defines the initialisation state of one level.
/// </summary>
public class GameMode
{
	#region Declaration

	//
	// Objectives, in the order of IngameField's switch
	//

	public const int OBJECTIVE_10K					= 0;
	public const int OBJECTIVE_CLASSIC				= 1;
	public const int OBJECTIVE_ONLY_ROCKS			= 2;
	public const int OBJECTIVE_ONLY_SEVENTH			= 3;
	public const int OBJECTIVE_ONLY_CORE			= 4;
	public const int OBJECTIVE_END_ELEMENTS			= 5;
	public const int OBJECTIVE_ONLY_LOCKS			= 6;
	public const int OBJECTIVE_ALL_MATCHES			= 7;
	public const int OBJECTIVE_7TH_MATCHES			= 8;
	public const int OBJECTIVE_DELETE_EVERYTHING	= 9;
	public const int OBJECTIVE_DELETE_TILES			= 10;
	public const int OBJECTIVE_7TH_DOWN				= 11;

	//
	// Element in game
	//

	private bool m_HasBomb;
	private bool m_HasRock;
	private bool m_HasFallinRocks;
	private bool m_HasSeventh;
	private bool m_HasKeysAndLocks;
	private bool m_HasStopWatch;
	private bool m_HasFuse;
	private bool m_HasColorTNT;


	//
	// Timer in GameMode
	//

	private int m_RemainingTime;
	/// <summary>
	/// True when the loaded remaining time is zero or more; a negative value, such as the
	/// constructor's -1, means the level has no timer.
	/// </summary>
	private bool m_IsLevelTimed;
	/// <summary>
	/// Added to the remaining time once per arcade level above 1; the file value is parsed as an
	/// integer and cast back to int when applied.
	/// </summary>
	private float m_TimeMultiplier;


	//
	// Target of GameMode
	//

	private int m_TargetAmount;
	/// <summary>
	/// Added to the target once per arcade level above 1, alongside the time multiplier.
	/// </summary>
	private int m_TargetAmountMultiplier;


	//
	// Optional Helpers
	//

	private bool m_HasHint;
	private bool m_HasBck;
	private int m_BackgroundNumber;
	private bool m_HasPredefined;


	//
	// Paths to map files
	//

	private string m_MapName;
	private string m_BckName;

	/// <summary>
	/// Indexed [column, row]; LoadBckMap fills it and GetBckTileWhite reads it.
	/// </summary>
	private bool[,] m_LoadedBck;


	//
	// Story Scene of the GameModes
	//

	private string m_NxtSceneryName;
	private string m_NxtLevelName;

	/// <summary>
	/// Key used both to find a line in the language tutorial file and to pick an image in
	/// GetTutorialImage.
	/// </summary>
	private string m_TutorialIndex ;


	//
	// Objective of GameMode
	//

	private int m_Objective;


	//
	// Additional 
	// Music per GameMode
	//

	private string m_Music;

	//
	// Determining if player is in puzzle mode
	//

	private bool m_IsInPuzzleMode;

	//
	// Determining if player is in Arcade Mode
	//

	private bool m_InArcadeMode;
	/// <summary>
	/// Level whose increments are currently applied to time and target; RegisterReset needs it to
	/// take them back.
	/// </summary>
	private int m_ArcadeLevel;

	//
	// Determining if hot spots are enabled or not
	//

	private int m_SetHotSpot;

	//
	// Necessary references
	//

	private GameManager m_GameManager;

	#endregion



	#region Init

	/// <summary>
	/// Starts with every element flag off, an untimed level (-1) and empty names, so HasNextLevel
	/// is false until a next level is loaded.
	/// </summary>
	public GameMode( GameManager gameManager )
	{
		//
		// Initialize all references
		//

		m_GameManager = gameManager;


		//
		// Initialize all members with default values
		//

		m_HasBomb			= false;
		m_HasRock			= false;
		m_HasFallinRocks	= false;
		m_HasSeventh		= false;
		m_HasKeysAndLocks	= false;
		m_HasStopWatch		= false;
		m_HasFuse			= false;
		m_HasColorTNT		= false;

		m_RemainingTime		= -1;
		m_IsLevelTimed		= false;
		m_TimeMultiplier	= 0.0f;

		m_TargetAmount				= 0;
		m_TargetAmountMultiplier	= 0;

		m_HasHint					= false;
		m_HasBck					= false;
		m_BackgroundNumber			= 0;
		m_HasPredefined				= false;

		m_MapName		= string.Empty;
		m_BckName		= string.Empty;

		m_NxtSceneryName	= string.Empty;
		m_NxtLevelName		= string.Empty;

		m_TutorialIndex	= string.Empty;

		m_Objective		= 0;

		m_Music			= string.Empty;

		m_SetHotSpot	= 0;

		m_IsInPuzzleMode	= false;
		m_InArcadeMode		= false;
		m_ArcadeLevel		= 0;

		// All cells start false, so every background tile reads false until a background file is
		// loaded.
		m_LoadedBck		= new bool[ GlobalDefines.NUMBER_OF_COLS, GlobalDefines.NUMBER_OF_ROWS ];
	}

	#endregion



	#region Public Methods

	/// <summary>
	/// fileName is a Resources path. The first line is skipped as a header and each following line
	/// is split on '='. Keys are matched exactly, a repeated key overwrites the earlier value, and
	/// fields whose keys are absent keep their current values.
	/// </summary>
	public void LoadGameModeFromFile( string fileName )
	{
		//
		// Load file from drive
		//

        TextAsset dataText = (TextAsset)Resources.Load(fileName);
        // Resources.Load returns null for a missing resource, and reading text from it then
        // throws.
        StringReader streamReader = new StringReader(dataText.text);
		
		
		//
        // Parse file and initialize all members
		//

		if( streamReader != null )
		{
			//
			// Declaration
			//

			string line = string.Empty;

			//
			// Read header
			//

			line = streamReader.ReadLine( );

			//
			// Read data
			//

			line = streamReader.ReadLine( );

			while( line != null )
			{
                // Only the text before the first '=' is the key, and only the text between the
                // first and second '=' is used as the value; a known key with no '=' makes the [1]
                // index throw.
                string keyWord = line.Split('=')[0];

				switch( keyWord )
				{
					//
					// Objects in game
					//
					case( "GM_HasBomb" ):
						// Only the exact value "0" means false; any other value, including an
						// empty one, counts as true.
						if( line.Split('=')[1] == "0" )
						{ m_HasBomb = false; }
						else
						{ m_HasBomb = true; }
						break;
					case( "GM_HasRock" ):
						if( line.Split('=')[1] == "0" )
						{ m_HasRock = false; }
						else
						{ m_HasRock = true; }
						break;
					case( "GM_FallInRock" ):
						if( line.Split('=')[1] == "0" )
						{ m_HasFallinRocks = false; }
						else
						{ m_HasFallinRocks = true; }
						break;
					case( "GM_HasSeventh" ):
						if( line.Split('=')[1] == "0" )
						{ m_HasSeventh = false; }
						else
						{ m_HasSeventh = true; }
						break;
					case( "GM_HasKeysAndLock" ):
						if( line.Split('=')[1] == "0" )
						{ m_HasKeysAndLocks = false; }
						else
						{ m_HasKeysAndLocks = true; }
						break;
					case( "GM_HasStopWatch" ):
						if( line.Split('=')[1] == "0" )
						{ m_HasStopWatch = false; }
						else
						{ m_HasStopWatch = true; }
						break;
					case( "GM_HasFuse" ):
						if( line.Split('=')[1] == "0" )
						{ m_HasFuse = false; }
						else
						{ m_HasFuse = true; }
						break;
					case( "GM_HasColorTNT" ):
						if( line.Split('=')[1] == "0" )
						{ m_HasColorTNT = false; }
						else
						{ m_HasColorTNT = true; }
						break;
					case( "GM_RemainingTime" ):
						// Int32.Parse throws on non-numeric text. A value of -1 gives an untimed
						// level, and 0 or more gives a timed one.
						m_RemainingTime = Int32.Parse( line.Split('=')[1] );
						if( m_RemainingTime < 0 )
						{ m_IsLevelTimed = false; }
						else
						{ m_IsLevelTimed = true; }
						break;
					case( "GM_TimeMultiplier" ):
						m_TimeMultiplier = Int32.Parse( line.Split('=')[1] );
						break;
					case( "GM_TargetAmount" ):
						m_TargetAmount = Int32.Parse( line.Split('=')[1] );
						break;
					case( "GM_TargetAmountMultiplier" ):
						m_TargetAmountMultiplier = Int32.Parse( line.Split('=')[1] );
						break;
					case( "GM_HasHint" ):
						if( line.Split('=')[1] == "0" )
						{ m_HasHint = false; }
						else
						{ m_HasHint = true; }
						break;
					case( "GM_HasBck" ):
						if( line.Split('=')[1] == "0" )
						{ m_HasBck = false; }
						else
						{ m_HasBck = true; }
						break;
					case( "GM_BckName" ):
						m_BckName = line.Split('=')[1];
						// The file stores paths with doubled backslashes; the Data prefix is cut
						// and the rest is turned into forward slashes, so \\Data\\A\\B becomes
						// A/B.
						m_BckName = m_BckName.Replace( "\\\\Data\\\\", string.Empty );
						m_BckName = m_BckName.Replace( "\\\\", "/" );
						// The background grid is read as soon as this key is seen, using the name
						// just normalized.
						LoadBckMap( );
						break;
					case( "GM_Backdrop" ):
						m_BackgroundNumber = Int32.Parse( line.Split('=')[1] );
						break;
					case( "GM_Music" ):
						m_Music = line.Split('=')[1];
						break;
					case( "GM_Objective" ):
						m_Objective = Int32.Parse( line.Split('=')[1] );
						break;
					case( "GM_HasPredefined" ):
						if( line.Split('=')[1] == "0" )
						{ m_HasPredefined = false; }
						else
						{ m_HasPredefined = true; }
						break;
					case( "GM_NxtLevelName" ):
						m_NxtLevelName = line.Split('=')[1];
						m_NxtLevelName = m_NxtLevelName.Replace( "AfterSound_Lvl=", string.Empty );
						m_NxtLevelName = m_NxtLevelName.Replace( "\\\\Data\\\\", string.Empty );
						m_NxtLevelName = m_NxtLevelName.Replace( "\\\\", "/" );
						// With the extension removed, the result has the same form as the
						// extensionless paths passed to Resources.Load here.
						m_NxtLevelName = m_NxtLevelName.Replace( ".egm", string.Empty );
						break;
					case( "GM_NxtSceneryName" ):
						m_NxtSceneryName = line.Split('=')[1];
						m_NxtSceneryName = m_NxtSceneryName.Replace( "\\\\Data\\\\", string.Empty );
						m_NxtSceneryName = m_NxtSceneryName.Replace( "\\\\", "/" );
						m_NxtSceneryName = m_NxtSceneryName.Replace( ".scn", string.Empty );
						break;
					case( "GM_MapName" ):
						m_MapName = line.Split('=')[1];
						m_MapName = m_MapName.Replace( "\\\\Data\\\\", string.Empty );
						m_MapName = m_MapName.Replace( "\\\\", "/" );
						break;
					case( "GM_TutorialIndex" ):
						m_TutorialIndex = line.Split('=')[1];
						break;
					case( "SetHotSpot" ):
						// This key has no GM_ prefix.
						m_SetHotSpot = Int32.Parse( line.Split('=')[1] );
						break;

					default:
                        // Unknown keys are only logged; parsing goes on with the next line.
                        Debug.LogWarning( "GameMode Keyword not found:" + keyWord );
						break;
				}

				line = streamReader.ReadLine( );
			}


		}
	}

	/// <summary>
	/// Puzzle levels use the END_ELEMENTS objective with a predefined map, which makes
	/// UndoResetEnabled true and MayNewElementsFallIn false.
	/// </summary>
	public void SetPuzzleMapName( string mapName )
	{
		m_Objective = OBJECTIVE_END_ELEMENTS;
		m_HasPredefined = true;
		m_MapName = mapName;
	}

	public void RegisterReset( )
	{
		// Arcade mode rebuilds its settings at level 1: what the current level added to time and
		// target is taken back first.
		if( m_InArcadeMode )
		{
			// Example: base time 60, multiplier 10 and level 3 give 80; 80 - 2 * 10 = 60, and
			// level 1 then adds nothing. Outside arcade mode the method changes nothing.
			m_RemainingTime -= ( m_ArcadeLevel - 1 ) * (int)m_TimeMultiplier;
			m_TargetAmount -= ( m_ArcadeLevel - 1 ) * m_TargetAmountMultiplier;
			SetArcadeMapName( 1 );
		}
	}

	/// <summary>
	/// Adds (level - 1) increments to the current time and target, so it expects the base values
	/// loaded from file. Calling it twice without RegisterReset stacks both increments: levels 3
	/// then 4 from base 60 with multiplier 10 give 110.
	/// </summary>
	public void SetArcadeMapName( int arcadeLevel )
	{
		m_InArcadeMode = true;
		m_ArcadeLevel = arcadeLevel;
		// Arcade play uses the ALL_MATCHES objective with no predefined map.
		m_Objective = OBJECTIVE_ALL_MATCHES;
		m_HasPredefined = false;

		m_RemainingTime += ( arcadeLevel - 1 ) * (int)m_TimeMultiplier;
		m_TargetAmount += ( arcadeLevel - 1 ) * m_TargetAmountMultiplier;
	}

	public void SetTutorialText( string text )
	{
		m_TutorialIndex = text;
	}

	/// <summary>
	/// Any key containing "Puzzles" maps to Tut_02 before the switch is consulted; other keys map
	/// through the table, several of them sharing one image.
	/// </summary>
	public string GetTutorialImage( )
	{
		if( m_TutorialIndex.Contains( "Puzzles" ) )
		{
			return "Tut_02";
		}

		switch( m_TutorialIndex )
		{
			case( "Tut_00" ):
				return "Tut_00";
			case( "Tut_01" ):
            case( "M_Arcade" ):
				return "Tut_13";
			case( "Tut_02" ):
            case ("Tut_12"):
				return "Tut_14";
			case( "Tut_03" ):
				return "Tut_01";
			case( "Tut_04" ):
            case("Puzzles/0"):
				return "Tut_02";
			case( "Tut_05" ):
			case( "Tut_08" ):
			case( "Tut_10" ):
				return "Tut_03";
			case( "Tut_06" ):
			case( "Tut_07" ):
			case( "Tut_09" ):
			case( "Tut_13" ):
				return "Tut_04";
			case( "Tut_11" ):
				return "Tut_05";
			case( "Tut_14" ):
			case( "Tut_15" ):
				return "Tut_06";
			case( "Tut_16" ):
				return "Tut_07";
			case( "Tut_17" ):
				return "Tut_08";
			case( "Tut_18" ):
				return "Tut_09";
			case( "Tut_19" ):
				return "Tut_12";
			case( "Tut_20" ):
				return "Tut_10";
			case( "Tut_21" ):
				return "Tut_11";
		}

        // Keys not in the table fall through to a warning and an empty string.
        Debug.LogWarning("Cannot find matching tutorial image! " + m_TutorialIndex);
		return string.Empty;	
	}

	#endregion



	#region Private Methodds

	/// <summary>
	/// Reads one line per cell, 99 for an 11 by 9 grid, filling rows 0 to 8 of a column before
	/// moving on. Columns are mirrored: the first 9 lines fill column 10 and the last 9 fill column
	/// 0.
	/// </summary>
	private void LoadBckMap( )
	{
		//
		// Load file from drive
		//

        TextAsset dataText = (TextAsset)Resources.Load(m_BckName);
        StringReader streamReader = new StringReader(dataText.text);
    

		//
        // Parse file and initialize all members
		//

		if( streamReader != null )
		{
			string line = string.Empty;

			for( int c = 0; c < GlobalDefines.NUMBER_OF_COLS; c++ )
			{
				for( int r = 0; r < GlobalDefines.NUMBER_OF_ROWS; r++ )
				{
					line = streamReader.ReadLine( );

					// Only "0" is false; anything else, including the null returned once the file
					// runs out of lines, sets the tile true.
					if( line == "0" )
					{
						m_LoadedBck[ GlobalDefines.NUMBER_OF_COLS - 1 - c, r] = false;
					}
					else
					{
						m_LoadedBck[GlobalDefines.NUMBER_OF_COLS - 1 - c, r] = true;
					}
				}
			}
		}
	}

	#endregion



	#region Getter and Setter

	/// <summary>
	/// Reloads and scans the language file on every call; the file name comes from the
	/// GameManager's language prefix.
	/// </summary>
	public string GetTutorialText( )
	{

		//
		// Load file from drive
		//

        TextAsset dataText = (TextAsset)Resources.Load("Loka/" + m_GameManager.GetLanguageFilePrefix( ) + "_Lng_Tutorial");
        StringReader streamReader = new StringReader(dataText.text);

	
		//
        // Parse file and initialize all members
		//

		if( streamReader != null )
		{
			//
			// Declaration
			//

			string line = string.Empty;


			//
			// Read header
			//

			line = streamReader.ReadLine( );


			//
			// Read data
			//

			line = streamReader.ReadLine( );
			while( line != null )
			{
				// Lines are tried in file order and the first match wins. A match is the exact
				// key, or the key with suffix a while the GameManager is in time mode, or suffix b
				// otherwise. Quotes are stripped from the value, and no match returns an empty
				// string.
				if( line.Split('=')[0] == m_TutorialIndex )
				{
					string text = line.Split('=')[1];
					text = text.Replace( "\"", string.Empty );

					return text;
				}
				else if( line.Split('=')[0] == m_TutorialIndex + "a" && m_GameManager.IsInTimeMode() )
				{
					string text = line.Split('=')[1];
					text = text.Replace( "\"", string.Empty );

					return text;
				}
				else if( line.Split('=')[0] == m_TutorialIndex + "b" && !m_GameManager.IsInTimeMode() )
				{
					string text = line.Split('=')[1];
					text = text.Replace( "\"", string.Empty );

					return text;
				}

				line = streamReader.ReadLine( );
			}

		}


		return string.Empty;
	}

	/// <summary>
	/// True only for the rocks, seventh, locks and end-elements objectives (2, 3, 6 and 5).
	/// </summary>
	public bool UndoResetEnabled( )
	{
		if( ( m_Objective == OBJECTIVE_ONLY_ROCKS )
			|| ( m_Objective == OBJECTIVE_ONLY_SEVENTH )
			|| ( m_Objective == OBJECTIVE_ONLY_LOCKS )
			|| ( m_Objective == OBJECTIVE_END_ELEMENTS ) )
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// col must be 0 to NUMBER_OF_COLS - 1 and row must be 0 to NUMBER_OF_ROWS - 1, or the array
	/// access throws.
	/// </summary>
	public bool GetBckTileWhite( int col, int row )
	{
		return m_LoadedBck[col, row];
	}

	/// <summary>
	/// False only for the END_ELEMENTS objective, the one that puzzle levels set.
	/// </summary>
	public bool MayNewElementsFallIn( )
	{
		if( m_Objective != OBJECTIVE_END_ELEMENTS )
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	public bool HasHint( )
	{
		return m_HasHint;
	}

	public bool HasNextLevel( )
	{
		// A next level exists whenever the loaded name is non-empty.
		if( m_NxtLevelName != string.Empty )
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	public string GetNextLevel( )
	{
		return m_NxtLevelName;
	}

	public string GetNextScene( )
	{
		return m_NxtSceneryName;
	}

	public int GetBgNumber( )
	{
		return m_BackgroundNumber;
	}

	public int GetRemainingTime( )
	{
		return m_RemainingTime;
	}

	public bool HasPredefined( )
	{
		return m_HasPredefined;
	}

	public string GetMap( )
	{
		return m_MapName;
	}

	public bool HasBack( )
	{
		return m_HasBck;
	}

	public bool HasBomb( )
	{
		return m_HasBomb;
	}

	public int GetObjective( )
	{
		return m_Objective;
	}

	public bool HasRocks( )
	{
		return m_HasRock;
	}

	public bool HasFallInRocks( )
	{
		return m_HasFallinRocks;
	}

	public bool HasSeventh( )
	{
		return m_HasSeventh;
	}

	public bool HasKeysAndLocks( )
	{
		return m_HasKeysAndLocks;
	}

	public bool HasColorTNT( )
	{
		return m_HasColorTNT;
	}

	public bool HasFuse( )
	{
		return m_HasFuse;
	}

	public bool HasStopWatch( )
	{
		return m_HasStopWatch;
	}

	public int GetTargetAmount( )
	{
		return m_TargetAmount;
	}

	public int GetArcadeLevel( )
	{
		return m_ArcadeLevel;
	}

	public string GetMusic( )
	{
		return m_Music;
	}

	#endregion
}
