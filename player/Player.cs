//
// The start program: does the engine's part. It builds the scene, runs frames at 60 frames per
// second of game time, and reads commands from standard input, one a line, standing in for the
// mouse, the pad, the keyboard and the console (see README.md for the commands).
//

using System;
using System.Globalization;
using System.Reflection;
using System.Text;
using GamepadInput;
using UnityEngine;

public static class Player
{
	#region DECLARATION

	/// <summary>
	/// At 60 frames a second this is 30 frames, run after every pad, click, key, keyboard, pause or
	/// resume command.
	/// </summary>
	private const float SECONDS_AFTER_INPUT = 0.5f;	// longer than the pad's 0.2 s repeat lock

	#endregion



	#region Program

	public static int Main( string[] args )
	{
		int seed = Environment.TickCount;
		string prefs = "PlayerPrefs.txt";
		// Arguments are read as flag-value pairs: an unknown flag is skipped together with the
		// word after it, an odd trailing argument is ignored, and a --seed value that is not an
		// integer makes int.Parse throw.
		for( int i = 0; i + 1 < args.Length; i += 2 )
		{
			if( args[i] == "--seed" ) { seed = int.Parse( args[i + 1] ); }
			else if( args[i] == "--prefs" ) { prefs = args[i + 1]; }
		}

		Start( seed, prefs );
		string line;
		// Reading stops at end of input, at a line that trims to quit, or when the game asks to
		// quit. The # comment is not stripped here, so "quit # bye" reaches Execute and is
		// answered as an unknown command.
		while( !Engine.QuitRequested && ( line = Console.ReadLine() ) != null && line.Trim() != "quit" )
		{
			Execute( line );
		}
		Engine.Shutdown();
		return 0;
	}

	// Seeds Random, loads the prefs, builds the scene and runs the first frame
	public static void Start( int seed, string prefsPath )
	{
		UnityEngine.Random.InitState( seed );
		Engine.PrefsPath = prefsPath;
		Scene.Build();
		Engine.Frame();
	}

	public static void RunFrames( float seconds )
	{
		// Runs seconds × 60 frames, rounded: 0.5 gives 30 frames, 2 gives 120, and zero or less
		// gives none. A quit request ends the run early.
		for( int i = 0; i < Math.Round( seconds * 60.0f ) && !Engine.QuitRequested; i++ )
		{
			Engine.Frame();
		}
	}

	#endregion



	#region Commands

	// One command; its answer goes to Engine.Output
	public static void Execute( string line )
	{
		// Everything from the first # on is dropped, so typed text cannot contain #.
		int comment = line.IndexOf( '#' );
		line = ( comment >= 0 ? line.Substring( 0, comment ) : line ).Trim();
		string[] words = line.Split( new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries );
		if( words.Length == 0 )
		{
			return;
		}
		// rest is the line after the command word, trimmed but with its inner spaces kept: "type
		// a b" gives "a b".
		string rest = line.Substring( words[0].Length ).Trim();

		switch( words[0] )
		{
			case "click":
				Vector3 point;
				// Exactly two arguments are read as x and y with '.' decimals. Any other count is
				// looked up as an object name, and the click goes to that object's world position.
				if( words.Length == 3 )
				{
					point = new Vector3( float.Parse( words[1], CultureInfo.InvariantCulture ), float.Parse( words[2], CultureInfo.InvariantCulture ), 0.0f );
				}
				else if( GameObject.Find( rest ) != null )
				{
					point = GameObject.Find( rest ).transform.position;
				}
				else
				{
					Engine.Output( "No object named " + rest + " on the scene." );
					return;
				}
				// Edges count as on screen. Pop-ups parked at their off-screen positions are
				// refused here.
				if( !OnScreen( point ) )
				{
					Engine.Output( "Refused: (" + point.x + ", " + point.y + ") is off the screen." );
					return;
				}
				Engine.Click( point.x, point.y );
				HoldInput( new GamepadState() );
				return;
			case "pad":
				GamepadState state = new GamepadState();
				switch( rest )
				{
					case "A": state.A = true; break;
					case "B": state.B = true; break;
					case "Y": state.Y = true; break;
					case "up": state.Up = true; break;
					case "down": state.Down = true; break;
					case "left": state.Left = true; break;
					case "right": state.Right = true; break;
					default: Engine.Output( "Unknown pad button: " + rest ); return;
				}
				HoldInput( state );
				return;
			case "stick":
				if( words.Length != 3 )
				{
					Engine.Output( "Use: stick left|right up|down|left|right" );
					return;
				}
				// The direction word becomes a unit vector, e.g. up gives (0, 1) and left gives
				// (-1, 0); any other word gives (0, 0).
				Vector2 tilt = new Vector2( words[2] == "left" ? -1.0f : words[2] == "right" ? 1.0f : 0.0f, words[2] == "down" ? -1.0f : words[2] == "up" ? 1.0f : 0.0f );
				// Only the named stick gets the tilt; a first word other than left or right leaves
				// both sticks at rest.
				HoldInput( new GamepadState(), words[1] == "left" ? tilt : new Vector2( 0.0f, 0.0f ), words[1] == "right" ? tilt : new Vector2( 0.0f, 0.0f ) );
				return;
			case "key":
				if( rest != "escape" )
				{
					Engine.Output( "Unknown key: " + rest );
					return;
				}
				Engine.PressKey( KeyCode.Escape );
				HoldInput( new GamepadState() );
				return;
			case "type":
			case "enter":
				// type appends rest to the open keyboard's text, so successive type commands
				// concatenate; enter deactivates the keyboard.
				if( Engine.Keyboard == null || !Engine.Keyboard.active )
				{
					Engine.Output( "No on-screen keyboard is open." );
					return;
				}
				if( words[0] == "type" )
				{
					Engine.Keyboard.text += rest;
				}
				else
				{
					Engine.Keyboard.active = false;
				}
				HoldInput( new GamepadState() );
				return;
			case "pause":
				OuyaSDK.RaisePause();
				RunFrames( SECONDS_AFTER_INPUT );
				return;
			case "resume":
				OuyaSDK.RaiseResume();
				RunFrames( SECONDS_AFTER_INPUT );
				return;
			case "wait":
				// "wait 1.5" runs 90 frames; a missing or non-numeric value makes float.Parse
				// throw.
				RunFrames( float.Parse( rest, CultureInfo.InvariantCulture ) );
				return;
			case "screen":
				Engine.Output( Screen() );
				return;
			case "board":
				Engine.Output( Board() );
				return;
			case "sound":
				Engine.Output( Sound() );
				return;
			default:
				Engine.Output( "Unknown command: " + words[0] );
				return;
		}
	}

	private static void HoldInput( GamepadState state )
	{
		HoldInput( state, new Vector2( 0.0f, 0.0f ), new Vector2( 0.0f, 0.0f ) );
	}

	// The input is held for one frame, then the game runs on
	private static void HoldInput( GamepadState state, Vector2 leftStick, Vector2 rightStick )
	{
		// The input is set for exactly one Frame and cleared before the settling frames, so those
		// frames run with no button or stick held.
		GamePad.Set( state, leftStick, rightStick );
		Engine.Frame();
		GamePad.Clear();
		RunFrames( SECONDS_AFTER_INPUT );
	}

	private static bool OnScreen( Vector3 point )
	{
		return point.x >= 0.0f && point.x <= GlobalDefines.RESOLUTION_X && point.y >= 0.0f && point.y <= GlobalDefines.RESOLUTION_Y;
	}

	#endregion



	#region Listings

	// A line for each visible sprite and text (not behind the background); the board's pieces are
	// left to Board()
	public static string Screen()
	{
		StringBuilder listing = new StringBuilder();
		// An object with a larger z than the background's counts as behind it. The scene must hold
		// an object named Background.
		float backgroundZ = GameObject.Find( "Background" ).transform.position.z;
		foreach( GameObject go in Engine.SceneObjects() )
		{
			// Skips hidden renderers, objects whose world position is off the screen, objects
			// behind the background, and anything on or under a board piece.
			if( !go.renderer.enabled || !OnScreen( go.transform.position ) || go.transform.position.z > backgroundZ || IsBoardPiece( go ) )
			{
				continue;
			}
			tk2dSprite sprite = go.GetComponent<tk2dSprite>();
			tk2dTextMesh text = go.GetComponent<tk2dTextMesh>();
			tk2dClippedSpriteSample clipped = go.GetComponent<tk2dClippedSpriteSample>();
			// A sprite is checked before text, and text before a clipped fill. A transparent
			// sprite falls through to the text check, and empty committed text falls through to
			// the fill check.
			if( sprite != null && sprite.color.a > 0.0f )
			{
				listing.AppendLine( go.name + ": " + tk2dSprite.GetSpriteName( sprite.spriteId ) );
			}
			else if( text != null && text.CommittedColor.a > 0.0f && text.CommittedText != string.Empty )
			{
				listing.AppendLine( go.name + ": \"" + text.CommittedText + "\"" );
			}
			else if( clipped != null && go.transform.parent.gameObject.renderer.enabled )
			{
				// A fill is listed only while its bar's renderer shows, as its clip's right edge
				// in percent: a clipTopRight.x of 0.374 gives 37%.
				listing.AppendLine( go.name + ": " + Math.Round( clipped.clipTopRight.x * 100.0f ) + "%" );
			}
		}
		return listing.ToString().TrimEnd();
	}

	private static bool IsBoardPiece( GameObject go )
	{
		// Walks up through the parents, so highlighters childed to a piece count as board pieces
		// too.
		for( Transform t = go.transform; t != null; t = t.parent )
		{
			if( t.GetComponent<IngameElement>() != null )
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The 11x9 board, top row first: each cell by its piece's item number, ".." where no piece
	/// shows; "*" marks the cursor's cell, "?" a shown hint.
	/// </summary>
	public static string Board()
	{
		GameObject elements = GameObject.Find( "Ingame_Elements" );
		string[,] cells = new string[GlobalDefines.NUMBER_OF_COLS, GlobalDefines.NUMBER_OF_ROWS];
		for( int i = 0; i < elements.transform.GetChildCount(); i++ )
		{
			Transform piece = elements.transform.GetChild( i );
			if( piece.GetComponent<IngameElement>() == null )
			{
				continue;
			}
			// Rounding snaps a moving piece to its nearest cell: x = FIRST_COL_X_POS + 2.4 ×
			// COL_SPACING gives column 2, and 2.6 gives column 3. Pieces outside the grid are
			// skipped.
			int col = (int)Math.Round( ( piece.localPosition.x - GlobalDefines.FIRST_COL_X_POS ) / GlobalDefines.COL_SPACING );
			int row = (int)Math.Round( ( piece.localPosition.y - GlobalDefines.FIRST_ROW_Y_POS ) / GlobalDefines.ROW_SPACING );
			if( col < 0 || col >= GlobalDefines.NUMBER_OF_COLS || row < 0 || row >= GlobalDefines.NUMBER_OF_ROWS )
			{
				continue;
			}
			// A visible piece shows the characters at index 4 and 5 of its sprite name, and a
			// hidden one shows ".."; every cell is three characters wide.
			string cell = piece.renderer.enabled ? tk2dSprite.GetSpriteName( piece.GetComponent<tk2dSprite>().spriteId ).Substring( 4, 2 ) + " " : ".. ";
			for( int c = 0; c < piece.GetChildCount(); c++ )
			{
				IngameChosenElement highlighter = piece.GetChild( c ).GetComponent<IngameChosenElement>();
				// m_IsStillChosen is a non-public field read by reflection; only a highlighter
				// with it set marks the cell.
				if( highlighter != null && (bool)typeof( IngameChosenElement ).GetField( "m_IsStillChosen", BindingFlags.Instance | BindingFlags.NonPublic ).GetValue( highlighter ) )
				{
					// The third character becomes ? under a child whose name starts with
					// Ingame_Element_Hint, and * otherwise; if several such children are set, the
					// last one wins.
					cell = cell.Substring( 0, 2 ) + ( piece.GetChild( c ).name.StartsWith( "Ingame_Element_Hint" ) ? "?" : "*" );
				}
			}
			// A visible piece always takes the cell, while a hidden one only fills an empty cell,
			// so an exploding piece cannot mask a shown one.
			if( cells[col, row] == null || piece.renderer.enabled )
			{
				cells[col, row] = cell;
			}
		}
		StringBuilder listing = new StringBuilder();
		// The highest row index comes first, so the board's top prints first. TrimEnd drops only
		// the last row's trailing space and newline.
		for( int row = GlobalDefines.NUMBER_OF_ROWS - 1; row >= 0; row-- )
		{
			for( int col = 0; col < GlobalDefines.NUMBER_OF_COLS; col++ )
			{
				listing.Append( cells[col, row] ?? ".. " );
			}
			listing.AppendLine();
		}
		return listing.ToString().TrimEnd();
	}

	// What each AudioSource plays, and at what volume
	public static string Sound()
	{
		StringBuilder listing = new StringBuilder();
		foreach( GameObject go in Engine.SceneObjects() )
		{
			AudioSource source = go.GetComponent<AudioSource>();
			if( source == null )
			{
				continue;
			}
			// A source with no clip shows -, and the volume always has two decimals with a point,
			// e.g. 0.50.
			string clip = source.clip == null ? "-" : source.clip.name;
			listing.Append( go.name + ": " + clip + ( source.isPlaying ? " playing" : " not playing" ) + " at volume " + source.volume.ToString( "0.00", CultureInfo.InvariantCulture ) );
			if( source.SoundingOneShot != null )
			{
				listing.Append( ", one-shot " + source.SoundingOneShot.name );
			}
			listing.AppendLine();
		}
		return listing.ToString().TrimEnd();
	}

	#endregion
}
