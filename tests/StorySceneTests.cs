using UnityEngine;
using Xunit;

/// <summary>
/// StoryScene's loading and flow on small scene and level files, through the scene's GameManager.
/// </summary>
public class StorySceneTests : SceneTest
{
	private const string DATA = "../Data/Story/";

	private StoryScene Load( string scene )
	{
		StoryScene storyScene = new StoryScene( Game );
		storyScene.LoadSceneFromFile( DATA + scene );
		return storyScene;
	}

	[Fact]
	public void SubtitleScene_LeadsToItsNextScene()
	{
		StoryScene scene = Load( "Sub" );

		Assert.True( scene.IsSubtitleUsed() );
		Assert.False( scene.AreHotSpotsUsed() );
		Assert.Equal( "Next", scene.GetSubtitleText() );
		Assert.Equal( GlobalDefines.CHARACTER_SOPHIE_01, scene.GetCharacter() );
		Assert.Equal( "Starting Room", scene.GetBackgroundName() );
		Assert.Equal( 2, scene.GetBackgroundFeature() );
		Assert.Equal( "Voice/Test.ogg", scene.PlaySnd() );
		Assert.Equal( "none", scene.GetLevelFileName() );
		Assert.False( scene.StartGameMode() );

		scene.RegisterPlayerInput( GlobalDefines.STORYSCENE_INTERACTION_SUB_NEXT );
		Assert.Equal( DATA + "Spots", scene.NextScene() );
		Assert.Equal( DATA + "Sub", scene.GetSceneFileName() );
	}

	[Fact]
	public void HotSpotScene_LeadsByItsHotSpots()
	{
		StoryScene scene = Load( "Spots" );

		Assert.True( scene.AreHotSpotsUsed() );
		Assert.True( scene.HotSpotUsed( 2 ) );
		Assert.False( scene.HotSpotUsed( 1 ) );
		Assert.Equal( 600.0f, scene.GetHotSpotPosition( 2 ).x );
		Assert.Equal( 150.0f, scene.GetHotSpotWidthAndHeight().y );
		Assert.True( scene.IsInCorridor() );

		scene.RegisterPlayerInput( GlobalDefines.STORYSCENE_INTERACTION_HOTSPOT_2 );
		Assert.Equal( DATA + "WithLevel", scene.NextScene() );
		scene.RegisterPlayerInput( GlobalDefines.STORYSCENE_INTERACTION_HOTSPOT_0 );
		Assert.Equal( DATA + "Sub", scene.NextScene() );
		// A hot spot without its own scene leads to the scene's next one
		scene.RegisterPlayerInput( GlobalDefines.STORYSCENE_INTERACTION_HOTSPOT_1 );
		Assert.Equal( DATA + "Spots", scene.NextScene() );
	}

	[Fact]
	public void SceneWithLevel_StartsItInTheTutorialLayoutThenInGame()
	{
		StoryScene scene = Load( "WithLevel" );
		Assert.True( scene.StartGameMode() );

		StoryScene tutorial = scene.GetSceneCopyWithStartedGameMode();
		Assert.True( tutorial.UsesTutorial() );
		Assert.True( tutorial.IsAboutToShowGame() );
		Assert.False( tutorial.StartGameMode() );
		Assert.Equal( DATA + "WithLevel", tutorial.GetSceneFileName() );
		Assert.Equal( DATA + "Level_Tut", tutorial.GetLevelFileName() );
		Assert.Equal( "FinalRoom", tutorial.GetBackgroundName() );
		Assert.Equal( "none", tutorial.PlaySnd() );
		Assert.Equal( "Relaxed", tutorial.GetMusic() );
		Assert.Equal( "Tut_00", tutorial.GetTutorialImage() );
		Assert.NotEqual( string.Empty, tutorial.GetTutorialText() );

		StoryScene ingame = tutorial.GetSceneCopyWithInGameMode();
		Assert.True( ingame.IsInGame() );
		Assert.False( ingame.IsAboutToShowGame() );
		Assert.Equal( GameMode.OBJECTIVE_ALL_MATCHES, ingame.GetGameMode().GetObjective() );

		// The profile resumes into the level the same way
		StoryScene resumed = new StoryScene( Game );
		resumed.LoadSceneFromFileWithLevel( DATA + "WithLevel", DATA + "Level_Tut" );
		Assert.True( resumed.IsAboutToShowGame() );
		Assert.Equal( DATA + "Level_Tut", resumed.GetLevelFileName() );
	}

	[Fact]
	public void WonLevel_GoesToTheNextLevelElseToTheLevelsScene()
	{
		StoryScene first = Load( "WithLevel" ).GetSceneCopyWithStartedGameMode().GetSceneCopyWithInGameMode();
		first.RegisterPlayerInput( GlobalDefines.STORYSCENE_INTERACTION_INGAME_FINISH );
		Assert.True( first.IngameFinishStaysIngame() );
		Assert.Equal( DATA + "Level_End", first.NextLevel() );

		// A level without a tutorial starts in game
		StoryScene last = first.GetSceneCopyWithStartedGameMode( first.NextLevel() );
		Assert.True( last.IsInGame() );
		Assert.Equal( "continue", last.GetMusic() );
		last.RegisterPlayerInput( GlobalDefines.STORYSCENE_INTERACTION_INGAME_FINISH );
		Assert.False( last.IngameFinishStaysIngame() );
		Assert.Equal( DATA + "Sub", last.NextScene() );
	}

	[Fact]
	public void PuzzleAndArcadeScenes_MoveOnToTheNextOne()
	{
		StoryScene puzzle = new StoryScene( Game );
		puzzle.LoadPuzzleScene( 3 );
		Assert.True( puzzle.IsAboutToShowGame() );
		Assert.Equal( "Tut_02", puzzle.GetTutorialImage() );
		Assert.Equal( "Puzzles/3", puzzle.GetGameMode().GetMap() );
		StoryScene puzzleInGame = puzzle.GetSceneCopyWithInGameMode();
		Assert.True( puzzleInGame.IngameFinishStaysIngame() );
		Assert.Equal( "Puzzles/4", puzzleInGame.GetSceneCopyWithNextPuzzleMode().GetGameMode().GetMap() );

		StoryScene arcade = new StoryScene( Game );
		arcade.LoadArcadeScene( 1 );
		Assert.True( arcade.IsAboutToShowGame() );
		Assert.Equal( "Tut_13", arcade.GetTutorialImage() );
		GameMode levelOne = arcade.GetGameMode();
		GameMode levelTwo = arcade.GetSceneCopyWithInGameMode().GetSceneCopyWithNextArcadeMode().GetGameMode();
		Assert.True( levelTwo.GetRemainingTime() > levelOne.GetRemainingTime() );
		Assert.True( levelTwo.GetTargetAmount() > levelOne.GetTargetAmount() );
	}
}
