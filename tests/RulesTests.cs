/*
 * Checks rule classes directly, without a running scene: level files are read from the test
 * resources path, profiles go through PlayerPrefs and back, and angles map to eight directions.
 * GameMode is built with null here, so these calls must work with no game behind them. The log
 * captured in m_Log is searched for the message about an unknown key.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that need no scene: GameMode's level files and settings, PlayerProfile's save and
/// load, GlobalDefines' angle sectors.
/// </summary>
public class RulesTests : TestBase
{
	public RulesTests()
	{
		// Each test in this class loads its files from TEST_RESOURCES, and xUnit builds a new
		// instance for each test, so the path is set before every one.
		Engine.ResourcesPath = TEST_RESOURCES;
	}

	[Fact]
	public void LoadGameModeFromFile_ReadsFlagsTimeNamesAndMask()
	{
		GameMode gameMode = new GameMode( null );
		gameMode.LoadGameModeFromFile( "GameModes/Flags" );

		Assert.True( gameMode.HasBomb() );
		Assert.False( gameMode.HasRocks() );
		Assert.True( gameMode.HasFuse() );			// any value but "0" is true
		Assert.Equal( -1, gameMode.GetRemainingTime() );
		Assert.Equal( 12, gameMode.GetTargetAmount() );
		Assert.Equal( "GameModes/Level_02", gameMode.GetNextLevel() );
		Assert.True( gameMode.HasNextLevel() );
		Assert.Equal( "Scenery/05", gameMode.GetNextScene() );
		Assert.Equal( "Maps/Map_01", gameMode.GetMap() );
		// An unknown key is logged and the load goes on, since the values asserted above are still
		// read from the same file.
		Assert.Contains( "Keyword not found:GM_UnknownKey", m_Log.ToString() );

		// The mask's first nine lines fill the last column
		Assert.True( gameMode.HasBack() );
		Assert.False( gameMode.GetBckTileWhite( 10, 0 ) );
		Assert.False( gameMode.GetBckTileWhite( 9, 0 ) );
		Assert.True( gameMode.GetBckTileWhite( 0, 0 ) );
		Assert.True( gameMode.GetBckTileWhite( 10, 1 ) );
	}

	[Fact]
	public void ArcadeAndPuzzleSettings_SetObjectiveUndoAndFallIn()
	{
		GameMode arcade = new GameMode( null );
		arcade.LoadGameModeFromFile( "GameModes/Arcade" );
		Assert.True( arcade.UndoResetEnabled() );			// objective 2 in the file
		// SetArcadeMapName(3) replaces the file's settings: level 3 gets 80 seconds and 9 targets,
		// its objective is all matches, undo is off and new pieces may fall in.
		arcade.SetArcadeMapName( 3 );
		Assert.Equal( 80, arcade.GetRemainingTime() );
		Assert.Equal( 9, arcade.GetTargetAmount() );
		Assert.Equal( GameMode.OBJECTIVE_ALL_MATCHES, arcade.GetObjective() );
		Assert.False( arcade.UndoResetEnabled() );
		Assert.True( arcade.MayNewElementsFallIn() );
		Assert.False( arcade.HasNextLevel() );

		GameMode puzzle = new GameMode( null );
		// A puzzle needs no file load: the map name alone sets the end-elements objective and a
		// predefined board, with undo on and no pieces falling in.
		puzzle.SetPuzzleMapName( "Puzzles/3" );
		Assert.Equal( GameMode.OBJECTIVE_END_ELEMENTS, puzzle.GetObjective() );
		Assert.True( puzzle.HasPredefined() );
		Assert.Equal( "Puzzles/3", puzzle.GetMap() );
		Assert.True( puzzle.UndoResetEnabled() );
		Assert.False( puzzle.MayNewElementsFallIn() );
	}

	[Fact]
	public void PlayerProfile_SavesAndLoadsThroughPlayerPrefs()
	{
		PlayerProfile saved = new PlayerProfile();
		saved.CreatyEmptyProfile( "Ann", GlobalDefines.LANGUAGE_DEUTSCH );
		saved.SwitchMusicState();
		saved.RegisterTrophyWon( 3 );
		saved.RegisterTrophyWon( 15 );
		saved.SetCurrentScene( "Scenery/05" );
		saved.SetCurrentLevel( "GameModes/Level_01" );
		saved.SetFinishedCorridors( 2 );
		saved.SetClickedCorridors( 6 );
		saved.RegisterNewFinishedPuzzle();
		// Slot 2 is written and then read into a fresh profile, so every value asserted below can
		// only come from PlayerPrefs.
		saved.SaveProfile( 2 );

		PlayerProfile loaded = new PlayerProfile();
		loaded.LoadProfile( 2 );
		Assert.Equal( "Ann", loaded.GetName() );
		Assert.Equal( GlobalDefines.LANGUAGE_DEUTSCH, loaded.GetLanguage() );
		Assert.False( loaded.GetMusicState() );
		Assert.True( loaded.GetSoundState() );
		Assert.True( loaded.HasWonTrophy( 3 ) );
		Assert.False( loaded.HasWonTrophy( 4 ) );
		Assert.Equal( 1, loaded.NumberOfTrophiesWon() );	// trophy 15 is not counted
		Assert.Equal( "Scenery/05", loaded.GetCurrentScene() );
		Assert.Equal( "GameModes/Level_01", loaded.GetCurrentLevel() );
		Assert.Equal( 2, loaded.GetFinishedCorridors() );
		Assert.Equal( 6, loaded.GetClickedCorridors() );
		Assert.Equal( 1, loaded.GetPuzzlesFinished() );
	}

	[Fact]
	public void PlayerProfile_MissingKeysGiveDefaults()
	{
		PlayerProfile profile = new PlayerProfile();
		profile.CreatyEmptyProfile( "Bo", GlobalDefines.LANGUAGE_ITALIAN );
		profile.SwitchSoundState();
		profile.RegisterTrophyWon( 0 );
		// Slot 4 was never saved, so loading it shows which fields keep their value in memory when
		// the key is missing, such as name and sound, and which are reset, such as scene, level,
		// language, trophies and puzzles.
		profile.LoadProfile( 4 );

		Assert.Equal( "Bo", profile.GetName() );			// a missing key keeps the value
		Assert.False( profile.GetSoundState() );
		Assert.Equal( "Scenery/00", profile.GetCurrentScene() );
		Assert.Equal( "none", profile.GetCurrentLevel() );
		Assert.Equal( GlobalDefines.LANGUAGE_ENGLISH, profile.GetLanguage() );
		Assert.False( profile.HasWonTrophy( 0 ) );			// a missing trophy reads as not won
		Assert.Equal( 0, profile.GetPuzzlesFinished() );
	}

	/// <summary>
	/// The cases place the sector edges: 22.5 still counts as east while 23 is northeast, and both
	/// -180 and 180 give west.
	/// </summary>
	[Theory]
	[InlineData( -180.0f, GlobalDefines.DIRECTION_07_W )]
	[InlineData( -112.5f, GlobalDefines.DIRECTION_06_SW )]
	[InlineData( -90.0f, GlobalDefines.DIRECTION_05_S )]
	[InlineData( -45.0f, GlobalDefines.DIRECTION_04_SE )]
	[InlineData( 22.5f, GlobalDefines.DIRECTION_03_E )]
	[InlineData( 23.0f, GlobalDefines.DIRECTION_02_NE )]
	[InlineData( 90.0f, GlobalDefines.DIRECTION_01_N )]
	[InlineData( 135.0f, GlobalDefines.DIRECTION_08_NW )]
	[InlineData( 180.0f, GlobalDefines.DIRECTION_07_W )]
	public void GetAngleDirection_MapsEachSector( float angle, int direction )
	{
		Assert.Equal( direction, GlobalDefines.GetAngleDirection( angle ) );
	}
}
