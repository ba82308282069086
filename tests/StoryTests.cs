using UnityEngine;
using Xunit;

/// <summary>
/// The story, played from a new profile to the credits through the start program.
/// </summary>
public class StoryTests : SceneTest
{
	private PlayerProfile Profile { get { return Game.CurrentPlayerProfile(); } }

	// Quits, starts again and opens Play → Relaxed, which resumes where the profile is
	private void RestartAndResume()
	{
		Restart();
		Do( "wait 1", "click 640 360", "wait 1", "click Button_02", "click Button_02", "wait 3" );
	}

	[Fact]
	public void Story_NewProfilePlaysFromTheFirstSceneToTheCredits()
	{
		NewProfile( "Alice" );
		Do( "click Button_02", "click Button_02", "wait 3" );			// Play, Relaxed
		string screen = Do( "screen" );
		Assert.Contains( "Subtitle_Text: \"Where am I?", screen );
		Assert.Contains( "Subtitle_Character: Adam01", screen );
		Assert.Contains( "BackgroundFeature: StartingRoom_Glasses", screen );
		Assert.Contains( "VoiceSource: S_00", Do( "sound" ) );

		// Subtitles, a hint left by its hot spot, the sound-only scene, the mail
		Do( "click Subtitle_Button", "wait 1", "click Subtitle_Button", "wait 2" );
		Assert.Contains( "Hint_Text0: \"Something shines", Do( "screen" ) );
		Do( "click 300 250" );
		Assert.Contains( "one-shot Door", Do( "sound" ) );
		Do( "wait 2" );
		Assert.Contains( "Tutorial_Image: Tut_00", Do( "screen" ) );
		Do( "click Center_Button", "wait 2" );
		screen = Do( "screen" );
		Assert.Contains( "TrophyWonPopUp: Trophy_10", screen );

		// Quit on the subtitle of a scene that starts a level: a restart shows that subtitle again
		Assert.Contains( "Subtitle_Text: \"The stones hold the lock.", screen );
		RestartAndResume();
		Assert.Contains( "Subtitle_Text: \"The stones hold the lock.", Do( "screen" ) );

		// A level with its tutorial, leading to a next level without one
		Do( "click Subtitle_Button", "wait 2" );
		Assert.Contains( "Tutorial_Image: Tut_13", Do( "screen" ) );
		Do( "click Center_Button", "wait 2" );
		Assert.Equal( "GameModes/Level_01", Profile.GetCurrentLevel() );

		// A restart in the middle of a level resumes into its tutorial, then its board
		RestartAndResume();
		Assert.Contains( "Tutorial_Image: Tut_13", Do( "screen" ) );
		Do( "click Center_Button", "wait 2" );
		Assert.True( InGame );
		PlayLevel( 40 );
		Assert.Equal( "GameModes/Level_02", Profile.GetCurrentLevel() );
		PlayLevel( 40 );
		Do( "wait 2" );
		Assert.Equal( "Scenery/06", Profile.GetCurrentScene() );
		Assert.Equal( "none", Profile.GetCurrentLevel() );

		// A restart resumes where the profile is
		RestartAndResume();
		Assert.Contains( "Subtitle_Text: \"The stones are gone.", Do( "screen" ) );
		Do( "click Subtitle_Button", "wait 2" );
		PlayLevel( 40 );
		Do( "wait 2", "click Subtitle_Button", "wait 3" );
		Assert.Equal( "Scenery/19", Profile.GetCurrentScene() );
		Assert.Contains( "Lock_01: Lock", Do( "screen" ) );

		// The first door by the mouse: its level, its return, and it is not taken again
		Do( "click 140 420", "wait 2", "click Subtitle_Button", "wait 2", "click Center_Button", "wait 2" );
		Assert.Equal( "GameModes/Door_0", Profile.GetCurrentLevel() );
		PlayLevel( 40 );
		Do( "wait 2" );
		Assert.Equal( "Scenery/Return_0_0", Profile.GetCurrentScene() );
		Do( "click Subtitle_Button", "wait 3", "click 140 420", "wait 2" );
		Assert.Equal( "Scenery/19", Profile.GetCurrentScene() );
		Assert.DoesNotContain( "Lock_01: Lock", Do( "screen" ) );

		// The other doors by the pad, then the final room and the end
		for( int door = 1; door < 6; door++ )
		{
			Do( "pad A", "wait 2", "pad A", "wait 2", "pad A", "wait 2" );
			Assert.Equal( "GameModes/Door_" + door, Profile.GetCurrentLevel() );
			PlayLevel( 40 );
			Do( "wait 2", "pad A", "wait 3" );
		}
		Assert.Equal( "GameModes/Final_13", Profile.GetCurrentLevel() );
		Assert.Contains( "Adam: Adam", Do( "screen" ) );
		float adam = GameObject.Find( "Adam" ).transform.localPosition.y;
		Do( "wait 0.5" );
		Assert.NotEqual( adam, GameObject.Find( "Adam" ).transform.localPosition.y );		// Adam moves
		Do( "pad A", "wait 2" );
		PlayLevel( 40 );
		Do( "wait 2" );
		Assert.Equal( "Scenery/Ending_0", Profile.GetCurrentScene() );
		Do( "pad A", "wait 3" );
		Assert.Contains( "Credits_Button", Do( "screen" ) );
		Assert.Equal( 0.0f, GameObject.Find( "ScreenFader" ).GetComponent<tk2dSprite>().color.a );	// the black cover is gone
		foreach( int trophy in new int[] { 0, 10, 11, 12, 13, 14, 15 } )
		{
			Assert.True( Profile.HasWonTrophy( trophy ), "trophy " + trophy );
		}
		Assert.Equal( "Scenery/Return_5_0", Profile.GetCurrentScene() );
		Assert.Equal( "GameModes/Final_13", Profile.GetCurrentLevel() );
	}
}
