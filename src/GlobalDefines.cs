/*
 * Gathers game-wide constants, build switches and two helpers: one turns an angle into one of
 * eight compass directions, and the other deep-copies an object through binary serialization. Most
 * constant groups occupy their own hundreds or thousands range, so a game state, music, character,
 * story scene, interaction or language value does not collide with one from another group. The
 * grid constants fix the field at 11 columns by 9 rows, which GameMode uses to size its background
 * grid.
 */
using System;
using System.IO;


//
// Compiler switches
//

public static class GlobalDefines
{
	/// <summary>
	/// Because these switches are const, branches on them are resolved at compile time.
	/// </summary>
	public const bool DEBUG_MODE = false;
	public const bool KINDLE_BUILD = false;
	public const bool FULL_VERSION_BUILD = true;

	


	//
	// Global defines, used for higher level tasks in GameManager 
	//

	#region GameState

		//
		// Game states to define running section ( main menu, story mode... )
		//

		public const int GAMESTATE_START = 100;
		//
		// Game states to define LOGO animations ( logo ani 1, 2 and 3...
		//
		public const int GAMESTATE_LOGO_01 = 110;
		public const int GAMESTATE_LOGO_02 = 120;
		public const int GAMESTATE_LOGO_03 = 130;

		//Game States to define running section (main menu, story mode)
		public const int GAMESTATE_MAINMENU = 200;
		public const int GAMESTATE_MAINMENU_PURCHASEFAIL = 210;
		public const int GAMESTATE_MAINMENU_PURCHASESUCCESS = 212;
		public const int GAMESTATE_MAINMENU_WAITING_FOR_PURCHASESUCCESS = 214;
		public const int GAMESTATE_MAINMENU_WAITING_FOR_REQUESTPRODUCTDATA = 216;
		public const int GAMESTATE_MAINMENU_PLAY = 250;
		public const int GAMESTATE_MAINMENU_OPTIONS = 260;
		public const int GAMESTATE_MAINMENU_OPTIONS_LANGUAGE = 262;
		public const int GAMESTATE_MAINMENU_TROPHIES = 270;
		public const int GAMESTATE_MAINMENU_CREDITS = 280;
		public const int GAMESTATE_MAINMENU_PROFILES = 290;
		public const int GAMESTATE_MAINMENU_FREEVERSION = 295;

		//Game States to define running section (main menu, story mode)
		public const int GAMESTATE_STORYMODE = 300;
		public const int GAMESTATE_STORYMODE_ONGOING = 310;

		//Game States to define running section (main menu, arcade mode)
		public const int GAMESTATE_ARCADEMODE_START = 500;
		public const int GAMESTATE_ARCADEMODE = 510;
		public const int GAMESTATE_ARCADEMODE_FINISHED = 520;

		//Game States to define running section (main menu, puzzle mode)
		public const int GAMESTATE_PUZZLEMODE_START = 600;
		public const int GAMESTATE_PUZZLEMODE = 610;
		public const int GAMESTATE_PUZZLEMODE_FINISHED = 620;

	#endregion



	#region Scene/Animation Defines

	//
    // Conditions for whether next Scene can be initialized ( In-, Out- animation... )
	//

	public const int FINISHED_WHEN_FADED_OUT							= 1001;
	public const int FINISHED_IMMEDIATELY								= 1002;
	public const int FINISHED_WHEN_FADED_OUT_AND_SCROLLED_OUT			= 1003;
	public const int FINISHED_WHEN_SCROLLED_OUT							= 1004;
	public const int FINISHED_WHEN_SND_ENDS								= 1005;

	/// <summary>
	/// Start conditions use 1101 to 1104, apart from the finish conditions at 1001 to 1005, so a
	/// value also tells its kind.
	/// </summary>
	public const int START_FINISHED_IMMEDIATELY							= 1101;
	public const int START_FINISHED_WHEN_FADED_IN						= 1102;
	public const int START_FINISHED_WHEN_FADED_IN_AND_SCENE_SCROLLED_IN	= 1103;
	public const int START_FINISHED_WHEN_SCENE_SCROLLED_IN				= 1104;

	#endregion



	#region Sound

	public const int MUSIC_NONE			= 2001;
	public const int MUSIC_CONTINUE		= 2002;	
	public const int MUSIC_PUZZLE_THEME_0 = 2010;	
	public const int MUSIC_PUZZLE_THEME_1 = 2011;	
	public const int MUSIC_PUZZLE_THEME_2 = 2012;	
	public const int MUSIC_PUZZLE_THEME_3 = 2013;	
	public const int MUSIC_ARCADE		= 2014;
	public const int MUSIC_DANGER_THEME	= 2015;
	public const int MUSIC_RELAXED		= 2016;
	public const int MUSIC_MAIN_MENU	= 2017;

	#endregion



	#region Character

	public const int CHARACTER_NONE			= 3000;
	public const int CHARACTER_ADAM_01		= 3001;
	public const int CHARACTER_ADAM_02		= 3002;
	public const int CHARACTER_SOPHIE_01	= 3003;
	public const int CHARACTER_SOPHIE_02	= 3004;
	public const int CHARACTER_SOPHIE_03	= 3005;
	public const int CHARACTER_SOPHIE_04	= 3006;

	#endregion



	#region StoryScene

	public const int STORYSCENE_UNDEFINED	= 4000;
	public const int STORYSCENE_SUBS		= 4001;
	public const int STORYSCENE_HINTS		= 4002;
	public const int STORYSCENE_ONLY_SOUND	= 4003;
	public const int STORYSCENE_HOT_SPOTS	= 4004;
	public const int STORYSCENE_TUTORIAL	= 4005;
	public const int STORYSCENE_INGAME		= 4006;


	// Story Scene interactions:
	public const int STORYSCENE_INTERACTION_NONE		= 5000;
	public const int STORYSCENE_INTERACTION_SUB_NEXT	= 5001;
	public const int STORYSCENE_INTERACTION_HOTSPOT_0	= 5002;
	public const int STORYSCENE_INTERACTION_HOTSPOT_1	= 5003;
	public const int STORYSCENE_INTERACTION_HOTSPOT_2	= 5004;
	public const int STORYSCENE_INTERACTION_HOTSPOT_3	= 5005;
	public const int STORYSCENE_INTERACTION_HOTSPOT_4	= 5006;
	public const int STORYSCENE_INTERACTION_HOTSPOT_5	= 5007;
	public const int STORYSCENE_INTERACTION_TUT_NEXT	= 5008;
	public const int STORYSCENE_INTERACTION_AUTO		= 5009;
	// Ingame Story Scene interactions:
	public const int STORYSCENE_INTERACTION_INGAME_UNDO		= 5010;
	public const int STORYSCENE_INTERACTION_INGAME_RETRY	= 5011;
	public const int STORYSCENE_INTERACTION_INGAME_MENU		= 5012;
	public const int STORYSCENE_INTERACTION_INGAME_FINISH	= 5013;
	public const int STORYSCENE_INTERACTION_INGAME_LOST		= 5014;


	#endregion



	#region Diverse Defines

	//
	// Defines
	//

	//
	// Resolution
	//

	public const int RESOLUTION_X	= 1280;
	public const int RESOLUTION_Y	= 720;

	//
	// Language
	//

	public const int LANGUAGE_ENGLISH	= 6000;
	public const int LANGUAGE_DEUTSCH	= 6001;
	public const int LANGUAGE_MAGYAR	= 6002;
    public const int LANGUAGE_ITALIAN = 6003;
    public const int LANGUAGE_FRENCH = 6004;

	//
	// Element grid
	//

	//
	// Spacing of 68
	//
	public const int NUMBER_OF_ROWS		= 9;
	/// <summary>
	/// 11 columns by 9 rows gives 99 cells.
	/// </summary>
	public const int NUMBER_OF_COLS		= 11;

	//
	//Number of undos allowed in game
	//
	public const int NUMBER_OF_UNDOS	= 5;

	/// <summary>
	/// -340 is -5 * 68 and -272 is -4 * 68, so stepping 68 from these starts over 11 columns ends
	/// at +340, and over 9 rows at +272, symmetric about zero.
	/// </summary>
	public const int FIRST_COL_X_POS	= -340;
	public const int FIRST_ROW_Y_POS	= -272;

	public const int COL_SPACING		= 68;
	public const int ROW_SPACING		= 68;

	//
	// Direction of Element
	//

	public const int DIRECTION_N		= 1;
	public const int DIRECTION_E		= 2;
	public const int DIRECTION_S		= 3;
	public const int DIRECTION_W		= 4;
	public const int DIRECTION_NONE		= 0;

	//
	// Direction of Element
	//

	public const int DIRECTION_01_N		= 1;
	public const int DIRECTION_02_NE	= 2;
	public const int DIRECTION_03_E		= 3;
	public const int DIRECTION_04_SE	= 4;
	public const int DIRECTION_05_S		= 5;
	public const int DIRECTION_06_SW	= 6;
	public const int DIRECTION_07_W		= 7;
	public const int DIRECTION_08_NW	= 8;

	//
	// Specifing timings
	//
	public const float TIME_TO_SWAP_TWO_ELEMENTS			= 0.15f;
	public const float TIME_TO_ERROR_SWAP					= 0.18f;
	public const float TIME_TO_FALL_ONE_ROW					= 0.13f;
	public const float TIME_TO_WAIT_BEFORE_INGAME_FINISHED	= 0.3f;
	public const float TIME_TO_WAIT_BEFORE_RESETTING_FIELD	= 0.3f;
	public const float TIME_INC_PER_STOPWATCH				= 10.0f;
	public const float TIME_TO_SHOW_HINT					= 8.5f;
	public const float TIME_TO_SHOW_NO_MOVES_TEXT			= 2.0f;
	public const float TIME_TO_SHOW_TIMESUP_TEXT			= 3.0f;
	public const float TIME_TO_SHOW_TROPHYWINS				= 4.0f;
	public const float TIME_TO_WAIT_BEFORE_KILLING_TROPHYWINS = 7.0f;

	//
	// Special High-FPS Version Low-Quality project (for example for PSP or iPhone...)
	//

	public static bool LowFPSVersion
	{
		// Always reports true.
		get { return true; }
	}

	#endregion



	#region Helper Methods

	/// <summary>
	/// angle is in degrees, counterclockwise from east (0 is E, 90 is N). Each direction owns a
	/// 45-degree sector centered on its axis, with an inclusive upper bound, and the checks cover
	/// -180 to 360. So 100 gives N, -90 gives S, 300 gives SE, and 22.5 still gives E.
	/// </summary>
	public static int GetAngleDirection( float angle )
	{
		// Anything at or below -157.5, however far, counts as W.
		if(angle <= -157.5f)
		{
			return DIRECTION_07_W;
		}
		else if(angle <= -112.5f)
		{
			return DIRECTION_06_SW;
		}
		else if(angle <= -67.5f)
		{
			return DIRECTION_05_S;
		}
		else if(angle <= -22.5f)
		{
			return DIRECTION_04_SE;
		}
		else if(angle <= 22.5f)
		{
			return DIRECTION_03_E;
		}
		else if(angle <= 67.5f)
		{
			return DIRECTION_02_NE;
		}
		else if(angle <= 112.5f)
		{
			return DIRECTION_01_N;
		}
		else if(angle <= 157.5f)
		{
			return DIRECTION_08_NW;
		}
		else if(angle <= 202.5f)
		{
			return DIRECTION_07_W;
		}
		else if(angle <= 247.5f)
		{
			return DIRECTION_06_SW;
		}
		else if(angle <= 292.5f)
		{
			return DIRECTION_05_S;
		}
		else if(angle <= 337.5f)
		{
			return DIRECTION_04_SE;
		}
		// Above 337.5 the angle has wrapped back to east; values beyond 360 also land here.
		return DIRECTION_03_E;
	}


	//
	// Deep Cloning
	//

    public static T Clone<T>(T source)
    {
        // A non-serializable type is only logged; the method still goes on to the serializer.
        if (!typeof(T).IsSerializable)
        {
            UnityEngine.Debug.LogError("The type must be serializable: source");
        }

        // Don't serialize a null object, simply return the default for that object
        if (Object.ReferenceEquals(source, null))
        {
            // A null source gives default(T) without touching the serializer.
            return default(T);
        }

        // The whole object graph is written to memory and read back, producing new instances
        // throughout rather than shared references.
        System.Runtime.Serialization.IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
        Stream stream = new MemoryStream();
        using (stream)
        {
            formatter.Serialize(stream, source);
            // Rewinding is required: after writing, the position is at the end, and deserializing
            // from there would find no data.
            stream.Seek(0, SeekOrigin.Begin);
            return (T)formatter.Deserialize(stream);
        }
    }

	#endregion
}
