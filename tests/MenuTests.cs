/*
 * Plays the menus end to end by handing Do a list of text commands, such as clicks on named
 * objects or screen points, pad and stick input, typed text, key presses and waits, then asserting
 * on the screen or sound listing it returns as text. Most tests first create a profile named Ann
 * with NewProfile and start from the main menu, where Button_02_Text reading "Play" serves as the
 * sign of being back there. Saved state is checked through Restart, sometimes after writing
 * PlayerPrefs keys directly, so what shows after the restart comes only from what was stored
 * before it. Pop-ups and screen changes are asserted only after enough simulated time has passed
 * for them to come or go.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The menu jobs through the start program: start, profiles, menus, options, languages, trophies,
/// credits, the console's system menu, the back key, and the buttons' rules.
/// </summary>
public class MenuTests : SceneTest
{
	[Fact]
	public void Start_ShowsTheLogosThenProfilesOrTheMainMenu()
	{
		Assert.Contains( "Logo_01: Logo_01", Do( "wait 1", "screen" ) );
		Assert.Contains( "Logo_02: Logo_02", Do( "wait 3", "screen" ) );
		// A click at a screen point leads on from the logos, and with no saved profile the next
		// screen is the players list rather than the main menu.
		Do( "click 640 360", "wait 1" );
		Assert.Contains( "Profile_Header: \"Players\"", Do( "screen" ) );	// no profile yet

		// Profile_Button_03 opens the on-screen keyboard for a new name and Profile_Button_01
		// takes it. After Restart, pad A reaches the main menu, whose welcome text shows the
		// stored profile.
		Do( "click Profile_Button_03", "type Ann", "enter", "click Profile_Button_01", "wait 1" );
		Restart();
		Do( "wait 1", "pad A", "wait 1" );
		Assert.Contains( "ChangePlayer_Click: \"Welcome, Ann\"", Do( "screen" ) );
	}

	[Fact]
	public void Profiles_AreCreatedSelectedCancelledAndDeleted()
	{
		NewProfile( "ABCDEFGHIJKLMNOPQRSTUVWXY" );
		Assert.Contains( "\"Welcome, ABCDEFGHIJKLMNOPQRST\"", Do( "screen" ) );	// cut to 20

		// Every profile change goes through ChangePlayerPopUp: clicking a line's highlight selects
		// it, Button_01 takes it and Button_02 cancels, so the welcome text names whoever was last
		// taken.
		Do( "click ChangePlayerPopUp", "click Profile_Button_03", "type Bob", "enter", "click Profile_Button_01", "wait 1" );
		Assert.Contains( "\"Welcome, Bob\"", Do( "screen" ) );
		Do( "click ChangePlayerPopUp", "click Profile_TextLine_01_Highlight", "click Profile_Button_01", "wait 1" );
		Assert.Contains( "\"Welcome, ABCDEFGHIJKLMNOPQRST\"", Do( "screen" ) );
		Do( "click ChangePlayerPopUp", "click Profile_TextLine_02_Highlight", "click Profile_Button_02", "wait 1" );
		Assert.Contains( "\"Welcome, ABCDEFGHIJKLMNOPQRST\"", Do( "screen" ) );		// cancelled

		Do( "click ChangePlayerPopUp", "click Profile_TextLine_02_Highlight", "click Profile_Button_04" );
		Assert.Contains( "DeleteQuestion_Text: \"Delete this player?\"", Do( "screen" ) );
		Do( "click DeleteQuestion_Button_02" );
		Assert.Contains( "Profile_TextLine_02: \"Bob\"", Do( "screen" ) );
		Do( "click Profile_Button_04", "click DeleteQuestion_Button_01" );
		Assert.DoesNotContain( "Bob", Do( "screen" ) );

		// Adding P2 to P5 fills the list to five, after which Profile_Button_03 is drawn at 0.4
		// alpha and opens no keyboard.
		for( int i = 2; i <= 5; i++ )
		{
			Do( "click Profile_Button_03", "type P" + i, "enter" );
		}
		Assert.Contains( "Profile_TextLine_05: \"P5\"", Do( "screen" ) );
		Assert.Equal( 0.4f, GameObject.Find( "Profile_Button_03" ).GetComponent<tk2dSprite>().color.a );
		Assert.Contains( "No on-screen keyboard is open.", Do( "click Profile_Button_03", "type P6" ) );	// at most five

		// Deleting a profile above the active one (P5), then cancelling, keeps P5
		Do( "click Profile_TextLine_01_Highlight", "click Profile_Button_04", "click DeleteQuestion_Button_01", "click Profile_Button_02", "wait 1" );
		Assert.Contains( "\"Welcome, P5\"", Do( "screen" ) );
	}

	[Fact]
	public void MainAndPlayMenus_WorkByMouseAndByPad()
	{
		NewProfile( "Ann" );
		Assert.Contains( "Button_01_Text: \"Story\"", Do( "click Button_02", "screen" ) );
		Assert.Contains( "Button_02_Text: \"Play\"", Do( "click Button_05", "screen" ) );

		// The pad's cursor: down to Options, A; B goes back
		Do( "pad down" );
		// One pad step down puts the highlight at Button_03's height, and pad A there opens the
		// options, whose Button_02 is the music switch.
		Assert.Equal( GameObject.Find( "Button_03" ).transform.position.y, GameObject.Find( "OUYA_ButtonHighlight" ).transform.position.y );
		Assert.Contains( "Button_02_Text: \"Music: on\"", Do( "pad A", "screen" ) );
		Assert.Contains( "Button_02_Text: \"Play\"", Do( "pad B", "screen" ) );
		// Pad A opens the options again, and four steps down reach its Back entry, which returns
		// to the main menu just as B did.
		Do( "pad A", "pad down", "pad down", "pad down", "pad down" );
		Assert.Contains( "Button_02_Text: \"Play\"", Do( "pad A", "screen" ) );	// Back
	}

	[Fact]
	public void Options_SwitchMusicAndSound_KeptInTheProfile()
	{
		NewProfile( "Ann" );
		// Music at volume 0.80 means on and 0.00 means off; the sound switch is checked only by
		// its label.
		Do( "click Button_03" );
		Assert.Contains( "MusicSource: MainMenu playing at volume 0.80", Do( "sound" ) );
		Assert.Contains( "Button_02_Text: \"Music: off\"", Do( "click Button_02", "screen" ) );
		Assert.Contains( "MusicSource: MainMenu playing at volume 0.00", Do( "sound" ) );
		Assert.Contains( "Button_03_Text: \"Sound: off\"", Do( "click Button_03", "screen" ) );

		Do( "click Button_05" );							// back to the main menu, which saves
		Restart();
		// After the restart both switches must read off and the music must stay silent, which
		// shows both states were read back from the saved profile; switching music on then
		// restores 0.80.
		Do( "wait 1", "pad A", "wait 1", "click Button_03" );
		string screen = Do( "screen" );
		Assert.Contains( "Button_02_Text: \"Music: off\"", screen );
		Assert.Contains( "Button_03_Text: \"Sound: off\"", screen );
		Assert.Contains( "MusicSource: MainMenu playing at volume 0.00", Do( "sound" ) );
		Do( "click Button_02" );
		Assert.Contains( "MusicSource: MainMenu playing at volume 0.80", Do( "sound" ) );

		// The story's music comes in by a cross-fade, its voice with it
		Do( "click Button_05", "click Button_02", "click Button_02" );
		// Right after the story starts, both music sources play at once; two seconds later the
		// main menu track has stopped and the story track is at its full 0.80.
		string fading = Do( "sound" );
		Assert.Contains( "MusicSource: MainMenu playing", fading );
		Assert.Contains( "MusicSource2: Relaxed playing", fading );
		string faded = Do( "wait 2", "sound" );
		Assert.Contains( "MusicSource: MainMenu not playing", faded );
		Assert.Contains( "MusicSource2: Relaxed playing at volume 0.80", faded );
		Assert.Contains( "VoiceSource: S_00", faded );
	}

	[Fact]
	public void Language_EachOfTheFiveChangesTheTexts()
	{
		NewProfile( "Ann" );
		Do( "click Button_03", "click Button_04" );
		Assert.Contains( "Language_TextLine_01_Highlight: Highlight", Do( "screen" ) );
		string[] back = { "Retour", "Zurück", "Indietro", "Vissza" };
		string[] close = { "Fermer", "Schließen", "Chiudi", "Bezár" };
		string[] quit = { "Quitter ce niveau ?", "Level verlassen?", "Uscire dal livello?", "Kilépsz a pályáról?" };
		// The cursor starts on the first line once the pop-up is in
		for( int i = 0; i < 4; i++ )
		{
			// Each pass moves i + 1 lines down from the first, so i = 0 picks the second language
			// and i = 3 the fifth. Each language is checked by three labels, one of them on the
			// safety question, which is not on screen at that point.
			for( int down = 0; down <= i; down++ )
			{
				Do( "pad down" );
			}
			Do( "pad A", "wait 1" );
			Assert.Contains( "Button_05_Text: \"" + back[i] + "\"", Do( "screen" ) );
			Assert.Equal( close[i], Text( "Center_Button_Text" ) );
			Assert.Equal( quit[i], Text( "SafetyQuestion_Text" ) );
			Do( "click Button_04" );
		}
		// Pad A on the first line, with no step down, brings back the English texts, including the
		// welcome line outside the options.
		Do( "pad A", "wait 1" );
		Assert.Contains( "Button_05_Text: \"Back\"", Do( "screen" ) );
		Assert.Equal( "Welcome, Ann", Text( "ChangePlayer_Click" ) );
	}

	[Fact]
	public void Trophies_ShowWonAndBlankTrophiesGroupTextsAndTheCount()
	{
		NewProfile( "Ann" );
		// The trophy keys are written for profile 0 straight into PlayerPrefs before Restart, so
		// the trophies screen reads three trophies as won, shown as "3/15" in Trophy_SubText.
		PlayerPrefs.SetInt( "Profile_0_Trophy_2", 1 );
		PlayerPrefs.SetInt( "Profile_0_Trophy_5", 1 );
		PlayerPrefs.SetInt( "Profile_0_Trophy_11", 1 );
		Restart();
		Do( "wait 1", "pad A", "wait 1", "click Button_04" );
		string screen = Do( "screen" );
		Assert.Contains( "Trophy_2: Trophy_2", screen );
		// Trophies not won show the Trophy_blank sprite, and their text lines still carry their
		// names.
		Assert.Contains( "Trophy_0: Trophy_blank", screen );
		Assert.Contains( "Trophy_0_Text: \"Relaxed trophy\"", screen );
		Assert.Contains( "Trophy_1_Text: \"Arcade: level 8 reached\"", screen );
		Assert.Contains( "Trophy_4_Text: \"Combo: 11 in one move\"", screen );
		Assert.Contains( "Trophy_7_Text: \"Puzzle trophies\"", screen );
		Assert.Contains( "Trophy_10_Text: \"Story: the corridor\"", screen );
		Assert.Contains( "Trophy_SubText: \"3/15\"", screen );
		// Trophies_Button leads back to the main menu.
		Assert.Contains( "Button_02_Text: \"Play\"", Do( "click Trophies_Button", "screen" ) );
	}

	[Fact]
	public void Credits_WinTrophy15_ItsPopUpShowsOnceAndGoes()
	{
		NewProfile( "Ann" );
		// Opening the credits with Button_05 wins trophy 15 at once, and its pop-up is on screen a
		// second later.
		Assert.Contains( "TrophyWonPopUp: Trophy_15", Do( "click Button_05", "wait 1", "screen" ) );
		Assert.True( Game.CurrentPlayerProfile().HasWonTrophy( 15 ) );
		// Twelve seconds on, the pop-up has left the scene, so GameObject.Find returns null.
		Do( "wait 12" );
		Assert.Null( GameObject.Find( "TrophyWonPopUp" ) );
		Do( "click Credits_Button", "click Button_05", "wait 1" );
		Assert.Null( GameObject.Find( "TrophyWonPopUp" ) );			// won again: no pop-up
	}

	[Fact]
	public void SystemMenu_PausesAndResumesTheMusic()
	{
		NewProfile( "Ann" );
		// The pause and resume commands stand for the console's system menu; the main menu music
		// stops and starts again with them.
		Assert.Contains( "MusicSource: MainMenu not playing", Do( "pause", "sound" ) );
		Assert.Contains( "MusicSource: MainMenu playing", Do( "resume", "sound" ) );
	}

	[Fact]
	public void BackKey_LeavesSubMenusAndQuitsFromTheMainMenu()
	{
		NewProfile( "Ann" );
		// Each of the four sub-screens, the player pop-up included, is left by escape and reaches
		// the main menu after a second's wait.
		foreach( string menu in new string[] { "Button_02", "Button_03", "Button_04", "ChangePlayerPopUp" } )
		{
			Do( "click " + menu, "key escape", "wait 1" );
			Assert.Contains( "Button_02_Text: \"Play\"", Do( "screen" ) );
		}
		// Escape on the main menu itself sets Engine.QuitRequested instead of going further back.
		Assert.False( Engine.QuitRequested );
		Do( "key escape" );
		Assert.True( Engine.QuitRequested );
	}

	[Fact]
	public void Buttons_HitOnlyInsideTheirArea()
	{
		NewProfile( "Ann" );
		Do( "click 640 513" );							// just above Button_02
		Assert.Contains( "Button_02_Text: \"Play\"", Do( "screen" ) );
		// Two pixels lower, at y 511, the click falls inside Button_02 and opens the play menu, so
		// the button's edge lies between these two points.
		Do( "click 640 511" );
		Assert.Contains( "Button_01_Text: \"Story\"", Do( "screen" ) );
	}

	[Fact]
	public void Store_AnswersUnpaid_TheFailedScreenLeadsBack()
	{
		NewProfile( "Ann" );
		// The purchase request for full_version is answered as unpaid, so a second later the
		// failure screen shows, and its button returns to the main menu.
		OuyaSDK.requestPurchase( (OuyaSDK.Purchasable)"full_version" );
		Assert.Contains( "PurchaseFailed_Text: \"The purchase failed.\"", Do( "wait 1", "screen" ) );
		Assert.Contains( "Button_02_Text: \"Play\"", Do( "click PurchaseFailed_Button_01", "wait 1", "screen" ) );
	}

	[Fact]
	public void Decorations_SunraysTurnAndDustCircles()
	{
		NewProfile( "Ann" );
		// Both decorations move each frame, so one second changes the sunrays' angle and the
		// dust's x; the dust stays 40 units from its parent's origin, checked to three decimals.
		float angle = GameObject.Find( "Nature_Sunrays" ).transform.localRotation.eulerZ;
		Vector3 dust = GameObject.Find( "Dust" ).transform.localPosition;
		Do( "wait 1" );
		Assert.NotEqual( angle, GameObject.Find( "Nature_Sunrays" ).transform.localRotation.eulerZ );
		Assert.NotEqual( dust.x, GameObject.Find( "Dust" ).transform.localPosition.x );
		dust = GameObject.Find( "Dust" ).transform.localPosition;
		Assert.Equal( 40.0, System.Math.Sqrt( dust.x * dust.x + dust.y * dust.y ), 3 );
	}
}
