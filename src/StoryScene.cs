using System;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// Summary description for StoryScene.
/// One screen of story, arcade or puzzle mode: its layout, background, character, texts, hot
/// spots, sound and music, and the GameMode of the level it starts.
///
/// A scene file (Resources, e.g. "Scenery/00") has a header line, then "Key=Value" lines:
///   SC_Layout=4001					layout, GlobalDefines.STORYSCENE_SUBS ... _INGAME
///   SC_Background=Starting Room		"Nature", "Starting Room", "Corridor" or "FinalRoom"
///   SC_BackgroundFeature=1			0 none, 1-4 in the starting room
///   SC_Character=3001				GlobalDefines.CHARACTER_...
///   SC_Subtitle=S_00				story Loka key of the subtitle
///   SC_Hint01=H_00, SC_Hint02=H_01	story Loka keys of the two hint texts
///   SC_HotSpot0=640,360				position of hot spot 0 (to SC_HotSpot5)
///   SC_HotSpotSize=200,200			width and height of every hot spot
///   SC_HotSpotScene0=Scenery/02		the scene hot spot 0 leads to (to SC_HotSpotScene5)
///   SC_Sound=Voice/00.ogg			"none", a voice (.ogg) or a sound (.wav)
///   SC_Music=continue				"none", "continue" or a music name
///   SC_TutorialIndex=Tut_00			the tutorial shown (GameMode.GetTutorialImage/GetTutorialText)
///   SC_NextScene=Scenery/01			the scene that follows
///   SC_Level=GameModes/Level_00		optional: the level the scene starts after its input
/// </summary>
public class StoryScene
{
	#region Declaration

	private const string ARCADE_GAMEMODE_FILE = "GameModes/Arcade";
	private const string PUZZLE_MAP_FOLDER = "Puzzles/";
	private const int NUMBER_OF_HOTSPOTS = 6;

	//
	// Layout and look
	//

	private int m_LayoutType;
	private string m_BackgroundName;
	private int m_BackgroundFeature;
	private int m_Character;

	//
	// Texts (Loka keys)
	//

	private string m_SubtitleKey;
	private string m_HintKey01;
	private string m_HintKey02;

	//
	// Hot spots
	//

	private bool[] m_HotSpotUsed;
	private Vector2[] m_HotSpotPositions;
	private Vector2 m_HotSpotWidthAndHeight;
	private string[] m_HotSpotNextScenes;

	//
	// Sound
	//

	private string m_Sound;
	private string m_Music;

	//
	// Flow
	//

	private string m_SceneFileName;
	private string m_NextScene;
	private string m_LevelFileName;
	private bool m_GameModeStarted;
	private int m_PlayerInput;

	//
	// Puzzle scenes count on their own, arcade scenes by their GameMode's level
	//

	private int m_PuzzleNumber;

	//
	// Necessary references
	//

	private GameMode m_GameMode;
	private GameManager m_GameManager;

	#endregion



	#region Init

	public StoryScene( GameManager gameManager )
	{
		m_GameManager = gameManager;

		m_LayoutType		= GlobalDefines.STORYSCENE_UNDEFINED;
		m_BackgroundName	= string.Empty;
		m_BackgroundFeature	= 0;
		m_Character			= GlobalDefines.CHARACTER_NONE;

		m_SubtitleKey	= string.Empty;
		m_HintKey01		= string.Empty;
		m_HintKey02		= string.Empty;

		m_HotSpotUsed			= new bool[NUMBER_OF_HOTSPOTS];
		m_HotSpotPositions		= new Vector2[NUMBER_OF_HOTSPOTS];
		m_HotSpotWidthAndHeight	= new Vector2( 0.0f, 0.0f );
		m_HotSpotNextScenes		= new string[NUMBER_OF_HOTSPOTS];

		m_Sound	= "none";
		m_Music	= "none";

		m_SceneFileName		= string.Empty;
		m_NextScene			= string.Empty;
		m_LevelFileName		= "none";
		m_GameModeStarted	= false;
		m_PlayerInput		= GlobalDefines.STORYSCENE_INTERACTION_NONE;

		m_PuzzleNumber	= -1;

		m_GameMode = new GameMode( gameManager );
	}

	#endregion



	#region Loading

	public void LoadSceneFromFile( string sceneFile )
	{
		m_SceneFileName = sceneFile;

		TextAsset dataText = (TextAsset)Resources.Load( sceneFile );
		StringReader streamReader = new StringReader( dataText.text );

		// Read header
		string line = streamReader.ReadLine( );

		// Read data
		line = streamReader.ReadLine( );
		while( line != null )
		{
			string keyWord = line.Split( '=' )[0];
			string value = line.Split( '=' )[1];

			switch( keyWord )
			{
				case( "SC_Layout" ):
					m_LayoutType = Int32.Parse( value );
					break;
				case( "SC_Background" ):
					m_BackgroundName = value;
					break;
				case( "SC_BackgroundFeature" ):
					m_BackgroundFeature = Int32.Parse( value );
					break;
				case( "SC_Character" ):
					m_Character = Int32.Parse( value );
					break;
				case( "SC_Subtitle" ):
					m_SubtitleKey = value;
					break;
				case( "SC_Hint01" ):
					m_HintKey01 = value;
					break;
				case( "SC_Hint02" ):
					m_HintKey02 = value;
					break;
				case( "SC_HotSpotSize" ):
					m_HotSpotWidthAndHeight = ParseVector( value );
					break;
				case( "SC_Sound" ):
					m_Sound = value;
					break;
				case( "SC_Music" ):
					m_Music = value;
					break;
				case( "SC_TutorialIndex" ):
					m_GameMode.SetTutorialText( value );
					break;
				case( "SC_NextScene" ):
					m_NextScene = value;
					break;
				case( "SC_Level" ):
					m_LevelFileName = value;
					break;

				default:
					if( keyWord.StartsWith( "SC_HotSpotScene" ) )
					{
						m_HotSpotNextScenes[Int32.Parse( keyWord.Substring( 15 ) )] = value;
					}
					else if( keyWord.StartsWith( "SC_HotSpot" ) )
					{
						int hotSpot = Int32.Parse( keyWord.Substring( 10 ) );
						m_HotSpotUsed[hotSpot] = true;
						m_HotSpotPositions[hotSpot] = ParseVector( value );
					}
					else
					{
						Debug.LogWarning( "StoryScene Keyword not found:" + keyWord );
					}
					break;
			}

			line = streamReader.ReadLine( );
		}
	}

	// The profile resumes into a level this way
	public void LoadSceneFromFileWithLevel( string sceneFile, string level )
	{
		LoadSceneFromFile( sceneFile );
		StartLevel( level );
	}

	// Built in code, from lack of a scene
	public void LoadPuzzleScene( int puzzlesFinished )
	{
		m_PuzzleNumber		= puzzlesFinished;
		m_LayoutType		= GlobalDefines.STORYSCENE_TUTORIAL;
		m_BackgroundName	= "Nature";

		m_GameMode = new GameMode( m_GameManager );
		m_GameMode.SetPuzzleMapName( PUZZLE_MAP_FOLDER + puzzlesFinished );
		m_GameMode.SetTutorialText( PUZZLE_MAP_FOLDER + puzzlesFinished );
		m_GameModeStarted = true;
	}

	// Built in code, from lack of a scene
	public void LoadArcadeScene( int arcadeLevel )
	{
		m_LayoutType		= GlobalDefines.STORYSCENE_TUTORIAL;
		m_BackgroundName	= "Nature";

		m_GameMode = new GameMode( m_GameManager );
		m_GameMode.LoadGameModeFromFile( ARCADE_GAMEMODE_FILE );
		m_GameMode.SetArcadeMapName( arcadeLevel );
		m_GameMode.SetTutorialText( "M_Arcade" );
		m_GameModeStarted = true;
	}

	#endregion



	#region Flow

	public void RegisterPlayerInput( int interaction )
	{
		m_PlayerInput = interaction;
	}

	public string NextScene( )
	{
		int hotSpot = m_PlayerInput - GlobalDefines.STORYSCENE_INTERACTION_HOTSPOT_0;
		if( hotSpot >= 0 && hotSpot < NUMBER_OF_HOTSPOTS && !string.IsNullOrEmpty( m_HotSpotNextScenes[hotSpot] ) )
		{
			return m_HotSpotNextScenes[hotSpot];
		}

		if( m_PlayerInput == GlobalDefines.STORYSCENE_INTERACTION_INGAME_FINISH && m_GameModeStarted )
		{
			return m_GameMode.GetNextScene( );
		}

		return m_NextScene;
	}

	// The scene names a level that is not started yet
	public bool StartGameMode( )
	{
		return m_LevelFileName != "none" && !m_GameModeStarted;
	}

	public StoryScene GetSceneCopyWithStartedGameMode( )
	{
		return GetSceneCopyWithStartedGameMode( m_LevelFileName );
	}

	public StoryScene GetSceneCopyWithStartedGameMode( string level )
	{
		StoryScene copy = new StoryScene( m_GameManager );
		copy.m_SceneFileName		= m_SceneFileName;
		copy.m_BackgroundName		= m_BackgroundName;
		copy.m_BackgroundFeature	= m_BackgroundFeature;
		copy.StartLevel( level );

		return copy;
	}

	public bool IsAboutToShowGame( )
	{
		return m_GameModeStarted && m_LayoutType == GlobalDefines.STORYSCENE_TUTORIAL;
	}

	public StoryScene GetSceneCopyWithInGameMode( )
	{
		StoryScene copy = (StoryScene)MemberwiseClone( );
		copy.m_LayoutType	= GlobalDefines.STORYSCENE_INGAME;
		copy.m_PlayerInput	= GlobalDefines.STORYSCENE_INTERACTION_NONE;

		return copy;
	}

	// After a won level: story goes on with the next level, puzzles and arcade always
	public bool IngameFinishStaysIngame( )
	{
		if( m_PuzzleNumber >= 0 || m_GameMode.GetArcadeLevel( ) > 0 )
		{
			return true;
		}

		return m_GameMode.HasNextLevel( );
	}

	public string NextLevel( )
	{
		return m_GameMode.GetNextLevel( );
	}

	public StoryScene GetSceneCopyWithNextPuzzleMode( )
	{
		StoryScene copy = new StoryScene( m_GameManager );
		copy.LoadPuzzleScene( m_PuzzleNumber + 1 );

		return copy;
	}

	public StoryScene GetSceneCopyWithNextArcadeMode( )
	{
		StoryScene copy = new StoryScene( m_GameManager );
		copy.LoadArcadeScene( m_GameMode.GetArcadeLevel( ) + 1 );

		return copy;
	}

	#endregion



	#region Private Methods

	// The level's game mode, shown first in the tutorial layout when it has a tutorial
	private void StartLevel( string level )
	{
		m_LevelFileName = level;

		m_GameMode = new GameMode( m_GameManager );
		m_GameMode.LoadGameModeFromFile( level );
		m_GameModeStarted = true;

		if( m_GameMode.GetTutorialText( ) != string.Empty )
		{
			m_LayoutType = GlobalDefines.STORYSCENE_TUTORIAL;
		}
		else
		{
			m_LayoutType = GlobalDefines.STORYSCENE_INGAME;
		}

		m_Sound = "none";
		m_Music = ( m_GameMode.GetMusic( ) != string.Empty ) ? m_GameMode.GetMusic( ) : "continue";
	}

	private Vector2 ParseVector( string value )
	{
		string[] parts = value.Split( ',' );
		return new Vector2( float.Parse( parts[0], CultureInfo.InvariantCulture ), float.Parse( parts[1], CultureInfo.InvariantCulture ) );
	}

	#endregion



	#region Getter and Setter

	public int GetLayoutType( )
	{
		return m_LayoutType;
	}

	public bool IsSubtitleUsed( )
	{
		return m_LayoutType == GlobalDefines.STORYSCENE_SUBS;
	}

	public bool UsesHints( )
	{
		return m_LayoutType == GlobalDefines.STORYSCENE_HINTS;
	}

	public bool UsesTutorial( )
	{
		return m_LayoutType == GlobalDefines.STORYSCENE_TUTORIAL;
	}

	public bool IsInGame( )
	{
		return m_LayoutType == GlobalDefines.STORYSCENE_INGAME;
	}

	public bool AreHotSpotsUsed( )
	{
		for( int i = 0; i < NUMBER_OF_HOTSPOTS; i++ )
		{
			if( HotSpotUsed( i ) )
			{
				return true;
			}
		}
		return false;
	}

	// Hot spots count in hint and hot spot scenes
	public bool HotSpotUsed( int hotSpot )
	{
		return m_HotSpotUsed[hotSpot]
			&& ( m_LayoutType == GlobalDefines.STORYSCENE_HINTS || m_LayoutType == GlobalDefines.STORYSCENE_HOT_SPOTS );
	}

	public Vector2 GetHotSpotPosition( int hotSpot )
	{
		return m_HotSpotPositions[hotSpot];
	}

	public Vector2 GetHotSpotWidthAndHeight( )
	{
		return m_HotSpotWidthAndHeight;
	}

	public bool IsInCorridor( )
	{
		return m_BackgroundName == "Corridor";
	}

	public string GetBackgroundName( )
	{
		return m_BackgroundName;
	}

	public int GetBackgroundFeature( )
	{
		return m_BackgroundFeature;
	}

	public int GetCharacter( )
	{
		return m_Character;
	}

	public string GetSubtitleText( )
	{
		return m_GameManager.GetLokaStoryElement( m_SubtitleKey );
	}

	public string GetHintText01( )
	{
		return m_GameManager.GetLokaStoryElement( m_HintKey01 );
	}

	public string GetHintText02( )
	{
		return m_GameManager.GetLokaStoryElement( m_HintKey02 );
	}

	public string PlaySnd( )
	{
		return m_Sound;
	}

	public string GetMusic( )
	{
		return m_Music;
	}

	public string GetTutorialImage( )
	{
		return m_GameMode.GetTutorialImage( );
	}

	public string GetTutorialText( )
	{
		return m_GameMode.GetTutorialText( );
	}

	public GameMode GetGameMode( )
	{
		return m_GameMode;
	}

	public string GetSceneFileName( )
	{
		return m_SceneFileName;
	}

	// The level once it has started: a scene that has yet to start its level resumes with itself
	public string GetLevelFileName( )
	{
		return m_GameModeStarted ? m_LevelFileName : "none";
	}

	#endregion
}
