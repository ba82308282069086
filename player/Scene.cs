//
// The start program's scene: every object the game's scripts look up by name, with the components
// and children they take from it, and the prefabs named in GameManager's and IngameField's public
// fields. It stands in for the engine's scene file. There is no art: sprites carry names only.
//

using UnityEngine;

public static class Scene
{
	#region Helpers

	/// <summary>
	/// x and y are set after parenting, so they are relative to the parent, or world coordinates
	/// when there is none; z starts at 0.
	/// </summary>
	private static GameObject Obj( string name, GameObject parent, float x, float y )
	{
		GameObject go = new GameObject( name );
		if( parent != null )
		{
			go.transform.parent = parent.transform;
		}
		go.transform.localPosition = new Vector3( x, y, 0.0f );
		return go;
	}

	private static GameObject AddSprite( GameObject go, string spriteName )
	{
		tk2dSprite sprite = go.AddComponent<tk2dSprite>();
		// The sprite id is looked up from the name, which is all that Screen and Board later read
		// back through GetSpriteName.
		sprite.spriteId = sprite.GetSpriteIdByName( spriteName );
		return go;
	}

	private static GameObject Sprite( string name, GameObject parent, float x, float y, string spriteName )
	{
		return AddSprite( Obj( name, parent, x, y ), spriteName );
	}

	private static GameObject Text( string name, GameObject parent, float x, float y )
	{
		GameObject go = Obj( name, parent, x, y );
		go.AddComponent<tk2dTextMesh>();
		return go;
	}

	// A sprite button with its text and the text's shadow
	private static GameObject Button( string name, GameObject parent, float x, float y, float width, float height, string textName )
	{
		// The clickable area is width × height around the button's world position. With a
		// textName, the text sits at the centre and its _Shadow copy 2 right and 2 down.
		GameObject go = Sprite( name, parent, x, y, "Button" );
		go.AddComponent<ClickableTK2DSpriteButton>().ButtonSize = new Vector2( width, height );
		if( textName != null )
		{
			Text( textName, go, 0.0f, 0.0f );
			Text( textName + "_Shadow", go, 2.0f, -2.0f );
		}
		return go;
	}

	// A pop-up waits at its off-screen position until it scrolls in
	private static GameObject PopUp( string name, float onX, float onY, float offX, float offY )
	{
		// The pop-up is created at its off-screen x and y, then moved to the scroller's start with
		// z 3. That is nearer than the background's 50, so Screen never treats it as behind.
		GameObject go = Obj( name, null, offX, offY );
		PopUpScroller scroller = go.AddComponent<PopUpScroller>();
		scroller.START_POSITION_OFFSCREEN = new Vector3( offX, offY, 3.0f );
		scroller.END_POSITION_ONSCREEN = new Vector3( onX, onY, 3.0f );
		// Its children start off-screen with it, so Screen skips them and click refuses them until
		// it scrolls in. For example, Ingame_Button_01 at local (520, 90) under Ingame at (640,
		// -400) is at world (1160, -310).
		go.transform.position = scroller.START_POSITION_OFFSCREEN;
		return go;
	}

	private static GameObject Prefab( string name, string spriteName )
	{
		// Prefabs come from Engine.CreatePrefab and get a sprite only when spriteName is given.
		GameObject go = Engine.CreatePrefab( name );
		return spriteName == null ? go : AddSprite( go, spriteName );
	}

	private static GameObject Particles( string name, GameObject parent )
	{
		// With a parent, the particle system is a child object of it; without one, it is a prefab
		// of its own.
		GameObject go = parent == null ? Prefab( name, null ) : Obj( name, parent, 0.0f, 0.0f );
		go.AddComponent<ParticleSystem>();
		return go;
	}

	// Sunrays turn once a minute
	private static GameObject Sunrays( string name )
	{
		GameObject go = Prefab( name, name );
		go.transform.localPosition = new Vector3( 640.0f, 600.0f, 0.0f );
		go.AddComponent<Helper_RotateObject>().TimeForOneCircle = 60.0f;
		return go;
	}

	#endregion



	#region Scene

	public static void Build()
	{
		// The camera sits at (640, 360), the on-screen position most pop-ups scroll to.
		Obj( "tk2dCamera", null, 640.0f, 360.0f ).AddComponent<Camera>();
		Obj( "InputHelper", null, 0.0f, 0.0f ).AddComponent<InputHelper>();

		GameObject soundManager = Obj( "SoundManager", null, 0.0f, 0.0f );
		// The five audio sources are children of SoundManager and all exist before the
		// SoundManager component is added.
		foreach( string source in new string[] { "SoundSource", "MusicSource", "MusicSource2", "VoiceSource", "VoiceSource2" } )
		{
			Obj( source, soundManager, 0.0f, 0.0f ).AddComponent<AudioSource>();
		}
		soundManager.AddComponent<SoundManager>();

		// Anything farther than the background (z 50) is hidden behind it
		Sprite( "Background", null, 640.0f, 360.0f, "none" ).transform.localPosition = new Vector3( 640.0f, 360.0f, 50.0f );

		GameObject logos = Obj( "Logos", null, 640.0f, 360.0f );
		logos.AddComponent<Helper_GameObjectKiller>();
		// Logo_01 to Logo_03 start fully transparent, so Screen does not list them; each carries a
		// ScreenFader with white as its fade colour.
		for( int i = 1; i <= 3; i++ )
		{
			GameObject logo = Sprite( "Logo_0" + i, logos, 0.0f, 0.0f, "Logo_0" + i );
			logo.GetComponent<tk2dSprite>().color = new Color( 1.0f, 1.0f, 1.0f, 0.0f );
			logo.AddComponent<ScreenFader>().FADE_COLOR = Color.white;
		}

		// BuildIngame must run before AssignPrefabs below, which finds Ingame_Frame and its
		// IngameField by name.
		BuildIngame();
		BuildMenus();
		BuildStoryPopUps();
		BuildPurchasePopUps();

		// Both highlights are parked at x -1000, off the screen, so Screen does not list them and
		// click refuses them.
		Sprite( "OUYA_ButtonHighlight", null, -1000.0f, 0.0f, "OUYA_ButtonHighlight" );
		Sprite( "OUYA_PlayerPopUpHighlight", null, -1000.0f, 0.0f, "OUYA_PlayerPopUpHighlight" );

		// The black cover is on top of everything at the start
		GameObject fader = Sprite( "ScreenFader", null, 640.0f, 360.0f, "Black" );
		fader.GetComponent<tk2dSprite>().color = new Color( 0.0f, 0.0f, 0.0f, 1.0f );
		fader.AddComponent<ScreenFader>();

		// GameManager is created after every named object, and its prefab fields are filled right
		// after it is added.
		GameManager gameManager = Obj( "GameManager", null, 0.0f, 0.0f ).AddComponent<GameManager>();
		AssignPrefabs( gameManager, GameObject.Find( "Ingame_Frame" ).GetComponent<IngameField>() );
	}

	private static void BuildIngame()
	{
		// The board and its buttons scroll in and out together
		GameObject ingame = PopUp( "Ingame", 640.0f, 360.0f, 640.0f, -400.0f );
		// The four buttons stack from y 180 down in steps of 90. Ingame_Button_04 is on top and
		// has no text, followed by 01, 02 and 03 at 90, 0 and -90.
		string[] buttons = { "Ingame_Button_04", "Ingame_Button_01", "Ingame_Button_02", "Ingame_Button_03" };
		for( int i = 0; i < buttons.Length; i++ )
		{
			Button( buttons[i], ingame, 520.0f, 180.0f - 90.0f * i, 200.0f, 70.0f, i == 0 ? null : buttons[i] + "_Text" );
		}

		GameObject frame = Obj( "Ingame_Frame", ingame, -40.0f, 0.0f );
		// Pieces go under Ingame_Elements and tiles under the Row objects, all at the frame's
		// origin. Both therefore use one local grid, which Board turns back into cells.
		Obj( "Ingame_Elements", frame, 0.0f, 0.0f );
		for( int y = 0; y < GlobalDefines.NUMBER_OF_ROWS; y++ )
		{
			GameObject row = Obj( "Row_" + y, frame, 0.0f, 0.0f );
			for( int x = 0; x < GlobalDefines.NUMBER_OF_COLS; x++ )
			{
				// Tile x, y sits at FIRST_COL_X_POS + COL_SPACING·x and FIRST_ROW_Y_POS +
				// ROW_SPACING·y, the formula Board inverts; every tile starts hidden.
				Sprite( "Tile_" + x + "_" + y, row, GlobalDefines.FIRST_COL_X_POS + GlobalDefines.COL_SPACING * x, GlobalDefines.FIRST_ROW_Y_POS + GlobalDefines.ROW_SPACING * y, "Tile" ).renderer.enabled = false;
			}
		}
		foreach( string bar in new string[] { "Ingame_TimeBar", "Ingame_ProgressBar" } )
		{
			GameObject barObject = Sprite( bar, frame, 0.0f, bar == "Ingame_TimeBar" ? 330.0f : -330.0f, bar );
			// The _Fill child carries the clipped sprite that Screen reports as a percent, and
			// only while this bar's renderer is enabled.
			Obj( bar + "_Fill", barObject, 0.0f, 0.0f ).AddComponent<tk2dClippedSpriteSample>();
			Sprite( "Ingame_ProgressBar_Light", barObject, 0.0f, 0.0f, "Light" );
			if( bar == "Ingame_TimeBar" )
			{
				Sprite( "Ingame_TimeBar_Clock", barObject, -330.0f, 0.0f, "Clock" );
			}
			ProgressBar progressBar = barObject.AddComponent<ProgressBar>();
			progressBar.ZeroXPosition = -300;
			progressBar.FullXPosition = 300;
			// The bars start hidden, and Screen skips their fills along with them.
			barObject.renderer.enabled = false;
		}
		// The level text hangs on Ingame itself, while the no-moves and times-up texts hang on the
		// frame and start hidden.
		Text( "Ingame_LevelText", ingame, -560.0f, 300.0f );
		Text( "Ingame_NoMovesText", frame, 0.0f, 0.0f ).renderer.enabled = false;
		Text( "Ingame_TimesUpText", frame, 0.0f, 40.0f ).renderer.enabled = false;

		// IngameField is added last, once all the frame's children above exist.
		frame.AddComponent<IngameField>();
	}

	private static void BuildMenus()
	{
		GameObject mainMenu = PopUp( "MainMenu", 640.0f, 360.0f, 640.0f, -400.0f );
		for( int i = 1; i <= 5; i++ )
		{
			// Button_01 to Button_05 stand at y 200, 120, 40, -40 and -120; only buttons 3 and 4
			// get an Overlay sprite.
			GameObject button = Button( "Button_0" + i, mainMenu, 0.0f, 200.0f - 80.0f * ( i - 1 ), 360.0f, 64.0f, "Button_0" + i + "_Text" );
			if( i == 3 || i == 4 )
			{
				Sprite( "Button_0" + i + "_Overlay", button, 0.0f, 0.0f, "Overlay" );
			}
		}

		// This pop-up slides from y 900 to 660 at x 1080, and is itself a clickable 360 × 80
		// sprite.
		GameObject changePlayer = PopUp( "ChangePlayerPopUp", 1080.0f, 660.0f, 1080.0f, 900.0f );
		changePlayer.AddComponent<tk2dSprite>();
		changePlayer.AddComponent<ClickableTK2DSpriteButton>().ButtonSize = new Vector2( 360.0f, 80.0f );
		Text( "ChangePlayer_Header", changePlayer, 0.0f, 20.0f );
		Text( "ChangePlayer_Click", changePlayer, 0.0f, -20.0f );

		GameObject profile = PopUp( "ProfilePopUp", 640.0f, 360.0f, 640.0f, -400.0f );
		Text( "Profile_Header", profile, 0.0f, 260.0f );
		for( int i = 1; i <= 5; i++ )
		{
			// Five text lines run from y 180 down to -60 in steps of 60, each with a textless 400
			// × 56 highlight button on top.
			Text( "Profile_TextLine_0" + i, profile, 0.0f, 180.0f - 60.0f * ( i - 1 ) );
			Button( "Profile_TextLine_0" + i + "_Highlight", profile, 0.0f, 180.0f - 60.0f * ( i - 1 ), 400.0f, 56.0f, null );
		}
		// Buttons 03 and 04 form the upper row at y -130, and 01 and 02 the lower row at -210.
		Button( "Profile_Button_03", profile, -150.0f, -130.0f, 260.0f, 64.0f, "Profile_Button_03_Text" );
		Button( "Profile_Button_04", profile, 150.0f, -130.0f, 260.0f, 64.0f, "Profile_Button_04_Text" );
		Button( "Profile_Button_01", profile, -150.0f, -210.0f, 260.0f, 64.0f, "Profile_Button_01_Text" );
		Button( "Profile_Button_02", profile, 150.0f, -210.0f, 260.0f, 64.0f, "Profile_Button_02_Text" );

		// Shown over the profiles, below their buttons
		GameObject deleteQuestion = PopUp( "DeleteQuestionPopUp", 640.0f, 70.0f, 640.0f, -400.0f );
		Text( "DeleteQuestion_Text", deleteQuestion, 0.0f, 0.0f );
		Button( "DeleteQuestion_Button_01", deleteQuestion, -450.0f, 0.0f, 260.0f, 64.0f, "DeleteQuestion_Button_01_Text" );
		Button( "DeleteQuestion_Button_02", deleteQuestion, 450.0f, 0.0f, 260.0f, 64.0f, "DeleteQuestion_Button_02_Text" );

		GameObject language = PopUp( "LanguagePopUp", 640.0f, 360.0f, 640.0f, -400.0f );
		Text( "Language_Header", language, 0.0f, 260.0f );
		// Each language line is a sprite named by its language, paired with a Highlight sprite at
		// the same place.
		string[] languages = { "English", "Francais", "Deutsch", "Italiano", "Magyar" };
		for( int i = 1; i <= 5; i++ )
		{
			Sprite( "Language_TextLine_0" + i, language, 0.0f, 180.0f - 70.0f * ( i - 1 ), languages[i - 1] );
			Sprite( "Language_TextLine_0" + i + "_Highlight", language, 0.0f, 180.0f - 70.0f * ( i - 1 ), "Highlight" );
		}

		GameObject trophies = PopUp( "TrophiesPopUp", 640.0f, 360.0f, 640.0f, -400.0f );
		for( int i = 0; i < 15; i++ )
		{
			// Trophies are laid out in five columns and three rows: trophy i sits at x -520 +
			// 110·(i mod 5), y 150 - 110·(i div 5), so Trophy_7 is at (-300, 40).
			GameObject trophy = Sprite( "Trophy_" + i, trophies, -520.0f + 110.0f * ( i % 5 ), 150.0f - 110.0f * ( i / 5 ), "Trophy_blank" );
			trophy.AddComponent<ClickableTK2DSpriteButton>().ButtonSize = new Vector2( 90.0f, 90.0f );
		}
		string[] trophyTexts = { "Trophy_0_Text", "Trophy_1_Text", "Trophy_4_Text", "Trophy_7_Text", "Trophy_10_Text", "Trophy_SubText" };
		for( int i = 0; i < trophyTexts.Length; i++ )
		{
			// The six trophy texts stack at x 300, from y 200 down in steps of 60.
			Text( trophyTexts[i], trophies, 300.0f, 200.0f - 60.0f * i );
		}
		Button( "Trophies_Button", trophies, 0.0f, -250.0f, 260.0f, 64.0f, "Trophies_Button_Text" );

		GameObject credits = PopUp( "CreditsPopUp", 640.0f, 360.0f, 640.0f, -400.0f );
		Button( "Credits_Button", credits, 0.0f, -250.0f, 260.0f, 64.0f, "Credits_Button_Text" );

		GameObject puzzleFinished = PopUp( "PuzzleFinishedPopUp", 640.0f, 360.0f, 640.0f, -400.0f );
		Text( "PuzzleFinished_Text", puzzleFinished, 0.0f, 60.0f );
		Button( "PuzzleFinished_Button", puzzleFinished, 0.0f, -200.0f, 260.0f, 64.0f, "PuzzleFinished_Btn_Text" );
	}

	private static void BuildStoryPopUps()
	{
		GameObject center = PopUp( "CenterPopUp", 640.0f, 360.0f, 640.0f, -400.0f );
		Sprite( "Tutorial_Image", center, 0.0f, 120.0f, "none" );
		Text( "Center_Text", center, 0.0f, -40.0f );
		Button( "Center_Button", center, 0.0f, -250.0f, 260.0f, 64.0f, "Center_Button_Text" );

		// The hint pop-up scrolls down from y 1000 to 640.
		GameObject hint = PopUp( "Hint", 640.0f, 640.0f, 640.0f, 1000.0f );
		Text( "Hint_Text0", hint, 0.0f, 20.0f );
		Text( "Hint_Text1", hint, 0.0f, -20.0f );

		// The subtitle pop-up rises from y -300 to 110.
		GameObject subtitle = PopUp( "Subtitle", 640.0f, 110.0f, 640.0f, -300.0f );
		Sprite( "Subtitle_Character", subtitle, -520.0f, 0.0f, "none" );
		Text( "Subtitle_Text", subtitle, -60.0f, 20.0f );
		Button( "Subtitle_Button", subtitle, 480.0f, -20.0f, 200.0f, 64.0f, "Subtitle_Button_01_Text" );

		GameObject safety = PopUp( "SafetyQuestionPopUp", 640.0f, 360.0f, 640.0f, -400.0f );
		Text( "SafetyQuestion_Text", safety, 0.0f, 40.0f );
		Button( "SafetyQuestion_Button_01", safety, -150.0f, -90.0f, 260.0f, 64.0f, "SafetyQuestion_Button_01_Text" );
		Button( "SafetyQuestion_Button_02", safety, 150.0f, -90.0f, 260.0f, 64.0f, "SafetyQuestion_Button_02_Text" );

		GameObject timesUp = PopUp( "TimesUpPopUp", 640.0f, 360.0f, 640.0f, -400.0f );
		Text( "TimesUp_Text", timesUp, 0.0f, 40.0f );
		Button( "TimesUp_Button_01", timesUp, -150.0f, -170.0f, 260.0f, 64.0f, "TimesUp_Button_01_Text" );
		Button( "TimesUp_Button_02", timesUp, 150.0f, -170.0f, 260.0f, 64.0f, "TimesUp_Button_02_Text" );
	}

	private static void BuildPurchasePopUps()
	{
		GameObject fullVersion = PopUp( "FullVersionPopUp", 640.0f, 360.0f, 640.0f, -400.0f );
		Text( "FullVersion_Text", fullVersion, 0.0f, 120.0f );
		Text( "FullVersion_Text_02", fullVersion, 0.0f, 40.0f );
		Button( "FullVersion_Button_01", fullVersion, -150.0f, -200.0f, 260.0f, 64.0f, "FullVersion_Button_01_Text" );
		Button( "FullVersion_Button_02", fullVersion, 150.0f, -200.0f, 260.0f, 64.0f, "FullVersion_Button_02_Text" );

		Text( "Waiting_Text", PopUp( "WaitingPopUp", 640.0f, 360.0f, 640.0f, -400.0f ), 0.0f, 0.0f );

		// Builds PurchaseSuccessPopUp and PurchaseFailedPopUp, each with a _Text and a single
		// _Button_01.
		foreach( string result in new string[] { "PurchaseSuccess", "PurchaseFailed" } )
		{
			GameObject popUp = PopUp( result + "PopUp", 640.0f, 360.0f, 640.0f, -400.0f );
			Text( result + "_Text", popUp, 0.0f, 60.0f );
			Button( result + "_Button_01", popUp, 0.0f, -200.0f, 260.0f, 64.0f, result + "_Button_01_Text" );
		}
	}

	#endregion



	#region Prefabs

	private static void AssignPrefabs( GameManager gameManager, IngameField field )
	{
		// One element prefab serves both the field and the game manager.
		GameObject element = Prefab( "Ingame_Element", "none" );
		element.AddComponent<IngameElement>();
		field.ElementPrefab = element;
		gameManager.IngameElementPrefab = element;

		// The chosen highlighter carries two particle children built under it, rather than prefabs
		// of their own.
		GameObject chosen = Prefab( "Ingame_Element_Chosen", "Chosen" );
		chosen.AddComponent<IngameChosenElement>();
		Particles( "Ingame_Element_Chosen_Particles_Blue", chosen );
		Particles( "Ingame_Element_Chosen_Particles_Green", chosen );
		field.ChosenElementPrefab = chosen;

		// The hint prefab carries an IngameChosenElement too; Board tells it from the chosen one
		// only by the child's name.
		field.ShouldBeChosenElementPrefab = Prefab( "Ingame_Element_Hint", "Hint" );
		field.ShouldBeChosenElementPrefab.AddComponent<IngameChosenElement>();

		field.Elements_Bomb_Particles_Prefab = Particles( "Bomb_Particles", null );
		field.Elements_Fuse_Particles_Prefab = Particles( "Fuse_Particles", null );
		field.Elements_Core_Particles_Prefab = Particles( "Core_Particles", null );
		gameManager.ControllerHelperPrefab = Prefab( "Ctrl_Overlay", "Ctrl_Overlay" );

		GameObject trophyWon = Prefab( "TrophyWonPopUp", "Trophy_blank" );
		// The trophy-won pop-up rises at x 1100 from y -200 to 120. As a prefab with no parent,
		// its local position is its starting world position.
		PopUpScroller scroller = trophyWon.AddComponent<PopUpScroller>();
		scroller.START_POSITION_OFFSCREEN = new Vector3( 1100.0f, -200.0f, 3.0f );
		scroller.END_POSITION_ONSCREEN = new Vector3( 1100.0f, 120.0f, 3.0f );
		trophyWon.transform.localPosition = scroller.START_POSITION_OFFSCREEN;
		trophyWon.AddComponent<Helper_GameObjectKiller>();
		trophyWon.AddComponent<TrophyWonRenderer>();
		gameManager.TrophyWonPopUp = trophyWon;

		GameObject locks = Prefab( "Corridor_Locks", null );
		for( int i = 1; i <= 6; i++ )
		{
			// Six locks stand in a row at y 420, with x from 140 to 1140 in steps of 200.
			Sprite( "Lock_0" + i, locks, 140.0f + 200.0f * ( i - 1 ), 420.0f, "Lock" );
		}
		gameManager.Corridor_Locks_Prefab = locks;

		gameManager.Corridor_Sunrays_Prefab = Sunrays( "Corridor_Sunrays" );
		gameManager.FinalRoom_Sunrays_Prefab = Sunrays( "FinalRoom_Sunrays" );
		gameManager.Nature_Sunrays_Prefab = Sunrays( "Nature_Sunrays" );
		gameManager.StartingRoom_Sunrays_Prefab = Sunrays( "StartingRoom_Sunrays" );

		// Dust circles round its place, Adam moves up and down
		GameObject dust = Prefab( "Nature_Dust", null );
		dust.transform.localPosition = new Vector3( 400.0f, 400.0f, 0.0f );
		// The dust sprite circles with radius 40 every 8 seconds, under its parent at (400, 400).
		Helper_MoveObjectInCircleAroundParent circle = Sprite( "Dust", dust, 0.0f, 0.0f, "Dust" ).AddComponent<Helper_MoveObjectInCircleAroundParent>();
		circle.MoveRadius = 40.0f;
		circle.TimeForOneCircle = 8.0f;
		gameManager.Nature_Dust_Prefab = dust;

		GameObject adam = Prefab( "FinalRoom_Adam", null );
		adam.transform.localPosition = new Vector3( 900.0f, 300.0f, 0.0f );
		// Adam moves a distance of 10 with 3 seconds per movement, under its parent at (900, 300).
		Helper_MoveObjectUpDownFromParent upDown = Sprite( "Adam", adam, 0.0f, 0.0f, "Adam" ).AddComponent<Helper_MoveObjectUpDownFromParent>();
		upDown.MoveDistance = 10.0f;
		upDown.TimeForOneMovement = 3.0f;
		upDown.UpDown = true;
		upDown.PositiveDirection = true;
		gameManager.FinalRoom_Adam_Prefab = adam;

		gameManager.StartingRoom_BckFeature01 = Prefab( "StartingRoom_Glasses", "StartingRoom_Glasses" );
		gameManager.StartingRoom_BckFeature02 = Prefab( "StartingRoom_Cards", "StartingRoom_Cards" );
		gameManager.StartingRoom_BckFeature03 = Prefab( "StartingRoom_Deck", "StartingRoom_Deck" );
		gameManager.StartingRoom_BckFeature04 = Prefab( "StartingRoom_Rect", "StartingRoom_Rect" );
		// All four background features share the position (300, 250).
		foreach( GameObject feature in new GameObject[] { gameManager.StartingRoom_BckFeature01, gameManager.StartingRoom_BckFeature02, gameManager.StartingRoom_BckFeature03, gameManager.StartingRoom_BckFeature04 } )
		{
			feature.transform.localPosition = new Vector3( 300.0f, 250.0f, 0.0f );
		}
	}

	#endregion
}
