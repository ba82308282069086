/*
 * Plays arcade and puzzle mode from the main menu through Do commands, letting PlayLevel finish
 * each level and reading time, target and level texts to check how levels advance. The arcade test
 * climbs to level 12, then lets the clock run out twice to check that a retry starts again from
 * level 1's values. The puzzle test seeds the saved puzzle count through PlayerPrefs and restarts,
 * so each pass opens at puzzle 10, 25 or 50.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Arcade and puzzles through the start program.
/// </summary>
public class ModeTests : SceneTest
{
	[Fact]
	public void Arcade_LevelsGrowTrophiesAt4812_TimesUpRetriesOrQuits()
	{
		NewProfile( "Ann" );
		Do( "click Button_02", "click Button_03", "wait 1" );
		Assert.Contains( "Tutorial_Image: Tut_13", Do( "screen" ) );
		Assert.Contains( "Hurry, the time runs.", Text( "Center_Text" ) );

		// Index 0 stays zero so that level 1's comparison holds; every later level must give
		// strictly more time and a strictly larger target than the one before it.
		int[] times = new int[12], targets = new int[12];
		for( int level = 1; level <= 11; level++ )
		{
			Assert.Equal( "Level " + level, Text( "Ingame_LevelText" ) );
			Do( "click Center_Button", "wait 1" );
			GameMode gameMode = CurrentScene.GetGameMode();
			times[level] = gameMode.GetRemainingTime();
			targets[level] = gameMode.GetTargetAmount();
			Assert.True( times[level] > times[level - 1] && targets[level] > targets[level - 1] );
			PlayLevel( 100 );
			Do( "wait 1" );
			// Trophy 1 is held from level 3 onwards and trophy 2 from level 7, read after the wait
			// that follows each level.
			Assert.Equal( level >= 3, Game.CurrentPlayerProfile().HasWonTrophy( 1 ) );
			Assert.Equal( level >= 7, Game.CurrentPlayerProfile().HasWonTrophy( 2 ) );
		}
		Assert.Equal( "Level 12", Text( "Ingame_LevelText" ) );
		Assert.True( Game.CurrentPlayerProfile().HasWonTrophy( 3 ) );

		// Time's up: retry from level 1's time and target, then level 2's; then quit
		Do( "click Center_Button" );
		int time = CurrentScene.GetGameMode().GetRemainingTime();
		// Waiting four seconds past the remaining time makes sure the clock has run out before the
		// times-up screen is read.
		Do( "wait " + ( time + 4 ) );
		Assert.Contains( "TimesUp_Text: \"Try again?\"", Do( "screen" ) );
		Do( "click TimesUp_Button_01", "wait 1" );
		Assert.Equal( "Level 1", Text( "Ingame_LevelText" ) );
		Assert.True( InGame );
		Assert.Equal( times[1], CurrentScene.GetGameMode().GetRemainingTime() );
		Assert.Equal( targets[1], CurrentScene.GetGameMode().GetTargetAmount() );
		PlayLevel( 100 );
		Do( "wait 1" );
		Assert.Equal( "Level 2", Text( "Ingame_LevelText" ) );
		Do( "click Center_Button", "wait 1" );
		Assert.Equal( times[2], CurrentScene.GetGameMode().GetRemainingTime() );
		Assert.Equal( targets[2], CurrentScene.GetGameMode().GetTargetAmount() );
		Do( "wait " + ( times[2] + 4 ), "click TimesUp_Button_02", "wait 1" );
		Assert.Contains( "Button_02_Text: \"Play\"", Do( "screen" ) );
	}

	[Fact]
	public void Puzzles_TutorialThenBoard_CountedTrophiesAt102550_ThenTheFinishedScreen()
	{
		NewProfile( "Ann" );
		foreach( int puzzle in new int[] { 10, 25, 50 } )
		{
			// Storing puzzle minus one as finished makes the puzzle under test the next one to
			// open: storing 9, for example, opens puzzle 10.
			PlayerPrefs.SetInt( "Profile_0_Puzzles", puzzle - 1 );
			Restart();
			Do( "wait 1", "pad A", "wait 1", "click Button_02", "click Button_04", "wait 1" );
			string screen = Do( "screen" );
			Assert.Contains( "Tutorial_Image: Tut_02", screen );
			Assert.Contains( "Center_Text: \"Puzzle " + puzzle + ": empty the board.\"", screen );
			Assert.Equal( "Level " + puzzle, Text( "Ingame_LevelText" ) );
			Do( "click Center_Button", "wait 1" );
			if( puzzle == 50 )
			{
				// Reset brings the board back
				string start = Player.Board();
				PlayMove();
				Assert.NotEqual( start, Player.Board() );
				Do( "click Ingame_Button_02", "wait 1" );
				Assert.Equal( start.Replace( "*", " " ), Player.Board().Replace( "*", " " ) );
			}
			PlayLevel( 10 );
			Do( "wait 1" );
			// puzzle % 50 gives 10, 25 and then 0, so after the fiftieth puzzle the finished count
			// starts over, which matches the finished screen leading back to puzzle 1.
			Assert.Equal( puzzle % 50, Game.CurrentPlayerProfile().GetPuzzlesFinished() );
			Assert.True( Game.CurrentPlayerProfile().HasWonTrophy( 7 ) );
			Assert.Equal( puzzle >= 25, Game.CurrentPlayerProfile().HasWonTrophy( 8 ) );
			Assert.Equal( puzzle >= 50, Game.CurrentPlayerProfile().HasWonTrophy( 9 ) );
			if( puzzle < 50 )
			{
				Assert.Equal( "Level " + ( puzzle + 1 ), Text( "Ingame_LevelText" ) );		// the next puzzle
			}
		}
		Assert.Contains( "PuzzleFinished_Text: \"All fifty puzzles solved!", Do( "wait 1", "screen" ) );
		Do( "click PuzzleFinished_Button", "wait 1", "click Button_02", "click Button_04", "wait 1" );
		Assert.Contains( "Center_Text: \"Puzzle 1: empty the board.\"", Do( "screen" ) );
	}
}
