using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class GameManager : MonoBehaviour, OuyaSDK.IMenuAppearingListener, OuyaSDK.IPauseListener, OuyaSDK.IResumeListener, OuyaSDK.IGetProductsListener, OuyaSDK.IPurchaseListener, OuyaSDK.IGetReceiptsListener {

	// Game Logo Times
	public float LOGO_SHOW_TIME = 3.0f;
	
	// General Variables
	
	// Is it the first launch?
	private bool m_WasLaunched = false;
	
	// Important for GameCircle (Ouya Version only)
	private bool m_GameCircleReady;
	
	// Important for seperated methods to reverence other elements 
	private int m_LastGameState, m_CurrentGameState, m_NextGameState = 0;
	/// <summary>
	/// m_EndingCurrentState is true while Update waits for the outgoing state's ending condition,
	/// and m_StartingCurrentState is true while it waits for the incoming state's starting
	/// condition. EndCurrentState sets the first and clears the second, and StartNewGameState does
	/// the reverse, so at most one phase is open at a time. Update's main switch runs only when
	/// both are false.
	/// </summary>
	private bool m_EndingCurrentState, m_StartingCurrentState = false;
	/// <summary>
	/// Condition codes from GlobalDefines chosen by EndCurrentState and StartNewGameState.
	/// UpdateStateEnding and UpdateStateStarting read them each frame to decide when a phase is
	/// over. A case that sets no code leaves the value from the previous transition in place.
	/// </summary>
	private int m_EndingFinishedCond, m_StartingFinishedCond = 0;
	
	// Important Links
	private ScreenFader m_ScreenFader = null;
	/// <summary>
	/// Touch areas and some controller checks go through this reference. Other controller checks
	/// use InputHelper.Instance or the static InputHelper methods.
	/// </summary>
	private InputHelper m_InputHelper = null;
	/// <summary>
	/// Story, puzzle and arcade content is held in three StoryScene objects. EndCurrentState loads
	/// the following fragment into m_NextStoryScene. StartNewGameState then rotates them for the
	/// ongoing states: last takes current, current takes next, and next gets a fresh object.
	/// ClearCurrentBackgroundStuff reads m_LastStoryScene afterwards to find which background
	/// clones to remove.
	/// </summary>
	private StoryScene m_LastStoryScene, m_CurrentStoryScene, m_NextStoryScene = null;
	
	// Storage of used GameObjects
	private GameObject	m_CenterPopUp, m_HintPopUp, m_SubtitlePopUp, m_MainMenuPopUp, 
				m_IngamePopUp, m_ProfilePopUp, m_LanguagePopUp, m_TrophiesPopUp, 
				m_CreditsPopUp, m_ChangePlayerClicker, m_DeleteQuestionPopUp, m_PuzzleFinishedPopUp,
				m_FullVersionPopUp, m_SafetyQuestionPopUp, m_TimesUpPopUp,
				m_WaitingPopUp, m_PurchaseSuccessPopUp, m_PurchaseFailedPopUp;
	
	// highlighting sprites for ouya input
	private GameObject m_OUYAButtonHighlight, m_OUYAChangePlayerHighlight;
	/// <summary>
	/// Controller cursor position; its meaning depends on the current state. Main and options menus
	/// use 0-4, the play menu 0-5, profiles 0-3 for buttons and 10-14 for rows, trophies 0-9, and
	/// ingame 0-3. OUYA_HitButton compares it with a button index and resets it to 0 on a hit.
	/// </summary>
	private int m_OUYACursorIdx = 0;
	
	// For Logos Display
	private Helper_GameObjectKiller m_Logos = null;
	/// <summary>
	/// Time.time at which the current logo state started. Update compares Time.time minus this
	/// value with LOGO_SHOW_TIME.
	/// </summary>
	private float m_TimeSave = 0;
	
	// For Main Menu
	private GameObject 	m_MainMenu_Button01, 
				m_MainMenu_Button02, 
				m_MainMenu_Button03, 
				m_MainMenu_Button04, 
				m_MainMenu_Button05;
			
	// For Language Popup
	private GameObject 	m_Language_HighlightButton01,
				m_Language_HighlightButton02,
				m_Language_HighlightButton03,
				m_Language_HighlightButton04,
				m_Language_HighlightButton05;
		
	// For Profile Popup
	private GameObject 	m_Profile_ButtonNew, 
				m_Profile_ButtonDelete, 
				m_Profile_ButtonSelect, 
				m_Profile_ButtonCancel;
	
	/// <summary>
	/// True while the on-screen keyboard is open for a new profile name. The profiles state then
	/// only updates the typed name, and the cursor ignores the profile button moves.
	/// </summary>
	private bool 		m_ProfileCreatingNew;
	/// <summary>
	/// Name typed so far. UpdateNewPlayer caps it at 20 characters, and ProfilePopUpStopNewPlayer
	/// uses it to create the profile.
	/// </summary>
	private string 		m_NewProfileInput;
	/// <summary>
	/// True while the delete question is up. The profiles state then sends all input to
	/// UpdateDeletePlayer.
	/// </summary>
	private bool		m_ProfileDeleting;
				
	// For Trophies Popup
	private GameObject 	m_Trophies_Button;
	private GameObject 	m_Credits_Button;
	private GameObject 	m_PuzzleFinished_Button;
	private int		m_Trophy_Chosen;
	
	/// <summary>
	/// Row index 0-4 highlighted in the profile popup. It becomes the active profile only when
	/// Select is pressed. New fills this slot and Delete removes it.
	/// </summary>
	private int m_ProfileChosen;
	
	// For Subtitle Display
	private tk2dTextMesh 	m_Subtitle_Text;
	private tk2dSprite 	m_Subtitle_Character;
	private GameObject 	m_Subtitle_Button;
	
	// For Background Feature
	private int m_BackgroundFeatureShown;
	
	// For Center Popup
	private GameObject 	m_CenterPopUp_Button;
	private tk2dSprite 	m_CenterPopUp_Image;
	
	// For Ingame Text
	private tk2dTextMesh 	m_Level_Text;
	
	// For Ingame
	private IngameField 	m_IngameLogic;
	/// <summary>
	/// Ingame buttons. When undo and reset are enabled, their cursor positions are 0 question, 1
	/// undo, 2 retry and 3 menu. Otherwise they are 0 question and 1 menu.
	/// </summary>
	private GameObject 	m_IngamePopUp_Button_Undo, 
				m_IngamePopUp_Button_Retry, 
				m_IngamePopUp_Button_Menu,
				m_IngamePopUp_Button_Question;
	
	// My public Prefabs
	public GameObject Corridor_Locks_Prefab;
	/// <summary>
	/// Prefabs cloned by StartCurrentStoryScene and the menu states. Each clone is renamed right
	/// after Instantiate so GameObject.Find and ClearCurrentBackgroundStuff can find and destroy it
	/// by that fixed name.
	/// </summary>
	public GameObject Corridor_Sunrays_Prefab;
	public GameObject FinalRoom_Sunrays_Prefab;
	public GameObject FinalRoom_Adam_Prefab;
	public GameObject Nature_Sunrays_Prefab;
	public GameObject Nature_Dust_Prefab;
	public GameObject StartingRoom_Sunrays_Prefab;
	/// <summary>
	/// Picked by the scene's background feature number 1-4 while the background is Starting Room.
	/// Every clone is named BackgroundFeature, so only one exists at a time and it is removed by
	/// that name.
	/// </summary>
	public GameObject StartingRoom_BckFeature01;
	public GameObject StartingRoom_BckFeature02;
	public GameObject StartingRoom_BckFeature03;
	public GameObject StartingRoom_BckFeature04;
	/// <summary>
	/// ShowTrophyWon clones this once for each newly won trophy.
	/// </summary>
	public GameObject TrophyWonPopUp;
	public GameObject IngameElementPrefab;
	public GameObject ControllerHelperPrefab;
	
	// Timing used for putting away time events etc (in general)
	private float m_StartedWaiting = 0.0f;

	// Player Profiles
	private PlayerProfile[] m_PlayerProfiles;
	/// <summary>
	/// Kept in PlayerPrefs under the key InAppStatus. HandlePurchaseSuccess sets it to 10 and saves
	/// at once.
	/// </summary>
	private int m_PlayerProfileInAppStatus;
	/// <summary>
	/// Index into m_PlayerProfiles used by CurrentPlayerProfile. It must stay within 0-4 because
	/// CurrentPlayerProfile indexes the array without a check.
	/// </summary>
	private int m_PlayerProfileActiveIdx;
	/// <summary>
	/// Number of filled slots, 0-5. Slots 0 to count-1 hold the existing profiles: DeletePlayer
	/// shifts later slots up, and New always fills the slot at index count.
	/// </summary>
	private int m_PlayerProfileCount;

	// This is where we save the Playtest Status
	private bool m_InTimeMode = false;
	
	// Loka String storage
	private string m_MenuLokaText;
	/// <summary>
	/// Whole text of the trophies, profile and ingame text files for the current language. LoadLoka
	/// loads them, and the matching Get...Element methods search them line by line.
	/// </summary>
	private string m_TrophiesLokaText;
	private string m_ProfileLokaText;
	private string m_IngameLokaText;
	
	// Arcade Mode Saving, because it has no savegame
	private int m_CurrentArcadeLevel;
	
	/// <summary>
	/// Found by name in Start. All music, voice and sound calls in this class go through it.
	/// </summary>
	private SoundManager m_SoundManager;
	
	/// <summary>
	/// Sets up everything Update relies on. It initialises AGSClient if needed, loads the five
	/// profiles, finds every scene object by name, sets word wrap, enters GAMESTATE_START and loads
	/// the text tables. Every name passed to GameObject.Find must exist in the scene, because
	/// GetComponent is called on the result with no null check.
	/// </summary>
	private void Start () 
	{	
		// First Launch/ No save so far?
		m_WasLaunched = true;
		SaveFirstLaunchSavegame();
				
		// HANDLING GAMECIRCLE
		m_GameCircleReady = false;
		// The readiness handlers are attached and Init is called only when the service is not
		// ready yet. When it is already ready, this block is skipped.
		if (AGSClient.IsServiceReady() == false)
		{
			AGSClient.ServiceReadyEvent += serviceReadyHandler;
			AGSClient.ServiceNotReadyEvent += serviceNotReadyHandler;
			
			// We dont want cloud save right now, if we want it another time,
			// we can simple change the "false" to "true"
			bool enableCloudSave = false;
			
			// We want Achievements enabled
			bool enableAchievements = true;
			
			// We dont want Leaderboard right now, if we want it another time,
			// we can simple change the "false" to "true"
			bool enableLeaderboards = false;
			
			// Lets just call our Init Methode, so that we can use all we need
			AGSClient.Init(enableCloudSave, enableAchievements, enableLeaderboards);
		}
		
		LoadFirstLaunchSavegame();

		if(GlobalDefines.LowFPSVersion)
		{
			Application.targetFrameRate = 60;
		}
		else
		{
			Application.targetFrameRate = 60;
		}

		// We need to set the default Arcade Level to 0
		m_CurrentArcadeLevel = 0;
		
		// Get all Profiles initialised
		m_PlayerProfiles = new PlayerProfile[5];
		// Every slot gets an object before loading. LoadPlayerProfileSavegame, UpdateProfilePopUp
		// and DeletePlayer touch all five slots even when fewer profiles exist.
		for (int i = 0; i < 5; i++)
		{
			m_PlayerProfiles[i] = new PlayerProfile();
		}
		
		// Set the first Profile active, we need this info when loading the profiles
		m_PlayerProfileActiveIdx = 0;
		// Replaces m_PlayerProfileActiveIdx with the saved ActiveProfile value. PlayerPrefs.GetInt
		// returns 0 for a missing key, so a first launch gets count 0 and active slot 0.
		LoadPlayerProfileSavegame();

		// Playtest Members
		m_InTimeMode = false;

		// Set the Trophy Info and Profile Choice for later usage
		m_Trophy_Chosen = 0;
		// The profile popup starts with the active profile highlighted.
		m_ProfileChosen = m_PlayerProfileActiveIdx;
				
		// Save all Master-Scripts needed into the member variable for later usage
		m_ScreenFader = GameObject.Find("ScreenFader").GetComponent<ScreenFader>();
		m_InputHelper = GameObject.Find("InputHelper").GetComponent<InputHelper>();
		// Three empty StoryScene objects, each given this manager. The trio is never null before
		// the first story state loads content.
		m_CurrentStoryScene = new StoryScene(this);
		m_LastStoryScene = new StoryScene(this);
		m_NextStoryScene = new StoryScene(this);
		
		m_SoundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
				
		// Save Popup Elements
		m_CenterPopUp = GameObject.Find("CenterPopUp");
		// These popups are driven through their PopUpScroller components.
		// SceneIsNotScrollingSomewhere polls eight of them to decide when a transition may end.
		m_HintPopUp = GameObject.Find("Hint");
		m_SubtitlePopUp = GameObject.Find("Subtitle");
		m_MainMenuPopUp = GameObject.Find("MainMenu");
		m_IngamePopUp = GameObject.Find ("Ingame");
		m_LanguagePopUp = GameObject.Find("LanguagePopUp");
		m_ProfilePopUp = GameObject.Find("ProfilePopUp");
		m_TrophiesPopUp = GameObject.Find("TrophiesPopUp");
		m_CreditsPopUp = GameObject.Find("CreditsPopUp");
		m_ChangePlayerClicker = GameObject.Find("ChangePlayerPopUp");
		m_DeleteQuestionPopUp = GameObject.Find("DeleteQuestionPopUp");
		m_PuzzleFinishedPopUp = GameObject.Find("PuzzleFinishedPopUp");
		m_FullVersionPopUp = GameObject.Find("FullVersionPopUp");
		m_SafetyQuestionPopUp = GameObject.Find("SafetyQuestionPopUp");
		m_TimesUpPopUp = GameObject.Find("TimesUpPopUp");
		m_WaitingPopUp = GameObject.Find("WaitingPopUp");
		m_PurchaseFailedPopUp = GameObject.Find("PurchaseFailedPopUp");
		m_PurchaseSuccessPopUp = GameObject.Find("PurchaseSuccessPopUp");
		
		// For Logo Show
		m_Logos = GameObject.Find("Logos").GetComponent<Helper_GameObjectKiller>();
		
		// For Main Menu
		m_MainMenu_Button01 = GameObject.Find("Button_01");
		m_MainMenu_Button02 = GameObject.Find("Button_02");
		m_MainMenu_Button03 = GameObject.Find("Button_03"); 
		m_MainMenu_Button04 = GameObject.Find("Button_04"); 
		m_MainMenu_Button05 = GameObject.Find("Button_05"); 
				
		// For Profile Popup
		m_Profile_ButtonNew = GameObject.Find("Profile_Button_03"); 
		// Object names and roles differ here: Profile_Button_03 is New, 04 is Delete, 01 is Select
		// and 02 is Cancel. The OUYA cursor order is New 0, Delete 1, Select 2, Cancel 3.
		m_Profile_ButtonDelete = GameObject.Find("Profile_Button_04"); 
		m_Profile_ButtonSelect = GameObject.Find("Profile_Button_01");
		m_Profile_ButtonCancel = GameObject.Find("Profile_Button_02");
		
		// For Language Popup
		m_Language_HighlightButton01 = GameObject.Find ("Language_TextLine_01_Highlight");
		m_Language_HighlightButton02 = GameObject.Find ("Language_TextLine_02_Highlight");
		m_Language_HighlightButton03 = GameObject.Find ("Language_TextLine_03_Highlight");
		m_Language_HighlightButton04 = GameObject.Find ("Language_TextLine_04_Highlight");
		m_Language_HighlightButton05 = GameObject.Find ("Language_TextLine_05_Highlight");
		
		// For Trophies Popup
		m_Trophies_Button = GameObject.Find("Trophies_Button");
		m_Credits_Button = GameObject.Find ("Credits_Button");
		m_PuzzleFinished_Button = GameObject.Find ("PuzzleFinished_Button");
		
		// For Subtitle Display
		m_Subtitle_Text = GameObject.Find("Subtitle_Text").GetComponent<tk2dTextMesh>();
		m_Subtitle_Character = GameObject.Find("Subtitle_Character").GetComponent<tk2dSprite>();
		m_Subtitle_Button = GameObject.Find("Subtitle_Button");
		
		// For Ingame Text
		m_Level_Text = GameObject.Find("Ingame_LevelText").GetComponent<tk2dTextMesh>();
		
		// For Tutorial Image
		m_CenterPopUp_Button = GameObject.Find("Center_Button");
		m_CenterPopUp_Image = GameObject.Find("Tutorial_Image").GetComponent<tk2dSprite>();
		
		// For Ingame
		m_IngamePopUp_Button_Undo = GameObject.Find("Ingame_Button_01");
		m_IngamePopUp_Button_Retry = GameObject.Find("Ingame_Button_02");
		m_IngamePopUp_Button_Menu = GameObject.Find("Ingame_Button_03");
		m_IngamePopUp_Button_Question = GameObject.Find ("Ingame_Button_04");
		
		// For OUYA Cursor
		m_OUYAButtonHighlight = GameObject.Find("OUYA_ButtonHighlight");
		m_OUYAChangePlayerHighlight = GameObject.Find("OUYA_PlayerPopUpHighlight");
		
		// Wrapping
		tk2dTextMesh createdTextMesh = GameObject.Find("Center_Text").GetComponent<tk2dTextMesh>();
		// Wrap widths are set once at start. Later text assignments to these meshes rely on them
		// for line breaking.
		createdTextMesh.EnableWordWrap(true);
		createdTextMesh.SetWordWrapWidth(448);
		m_Subtitle_Text.EnableWordWrap(true);
		m_Subtitle_Text.SetWordWrapWidth(738);
		tk2dTextMesh deleteQuestionText = GameObject.Find("DeleteQuestion_Text").GetComponent<tk2dTextMesh>();
		deleteQuestionText.EnableWordWrap(true);
		deleteQuestionText.SetWordWrapWidth(448);
		tk2dTextMesh fullVersionText = GameObject.Find("FullVersion_Text").GetComponent<tk2dTextMesh>();
		fullVersionText.EnableWordWrap(true);
		fullVersionText.SetWordWrapWidth(448);
		tk2dTextMesh fullVersionText02 = GameObject.Find("FullVersion_Text_02").GetComponent<tk2dTextMesh>();
		fullVersionText02.EnableWordWrap(true);
		fullVersionText02.SetWordWrapWidth(448);
		tk2dTextMesh puzzleFinishedText = GameObject.Find("PuzzleFinished_Text").GetComponent<tk2dTextMesh>();
		puzzleFinishedText.EnableWordWrap(true);
		puzzleFinishedText.SetWordWrapWidth(448);
		tk2dTextMesh trophyDescription = GameObject.Find("Trophy_0_Text").GetComponent<tk2dTextMesh>();
		trophyDescription.EnableWordWrap(true);
		trophyDescription.SetWordWrapWidth(250);
		// Wrapping End
		
		// We set the background feature to 0 (which says: nothing shown)
		m_BackgroundFeatureShown = 0;
		
		// Reset logo timer
		m_TimeSave = 0f;

		// We are starting in state nothing
		m_LastGameState = 0;
		// All transition fields start cleared so the first StartNewGameState sees a consistent
		// state.
		m_CurrentGameState = 0;
		m_NextGameState = 0;
		m_EndingCurrentState = false;
		m_EndingFinishedCond = 0;
		m_StartingCurrentState = false;
		m_StartingFinishedCond = 0;
		
		// We set the current game state to 100 for starting there
		m_CurrentGameState = GlobalDefines.GAMESTATE_START;
		// Setting both current and next to GAMESTATE_START lets StartNewGameState be called
		// directly, without EndCurrentState. This runs before m_IngameLogic and the text tables
		// are set. The START case uses neither, and because the previous state is also START, the
		// ingame teardown check is skipped.
		m_NextGameState = GlobalDefines.GAMESTATE_START;
		StartNewGameState();
		
		// Set Ingame Field member
		m_IngameLogic = GameObject.Find ("Ingame_Frame").GetComponent<IngameField>();
		
		// Load Loka information
		m_MenuLokaText = string.Empty;
		m_TrophiesLokaText = string.Empty;
		m_ProfileLokaText = string.Empty;
		m_IngameLokaText = string.Empty;
		// LoadLoka reads the active profile's language, so profiles must be loaded first. Before
		// this call every text lookup returns NOT FOUND, because the cached texts are empty.
		LoadLoka();
	}
	
	/// <summary>
	/// Called by AGSClient when the service becomes ready; it only sets the flag.
	/// </summary>
	private void serviceReadyHandler() {
		m_GameCircleReady = true;
	}
	
	/// <summary>
	/// Clears the flag; the error text is not used.
	/// </summary>
	private void serviceNotReadyHandler(string error) {
		m_GameCircleReady = false;
	}
	
	/// <summary>
	/// Always 0, so the purchase request in state 295 uses the first product that
	/// OuyaGetProductsOnSuccess stored.
	/// </summary>
	int GetIdInList()
	{
		return 0;
	}
	
	#region IMenuAppearingListener implementation
	/// <summary>
	/// The OUYA menu appearing needs no handling in this class.
	/// </summary>
	public void OuyaMenuAppearing ()
	{
	}
	#endregion


	#region IGetProductsListener implementation
	
	/// <summary>
	/// Filled by OuyaGetProductsOnSuccess. State 295 reads the identifier of entry GetIdInList()
	/// when it requests a purchase.
	/// </summary>
	List<OuyaSDK.Product> m_products = new List<OuyaSDK.Product>();

	/// <summary>
	/// Replaces the stored product list with the SDK's result. Clearing first means repeated
	/// callbacks never duplicate entries.
	/// </summary>
	public void OuyaGetProductsOnSuccess (List<OuyaSDK.Product> products)
	{
		// Get all the current products
		m_products.Clear();
		foreach (OuyaSDK.Product p in products)
		{
			m_products.Add(p);
		}
	}

	public void OuyaGetProductsOnFailure (int errorCode, string errorMessage)
	{
	}

	/// <summary>
	/// Forwards to HandlePurchaseSuccess, which acts only while the waiting state 214 is current.
	/// </summary>
	public void OuyaPurchaseOnSuccess (OuyaSDK.Product product)
	{
		HandlePurchaseSuccess();
	}
	
	/// <summary>
	/// A purchase failure shows the failed popup (state 210) whatever state is current, passing the
	/// SDK's message along.
	/// </summary>
	public void OuyaPurchaseOnFailure (int errorCode, string errorMessage)
	{
		HandlePurchaseFailed(errorMessage);
	}
	
	#endregion
	
	#region IPurchaseListener implementation

	/// <summary>
	/// A cancelled product request is treated exactly like a failed purchase.
	/// </summary>
	public void OuyaGetProductsOnCancel ()
	{
		HandlePurchaseFailed("Cancelled by User.");
	}

	public void OuyaPurchaseOnCancel ()
	{
		HandlePurchaseFailed("Cancelled by User.");
	}
	
	#endregion
	
	#region IGetReceiptsListener implementation
	
	/// <summary>
	/// Filled by OuyaGetReceiptsOnSuccess. Clear then Add keeps it equal to the latest SDK result.
	/// </summary>
	List<OuyaSDK.Receipt> m_receipts = new List<OuyaSDK.Receipt>();
    
	public void OuyaGetReceiptsOnCancel ()
	{
		HandlePurchaseFailed("Cancelled by User.");
	}
	
    public void OuyaGetReceiptsOnSuccess(List<OuyaSDK.Receipt> receipts)
    {
        m_receipts.Clear();
        foreach (OuyaSDK.Receipt r in receipts)
        {
            m_receipts.Add(r);
        }
    }
 
    /// <summary>
    /// Only logs the error and message; the game state does not change.
    /// </summary>
    public void OuyaGetReceiptsOnFailure(int errorCode, string errorMessage)
    {
        Debug.LogError(string.Format("OuyaGetReceiptsOnFailure: error={0} errorMessage={1}", errorCode, errorMessage));
    }
	#endregion

	/// <summary>
	/// Public counterpart of serviceReadyHandler with the same effect.
	/// </summary>
	public void ServiceReadyHandler() {
		m_GameCircleReady = true;
	}
	
	/// <summary>
	/// Registers this component for each of the six OuyaSDK listener interfaces it implements.
	/// OnDestroy unregisters the same six, so the two lists must change together.
	/// </summary>
	private void Awake()
	{
		OuyaSDK.registerMenuAppearingListener(this);
		OuyaSDK.registerPauseListener(this);
		OuyaSDK.registerResumeListener(this);
		OuyaSDK.registerGetProductsListener(this);
		OuyaSDK.registerPurchaseListener(this);
		OuyaSDK.registerGetReceiptsListener(this);
	}

	private void OnDestroy()
	{
		OuyaSDK.unregisterMenuAppearingListener(this);
		OuyaSDK.unregisterPauseListener(this);
		OuyaSDK.unregisterResumeListener(this);
		OuyaSDK.unregisterGetProductsListener(this);
		OuyaSDK.unregisterPurchaseListener(this);
		OuyaSDK.unregisterGetReceiptsListener(this);
	}
	
	private void OnApplicationQuit()
	{
	}
	
	private void OnApplicationPause()
	{
	}

	/// <summary>
	/// Each frame, the controller cursor is refreshed first. Then either a pending transition is
	/// advanced or the current state's input is handled. While a state is ending or starting, the
	/// main switch does not run, so buttons cannot start a second transition during the animations.
	/// </summary>
	private void Update () 
	{	
		// Update OUYA Cursor
		UpdateOUYACursor();
		
		// Handle Mainstates
		if (m_EndingCurrentState)
		{
			// When the ending condition holds, StartNewGameState makes the pending state current
			// in this same frame. The starting phase is polled from the next frame on.
			if (UpdateStateEnding())
			{
				StartNewGameState();
			}
			return;
		}
		
		// Go on..
		if (m_StartingCurrentState)
		{
			// Once the starting condition holds, input handling begins on the following frame.
			if (UpdateStateStarting())
			{
				m_StartingCurrentState = false;
			}
			return;
		}
		
		// Handle Menu/Ingame Management (Main game logic)
		switch(m_CurrentGameState)
		{
			// GAMESTATE_START has finished its fade-in by the time this runs, so the first logo
			// follows at once.
			case GlobalDefines.GAMESTATE_START:
			// Start and Show first Logo
			SetNewGameState(GlobalDefines.GAMESTATE_LOGO_01);
			break;
			
			case GlobalDefines.GAMESTATE_LOGO_01:
			bool logoShowInterrupted = false;
			// Each logo stays for LOGO_SHOW_TIME seconds, counted from when StartNewGameState
			// recorded m_TimeSave. With the default 3.0, a logo started at Time.time 10 moves on
			// in the first frame after Time.time passes 13.
			if (Time.time - m_TimeSave > LOGO_SHOW_TIME)
			{
				// Logos done, show next one!
				SetNewGameState(GlobalDefines.GAMESTATE_LOGO_02);
				logoShowInterrupted = true;
			}
			// Wait for click?
			else if (m_InputHelper.ClickedArea(new Vector2(0,0), new Vector2(2000,2000)) ||
			OUYA_HitButton(0))
			{
				// Jump straight to maindeveloper logo
				if (m_PlayerProfileCount == 0)
					SetNewGameState(GlobalDefines.GAMESTATE_MAINMENU_PROFILES);
				else
					SetNewGameState(GlobalDefines.GAMESTATE_MAINMENU);
				// A click anywhere in the 2000 by 2000 area from the origin, or a controller
				// accept with the cursor at 0, skips the remaining logos. With no profiles the
				// player goes to the profile popup first; otherwise to the main menu.
				logoShowInterrupted = true;
			}
		
			// End?
			if (logoShowInterrupted)
			{
				return;
			}
			break;
			
			// Logo 2 works like logo 1: a timeout leads to logo 3, and a click skips straight to
			// the menu or the profile popup.
			case GlobalDefines.GAMESTATE_LOGO_02:
			// End?
			if (Time.time - m_TimeSave > LOGO_SHOW_TIME)
			{
				// Show next logo
				SetNewGameState(GlobalDefines.GAMESTATE_LOGO_03);
			}
			else if (m_InputHelper.ClickedArea(new Vector2(0,0), new Vector2(2000,2000)) ||
			OUYA_HitButton(0))
			{
				// Jump straight to maindeveloper logo
				if (m_PlayerProfileCount == 0)
					SetNewGameState(GlobalDefines.GAMESTATE_MAINMENU_PROFILES);
				else
					SetNewGameState(GlobalDefines.GAMESTATE_MAINMENU);
			}
			
			break;
			
			case GlobalDefines.GAMESTATE_LOGO_03:
			// End?
			if (Time.time - m_TimeSave > LOGO_SHOW_TIME)
			{
				// After the last logo, the same profile count check chooses between the profile
				// popup and the main menu.
				if (m_PlayerProfileCount == 0)
					SetNewGameState(GlobalDefines.GAMESTATE_MAINMENU_PROFILES);
				else
					SetNewGameState(GlobalDefines.GAMESTATE_MAINMENU);
			}
			else if (m_InputHelper.ClickedArea(new Vector2(0,0), new Vector2(2000,2000)) ||
			OUYA_HitButton(0))
			{
				// Jump straight to maindeveloper logo
				if (m_PlayerProfileCount == 0)
					SetNewGameState(GlobalDefines.GAMESTATE_MAINMENU_PROFILES);
				else
					SetNewGameState(GlobalDefines.GAMESTATE_MAINMENU);
			}
			break;
			
			// Each main menu button accepts a touch hit or the controller cursor. Index 0 is
			// Button02, which leads to the play menu; 1 is Button03 (options), 2 is Button04
			// (trophies), 3 is Button05 (credits), and 4 is the change-player clicker. Button01 is
			// hidden in this state, so it has no index.
			case GlobalDefines.GAMESTATE_MAINMENU:
			// Button Actions
			if (m_MainMenu_Button02.GetComponent<ClickableTK2DSpriteButton>().WasButtonHit() ||
			 OUYA_HitButton(0))
				SetNewGameState(GlobalDefines.GAMESTATE_MAINMENU_PLAY);
			
			if (m_MainMenu_Button03.GetComponent<ClickableTK2DSpriteButton>().WasButtonHit() ||
			 OUYA_HitButton(1))
				SetNewGameState(GlobalDefines.GAMESTATE_MAINMENU_OPTIONS);
			
			if (m_MainMenu_Button04.GetComponent<ClickableTK2DSpriteButton>().WasButtonHit() ||
			 OUYA_HitButton(2))
				SetNewGameState(GlobalDefines.GAMESTATE_MAINMENU_TROPHIES);
			
			if (m_MainMenu_Button05.GetComponent<ClickableTK2DSpriteButton>().WasButtonHit() ||
			 OUYA_HitButton(3))
				SetNewGameState(GlobalDefines.GAMESTATE_MAINMENU_CREDITS);
			
			if (m_ChangePlayerClicker.GetComponent<ClickableTK2DSpriteButton>().WasButtonHit() ||
			OUYA_HitButton(4))
				SetNewGameState(GlobalDefines.GAMESTATE_MAINMENU_PROFILES);
			
			// The Android back key quits the application, but only from the main menu.
			if (InputHelper.AndroidBackButtonHit())
			{
				Application.Quit();
			}
			// Skip others
			break;
			
			// The profile popup has three modes: typing a new name, confirming a delete, or
			// choosing among the buttons and rows. Only the matching mode's input is read each
			// frame.
			case GlobalDefines.GAMESTATE_MAINMENU_PROFILES:
			if(m_ProfileCreatingNew)
			{
				UpdateNewPlayer();
				
				// Closing the keyboard or pressing back commits the typed name as a new profile
				// through ProfilePopUpStopNewPlayer. There is no separate cancel for typing.
				if (InputHelper.OnScreenKeyboardWasClosed() || InputHelper.AndroidBackButtonHit())
				{
					InputHelper.HideOnScreenKeyboard();
					ProfilePopUpStopNewPlayer();
				}
			}
			else if (m_ProfileDeleting)
			{
				UpdateDeletePlayer();
			}
			else // Saved/existing Name selected
			{
				// Player not at max?
				if (m_PlayerProfileCount < 5)
				{
					// New is offered only while fewer than five profiles exist, matching the five
					// fixed slots.
					if (m_Profile_ButtonNew.GetComponent<ClickableTK2DSpriteButton>().WasButtonHit() ||
					 OUYA_HitButton(0))
					{
						ProfilePopUpStartNewPlayer();		
					}
				}
				
				// Delete, Select and Cancel need at least one existing profile. With none, only
				// New can be used.
				if (m_PlayerProfileCount > 0)
				{
					if (m_Profile_ButtonDelete.GetComponent<ClickableTK2DSpriteButton>().WasButtonHit() ||
					 OUYA_HitButton(1))
					{
						ProfilePopUpStartDeletingPlayer();
					}
					else if (m_Profile_ButtonSelect.GetComponent<ClickableTK2DSpriteButton>().WasButtonHit() ||
					 OUYA_HitButton(2))
					{
						// Select makes the highlighted row the active profile. Entering the main
						// menu then saves the choice through SavePlayerProfilesSavegame.
						m_PlayerProfileActiveIdx = m_ProfileChosen;
						SetNewGameState(GlobalDefines.GAMESTATE_MAINMENU);
					}
					else if (m_Profile_ButtonCancel.GetComponent<ClickableTK2DSpriteButton>().WasButtonHit() ||
					 InputHelper.AndroidBackButtonHit() ||
					 m_InputHelper.ControllerButtonBack(0) ||
					 OUYA_HitButton(3))
					{
						// Save menu itself
						if (m_PlayerProfileActiveIdx >= m_PlayerProfileCount)
						{
							// Cancel keeps the previous active profile unless it no longer points
							// to a filled slot. For example, with two profiles left and active
							// index 3, it falls back to 0.
							m_PlayerProfileActiveIdx = 0;
						}
						
						SetNewGameState(GlobalDefines.GAMESTATE_MAINMENU);
					}
					else if (m_OUYACursorIdx >= 10)
					{
						// With the cursor on a profile row (10-14), an accept press only moves the
						// cursor back to 0. The row was already chosen when the cursor moved onto
						// it.
						if (InputHelper.Instance.ControllerButtonAccept(0))
						{
							m_OUYACursorIdx = 0;
						}
					}		
				}
				
				
				// Evaluate Choice
				for (int i = 1; i <= m_PlayerProfileCount; i++)
				{
					// Touching a row's highlight object selects that row. Rows are named from 1,
					// so row 3 sets m_ProfileChosen to 2. Only rows of existing profiles are
					// checked.
					if (GameObject.Find("Profile_TextLine_0" + i + "_Highlight").GetComponent<ClickableTK2DSpriteButton>().WasButtonHit())
					{
						m_ProfileChosen = i - 1;
						UpdateProfilePopUp();
					}
				}

			}

			break;
			
			// Options reuses the main menu buttons: 0 toggles music, 1 toggles sound, 2 opens
			// language, 3 goes back and 4 opens profiles.
			case GlobalDefines.GAMESTATE_MAINMENU_OPTIONS:
			// Button Actions
			if (m_MainMenu_Button02.GetComponent<ClickableTK2DSpriteButton>().WasButtonHit() ||
			 OUYA_HitButton(0))
			{
				// The toggle is stored on the profile, and every text mesh under the button
				// follows the new state. The volumes are then pushed to the SoundManager, with the
				// sound volume passed for both sound arguments.
				CurrentPlayerProfile().SwitchMusicState();
				
				// Just switch the Text..
				foreach(tk2dTextMesh textMesh in m_MainMenu_Button02.GetComponentsInChildren<tk2dTextMesh>())
				{
					if (CurrentPlayerProfile().GetMusicState())
					{
						textMesh.text = GetLokaElement("MusicON");
					}
					else
					{
						textMesh.text = GetLokaElement("MusicOFF");
					}
					textMesh.Commit();
				}
				
				m_SoundManager.UpdatePlayerVolumes(GetPlayerMusicVolume(), GetPlayerSoundVolume(), GetPlayerSoundVolume());
			}
			if (m_MainMenu_Button03.GetComponent<ClickableTK2DSpriteButton>().WasButtonHit() ||
			 OUYA_HitButton(1))
			{
				CurrentPlayerProfile().SwitchSoundState();
				
				// Just switch the Text..
				foreach(tk2dTextMesh textMesh in m_MainMenu_Button03.GetComponentsInChildren<tk2dTextMesh>())
				{
					if (CurrentPlayerProfile().GetSoundState())
					{
						textMesh.text = GetLokaElement("SoundON");
					}
					else
					{
						textMesh.text = GetLokaElement("SoundOFF");
					}
					textMesh.Commit();
				}
				
				m_SoundManager.UpdatePlayerVolumes(GetPlayerMusicVolume(), GetPlayerSoundVolume(), GetPlayerSoundVolume());
			}
			if (m_MainMenu_Button04.GetComponent<ClickableTK2DSpriteButton>().WasButtonHit() ||
			 OUYA_HitButton(2))
			{
				SetNewGameState(GlobalDefines.GAMESTATE_MAINMENU_OPTIONS_LANGUAGE);
			}
			
			// Back is reached by Button05, the Android back key, the controller back button or
			// cursor 3.
			if (m_MainMenu_Button05.GetComponent<ClickableTK2DSpriteButton>().WasButtonHit() ||
			 InputHelper.AndroidBackButtonHit() ||
			 m_InputHelper.ControllerButtonBack(0) ||
			 OUYA_HitButton(3))
				SetNewGameState(GlobalDefines.GAMESTATE_MAINMENU);
			
			if (m_ChangePlayerClicker.GetComponent<ClickableTK2DSpriteButton>().WasButtonHit() ||
			OUYA_HitButton(4))
				SetNewGameState(GlobalDefines.GAMESTATE_MAINMENU_PROFILES);
			
			
			break;
			
			// Any close input in the trophies popup returns to the main menu. Otherwise each of
			// the 15 trophy sprites is checked for a touch, or for the cursor sitting on its
			// group's position from OUYA_TrophyIdx, and a match redraws the trophy texts.
			case GlobalDefines.GAMESTATE_MAINMENU_TROPHIES:
			if (m_Trophies_Button.GetComponent<ClickableTK2DSpriteButton>().WasButtonHit() ||
			InputHelper.AndroidBackButtonHit() ||
			m_InputHelper.ControllerButtonBack(0) ||
			 OUYA_HitButton(9))
				SetNewGameState(GlobalDefines.GAMESTATE_MAINMENU);
			else
			{
				for (int i = 0; i < 15; ++i)
				{
					if (GameObject.Find("Trophy_" + (i)).GetComponent<ClickableTK2DSpriteButton>().WasButtonHit() ||
					m_OUYACursorIdx == OUYA_TrophyIdx(i))
					{
						m_Trophy_Chosen = 0;
						UpdateTrophyText();
					}
				}
			}
			break;
			
			case GlobalDefines.GAMESTATE_MAINMENU_CREDITS:
			if (m_Credits_Button.GetComponent<ClickableTK2DSpriteButton>().WasButtonHit() ||
			InputHelper.AndroidBackButtonHit() ||
			m_InputHelper.ControllerButtonBack(0) ||
				OUYA_HitButton(0))
				SetNewGameState(GlobalDefines.GAMESTATE_MAINMENU);
			break;
			
			// State 295 shows the full version popup. The first button or cursor 0 requests a
			// purchase of the product at GetIdInList, records the time for the timeout and moves
			// to the waiting state 214. The second button or cursor 1 returns to the main menu.
			case 295:
			if (m_FullVersionPopUp.transform.FindChild("FullVersion_Button_01").GetComponent<ClickableTK2DSpriteButton>().WasButtonHit() ||
			OUYA_HitButton (0))
			{
				OuyaSDK.requestPurchase((OuyaSDK.Purchasable) m_products[GetIdInList()].getIdentifier());
				
				m_StartedWaiting = Time.time;
				// Hit
				SetNewGameState(214);
			}
			else if (m_FullVersionPopUp.transform.FindChild("FullVersion_Button_02").GetComponent<ClickableTK2DSpriteButton>().WasButtonHit() ||
			OUYA_HitButton (1))
			{
				// MissedHit
				SetNewGameState(GlobalDefines.GAMESTATE_MAINMENU);
			}
			
			break;
			
			
			// The waiting state allows 20 seconds. HandlePurchaseSuccess or HandlePurchaseFailed
			// usually leave it earlier; otherwise it moves to the failed popup. A request sent at
			// Time.time 5 fails once Time.time exceeds 25.
			case 214:
			if ((Time.time - m_StartedWaiting) > 20)
			{
				// Failed
				SetNewGameState(210);
			}
			
			break;
			
			// States 212 and 210 show the purchase result popups. Their single button or cursor 0
			// returns to the main menu.
			case 212:
			if (m_PurchaseSuccessPopUp.transform.FindChild("PurchaseSuccess_Button_01").GetComponent<ClickableTK2DSpriteButton>().WasButtonHit() ||
			OUYA_HitButton (0))
			{
				SetNewGameState(GlobalDefines.GAMESTATE_MAINMENU);
			}
			
			break;
			
			case 210:
			if (m_PurchaseFailedPopUp.transform.FindChild("PurchaseFailed_Button_01").GetComponent<ClickableTK2DSpriteButton>().WasButtonHit() ||
			OUYA_HitButton (0))
			{
				SetNewGameState(GlobalDefines.GAMESTATE_MAINMENU);
			}
			
			break;
			
			case GlobalDefines.GAMESTATE_PUZZLEMODE_FINISHED:
			if (m_PuzzleFinished_Button.GetComponent<ClickableTK2DSpriteButton>().WasButtonHit() ||
			InputHelper.AndroidBackButtonHit() ||
			m_InputHelper.ControllerButtonBack(0) ||
			OUYA_HitButton(0))
					SetNewGameState(GlobalDefines.GAMESTATE_MAINMENU);
			break;
			
			// Language selection is read only from the controller here. The five highlight objects
			// follow the cursor: 0 English, 1 French, 2 Deutsch, 3 Italian, 4 Magyar. An accept
			// press stores that language on the profile and returns to options.
			case GlobalDefines.GAMESTATE_MAINMENU_OPTIONS_LANGUAGE:
			if (m_OUYACursorIdx == 0)
			{
				m_Language_HighlightButton01.renderer.enabled = true;
				m_Language_HighlightButton02.renderer.enabled = false;
				m_Language_HighlightButton03.renderer.enabled = false;
				m_Language_HighlightButton04.renderer.enabled = false;
				m_Language_HighlightButton05.renderer.enabled = false;
			}
			if (m_OUYACursorIdx == 1)
			{
				m_Language_HighlightButton01.renderer.enabled = false;
				m_Language_HighlightButton02.renderer.enabled = true;
				m_Language_HighlightButton03.renderer.enabled = false;
				m_Language_HighlightButton04.renderer.enabled = false;
				m_Language_HighlightButton05.renderer.enabled = false;
			}
			if (m_OUYACursorIdx == 2)
			{
				m_Language_HighlightButton01.renderer.enabled = false;
				m_Language_HighlightButton02.renderer.enabled = false;
				m_Language_HighlightButton03.renderer.enabled = true;
				m_Language_HighlightButton04.renderer.enabled = false;
				m_Language_HighlightButton05.renderer.enabled = false;
			}
			if (m_OUYACursorIdx == 3)
			{
				m_Language_HighlightButton01.renderer.enabled = false;
				m_Language_HighlightButton02.renderer.enabled = false;
				m_Language_HighlightButton03.renderer.enabled = false;
				m_Language_HighlightButton04.renderer.enabled = true;
				m_Language_HighlightButton05.renderer.enabled = false;
			}
			if (m_OUYACursorIdx == 4)
			{
				m_Language_HighlightButton01.renderer.enabled = false;
				m_Language_HighlightButton02.renderer.enabled = false;
				m_Language_HighlightButton03.renderer.enabled = false;
				m_Language_HighlightButton04.renderer.enabled = false;
				m_Language_HighlightButton05.renderer.enabled = true;
			}
			if (OUYA_HitButton(0))
			{
				CurrentPlayerProfile().SetLanguage(GlobalDefines.LANGUAGE_ENGLISH);
				SetNewGameState(GlobalDefines.GAMESTATE_MAINMENU_OPTIONS);
			}
			if (OUYA_HitButton(1))
			{
				CurrentPlayerProfile().SetLanguage(GlobalDefines.LANGUAGE_FRENCH);
				SetNewGameState(GlobalDefines.GAMESTATE_MAINMENU_OPTIONS);
			}
			if (OUYA_HitButton(2))
			{
				CurrentPlayerProfile().SetLanguage(GlobalDefines.LANGUAGE_DEUTSCH);
				SetNewGameState(GlobalDefines.GAMESTATE_MAINMENU_OPTIONS);
			}
			if (OUYA_HitButton(3))
			{
				CurrentPlayerProfile().SetLanguage(GlobalDefines.LANGUAGE_ITALIAN);
				SetNewGameState(GlobalDefines.GAMESTATE_MAINMENU_OPTIONS);
			}
			if (OUYA_HitButton(4))
			{
				CurrentPlayerProfile().SetLanguage(GlobalDefines.LANGUAGE_MAGYAR);
				SetNewGameState(GlobalDefines.GAMESTATE_MAINMENU_OPTIONS);
			}
			// Back returns to options without changing the language. The UpdateAllTextfieldTexts
			// call after it runs every frame in this state, reloading the text files for the
			// profile's language and rewriting the shared labels, so a newly chosen language is
			// applied before the popup closes.
			if (InputHelper.AndroidBackButtonHit() ||
			m_InputHelper.ControllerButtonBack(0))
				SetNewGameState(GlobalDefines.GAMESTATE_MAINMENU_OPTIONS);
			
			// Prevent LOKA trade rename problems
			UpdateAllTextfieldTexts();
			
			break;
			
			// The play menu maps cursor 0-4 to Button01-05 and 5 to the change-player clicker. The
			// story entries differ only in m_InTimeMode, which StartCurrentStoryScene and
			// GetRandomPuzzleMusic read through IsInTimeMode.
			case GlobalDefines.GAMESTATE_MAINMENU_PLAY:
			// Button Actions
			if (m_MainMenu_Button01.GetComponent<ClickableTK2DSpriteButton>().WasButtonHit() ||
			 OUYA_HitButton(0))
			{
				// This is Time-Attacking Story Run
				m_InTimeMode = true;
				SetNewGameState(GlobalDefines.GAMESTATE_STORYMODE);
			}
			if (m_MainMenu_Button02.GetComponent<ClickableTK2DSpriteButton>().WasButtonHit() ||
			 OUYA_HitButton(1))
			{
				// Non-Time Attacking Run
				m_InTimeMode = false;
				SetNewGameState(GlobalDefines.GAMESTATE_STORYMODE);
			}
			if (m_MainMenu_Button03.GetComponent<ClickableTK2DSpriteButton>().WasButtonHit() ||
			 OUYA_HitButton(2))
			{
				// This is Time-Attacking Arcade Run
				m_InTimeMode = true;
				SetNewGameState(GlobalDefines.GAMESTATE_ARCADEMODE_START);
			}
			if (m_MainMenu_Button04.GetComponent<ClickableTK2DSpriteButton>().WasButtonHit() ||
			 OUYA_HitButton(3))
			{
				// Non-Time Attacking Puzzle Run
				m_InTimeMode = false;
				SetNewGameState(GlobalDefines.GAMESTATE_PUZZLEMODE_START);
			}
			if (m_MainMenu_Button05.GetComponent<ClickableTK2DSpriteButton>().WasButtonHit() ||
			 InputHelper.AndroidBackButtonHit() ||
			 m_InputHelper.ControllerButtonBack(0) ||
			 OUYA_HitButton (4))
				SetNewGameState(GlobalDefines.GAMESTATE_MAINMENU);
			
			if (m_ChangePlayerClicker.GetComponent<ClickableTK2DSpriteButton>().WasButtonHit() ||
			OUYA_HitButton (5))
				SetNewGameState(GlobalDefines.GAMESTATE_MAINMENU_PROFILES);
			
			break;
			
			// Story input: each layout of the current scene turns its input into a
			// RegisterPlayerInput call. Every accepted input moves to GAMESTATE_STORYMODE_ONGOING,
			// so EndCurrentState can load the next fragment.
			case GlobalDefines.GAMESTATE_STORYMODE:
			case GlobalDefines.GAMESTATE_STORYMODE_ONGOING:

			// Is Subtitle?
			if(m_CurrentStoryScene.IsSubtitleUsed())
			{
				// A subtitle next press returns at once, so no other input in this frame is
				// registered for the same scene.
				if (m_Subtitle_Button.GetComponent<ClickableTK2DSpriteButton>().WasButtonHit() ||
					OUYA_HitButton(0))
				{
					m_CurrentStoryScene.RegisterPlayerInput(GlobalDefines.STORYSCENE_INTERACTION_SUB_NEXT);
					SetNewGameState(GlobalDefines.GAMESTATE_STORYMODE_ONGOING);
					return;
				}
			}

			// Are there hot-spots?
			if (m_CurrentStoryScene.AreHotSpotsUsed())
			{
				// Count Hotspots, if there is only one
				// then it should give us input story script 2
				int hsCount = 0;
				// Counting the used hot spots decides how a controller accept is read. With
				// exactly one used hot spot, it always means hot spot 0.
				for (int j = 0; j < 6; ++j)
				{
					if (m_CurrentStoryScene.HotSpotUsed(j))
					{
						hsCount++;
					}
				}

				for (int i = 0; i < 6; i++)
				{
					if (m_CurrentStoryScene.HotSpotUsed(i))
					{
						// Handle Controllers
						if (m_InputHelper.ControllerButtonAccept(0))
						{
							if (hsCount == 1)
							{
								m_CurrentStoryScene.RegisterPlayerInput(GlobalDefines.STORYSCENE_INTERACTION_HOTSPOT_0);
								SetNewGameState(GlobalDefines.GAMESTATE_STORYMODE_ONGOING);
								return;
							}
							else
							{
								// With several hot spots, the controller picks the one whose
								// number equals the finished corridor count. After two finished
								// corridors, an accept registers HOTSPOT_2. A count above 5
								// registers nothing but still moves to the ongoing state.
								switch (CurrentPlayerProfile().GetFinishedCorridors())
								{
								case 0:
									m_CurrentStoryScene.RegisterPlayerInput(GlobalDefines.STORYSCENE_INTERACTION_HOTSPOT_0);
									break;
								case 1:
									m_CurrentStoryScene.RegisterPlayerInput(GlobalDefines.STORYSCENE_INTERACTION_HOTSPOT_1);
									break;
								case 2:
									m_CurrentStoryScene.RegisterPlayerInput(GlobalDefines.STORYSCENE_INTERACTION_HOTSPOT_2);
									break;
								case 3:
									m_CurrentStoryScene.RegisterPlayerInput(GlobalDefines.STORYSCENE_INTERACTION_HOTSPOT_3);
									break;
								case 4:
									m_CurrentStoryScene.RegisterPlayerInput(GlobalDefines.STORYSCENE_INTERACTION_HOTSPOT_4);
									break;
								case 5:
									m_CurrentStoryScene.RegisterPlayerInput(GlobalDefines.STORYSCENE_INTERACTION_HOTSPOT_5);
									break;
								}
								
								SetNewGameState(GlobalDefines.GAMESTATE_STORYMODE_ONGOING);
								return;
							}
						}
							
							
						// The click area is centred on the hot spot. With position (400, 300) and
						// size (100, 80), it starts at (350, 260) and spans 100 by 80.
						if (m_InputHelper.ClickedArea(m_CurrentStoryScene.GetHotSpotPosition(i) - m_CurrentStoryScene.GetHotSpotWidthAndHeight() / 2,
							m_CurrentStoryScene.GetHotSpotWidthAndHeight()))
						{
						   // In a corridor, each hot spot can be clicked once per profile. Hot
						   // spot i uses bit value 2 shifted left by i in the profile's clicked
						   // corridors: 2, 4, 8, 16, 32 or 64. With a stored 6 (hot spots 0 and 1
						   // used), clicking hot spot 2 finds 6 & 8 == 0, registers it and stores
						   // 14. Clicking hot spot 1 again finds 6 & 4 != 0 and only returns.
						   // Adding the value sets the bit only because the test has just shown it
						   // clear.
						   if (m_CurrentStoryScene.IsInCorridor())
						   {
							 switch (i)
							 {
								case 0:
								if ((CurrentPlayerProfile().GetClickedCorridors() & 2) <= 0)
								{
								 m_CurrentStoryScene.RegisterPlayerInput(GlobalDefines.STORYSCENE_INTERACTION_HOTSPOT_0);
								 SetNewGameState(GlobalDefines.GAMESTATE_STORYMODE_ONGOING);
								 CurrentPlayerProfile().SetClickedCorridors(CurrentPlayerProfile().GetClickedCorridors() + 2);
								}
								return;
								
								case 1:
								if ((CurrentPlayerProfile().GetClickedCorridors() & 4) <= 0)
								{
								 m_CurrentStoryScene.RegisterPlayerInput(GlobalDefines.STORYSCENE_INTERACTION_HOTSPOT_1);
								 SetNewGameState(GlobalDefines.GAMESTATE_STORYMODE_ONGOING);
								 CurrentPlayerProfile().SetClickedCorridors(CurrentPlayerProfile().GetClickedCorridors() + 4);
								}
								return;
								case 2:
								if ((CurrentPlayerProfile().GetClickedCorridors() & 8) <= 0)
								{
								 m_CurrentStoryScene.RegisterPlayerInput(GlobalDefines.STORYSCENE_INTERACTION_HOTSPOT_2);
								 SetNewGameState(GlobalDefines.GAMESTATE_STORYMODE_ONGOING);
								 CurrentPlayerProfile().SetClickedCorridors(CurrentPlayerProfile().GetClickedCorridors() + 8);
								}
								return;
								case 3:
								if ((CurrentPlayerProfile().GetClickedCorridors() & 16) <= 0)
								{
								 m_CurrentStoryScene.RegisterPlayerInput(GlobalDefines.STORYSCENE_INTERACTION_HOTSPOT_3);
								 SetNewGameState(GlobalDefines.GAMESTATE_STORYMODE_ONGOING);
								 CurrentPlayerProfile().SetClickedCorridors(CurrentPlayerProfile().GetClickedCorridors() + 16);
								}
								return;
								case 4:
								if ((CurrentPlayerProfile().GetClickedCorridors() & 32) <= 0)
								{
								 m_CurrentStoryScene.RegisterPlayerInput(GlobalDefines.STORYSCENE_INTERACTION_HOTSPOT_4);
								 SetNewGameState(GlobalDefines.GAMESTATE_STORYMODE_ONGOING);
								 CurrentPlayerProfile().SetClickedCorridors(CurrentPlayerProfile().GetClickedCorridors() + 32);
								}
								return;
								case 5:
								if ((CurrentPlayerProfile().GetClickedCorridors() & 64) <= 0)
								{
								 m_CurrentStoryScene.RegisterPlayerInput(GlobalDefines.STORYSCENE_INTERACTION_HOTSPOT_5);
								 SetNewGameState(GlobalDefines.GAMESTATE_STORYMODE_ONGOING);
								 CurrentPlayerProfile().SetClickedCorridors(CurrentPlayerProfile().GetClickedCorridors() + 64);
								}
								return;
							 }
						   }
						   else
						   {
							// Outside corridors, any used hot spot registers its own index, with
							// no once-only check.
							switch (i)
							 {
								case 0:
								 m_CurrentStoryScene.RegisterPlayerInput(GlobalDefines.STORYSCENE_INTERACTION_HOTSPOT_0);
								 break;
								case 1:
								 m_CurrentStoryScene.RegisterPlayerInput(GlobalDefines.STORYSCENE_INTERACTION_HOTSPOT_1);
								 break;
								case 2:
								 m_CurrentStoryScene.RegisterPlayerInput(GlobalDefines.STORYSCENE_INTERACTION_HOTSPOT_2);
								 break;
								case 3:
								 m_CurrentStoryScene.RegisterPlayerInput(GlobalDefines.STORYSCENE_INTERACTION_HOTSPOT_3);
								 break;
								case 4:
								 m_CurrentStoryScene.RegisterPlayerInput(GlobalDefines.STORYSCENE_INTERACTION_HOTSPOT_4);
								 break;
								case 5:
								 m_CurrentStoryScene.RegisterPlayerInput(GlobalDefines.STORYSCENE_INTERACTION_HOTSPOT_5);
								 break;
							 }

							 SetNewGameState(GlobalDefines.GAMESTATE_STORYMODE_ONGOING);
							 return;
						   }
						}
					}
				}
			}
			
			// Is there a finger scroll?
			if (m_CurrentStoryScene.GetLayoutType() == GlobalDefines.STORYSCENE_ONLY_SOUND)
			{
				// Lazy var input: we just assume our input
				// then evaluate where to go
				m_CurrentStoryScene.RegisterPlayerInput(GlobalDefines.STORYSCENE_INTERACTION_AUTO);

				// Next Scene!
				SetNewGameState(GlobalDefines.GAMESTATE_STORYMODE_ONGOING);
			}
			
			// Uses Tutorial?
			if(m_CurrentStoryScene.UsesTutorial())
			{
				// A tutorial scene advances on its close button or cursor 0 and stays in story
				// mode.
				if (m_CenterPopUp_Button.GetComponent<ClickableTK2DSpriteButton>().WasButtonHit() ||
					OUYA_HitButton(0))
				{
					m_CurrentStoryScene.RegisterPlayerInput(GlobalDefines.STORYSCENE_INTERACTION_TUT_NEXT);
					// Next! Still Storymode!
					SetNewGameState(GlobalDefines.GAMESTATE_STORYMODE_ONGOING);
				}
			}
			
			// Ingame Management
			if (m_CurrentStoryScene.IsInGame())
			{
				// Did I win?
				if (m_IngameLogic.CheckGameFinished())
				{
					// A won game registers INGAME_FINISH. EndCurrentState then decides whether the
					// next level of the same scene or the next scene follows.
					m_CurrentStoryScene.RegisterPlayerInput(GlobalDefines.STORYSCENE_INTERACTION_INGAME_FINISH);
					SetNewGameState(GlobalDefines.GAMESTATE_STORYMODE_ONGOING);
				}
				else if (!m_IngameLogic.IsPaused() && !m_IngameLogic.IsTimeUp())
				{
					// Show Tutorial Text?
					if (!m_IngameLogic.IsShowingTut())
					{
						// The question button works only while the center, times-up and safety
						// popups all sit below y = -150. While any of them is raised, the question
						// input is ignored.
						if (m_CenterPopUp.transform.position.y < -150)
						{
							if (m_TimesUpPopUp.transform.position.y < -150)
							{
								if (m_SafetyQuestionPopUp.transform.position.y < -150)
								{
									if (m_IngamePopUp_Button_Question.GetComponent<ClickableTK2DSpriteButton>().WasButtonHit() || OUYA_HitButton(100))
									{
										m_IngameLogic.ShowTutorialMessage();
									}		
								}
							}
						}
					}
					
					// Same... shit to bottom part
					if (m_IngamePopUp_Button_Undo.GetComponent<ClickableTK2DSpriteButton>().WasButtonHit() || OUYA_HitButton(101))
					{
						// Undo and retry are carried out only when the current game mode enables
						// them, even if the button was hit.
						if (m_CurrentStoryScene.GetGameMode().UndoResetEnabled())
						{
							m_IngameLogic.MakeUndo();
						}
					}
					
					if (m_IngamePopUp_Button_Retry.GetComponent<ClickableTK2DSpriteButton>().WasButtonHit() || OUYA_HitButton(102))
					{
						if (m_CurrentStoryScene.GetGameMode().UndoResetEnabled())
						{
							m_IngameLogic.MakeReset();
						}
					}
					
					if (m_IngamePopUp_Button_Menu.GetComponent<ClickableTK2DSpriteButton>().WasButtonHit() ||
					InputHelper.AndroidBackButtonHit() ||
					m_InputHelper.ControllerButtonBack(0) ||
					OUYA_HitButton(103))
					{
						// Only if we arent already pausing
						if (m_SafetyQuestionPopUp.transform.position.y < 100)
						{
							// The quit question is shown only while the safety popup sits below y
							// = 100. The cursor moves to 0, the first safety button.
							m_IngameLogic.ShowQuitMessage();
							m_OUYACursorIdx = 0;
						}
					}
				}
				else if(m_IngameLogic.HasQuit())
				{
					// Quitting counts as lost
					m_CurrentStoryScene.RegisterPlayerInput(GlobalDefines.STORYSCENE_INTERACTION_INGAME_MENU);
					
					// Go back to menu
					SetNewGameState(GlobalDefines.GAMESTATE_MAINMENU);
				}
			}
			
			break;
			
			// Puzzle play: a finished game registers INGAME_FINISH and stays in puzzle mode, where
			// EndCurrentState counts the puzzle and prepares the next one. The ingame buttons work
			// as in story mode.
			case GlobalDefines.GAMESTATE_PUZZLEMODE_START:
			case GlobalDefines.GAMESTATE_PUZZLEMODE:

			if(m_CurrentStoryScene.UsesTutorial())
			{
				if (m_CenterPopUp_Button.GetComponent<ClickableTK2DSpriteButton>().WasButtonHit() ||
					OUYA_HitButton(0))
				{
					m_CurrentStoryScene.RegisterPlayerInput(GlobalDefines.STORYSCENE_INTERACTION_TUT_NEXT);
					// Next Puzzle!
					SetNewGameState(GlobalDefines.GAMESTATE_PUZZLEMODE);
				}
			}
			// All ingame input is ignored while IngameField shows its tutorial.
			if (m_CurrentStoryScene.IsInGame() && !m_IngameLogic.IsShowingTut())
			{
				// Did I won?
				if (m_IngameLogic.CheckGameFinished())
				{
					m_CurrentStoryScene.RegisterPlayerInput(GlobalDefines.STORYSCENE_INTERACTION_INGAME_FINISH);
					SetNewGameState(GlobalDefines.GAMESTATE_PUZZLEMODE);
				}
				else if (!m_IngameLogic.IsPaused() && !m_IngameLogic.IsTimeUp())
				{
					// Ingame Management Undo/Retry (this "over" method IS important)
					if(m_IngamePopUp_Button_Undo.GetComponent<ClickableTK2DSpriteButton>().WasButtonHit() || OUYA_HitButton(101))
					{
						if (m_CurrentStoryScene.GetGameMode().UndoResetEnabled())
						{
							m_IngameLogic.MakeUndo();
							// Returning after an undo skips the retry, menu and question checks
							// for this frame.
							return;
						}
					}
					if (m_IngamePopUp_Button_Retry.GetComponent<ClickableTK2DSpriteButton>().WasButtonHit() || OUYA_HitButton(102))
					{
						if (m_CurrentStoryScene.GetGameMode().UndoResetEnabled())
						{
							m_IngameLogic.MakeReset();
						}
					}
					if (m_IngamePopUp_Button_Menu.GetComponent<ClickableTK2DSpriteButton>().WasButtonHit() ||
					OUYA_HitButton(103) ||
					m_InputHelper.ControllerButtonBack(0))
					{
						// Only if we arent already pausing
						if (m_SafetyQuestionPopUp.transform.position.y < 100)
						{
							m_IngameLogic.ShowQuitMessage();
							m_OUYACursorIdx = 0;
						}
					}
					
					// Show Tutorial Text?
					if (!m_IngameLogic.IsShowingTut())
					{
						if (m_CenterPopUp.transform.position.y < -150)
						{
							if (m_TimesUpPopUp.transform.position.y < -150)
							{
								if (m_SafetyQuestionPopUp.transform.position.y < -150)
								{
									if (m_IngamePopUp_Button_Question.GetComponent<ClickableTK2DSpriteButton>().WasButtonHit() || OUYA_HitButton(100))
									{
										m_IngameLogic.ShowTutorialMessage();
									}
								}
							}
						}
					}
				}
				else if (m_IngameLogic.HasQuit())
				{
					// Sh*t, I am lost!
					m_CurrentStoryScene.RegisterPlayerInput(GlobalDefines.STORYSCENE_INTERACTION_INGAME_MENU);

					// Go back to menu, because this mode is only for the main menu
					SetNewGameState(GlobalDefines.GAMESTATE_MAINMENU);
				}
			}
			break;
			
			// Arcade play has no undo or retry handling. Each finished game raises the level in
			// EndCurrentState.
			case GlobalDefines.GAMESTATE_ARCADEMODE_START:
			case GlobalDefines.GAMESTATE_ARCADEMODE:
				if(m_CurrentStoryScene.UsesTutorial())
				{
					if (m_CenterPopUp_Button.GetComponent<ClickableTK2DSpriteButton>().WasButtonHit() ||
						OUYA_HitButton(0))
					{
						m_CurrentStoryScene.RegisterPlayerInput(GlobalDefines.STORYSCENE_INTERACTION_TUT_NEXT);
						// Next Puzzle!
						SetNewGameState(GlobalDefines.GAMESTATE_ARCADEMODE);
					}
				}
				if (m_CurrentStoryScene.IsInGame() && !m_IngameLogic.IsShowingTut())
				{
					// When IngameField reports a reset, the arcade run starts over at level 1, and
					// the label is rewritten as the ingame file's Level text followed by 1.
					if (m_IngameLogic.HasReset())
					{
						m_CurrentArcadeLevel = 1;
						
						m_Level_Text.text = GetIngameLokaElement("Level") + " " + m_CurrentArcadeLevel;
						m_Level_Text.Commit();
					}
					
					
					// Did I won?
					if (m_IngameLogic.CheckGameFinished())
					{
						m_CurrentStoryScene.RegisterPlayerInput(GlobalDefines.STORYSCENE_INTERACTION_INGAME_FINISH);
						SetNewGameState(GlobalDefines.GAMESTATE_ARCADEMODE);
					}
					else if (!m_IngameLogic.IsPaused() && !m_IngameLogic.IsTimeUp())
					{
						if (m_IngamePopUp_Button_Menu.GetComponent<ClickableTK2DSpriteButton>().WasButtonHit() ||
						OUYA_HitButton(103) ||
						m_InputHelper.ControllerButtonBack(0))
						{	
							// Only if we arent already pausing
							if (m_SafetyQuestionPopUp.transform.position.y < 100)
							{
								m_IngameLogic.ShowQuitMessage();
								m_OUYACursorIdx = 0;
							}
						}
						
						// Show Tutorial Text?
						if (!m_IngameLogic.IsShowingTut())
						{
							if (m_CenterPopUp.transform.position.y < -150)
							{
								if (m_TimesUpPopUp.transform.position.y < -150)
								{
									if (m_SafetyQuestionPopUp.transform.position.y < -150)
									{
										if (m_IngamePopUp_Button_Question.GetComponent<ClickableTK2DSpriteButton>().WasButtonHit() || OUYA_HitButton(100))
										{
											m_IngameLogic.ShowTutorialMessage();
										}
									}
								}
							}
						}
					}
					else if (m_IngameLogic.HasQuit())
					{
						// Sh*t, I am lost!
						m_CurrentStoryScene.RegisterPlayerInput(GlobalDefines.STORYSCENE_INTERACTION_INGAME_MENU);

						// Go back to menu, because this mode is only for the main menu
						SetNewGameState(GlobalDefines.GAMESTATE_MAINMENU);
					}
				}
			break;
		}
	}
	
	/// <summary>
	/// Reads the three global keys, then lets each of the five slots load its own data by index.
	/// PlayerPrefs.GetInt yields 0 for keys never written.
	/// </summary>
	private void LoadPlayerProfileSavegame()
	{
		// Load these too
		m_PlayerProfileInAppStatus = PlayerPrefs.GetInt ("InAppStatus");
		m_PlayerProfileCount = PlayerPrefs.GetInt("NumberOfProfiles");
		m_PlayerProfileActiveIdx = PlayerPrefs.GetInt("ActiveProfile");
		
		// Load all profiles
		for (int i = 0; i < 5; i++)
		{
			m_PlayerProfiles[i].LoadProfile(i);
		}
	}
	
	/// <summary>
	/// WasLaunchedBefore equal to 0, or missing, means not launched before; any other value means
	/// launched.
	/// </summary>
	private void LoadFirstLaunchSavegame()
	{
		if (PlayerPrefs.GetInt("WasLaunchedBefore") == 0)
		{
			m_WasLaunched = false;
		}
		else
		{
			m_WasLaunched = true;
		}
	}
	
	/// <summary>
	/// Writes the global keys and all five slots, empty ones included, then flushes with
	/// PlayerPrefs.Save. It is called on entering the main menu and options, after each story,
	/// puzzle or arcade step, and after a purchase.
	/// </summary>
	private void SavePlayerProfilesSavegame()
	{
		// Save these too
		PlayerPrefs.SetInt ("InAppStatus", m_PlayerProfileInAppStatus);
		PlayerPrefs.SetInt("NumberOfProfiles", m_PlayerProfileCount);
		PlayerPrefs.SetInt("ActiveProfile", m_PlayerProfileActiveIdx);
		
		// Save all new profiles
		for (int i = 0; i < 5; i++)
		{
			m_PlayerProfiles[i].SaveProfile(i);
		}
		
		// Save
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Stores m_WasLaunched as 1 or 0 without calling PlayerPrefs.Save itself.
	/// </summary>
	private void SaveFirstLaunchSavegame()
	{
		if (m_WasLaunched == true)
		{
			PlayerPrefs.SetInt("WasLaunchedBefore", 1);
		}
		else
		{
			PlayerPrefs.SetInt("WasLaunchedBefore", 0);
		}
	}
	
	/// <summary>
	/// Used when the story reaches the credits. The active profile's position is set to scene
	/// Scenery/Return_5_0 and level GameModes/Final_13 before saving, so a later story start loads
	/// that scene with that level.
	/// </summary>
	private void SavePlayerProfilesDoneSavegame()
	{
		// Set Scene and Level Name..
		CurrentPlayerProfile().SetCurrentScene("Scenery/Return_5_0");
		CurrentPlayerProfile().SetCurrentLevel("GameModes/Final_13");
		
		// Save
		SavePlayerProfilesSavegame();
	}

	#region products handling

	/// <summary>
	/// Moves from state 216 to the waiting state 214. In any other state the call has no effect.
	/// </summary>
	public void HandleRequestProductListSuccess() {
		// If we are waiting for products, go!
		if (m_CurrentGameState == 216) {
			SetNewGameState(214);
		}
	}
	
	/// <summary>
	/// Goes to the purchase failed popup from whatever state is current.
	/// </summary>
	public void HandleRequestProductListFailed(string error) {
		SetNewGameState(210);
	}
	
	/// <summary>
	/// Honoured only while waiting in state 214. The in-app status becomes 10 and is saved at once,
	/// then the success popup (212) follows. A success that arrives after the 20-second timeout has
	/// already moved to 210 is ignored.
	/// </summary>
	public void HandlePurchaseSuccess() {
		// If we are waiting for purchase, go!
		if (m_CurrentGameState == 214) {
			
			// Set Full Version
			m_PlayerProfileInAppStatus = 10;
			SavePlayerProfilesSavegame();
		
			SetNewGameState(212);
		}
	}
	
	/// <summary>
	/// Unlike the success handler, this does not check the current state. A cancel or failure
	/// callback moves to 210 from any state.
	/// </summary>
	public void HandlePurchaseFailed(string error) {
		SetNewGameState(210);
	}

	#endregion
	
	/// <summary>
	/// Second half of a transition. It makes the pending state current, ends a running game if the
	/// previous state was an ingame state, starts the new state's content and picks the starting
	/// condition that UpdateStateStarting will poll. A state without a case here keeps the previous
	/// starting condition.
	/// </summary>
	private void StartNewGameState()
	{
		// Let the Countdown begin!
		m_EndingCurrentState = false;
		
		// Setup Copy
		m_LastGameState = m_CurrentGameState; // Basically meaningless, but for future bugfixes its fine
		// m_LastGameState now holds the state just left. ClearCurrentBackgroundStuff and several
		// cases below depend on it.
		m_CurrentGameState = m_NextGameState;
		
		// Starting Case
		m_StartingCurrentState = true;
		
		// When leaving an ingame situation, the ingame logic has to be ended,
		// otherwise we would end up in broken games.
		if (m_LastGameState == GlobalDefines.GAMESTATE_STORYMODE_ONGOING ||
		m_LastGameState == GlobalDefines.GAMESTATE_PUZZLEMODE ||
		m_LastGameState == GlobalDefines.GAMESTATE_ARCADEMODE)
		{
			// IngameField is ended only when it reports a running game, so leaving an ongoing
			// state that showed story content does nothing here.
			if (m_IngameLogic.IsIngame())
			{
				m_IngameLogic.EndIngame();
			}
		}
		
		switch(m_CurrentGameState)
		{
			// The black cover fades away and the main menu music starts with the profile's
			// volumes. The state counts as started once the cover is completely gone.
			case GlobalDefines.GAMESTATE_START:
			// Menu Loading
			m_ScreenFader.StartFadingBlackOut();
			
			m_SoundManager.UpdatePlayerVolumes(GetPlayerMusicVolume(), GetPlayerSoundVolume(), GetPlayerSoundVolume());
			m_SoundManager.PlayMusic("MainMenu");
			
			m_StartingFinishedCond = GlobalDefines.START_FINISHED_WHEN_FADED_IN;
			break;
			
			// Each logo fades in its own fader at once and records its start time for the timeout
			// in Update.
			case GlobalDefines.GAMESTATE_LOGO_01:
			// Show First Logo
			GameObject.Find("Logo_01").GetComponent<ScreenFader>().FadeToBlack();
			m_StartingFinishedCond = GlobalDefines.START_FINISHED_IMMEDIATELY;
			m_TimeSave = Time.time;
			break;
			
			case GlobalDefines.GAMESTATE_LOGO_02:
			// Show Second Logo
			GameObject.Find("Logo_02").GetComponent<ScreenFader>().FadeToBlack();
			m_StartingFinishedCond = GlobalDefines.START_FINISHED_IMMEDIATELY;
			m_TimeSave = Time.time;
			break;
			
			case GlobalDefines.GAMESTATE_LOGO_03:
			// Show Third Logo
			GameObject.Find("Logo_03").GetComponent<ScreenFader>().FadeToBlack();
			m_StartingFinishedCond = GlobalDefines.START_FINISHED_IMMEDIATELY;
			m_TimeSave = Time.time;
			break;
			
			case GlobalDefines.GAMESTATE_MAINMENU:
			// Was it logos? Need to delete them, because of the webplayer, else they overwrite
			// the main menu (oO, but working fine in IOS/Android)
			if (m_LastGameState == GlobalDefines.GAMESTATE_LOGO_01 ||
			m_LastGameState == GlobalDefines.GAMESTATE_LOGO_02 ||
			m_LastGameState == GlobalDefines.GAMESTATE_LOGO_03)
			{
				// The logo holder is destroyed only when coming straight from a logo state, and
				// the field is then set to null.
				m_Logos.KillMe();
				m_Logos = null;
			}
			
			// Save!
			SavePlayerProfilesSavegame();
			
			// Update Textfield Message
			UpdateAllTextfieldTexts();
			
			// Main Menu Opened
			m_SoundManager.PlayMusic("MainMenu");
			m_SoundManager.StopVoice();
			
			// The same five buttons serve the main, options and play menus. Here Button01 is
			// hidden, Button03 and 04 get full alpha back, and their overlays are hidden.
			m_MainMenu_Button01.renderer.enabled = false;
			
			m_MainMenu_Button03.GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 1);
			Color tmpColor = GameObject.Find("Button_03_Text").GetComponent<tk2dTextMesh>().color;
			GameObject.Find("Button_03_Text").GetComponent<tk2dTextMesh>().color = new Color(tmpColor.r, tmpColor.g, tmpColor.b, 1);
			GameObject.Find("Button_03_Text").GetComponent<tk2dTextMesh>().Commit();
			
			m_MainMenu_Button04.GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 1);
			tmpColor = GameObject.Find("Button_04_Text").GetComponent<tk2dTextMesh>().color;
			GameObject.Find("Button_04_Text").GetComponent<tk2dTextMesh>().color = new Color(tmpColor.r, tmpColor.g, tmpColor.b, 1);
			GameObject.Find("Button_04_Text").GetComponent<tk2dTextMesh>().Commit();
			
			m_MainMenu_Button03.transform.FindChild("Button_03_Overlay").renderer.enabled = false;
			m_MainMenu_Button04.transform.FindChild("Button_04_Overlay").renderer.enabled = false;
			
			// Always reset all text of any when start
			foreach(tk2dTextMesh textMesh in m_MainMenu_Button01.GetComponentsInChildren<tk2dTextMesh>())
			{
				// Button01's text is cleared because the button stays hidden in this menu.
				textMesh.text = string.Empty;
				textMesh.Commit();
			}
			foreach(tk2dTextMesh textMesh in m_MainMenu_Button02.GetComponentsInChildren<tk2dTextMesh>())
			{
				textMesh.text = GetLokaElement ("New_Game");
				textMesh.Commit();
			}
			foreach(tk2dTextMesh textMesh in m_MainMenu_Button03.GetComponentsInChildren<tk2dTextMesh>())
			{	
				textMesh.text = GetLokaElement ("Options");
				textMesh.Commit();
			}
			foreach(tk2dTextMesh textMesh in m_MainMenu_Button04.GetComponentsInChildren<tk2dTextMesh>())
			{	
				textMesh.text = GetLokaElement ("Trophies");
				textMesh.Commit();
			}
			foreach(tk2dTextMesh textMesh in m_MainMenu_Button05.GetComponentsInChildren<tk2dTextMesh>())
			{	
				textMesh.text = GetLokaElement ("Credits");
				textMesh.Commit();
			}
			
			// Show Player Profile
			m_ChangePlayerClicker.transform.FindChild("ChangePlayer_Header").GetComponent<tk2dTextMesh>().text = GetLokaElement("Change_Player");
			m_ChangePlayerClicker.transform.FindChild("ChangePlayer_Header").GetComponent<tk2dTextMesh>().Commit();
			// The clicker shows the localized Welcome text, a comma and the active profile's name.
			m_ChangePlayerClicker.transform.FindChild("ChangePlayer_Click").GetComponent<tk2dTextMesh>().text = GetLokaElement("Welcome") + ", " + CurrentPlayerProfile().GetName();
			m_ChangePlayerClicker.transform.FindChild("ChangePlayer_Click").GetComponent<tk2dTextMesh>().Commit();
			
			// Show
			m_MainMenuPopUp.GetComponent<PopUpScroller>().StartFadingIn();
			m_ChangePlayerClicker.GetComponent<PopUpScroller>().StartFadingIn();
			
			// So the ending function start is not messing anything up, we set this new case for evaluating when he can go on to transition
			// due starting case.
			m_StartingFinishedCond = GlobalDefines.START_FINISHED_WHEN_SCENE_SCROLLED_IN;
			
			// Remove Story Background Things
			if (GameObject.Find("Background").GetComponent<tk2dSprite>().spriteId != GameObject.Find("Background").GetComponent<tk2dSprite>().GetSpriteIdByName("Nature"))
			{
				// When returning from a non-Nature background, the old background clones are
				// removed, the sprite is switched to Nature, fresh sunrays and dust clones are
				// created, and the black cover fades away.
				ClearCurrentBackgroundStuff();
			
				GameObject.Find("Background").GetComponent<tk2dSprite>().spriteId = GameObject.Find("Background").GetComponent<tk2dSprite>().GetSpriteIdByName("Nature");
				
				GameObject sunRays = (GameObject) Instantiate(Nature_Sunrays_Prefab);
				sunRays.name = "Nature_Sunrays";
				GameObject dust = (GameObject) Instantiate(Nature_Dust_Prefab);
				dust.name = "Nature_Dust";
			
				m_ScreenFader.StartFadingBlackOut();
			}
			
			if (GameObject.Find("BackgroundFeature") != null)
			{
				// Any background feature left from the story is removed on reaching the main menu.
				DestroyImmediate(GameObject.Find("BackgroundFeature"));
			}

			break;
			
			case GlobalDefines.GAMESTATE_MAINMENU_PROFILES:
			// Profile Manegment
			m_ProfileChosen = m_PlayerProfileActiveIdx;
			// The profile popup always opens in choose mode, with the active profile highlighted
			// and an empty name buffer.
			m_ProfileCreatingNew = false;
			m_NewProfileInput = string.Empty;
			m_ProfileDeleting = false;
			
			// Fill in Language
			foreach (tk2dTextMesh textMesh in m_Profile_ButtonNew.GetComponentsInChildren<tk2dTextMesh>())
			{
				textMesh.text = GetProfileLokaElement("New");
				textMesh.Commit();
			}
			foreach (tk2dTextMesh textMesh in m_Profile_ButtonDelete.GetComponentsInChildren<tk2dTextMesh>())
			{
				textMesh.text = GetProfileLokaElement("Delete");
				textMesh.Commit();
			}
			foreach (tk2dTextMesh textMesh in m_Profile_ButtonSelect.GetComponentsInChildren<tk2dTextMesh>())
			{
				textMesh.text = GetProfileLokaElement("Select");
				textMesh.Commit();
			}
			foreach (tk2dTextMesh textMesh in m_Profile_ButtonCancel.GetComponentsInChildren<tk2dTextMesh>())
			{
				textMesh.text = GetProfileLokaElement("Cancel");
				textMesh.Commit();
			}
			
			GameObject.Find("Profile_Header").GetComponent<tk2dTextMesh>().text = GetProfileLokaElement("Players");
			GameObject.Find("Profile_Header").GetComponent<tk2dTextMesh>().Commit();
			
			// Update Profiles
			UpdateProfilePopUp();
			
			// Show
			m_ProfilePopUp.GetComponent<PopUpScroller>().StartFadingIn();
			
			// So the ending function start is not messing anything up, we set this new case for evaluating when he can go on to transition
			// due starting case.
			m_StartingFinishedCond = GlobalDefines.START_FINISHED_WHEN_SCENE_SCROLLED_IN;
			break;
			
			// Options uses the same popup and buttons as the main menu. The music and sound texts
			// reflect the profile's current flags.
			case GlobalDefines.GAMESTATE_MAINMENU_OPTIONS:
			// Save!
			SavePlayerProfilesSavegame();
			
			// Main Menu Opened
			m_MainMenu_Button01.renderer.enabled = false;
			
			m_MainMenu_Button03.GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 1);
			tmpColor = GameObject.Find("Button_03_Text").GetComponent<tk2dTextMesh>().color;
			GameObject.Find("Button_03_Text").GetComponent<tk2dTextMesh>().color = new Color(tmpColor.r, tmpColor.g, tmpColor.b, 1);
			GameObject.Find("Button_03_Text").GetComponent<tk2dTextMesh>().Commit();
			
			m_MainMenu_Button04.GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 1);
			tmpColor = GameObject.Find("Button_04_Text").GetComponent<tk2dTextMesh>().color;
			GameObject.Find("Button_04_Text").GetComponent<tk2dTextMesh>().color = new Color(tmpColor.r, tmpColor.g, tmpColor.b, 1);
			GameObject.Find("Button_04_Text").GetComponent<tk2dTextMesh>().Commit();
			
			m_MainMenu_Button03.transform.FindChild("Button_03_Overlay").renderer.enabled = false;
			m_MainMenu_Button04.transform.FindChild("Button_04_Overlay").renderer.enabled = false;
			
			// Always reset all text of any when start
			foreach(tk2dTextMesh textMesh in m_MainMenu_Button01.GetComponentsInChildren<tk2dTextMesh>())
			{
				textMesh.text = string.Empty;
				textMesh.Commit();
			}
			foreach(tk2dTextMesh textMesh in m_MainMenu_Button02.GetComponentsInChildren<tk2dTextMesh>())
			{
				if (CurrentPlayerProfile().GetMusicState())
				{
					textMesh.text = GetLokaElement("MusicON");
				}
				else
				{
					textMesh.text = GetLokaElement("MusicOFF");
				}
					
				textMesh.Commit();
			}
			foreach(tk2dTextMesh textMesh in m_MainMenu_Button03.GetComponentsInChildren<tk2dTextMesh>())
			{	
				if (CurrentPlayerProfile().GetSoundState())
				{
					textMesh.text = GetLokaElement("SoundON");
				}
				else
				{
					textMesh.text = GetLokaElement("SoundOFF");
				}
				textMesh.Commit();
			}
			foreach(tk2dTextMesh textMesh in m_MainMenu_Button04.GetComponentsInChildren<tk2dTextMesh>())
			{	
				textMesh.text = GetLokaElement ("Lang");
				textMesh.Commit();
			}
			foreach(tk2dTextMesh textMesh in m_MainMenu_Button05.GetComponentsInChildren<tk2dTextMesh>())
			{	
				textMesh.text = GetLokaElement ("Back");
				textMesh.Commit();
			}
			
			// Show Player Profile
			m_ChangePlayerClicker.transform.FindChild("ChangePlayer_Header").GetComponent<tk2dTextMesh>().text = GetLokaElement("Change_Player");
			m_ChangePlayerClicker.transform.FindChild("ChangePlayer_Header").GetComponent<tk2dTextMesh>().Commit();
			m_ChangePlayerClicker.transform.FindChild("ChangePlayer_Click").GetComponent<tk2dTextMesh>().text = GetLokaElement("Welcome") + ", " + CurrentPlayerProfile().GetName();
			m_ChangePlayerClicker.transform.FindChild("ChangePlayer_Click").GetComponent<tk2dTextMesh>().Commit();
			
			// Show
			m_MainMenuPopUp.GetComponent<PopUpScroller>().StartFadingIn();
			m_ChangePlayerClicker.GetComponent<PopUpScroller>().StartFadingIn();
			
			// So the ending function start is not messing anything up, we set this new case for evaluating when he can go on to transition
			// due starting case.
			m_StartingFinishedCond = GlobalDefines.START_FINISHED_WHEN_SCENE_SCROLLED_IN;
			break;
			
			// Each trophy sprite shows its own image if won and Trophy_blank otherwise. Sprite
			// names are Trophy_ plus the index 0-14.
			case GlobalDefines.GAMESTATE_MAINMENU_TROPHIES:
			// Trophy Info
			// Set Trophy Chosen to default
			m_Trophy_Chosen = 0;
			UpdateTrophyText();
			// For Trophies
			for (int i = 0; i < 15; ++i)
			{
				if (CurrentPlayerProfile().HasWonTrophy(i))
				{
					GameObject.Find("Trophy_" + i).GetComponent<tk2dSprite>().spriteId = GameObject.Find("Trophy_" + i).GetComponent<tk2dSprite>().GetSpriteIdByName("Trophy_" + i);
				}
				else
				{
					GameObject.Find("Trophy_" + i).GetComponent<tk2dSprite>().spriteId = GameObject.Find("Trophy_" + i).GetComponent<tk2dSprite>().GetSpriteIdByName("Trophy_blank");
				}
			}
			
			m_TrophiesPopUp.GetComponent<PopUpScroller>().StartFadingIn();
			
			m_StartingFinishedCond = GlobalDefines.START_FINISHED_WHEN_SCENE_SCROLLED_IN;
			break;
			
			case GlobalDefines.GAMESTATE_MAINMENU_CREDITS:
			// Credits
			m_SoundManager.StopVoice();
			
			// Opening the credits awards trophy 15. ShowTrophyWon ignores it if it was already
			// won.
			ShowTrophyWon(15);
			
			m_CreditsPopUp.GetComponent<PopUpScroller>().StartFadingIn();
			m_StartingFinishedCond = GlobalDefines.START_FINISHED_WHEN_SCENE_SCROLLED_IN;

			m_SoundManager.PlayMusic("MainMenu");

			// Coming from story mode, the background goes back to Nature the same way as on
			// entering the main menu.
			if (m_LastGameState == GlobalDefines.GAMESTATE_STORYMODE_ONGOING || m_LastGameState == GlobalDefines.GAMESTATE_STORYMODE)
			{
				if (GameObject.Find("Background").GetComponent<tk2dSprite>().spriteId != GameObject.Find("Background").GetComponent<tk2dSprite>().GetSpriteIdByName("Nature"))
				{
					ClearCurrentBackgroundStuff();
					
					GameObject.Find("Background").GetComponent<tk2dSprite>().spriteId = GameObject.Find("Background").GetComponent<tk2dSprite>().GetSpriteIdByName("Nature");
					
					GameObject sunRays = (GameObject) Instantiate(Nature_Sunrays_Prefab);
					sunRays.name = "Nature_Sunrays";
					GameObject dust = (GameObject) Instantiate(Nature_Dust_Prefab);
					dust.name = "Nature_Dust";
				
					m_ScreenFader.StartFadingBlackOut();
				}
			}

			break;
			
			// State 295 prepares the full version popup. The buy button, its text and its shadow
			// get full alpha back before the popup scrolls in.
			case 295:
			// Full Version Offer
			m_SoundManager.StopVoice();
			
			GameObject.Find("FullVersion_Button_01").GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 1);
			tmpColor = GameObject.Find("FullVersion_Button_01_Text").GetComponent<tk2dTextMesh>().color;
			GameObject.Find("FullVersion_Button_01_Text").GetComponent<tk2dTextMesh>().color = new Color(tmpColor.r, tmpColor.g, tmpColor.b, 1);
			GameObject.Find("FullVersion_Button_01_Text").GetComponent<tk2dTextMesh>().Commit();
			
			tmpColor = GameObject.Find("FullVersion_Button_01_Text_Shadow").GetComponent<tk2dTextMesh>().color;
			GameObject.Find("FullVersion_Button_01_Text_Shadow").GetComponent<tk2dTextMesh>().color = new Color(tmpColor.r, tmpColor.g, tmpColor.b, 1);
			GameObject.Find("FullVersion_Button_01_Text_Shadow").GetComponent<tk2dTextMesh>().Commit();
			
			m_FullVersionPopUp.GetComponent<PopUpScroller>().StartFadingIn();
			
			// So the ending function start is not messing anything up, we set this new case for evaluating when he can go on to transition
			// due starting case.
			m_StartingFinishedCond = GlobalDefines.START_FINISHED_WHEN_SCENE_SCROLLED_IN;

			m_SoundManager.PlayMusic("MainMenu");
			
			if (m_LastGameState == GlobalDefines.GAMESTATE_STORYMODE_ONGOING || m_LastGameState == GlobalDefines.GAMESTATE_STORYMODE)
			{
				if (GameObject.Find("Background").GetComponent<tk2dSprite>().spriteId != GameObject.Find("Background").GetComponent<tk2dSprite>().GetSpriteIdByName("Nature"))
				{
					ClearCurrentBackgroundStuff();
					
					GameObject.Find("Background").GetComponent<tk2dSprite>().spriteId = GameObject.Find("Background").GetComponent<tk2dSprite>().GetSpriteIdByName("Nature");
					
					GameObject sunRays = (GameObject) Instantiate(Nature_Sunrays_Prefab);
					sunRays.name = "Nature_Sunrays";
					GameObject dust = (GameObject) Instantiate(Nature_Dust_Prefab);
					dust.name = "Nature_Dust";
				
					m_ScreenFader.StartFadingBlackOut();
				}
			}
			break;
			
			// The result and waiting popups just scroll in. Their states start once
			// SceneIsNotScrollingSomewhere reports no movement.
			case 212:
			// At least fade in
			m_PurchaseSuccessPopUp.GetComponent<PopUpScroller>().StartFadingIn();

			m_StartingFinishedCond = GlobalDefines.START_FINISHED_WHEN_SCENE_SCROLLED_IN;
			break;
			
			case 210:
			// Fail: Show at least
			m_PurchaseFailedPopUp.GetComponent<PopUpScroller>().StartFadingIn();

			m_StartingFinishedCond = GlobalDefines.START_FINISHED_WHEN_SCENE_SCROLLED_IN;			
			break;
		
			case 214:
			case 216:
			// Show Waiting
			m_WaitingPopUp.GetComponent<PopUpScroller>().StartFadingIn();

			m_StartingFinishedCond = GlobalDefines.START_FINISHED_WHEN_SCENE_SCROLLED_IN;			
			break;
			
			case GlobalDefines.GAMESTATE_PUZZLEMODE_FINISHED:
			m_SoundManager.PlayMusic("MainMenu");
			m_PuzzleFinishedPopUp.GetComponent<PopUpScroller>().StartFadingIn();
			// So the ending function start is not messing anything up, we set this new case for evaluating when he can go on to transition
			// due starting case.
			m_StartingFinishedCond = GlobalDefines.START_FINISHED_WHEN_SCENE_SCROLLED_IN;
			break;
			
			// The language popup starts with only the profile's language highlighted and the
			// cursor on that row, so the per-frame highlight code in Update keeps showing it.
			case GlobalDefines.GAMESTATE_MAINMENU_OPTIONS_LANGUAGE:
			// Change Language Menu Stuff here
			GameObject.Find("Language_Header").GetComponent<tk2dTextMesh>().text = GetLokaElement("Lang");
			GameObject.Find("Language_Header").GetComponent<tk2dTextMesh>().Commit();
			
			m_Language_HighlightButton01.renderer.enabled = false;
			m_Language_HighlightButton02.renderer.enabled = false;
			m_Language_HighlightButton03.renderer.enabled = false;
			m_Language_HighlightButton04.renderer.enabled = false;
			m_Language_HighlightButton05.renderer.enabled = false;
			
			if (CurrentPlayerProfile().GetLanguage() == GlobalDefines.LANGUAGE_ENGLISH)
			{
				m_OUYACursorIdx = 0;
				m_Language_HighlightButton01.renderer.enabled = true;
			}
			if (CurrentPlayerProfile().GetLanguage() == GlobalDefines.LANGUAGE_FRENCH)
			{
				m_OUYACursorIdx = 1;
				m_Language_HighlightButton02.renderer.enabled = true;
			}
			if (CurrentPlayerProfile().GetLanguage() == GlobalDefines.LANGUAGE_DEUTSCH)
			{
				m_OUYACursorIdx = 2;
				m_Language_HighlightButton03.renderer.enabled = true;
			}
			if (CurrentPlayerProfile().GetLanguage() == GlobalDefines.LANGUAGE_ITALIAN)
			{
				m_OUYACursorIdx = 3;
				m_Language_HighlightButton04.renderer.enabled = true;
			}
			if (CurrentPlayerProfile().GetLanguage() == GlobalDefines.LANGUAGE_MAGYAR)
			{
				m_OUYACursorIdx = 4;
				m_Language_HighlightButton05.renderer.enabled = true;
			}
			
			m_LanguagePopUp.GetComponent<PopUpScroller>().StartFadingIn();
			
			// So the ending function start is not messing anything up, we set this new case for evaluating when he can go on to transition
			// due starting case.
			m_StartingFinishedCond = GlobalDefines.START_FINISHED_WHEN_SCENE_SCROLLED_IN;
			break;
			
			// The play menu clears the level label and shows Button01. Its start is immediate
			// because leaving the main or options menu for play does not scroll the shared popup
			// out.
			case GlobalDefines.GAMESTATE_MAINMENU_PLAY:
			m_Level_Text.text = string.Empty;
			m_Level_Text.Commit();
			
			m_MainMenu_Button01.renderer.enabled = true;

			m_MainMenu_Button03.GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 1);
			tmpColor = GameObject.Find("Button_03_Text").GetComponent<tk2dTextMesh>().color;
			GameObject.Find("Button_03_Text").GetComponent<tk2dTextMesh>().color = new Color(tmpColor.r, tmpColor.g, tmpColor.b, 1);
			GameObject.Find("Button_03_Text").GetComponent<tk2dTextMesh>().Commit();
			
			m_MainMenu_Button04.GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 1);
			tmpColor = GameObject.Find("Button_04_Text").GetComponent<tk2dTextMesh>().color;
			GameObject.Find("Button_04_Text").GetComponent<tk2dTextMesh>().color = new Color(tmpColor.r, tmpColor.g, tmpColor.b, 1);
			GameObject.Find("Button_04_Text").GetComponent<tk2dTextMesh>().Commit();
			
			m_MainMenu_Button03.transform.FindChild("Button_03_Overlay").renderer.enabled = false;
			m_MainMenu_Button04.transform.FindChild("Button_04_Overlay").renderer.enabled = false;
			
			foreach(tk2dTextMesh textMesh in m_MainMenu_Button01.GetComponentsInChildren<tk2dTextMesh>())
			{
				textMesh.text = GetLokaElement("Mode_Main");
				textMesh.Commit();
			}
			foreach(tk2dTextMesh textMesh in m_MainMenu_Button02.GetComponentsInChildren<tk2dTextMesh>())
			{
				textMesh.text = GetLokaElement("Mode_Relaxed");
				textMesh.Commit();
			}
			foreach(tk2dTextMesh textMesh in m_MainMenu_Button03.GetComponentsInChildren<tk2dTextMesh>())
			{	
				textMesh.text = GetLokaElement ("Mode_Arcade");
				textMesh.Commit();
			}
			foreach(tk2dTextMesh textMesh in m_MainMenu_Button04.GetComponentsInChildren<tk2dTextMesh>())
			{	
				textMesh.text = GetLokaElement ("Mode_Puzzle");
				textMesh.Commit();
			}
			foreach(tk2dTextMesh textMesh in m_MainMenu_Button05.GetComponentsInChildren<tk2dTextMesh>())
			{	
				textMesh.text = GetLokaElement ("Back");
				textMesh.Commit();
			}

			m_StartingFinishedCond = GlobalDefines.START_FINISHED_IMMEDIATELY;
			break;
			
			// A new story run loads the profile's saved scene, together with its saved level
			// unless that level is none, then covers the screen and starts the scene.
			case GlobalDefines.GAMESTATE_STORYMODE:
			// Free Loka
			Resources.UnloadUnusedAssets();
			
			// Story Mode
			if (CurrentPlayerProfile().GetCurrentLevel() == "none")
			{
				m_CurrentStoryScene.LoadSceneFromFile(CurrentPlayerProfile().GetCurrentScene());
			}
			else
			{
				m_CurrentStoryScene.LoadSceneFromFileWithLevel(
					CurrentPlayerProfile().GetCurrentScene(),
					CurrentPlayerProfile().GetCurrentLevel()
				);
			}
			
			// Always cover
			m_ScreenFader.StartFadingBlackOut();
			
			// Load Stuff only if there is stuff to load
			StartCurrentStoryScene();
			
			// Story states wait until the cover is completely gone and every watched popup has
			// settled before input is read.
			m_StartingFinishedCond = GlobalDefines.START_FINISHED_WHEN_FADED_IN_AND_SCENE_SCROLLED_IN;
			break;
			
			// Rotates the story scene trio so the fragment prepared by EndCurrentState becomes
			// current, then starts it.
			case GlobalDefines.GAMESTATE_STORYMODE_ONGOING:
			// Swap Copies
			m_LastStoryScene = m_CurrentStoryScene;
			m_CurrentStoryScene = m_NextStoryScene;
			m_NextStoryScene = new StoryScene(this);
			
			Resources.UnloadUnusedAssets();
			
			// Need to start, because the old one is finished now
			StartCurrentStoryScene();
			
			m_StartingFinishedCond = GlobalDefines.START_FINISHED_WHEN_FADED_IN_AND_SCENE_SCROLLED_IN;
			
			break;
			
			// Puzzle mode has no scene file. LoadPuzzleScene picks a puzzle from the profile's
			// finished count, and the label shows that count plus one, so Level 1 when nothing is
			// finished. The tutorial popup is filled and shown before play.
			case GlobalDefines.GAMESTATE_PUZZLEMODE_START:
			// Free Loka
			Resources.UnloadUnusedAssets();
			
			// Set Level for Profile
			m_Level_Text.text = GetIngameLokaElement("Level") + " " + (CurrentPlayerProfile().GetPuzzlesFinished() + 1);
			m_Level_Text.Commit();
			
			
			// Puzzle Background theme
			m_SoundManager.PlayMusic("Relaxed");
			
			// Since we are loading it by code from lack of a scene, the puzzle scene is
			// chosen by the number of puzzles the player has finished so far.
			m_CurrentStoryScene.LoadPuzzleScene(CurrentPlayerProfile().GetPuzzlesFinished());
			
			// Update Tutorial Text through the center popup
			m_CenterPopUp_Image.spriteId = m_CenterPopUp_Image.GetSpriteIdByName(m_CurrentStoryScene.GetTutorialImage());
			GameObject.Find("Center_Text").GetComponent<tk2dTextMesh>().text = m_CurrentStoryScene.GetTutorialText();
			GameObject.Find("Center_Text").GetComponent<tk2dTextMesh>().Commit();
			m_CenterPopUp.GetComponent<PopUpScroller>().StartFadingIn();
			
			m_StartingFinishedCond = GlobalDefines.START_FINISHED_WHEN_SCENE_SCROLLED_IN;
			
			break;
			
			// Later puzzles rotate the trio like the story does. The next puzzle was already
			// prepared by EndCurrentState.
			case GlobalDefines.GAMESTATE_PUZZLEMODE:
			// Set Level for Profile
			m_Level_Text.text = GetIngameLokaElement("Level") + " " + (CurrentPlayerProfile().GetPuzzlesFinished() + 1);
			m_Level_Text.Commit();
			
			
			// Puzzle Background theme
			m_SoundManager.PlayMusic("Relaxed");
			
			m_LastStoryScene = m_CurrentStoryScene;
			m_CurrentStoryScene = m_NextStoryScene;
			m_NextStoryScene = new StoryScene(this);
			
			Resources.UnloadUnusedAssets();
			
			// Need to start, because the old one is finished now
			StartCurrentStoryScene();
			
			// So the ending function start is not messing anything up, we set this new case for evaluating when he can go on to transition
			// due starting case.
			m_StartingFinishedCond = GlobalDefines.START_FINISHED_WHEN_SCENE_SCROLLED_IN;			

			break;
			
			// An arcade run always starts at level 1, and that level is passed to LoadArcadeScene.
			case GlobalDefines.GAMESTATE_ARCADEMODE_START:
			// Free Loka
			Resources.UnloadUnusedAssets();
			
			// Set level
			m_CurrentArcadeLevel = 1;
			
			m_SoundManager.PlayMusic("Arcade");
			
			// Set Level in Field
			m_Level_Text.text = GetIngameLokaElement("Level") + " " + m_CurrentArcadeLevel;
			m_Level_Text.Commit();
			
			// Arcade Scene Loading
			m_CurrentStoryScene.LoadArcadeScene(m_CurrentArcadeLevel);
			
			// Update Tutorial Text through the center popup
			m_CenterPopUp_Image.spriteId = m_CenterPopUp_Image.GetSpriteIdByName(m_CurrentStoryScene.GetTutorialImage());
			GameObject.Find("Center_Text").GetComponent<tk2dTextMesh>().text = m_CurrentStoryScene.GetTutorialText();
			GameObject.Find("Center_Text").GetComponent<tk2dTextMesh>().Commit();
			m_CenterPopUp.GetComponent<PopUpScroller>().StartFadingIn();
			
			m_StartingFinishedCond = GlobalDefines.START_FINISHED_WHEN_SCENE_SCROLLED_IN;
			
			break;
			
			// Later arcade levels show the level already raised by EndCurrentState, then rotate
			// the trio.
			case GlobalDefines.GAMESTATE_ARCADEMODE:
			m_SoundManager.PlayMusic("Arcade");
			
			// Set Level for Profile
			m_Level_Text.text = GetIngameLokaElement("Level") + " " + m_CurrentArcadeLevel;
			m_Level_Text.Commit();
			
			m_LastStoryScene = m_CurrentStoryScene;
			m_CurrentStoryScene = m_NextStoryScene;
			m_NextStoryScene = new StoryScene(this);
			
			Resources.UnloadUnusedAssets();
			
			// Need to start, because the old one is finished now
			StartCurrentStoryScene();
						
			// So the ending function start is not messing anything up, we set this new case for evaluating when he can go on to transition
			// due starting case.
			m_StartingFinishedCond = GlobalDefines.START_FINISHED_WHEN_SCENE_SCROLLED_IN;
			break;
		}
	}
	
	/// <summary>
	/// Starts a transition by storing the target and beginning the current state's ending. If it is
	/// called more than once in a frame, the last target wins, and EndCurrentState runs again for
	/// each call.
	/// </summary>
	private void SetNewGameState(int newGameState)
	{
		m_NextGameState = newGameState;
		EndCurrentState();
	}
	
	/// <summary>
	/// First half of a transition. It opens the ending phase, starts the outgoing animations and
	/// picks m_EndingFinishedCond. For story, puzzle and arcade states it also prepares
	/// m_NextStoryScene and updates and saves the profile's position, so StartNewGameState only has
	/// to rotate the trio. Cases may rewrite m_NextGameState to redirect the pending change,
	/// because StartNewGameState reads it only later.
	/// </summary>
	private void EndCurrentState()
	{
		m_EndingCurrentState = true;
		m_StartingCurrentState = false;
			
		// Free Memory, if we want to leave every Story context
		if (m_NextGameState == GlobalDefines.GAMESTATE_STORYMODE ||
		m_NextGameState == GlobalDefines.GAMESTATE_PUZZLEMODE_START ||
		m_NextGameState == GlobalDefines.GAMESTATE_ARCADEMODE_START)
		{
			// Create new Objects for DestroyObject can work better
			m_CurrentStoryScene = new StoryScene(this);
			m_LastStoryScene = new StoryScene(this);
			m_NextStoryScene = new StoryScene(this);
		}
		
		switch(m_CurrentGameState)
		{
			case GlobalDefines.GAMESTATE_START:
			// Menu Starting
			m_EndingFinishedCond = GlobalDefines.FINISHED_IMMEDIATELY;
			break;
			
			case GlobalDefines.GAMESTATE_LOGO_01:
			// Show First Logo
			GameObject.Find("Logo_01").GetComponent<ScreenFader>().StartFadingBlackOut();
			m_EndingFinishedCond = GlobalDefines.FINISHED_IMMEDIATELY;
			break;
			
			case GlobalDefines.GAMESTATE_LOGO_02:
			// Show Second Logo
			GameObject.Find("Logo_02").GetComponent<ScreenFader>().StartFadingBlackOut();
			m_EndingFinishedCond = GlobalDefines.FINISHED_IMMEDIATELY;
			break;
			
			case GlobalDefines.GAMESTATE_LOGO_03:
			// Show Third Logo
			GameObject.Find("Logo_03").GetComponent<ScreenFader>().StartFadingBlackOut();
			m_EndingFinishedCond = GlobalDefines.FINISHED_IMMEDIATELY;
			break;
			
			// Leaving the main menu scrolls its popups out only for trophies, credits, profiles
			// and state 295. Options and play reuse the same popup, so those transitions end at
			// once.
			case GlobalDefines.GAMESTATE_MAINMENU:
			// Main Menu Closed
			if (m_NextGameState == GlobalDefines.GAMESTATE_MAINMENU_TROPHIES ||
			m_NextGameState == GlobalDefines.GAMESTATE_MAINMENU_CREDITS ||
			m_NextGameState == GlobalDefines.GAMESTATE_MAINMENU_PROFILES ||
			m_NextGameState == 295
				)
			{
				m_MainMenuPopUp.GetComponent<PopUpScroller>().StartFadingOut();
				m_ChangePlayerClicker.GetComponent<PopUpScroller>().StartFadingOut();
				m_EndingFinishedCond = GlobalDefines.FINISHED_WHEN_SCROLLED_OUT;
			}
			else
			{
				m_EndingFinishedCond = GlobalDefines.FINISHED_IMMEDIATELY;
			}
			break;
			
			case GlobalDefines.GAMESTATE_MAINMENU_PROFILES:
			// Profile Management
			m_ProfilePopUp.GetComponent<PopUpScroller>().StartFadingOut();
			m_EndingFinishedCond = GlobalDefines.FINISHED_WHEN_SCROLLED_OUT;
			break;
			
			// Options scrolls the shared popup out only for language and profiles. Going back to
			// the main menu keeps it in place.
			case GlobalDefines.GAMESTATE_MAINMENU_OPTIONS:
			// Main Menu Closed
			if (m_NextGameState == GlobalDefines.GAMESTATE_MAINMENU_OPTIONS_LANGUAGE ||
			m_NextGameState == GlobalDefines.GAMESTATE_MAINMENU_PROFILES)
			{
				m_MainMenuPopUp.GetComponent<PopUpScroller>().StartFadingOut();
				m_ChangePlayerClicker.GetComponent<PopUpScroller>().StartFadingOut();
				m_EndingFinishedCond = GlobalDefines.FINISHED_WHEN_SCROLLED_OUT;
			}
			else
			{
				m_EndingFinishedCond = GlobalDefines.FINISHED_IMMEDIATELY;
			}
			break;

			case GlobalDefines.GAMESTATE_MAINMENU_TROPHIES:
			// Trophies
			m_TrophiesPopUp.GetComponent<PopUpScroller>().StartFadingOut();
			m_EndingFinishedCond = GlobalDefines.FINISHED_WHEN_SCROLLED_OUT;
			break;
			
			case GlobalDefines.GAMESTATE_MAINMENU_CREDITS:
			// Credits
			m_CreditsPopUp.GetComponent<PopUpScroller>().StartFadingOut();
			m_EndingFinishedCond = GlobalDefines.FINISHED_WHEN_SCROLLED_OUT;
			break;
			
			case 295:
			// Purchase Screen
			m_FullVersionPopUp.GetComponent<PopUpScroller>().StartFadingOut();
			m_EndingFinishedCond = GlobalDefines.FINISHED_WHEN_SCROLLED_OUT;
			break;
			
			case 214:
			case 216:
			// Remove Waiting Screen
			m_WaitingPopUp.GetComponent<PopUpScroller>().StartFadingOut();
			m_EndingFinishedCond = GlobalDefines.FINISHED_WHEN_SCROLLED_OUT;
			break;
			
			case 212:
			// Remove Purchase Success Screen
			m_PurchaseSuccessPopUp.GetComponent<PopUpScroller>().StartFadingOut();
			m_EndingFinishedCond = GlobalDefines.FINISHED_WHEN_SCROLLED_OUT;
			break;
			
			case 210:
			// Remove Purchase Failed
			m_PurchaseFailedPopUp.GetComponent<PopUpScroller>().StartFadingOut();
			m_EndingFinishedCond = GlobalDefines.FINISHED_WHEN_SCROLLED_OUT;
			break;
			
			case GlobalDefines.GAMESTATE_PUZZLEMODE_FINISHED:
			// Remove Puzzle Finished
			m_PuzzleFinishedPopUp.GetComponent<PopUpScroller>().StartFadingOut();
			m_EndingFinishedCond = GlobalDefines.FINISHED_WHEN_SCROLLED_OUT;
			break;
			
			case GlobalDefines.GAMESTATE_MAINMENU_OPTIONS_LANGUAGE:
			// Change Language Menu
			m_LanguagePopUp.GetComponent<PopUpScroller>().StartFadingOut();
			m_EndingFinishedCond = GlobalDefines.FINISHED_WHEN_SCROLLED_OUT;
			break;
			
			// Leaving the play menu: for profiles and state 295 the menu scrolls out. For story it
			// also fades to black and waits for both. For puzzle and arcade it only scrolls out.
			case GlobalDefines.GAMESTATE_MAINMENU_PLAY:
			// Arcade, Puzzle, or Main Menu
			if (m_NextGameState == GlobalDefines.GAMESTATE_MAINMENU_PROFILES ||
			m_NextGameState == 295
				)
			{
				m_MainMenuPopUp.GetComponent<PopUpScroller>().StartFadingOut();
				m_ChangePlayerClicker.GetComponent<PopUpScroller>().StartFadingOut();
				m_EndingFinishedCond = GlobalDefines.FINISHED_WHEN_SCROLLED_OUT;
			}
			else if(NextGameStateIsInStoryMode())
			{
				// Always Background Fade on this
				m_ScreenFader.FadeToBlack();
				m_MainMenuPopUp.GetComponent<PopUpScroller>().StartFadingOut();
				m_ChangePlayerClicker.GetComponent<PopUpScroller>().StartFadingOut();
				m_EndingFinishedCond = GlobalDefines.FINISHED_WHEN_FADED_OUT_AND_SCROLLED_OUT;
			}
			else if (NextGameStateIsInPuzzleMode())
			{
				m_MainMenuPopUp.GetComponent<PopUpScroller>().StartFadingOut();
				m_ChangePlayerClicker.GetComponent<PopUpScroller>().StartFadingOut();
				m_EndingFinishedCond = GlobalDefines.FINISHED_WHEN_SCROLLED_OUT;
			}
			else if (NextGameStateIsInArcadeMode())
			{
				m_MainMenuPopUp.GetComponent<PopUpScroller>().StartFadingOut();
				m_ChangePlayerClicker.GetComponent<PopUpScroller>().StartFadingOut();
				m_EndingFinishedCond = GlobalDefines.FINISHED_WHEN_SCROLLED_OUT;
			}
			break;
			
			// While the next state is still story, the next fragment is chosen in this order: a
			// finished game, a scene about to show its game, a scene that starts its game mode,
			// and otherwise the plain next scene or the credits. Leaving story scrolls the ingame
			// popup out and waits for black.
			case GlobalDefines.GAMESTATE_STORYMODE:
			case GlobalDefines.GAMESTATE_STORYMODE_ONGOING:
			
			// Ingame Management

			// Everything
			if (NextGameStateIsInStoryMode())
			{	
				// Check if we are finished with ingame
				if (m_CurrentStoryScene.IsInGame())
				{
					// Its only finished, if we have won
					if (m_CurrentStoryScene.IngameFinishStaysIngame())
					{
						// The ID of the scene, should contain the level autmoatically by our initial logix
						m_NextStoryScene = m_CurrentStoryScene.GetSceneCopyWithStartedGameMode(m_CurrentStoryScene.NextLevel());
						// The next fragment is the same scene with its game mode started at
						// NextLevel. The profile records the next scene's file and that level, so
						// a later story start resumes there.
						EndCurrentStorySceneState();
						
						CurrentPlayerProfile().SetCurrentScene(m_NextStoryScene.GetSceneFileName());
						CurrentPlayerProfile().SetCurrentLevel(m_CurrentStoryScene.NextLevel());
					}
					else
					{
						// Otherwise the game leads to another scene, loaded into a fresh
						// StoryScene, and the profile's level is set to none.
						m_NextStoryScene = new StoryScene(this);
						
						// Handle the corridor return scene
						if (m_CurrentStoryScene.NextScene() == "CorridorReturn")
						{
							// Little hack done:
							string correctViewType = RegisterNextCorridorScene();
							
							// CorridorReturn is resolved by RegisterNextCorridorScene, which
							// counts the corridor as finished and names the return scene. With two
							// corridors finished, the count becomes 3 and Scenery/Return_2_0 is
							// loaded.
							m_NextStoryScene.LoadSceneFromFile(correctViewType);
							
							// The profile must get all infos
							CurrentPlayerProfile().SetCurrentScene(correctViewType);
							CurrentPlayerProfile().SetCurrentLevel("none");
						}
						else
						{
							// No Need to check for correct, we dont do any checks when loading scenes
							m_NextStoryScene.LoadSceneFromFile(m_CurrentStoryScene.NextScene());
							
							// The profile must get all infos
							CurrentPlayerProfile().SetCurrentScene(m_CurrentStoryScene.NextScene());
							CurrentPlayerProfile().SetCurrentLevel("none");
						}
						
						EndCurrentStorySceneState();
					}
					
					// And save
					SavePlayerProfilesSavegame();

					break;
				}
				else if (m_CurrentStoryScene.IsAboutToShowGame())
				{
					// In this special mode, we dont need to check,
					// we just need to show the game
					m_NextStoryScene = m_CurrentStoryScene.GetSceneCopyWithInGameMode();
					// IsAboutToShowGame leads to a copy of the scene in its ingame layout. The
					// profile stores that copy's scene and level files.
					EndCurrentStorySceneState();

					// Update Profile Saving
					CurrentPlayerProfile().SetCurrentScene(m_NextStoryScene.GetSceneFileName());
					CurrentPlayerProfile().SetCurrentLevel(m_NextStoryScene.GetLevelFileName());
					
					// Save
					SavePlayerProfilesSavegame();

					break;
				}
				// This is usually enough for everything (something like "start the game" in graphic novel)
				else if (m_CurrentStoryScene.StartGameMode())
				{	
					m_NextStoryScene = m_CurrentStoryScene.GetSceneCopyWithStartedGameMode();
					EndCurrentStorySceneState();			
					
					// Update Profile Saving
					CurrentPlayerProfile().SetCurrentScene(m_NextStoryScene.GetSceneFileName());
					CurrentPlayerProfile().SetCurrentLevel(m_NextStoryScene.GetLevelFileName());
					
					// Save
					SavePlayerProfilesSavegame();

					break;
				}
				else
				{
					// Back to main menu
					if (m_CurrentStoryScene.NextScene() == "Credits")
					{
						// Set NExt State
						m_NextGameState = GlobalDefines.GAMESTATE_MAINMENU_CREDITS;
						
						// End Popfeedback all way
						m_SubtitlePopUp.GetComponent<PopUpScroller>().StartFadingOut();
						
						// Start fade to black..
						m_ScreenFader.FadeToBlack();
						
						// IN ANY CASE set Finish condition.. because its not important here... and so black covering
						// is not overridden after credits being shown
						m_EndingFinishedCond = GlobalDefines.FINISHED_WHEN_FADED_OUT_AND_SCROLLED_OUT;
						// Reaching Credits redirects the pending change to
						// GAMESTATE_MAINMENU_CREDITS and fixes the condition to wait for black and
						// the subtitle scroll-out. SavePlayerProfilesDoneSavegame sets and saves
						// the profile's position, and EndCurrentStorySceneState is not called.
						SavePlayerProfilesDoneSavegame();
						break;
					}
					else
					{
						// No Need to check for correct, we dont do any checks when loading scenes
						m_NextStoryScene.LoadSceneFromFile(m_CurrentStoryScene.NextScene());
						
						EndCurrentStorySceneState();
						
						// Update Profile Saving
						CurrentPlayerProfile().SetCurrentScene(m_NextStoryScene.GetSceneFileName());
						CurrentPlayerProfile().SetCurrentLevel(m_NextStoryScene.GetLevelFileName());
					}
					
					// Save
					SavePlayerProfilesSavegame();
				}
			}
			else
			{
				// Leave the ingame situation..
				m_IngamePopUp.GetComponent<PopUpScroller>().StartFadingOut();

				// Story and Subtitle to be removed
				m_ScreenFader.FadeToBlack();
				// IN ANY CASE set Finish condition.. because its not important here... and so black covering
				// is not overridden after credits being shown
				m_EndingFinishedCond = GlobalDefines.FINISHED_WHEN_FADED_OUT_AND_SCROLLED_OUT;
			}
			break;
			
			// Leaving a puzzle state while puzzle mode continues: a finished game counts one more
			// puzzle for the profile.
			case GlobalDefines.GAMESTATE_PUZZLEMODE_START:
			case GlobalDefines.GAMESTATE_PUZZLEMODE:

			// End StoryScene
			if (NextGameStateIsInPuzzleMode())
			{
				if (m_CurrentStoryScene.IsInGame())
				{
					// Trophies 7, 8 and 9 are awarded when the finished count is exactly 10, 25 or
					// 50 right after counting.
					CurrentPlayerProfile().RegisterNewFinishedPuzzle();
					if (CurrentPlayerProfile().GetPuzzlesFinished() == 10)
					{
						ShowTrophyWon(7);
					}
					if (CurrentPlayerProfile().GetPuzzlesFinished() == 25)
					{
						ShowTrophyWon(8);
					}
					if (CurrentPlayerProfile().GetPuzzlesFinished() == 50)
					{
						ShowTrophyWon(9);
					}
					
					// END PUZZLE RUNTHROUGH
					if (CurrentPlayerProfile().GetPuzzlesFinished() == 50)
					{
						// Reset Puzzle Order
						CurrentPlayerProfile().ResetPuzzlesFinished();

						// We need additional pausing and save the input, so that nothing wrong happens
						m_IngamePopUp.GetComponent<PopUpScroller>().StartFadingOut();
						
						// We need to restart, so nothing evil happens
						m_NextGameState = GlobalDefines.GAMESTATE_PUZZLEMODE_FINISHED;
						
						// At 50 puzzles the count is reset, and the pending change is redirected
						// to GAMESTATE_PUZZLEMODE_FINISHED once the ingame popup has scrolled out.
						// No next puzzle scene is prepared.
						m_EndingFinishedCond = GlobalDefines.FINISHED_WHEN_SCROLLED_OUT;
					}
					// Else, we have a level that can hold an ingame-condition, that is reset only after
					// its finished (like undo/reset)
					else if (m_CurrentStoryScene.IngameFinishStaysIngame())
					{
						// The ID of the scene, should contain the level autmoatically by our initial logix
						m_NextStoryScene = m_CurrentStoryScene.GetSceneCopyWithNextPuzzleMode();
						// IngameFinishStaysIngame leads to the scene's next puzzle copy. Otherwise
						// the scene named by NextScene is loaded into a fresh object.
						EndCurrentStorySceneState();
					}
					else
					{
						m_NextStoryScene = new StoryScene(this);
						m_NextStoryScene.LoadSceneFromFile(m_CurrentStoryScene.NextScene());
						EndCurrentStorySceneState();
					}
					
					// Save no matter what
					SavePlayerProfilesSavegame();

					break;
				}
				else if (m_CurrentStoryScene.IsAboutToShowGame())
				{
					// In this special mode, we dont need to check,
					// we just need to show the game
					m_NextStoryScene = m_CurrentStoryScene.GetSceneCopyWithInGameMode();
					EndCurrentStorySceneState();
					
					// Save
					SavePlayerProfilesSavegame();

					break;
				}
				// This is usually enough for everything (something like "start the game" in graphic novel)
				else if (m_CurrentStoryScene.StartGameMode())
				{	
					m_NextStoryScene = m_CurrentStoryScene.GetSceneCopyWithStartedGameMode();
					EndCurrentStorySceneState();			
					
					// Save
					SavePlayerProfilesSavegame();

					break;
				}
				else
				{
					// No Need to check for correct, we dont do any checks when loading scenes
					m_NextStoryScene.LoadSceneFromFile(m_CurrentStoryScene.NextScene());
					EndCurrentStorySceneState();
					
					// Save
					SavePlayerProfilesSavegame();
				}
			}
			else
			{
				// Leave the ingame situation..
				m_IngamePopUp.GetComponent<PopUpScroller>().StartFadingOut();
				
				// Story and Subtitle to be removed
				m_EndingFinishedCond = GlobalDefines.FINISHED_WHEN_SCROLLED_OUT;
			}
			
			
			
			break;
			
			// Leaving an arcade state: a finished game raises m_CurrentArcadeLevel, and trophies
			// 1, 2 and 3 are awarded when it reaches exactly 4, 8 and 12. A run starts at 1, so
			// the third win makes it 4.
			case GlobalDefines.GAMESTATE_ARCADEMODE_START:
			case GlobalDefines.GAMESTATE_ARCADEMODE:

			// End StoryScene
			if (NextGameStateIsInArcadeMode())
			{
				if (m_CurrentStoryScene.IsInGame())
				{
					// Own Code, bc/ no storystuff
					m_CurrentArcadeLevel++;
					
					if (m_CurrentArcadeLevel == 4)
					{
						ShowTrophyWon(1);
					}
					if (m_CurrentArcadeLevel == 8)
					{
						ShowTrophyWon(2);
					}
					if (m_CurrentArcadeLevel == 12)
					{
						ShowTrophyWon(3);
					}
					
					// Else, we have a level that can hold an ingame-condition, that is reset only after
					// its finished (like undo/reset)
					if (m_CurrentStoryScene.IngameFinishStaysIngame())
					{
						// The ID of the scene, should contain the level autmoatically by our initial logix
						m_NextStoryScene = m_CurrentStoryScene.GetSceneCopyWithNextArcadeMode();
						EndCurrentStorySceneState();
					}
					else
					{
						m_NextStoryScene = new StoryScene(this);
						m_NextStoryScene.LoadSceneFromFile(m_CurrentStoryScene.NextScene());
						EndCurrentStorySceneState();
					}
					
					// Whatever
					SavePlayerProfilesSavegame();

					break;
				}
				else if (m_CurrentStoryScene.IsAboutToShowGame())
				{
					// In this special mode, we dont need to check,
					// we just need to show the game
					m_NextStoryScene = m_CurrentStoryScene.GetSceneCopyWithInGameMode();
					EndCurrentStorySceneState();
					
					// Save
					SavePlayerProfilesSavegame();

					break;
				}
				// This is usually enough for everything (something like "start the game" in graphic novel)
				else if (m_CurrentStoryScene.StartGameMode())
				{	
					m_NextStoryScene = m_CurrentStoryScene.GetSceneCopyWithStartedGameMode();
					EndCurrentStorySceneState();			
					
					// Save
					SavePlayerProfilesSavegame();

					break;
				}
				else
				{
					// No Need to check for correct, we dont do any checks when loading scenes
					m_NextStoryScene.LoadSceneFromFile(m_CurrentStoryScene.NextScene());
					EndCurrentStorySceneState();
					
					// Save
					SavePlayerProfilesSavegame();
				}
			}
			else
			{
				// Leave the ingame situation..
				m_IngamePopUp.GetComponent<PopUpScroller>().StartFadingOut();
				
				// Story and Subtitle to be removed
				m_EndingFinishedCond = GlobalDefines.FINISHED_WHEN_SCROLLED_OUT;
			}
		
			
			
			break;
		}
	}
	
	// Handle seperated StoryScene Fragment by overwriteing "m_CurrentStoryScene" with instance "m_NextStoryScene";
	// Must be Called after the position, the state is correct and it for anything corresponsible stuff ended
	private void EndCurrentStorySceneState()
	{
			// Chooses how long the ending waits from the current and next layouts. Staying in the
			// subtitle or hint layout ends at once, and leaving subtitles or hints scrolls that
			// popup out first. Tutorial and ingame layouts always scroll their popup out, and hot
			// spot layouts end at once. Pairs not listed, such as hints to ingame, leave
			// m_EndingFinishedCond unchanged. A different next background then overrides the
			// choice: the screen fades to black and the ending waits for black and scrolling. This
			// must run after m_NextStoryScene is set, because both checks read it.
			switch(m_CurrentStoryScene.GetLayoutType())
			{
				// Subtitle
				case GlobalDefines.STORYSCENE_SUBS:
				switch(m_NextStoryScene.GetLayoutType())
				{
				case GlobalDefines.STORYSCENE_SUBS:
					// Perfect Alright, everything stays the same
					m_EndingFinishedCond = GlobalDefines.FINISHED_IMMEDIATELY;
					break;
					
					case GlobalDefines.STORYSCENE_HINTS:
					case GlobalDefines.STORYSCENE_ONLY_SOUND:	
					case GlobalDefines.STORYSCENE_HOT_SPOTS:
					case GlobalDefines.STORYSCENE_TUTORIAL:
					case GlobalDefines.STORYSCENE_INGAME:
					// Go to next boxed scene setup
					m_SubtitlePopUp.GetComponent<PopUpScroller>().StartFadingOut();
					// Starting is important, or the rules for layout change are out of order
					m_EndingFinishedCond = GlobalDefines.FINISHED_WHEN_SCROLLED_OUT;
					break;
					
					default:
					break;
				}
				break;

				// Hint
				case GlobalDefines.STORYSCENE_HINTS:
				switch(m_NextStoryScene.GetLayoutType())
				{
					case GlobalDefines.STORYSCENE_HINTS: 
					// Perfect Alright, everything stays the same
					m_EndingFinishedCond = GlobalDefines.FINISHED_IMMEDIATELY;
					break;
					
					case GlobalDefines.STORYSCENE_SUBS:
					case GlobalDefines.STORYSCENE_ONLY_SOUND:
					case GlobalDefines.STORYSCENE_HOT_SPOTS:
					case GlobalDefines.STORYSCENE_TUTORIAL:
					// Go to next boxed scene setup
					m_HintPopUp.GetComponent<PopUpScroller>().StartFadingOut();
					// Starting is important, or the rules for layout change are out of order
					m_EndingFinishedCond = GlobalDefines.FINISHED_WHEN_SCROLLED_OUT;
					break;
				
					default:
					break;
				}
				break;

				// Cutscene layout
				case GlobalDefines.STORYSCENE_HOT_SPOTS:
				// Every GameMode has its own popups anyway here
				m_EndingFinishedCond = GlobalDefines.FINISHED_IMMEDIATELY;
				break;
				
				// Finger scroll
				case GlobalDefines.STORYSCENE_ONLY_SOUND:
				// Every GameMode has its own popups anyway here
				m_EndingFinishedCond = GlobalDefines.FINISHED_WHEN_SND_ENDS;
				// Sound-only scenes use FINISHED_WHEN_SND_ENDS, which UpdateStateEnding accepts on
				// its first poll.
				break;
				
				// Box image
				case GlobalDefines.STORYSCENE_TUTORIAL:
				// Fix for smooth center -> story -> background without trouble and obvious subtitle layout change for the user
				m_CenterPopUp.GetComponent<PopUpScroller>().StartFadingOut();
				m_EndingFinishedCond = GlobalDefines.FINISHED_WHEN_SCROLLED_OUT;
				break;
				
				// Ingame
				case GlobalDefines.STORYSCENE_INGAME:
				m_IngamePopUp.GetComponent<PopUpScroller>().StartFadingOut();
				// Starting is important, or the rules for layout change are out of order
				m_EndingFinishedCond = GlobalDefines.FINISHED_WHEN_SCROLLED_OUT;
				break;
				
				default:
				break;
			}
		
		// If it is a background change, than do siperate stuff
		if (GameObject.Find("Background").GetComponent<tk2dSprite>().spriteId != GameObject.Find("Background").GetComponent<tk2dSprite>().GetSpriteIdByName(m_NextStoryScene.GetBackgroundName()))
		{
			// Change all stuff based on the background, until everything was scrolled out of sight properly
			m_ScreenFader.FadeToBlack();
			
			// Wait for black covering and for every scrolling to be over
			m_EndingFinishedCond = GlobalDefines.FINISHED_WHEN_FADED_OUT_AND_SCROLLED_OUT;
		}
	}
	
	/// <summary>
	/// Removes the clones of the background being left, chosen by the state just left. After the
	/// play menu it removes the Nature clones; after a fresh story start, the starting or final
	/// room clones; during an ongoing story, the clones for m_LastStoryScene's background. Other
	/// previous states remove nothing. The names match the ones given to the clones when they were
	/// created.
	/// </summary>
	private void ClearCurrentBackgroundStuff()
	{
		switch(m_LastGameState)
		{
			// Nature
			case GlobalDefines.GAMESTATE_MAINMENU_PLAY:
			DestroyImmediate(GameObject.Find("Nature_Dust"));
			DestroyImmediate(GameObject.Find("Nature_Sunrays"));
			break;
			
			// Starting Room
			// Corridor
			case GlobalDefines.GAMESTATE_STORYMODE:
			if(GameObject.Find("StartingRoom_Sunrays") != null)
			{
			DestroyImmediate(GameObject.Find("StartingRoom_Sunrays"));
			}
			if(GameObject.Find("FinalRoom_Sunrays") != null)
			{
			DestroyImmediate(GameObject.Find("FinalRoom_Sunrays"));
			}
			if(GameObject.Find("FinalRoom_Adam") != null)
			{
			DestroyImmediate(GameObject.Find("FinalRoom_Adam"));
			}
			break;
			
			// After this is serious stuff, and can be only overwritten, when the ingamemode comes near - not when leaving
			case GlobalDefines.GAMESTATE_STORYMODE_ONGOING:
			switch(m_LastStoryScene.GetBackgroundName())
			{
				// Starting Room
				case "Starting Room":
				DestroyImmediate(GameObject.Find("StartingRoom_Sunrays"));
				break;

				// Corridors
				case "Corridor":
				DestroyImmediate(GameObject.Find("Corridor_Sunrays"));
				DestroyImmediate(GameObject.Find("Corridor_Locks"));
				break;

				// Final Room
				case "FinalRoom":
				DestroyImmediate(GameObject.Find("FinalRoom_Sunrays"));
				if(GameObject.Find("FinalRoom_Adam") != null)
				{
				DestroyImmediate(GameObject.Find("FinalRoom_Adam"));
				}
				break;
			}
			break;
		}
	}

	/// <summary>
	/// Polls the ending condition once per frame; true lets Update call StartNewGameState.
	/// FINISHED_WHEN_SND_ENDS returns true on the first poll, like FINISHED_IMMEDIATELY, and any
	/// value without a case keeps returning false.
	/// </summary>
	private bool UpdateStateEnding()
	{
		// Handle Stuff Cases: End...
		switch(m_EndingFinishedCond)
		{
			case GlobalDefines.FINISHED_IMMEDIATELY:
			// Finish Towards next state imidiatly
			return true;
			
			case GlobalDefines.FINISHED_WHEN_FADED_OUT:
			// Wait for Black View is Over
			if (m_ScreenFader.IsBlackShown())
			{
				return true;
			}
			break;
			
			case GlobalDefines.FINISHED_WHEN_FADED_OUT_AND_SCROLLED_OUT:
			// Wait for Black View is Over and Wait until last action is
			// over (like the tutorial popups or story etc..)
			if (m_ScreenFader.IsBlackShown() && SceneIsNotScrollingSomewhere())
			{
				return true;
			}
			break;
			
			case GlobalDefines.FINISHED_WHEN_SCROLLED_OUT:
			// Wait until last action is
			// over (like the tutorial popups or story etc..)
			if (SceneIsNotScrollingSomewhere())
			{
				return true;
			}
			break;
			
			case GlobalDefines.FINISHED_WHEN_SND_ENDS:
			// Finish Towards next state imidiatly, no screenfader
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Polls the starting condition once per frame. The faded-in conditions wait for
	/// IsBlackCompletelyGone, and any value without a case keeps the starting phase open.
	/// </summary>
	private bool UpdateStateStarting()
	{
		// Handle Stuff Cases: Start...
		switch(m_StartingFinishedCond)
		{
			case GlobalDefines.START_FINISHED_WHEN_FADED_IN:
			// Wait for Black View is Over (removed)
			if (m_ScreenFader.IsBlackCompletelyGone())
			{
				return true;
			}
			break;
			
			case GlobalDefines.START_FINISHED_IMMEDIATELY:
			// Finish Towards next state imidiatly
			return true;
			
			case GlobalDefines.START_FINISHED_WHEN_FADED_IN_AND_SCENE_SCROLLED_IN:
			// Wait for Black View is Over (removed) and Wait until last action is
			// over (like the tutorial popups or story etc..)
			if (m_ScreenFader.IsBlackCompletelyGone() && SceneIsNotScrollingSomewhere())
			{
				return true;
			}
			break;
			
			case GlobalDefines.START_FINISHED_WHEN_SCENE_SCROLLED_IN:
			// Wait until last action is
			// over (like the tutorial popups or story etc..)
			if (SceneIsNotScrollingSomewhere())
			{
				return true;
			}
			break;
		}
		
		return false;
	}
	
	// Just Isolating something for easy reading the immense "start" method...
	private void StartCurrentStoryScene()
	{
		// Story trophies
		switch (m_CurrentStoryScene.GetSceneFileName())
		{
			// Shows everything the current StoryScene asks for: trophies tied to particular scene
			// files, subtitle, hints, background and its feature, tutorial popup, game field,
			// sound and music. The parts are independent, so a scene may use several at once.
			// Entering these scene files awards trophies 10-14.
			case "Scenery/05":
				ShowTrophyWon(10);
			break;
			case "Scenery/19":
				ShowTrophyWon(11);
			break;
			case "Scenery/Return_2_0":
				ShowTrophyWon(12);
			break;
			case "Scenery/Return_5_0":
				ShowTrophyWon(13);
			break;
			case "Scenery/Ending_0":
				ShowTrophyWon(14);
				// Reaching the ending scene outside time mode also awards trophy 0.
				if (IsInTimeMode() == false)
				{
					ShowTrophyWon(0);
				}
			break;
		}
		
		// Subtitle
		if (m_CurrentStoryScene.IsSubtitleUsed())
		{
			// The portrait is chosen by character id; an id without a case keeps the previous
			// portrait.
			m_Subtitle_Text.text = m_CurrentStoryScene.GetSubtitleText();
			m_Subtitle_Text.Commit();
			
			// Code is somewhat clean now, and should be handle probably additions easily
			switch(m_CurrentStoryScene.GetCharacter())
			{
			case GlobalDefines.CHARACTER_ADAM_01:
				m_Subtitle_Character.spriteId = m_Subtitle_Character.GetSpriteIdByName("Adam01");
				break;
			
			case GlobalDefines.CHARACTER_ADAM_02:
				m_Subtitle_Character.spriteId = m_Subtitle_Character.GetSpriteIdByName("Adam02");
				break;
			
			case GlobalDefines.CHARACTER_SOPHIE_01:
				m_Subtitle_Character.spriteId = m_Subtitle_Character.GetSpriteIdByName("Sophie01");
				break;
			
			case GlobalDefines.CHARACTER_SOPHIE_02:
				m_Subtitle_Character.spriteId = m_Subtitle_Character.GetSpriteIdByName("Sophie02");
				break;
			
			case GlobalDefines.CHARACTER_SOPHIE_03:
				m_Subtitle_Character.spriteId = m_Subtitle_Character.GetSpriteIdByName("Sophie03");
				break;
			
			case GlobalDefines.CHARACTER_SOPHIE_04:
				m_Subtitle_Character.spriteId = m_Subtitle_Character.GetSpriteIdByName("Sophie04");
				break;
			}
			
			m_SubtitlePopUp.GetComponent<PopUpScroller>().StartFadingIn();
		}
		
		// Hint
		if (m_CurrentStoryScene.UsesHints())
		{
			// The two hint lines fill Hint_Text0 and Hint_Text1 before the hint popup scrolls in.
			GameObject.Find("Hint_Text0").GetComponent<tk2dTextMesh>().text = m_CurrentStoryScene.GetHintText01();
			GameObject.Find("Hint_Text0").GetComponent<tk2dTextMesh>().Commit();
			
			GameObject.Find("Hint_Text1").GetComponent<tk2dTextMesh>().text = m_CurrentStoryScene.GetHintText02();
			GameObject.Find("Hint_Text1").GetComponent<tk2dTextMesh>().Commit();
			
			m_HintPopUp.GetComponent<PopUpScroller>().StartFadingIn();
		}
		
		// Has it to be a different background?
		if (GameObject.Find("Background").GetComponent<tk2dSprite>().spriteId != 
			GameObject.Find("Background").GetComponent<tk2dSprite>().GetSpriteIdByName(m_CurrentStoryScene.GetBackgroundName()))
		{
			// Destroy every background stuff that isnt necessary anymore and/or the situation reall changed for this one
			// (or else the background feature is broken!)
			ClearCurrentBackgroundStuff();
			
			// Only a background change rebuilds the background. The old clones are cleared first,
			// based on the previous state, then the sprite is switched and the new background's
			// clones are created under the names ClearCurrentBackgroundStuff looks for.
			GameObject.Find("Background").GetComponent<tk2dSprite>().spriteId = 
				GameObject.Find("Background").GetComponent<tk2dSprite>().GetSpriteIdByName(m_CurrentStoryScene.GetBackgroundName());
			
			switch(m_CurrentStoryScene.GetBackgroundName())
			{
			// Nature
			case "Nature":
				GameObject sunRays = (GameObject) Instantiate(Nature_Sunrays_Prefab);
				sunRays.name = "Nature_Sunrays";
				GameObject dust = (GameObject) Instantiate(Nature_Dust_Prefab);
				dust.name = "Nature_Dust";
				break;
				
			// Starting Room
			case "Starting Room":
				GameObject sunRays1 = (GameObject) Instantiate(StartingRoom_Sunrays_Prefab);
				sunRays1.name = "StartingRoom_Sunrays";
				break;
				
			// Corridors
			case "Corridor":
				GameObject sunRays2 = (GameObject) Instantiate(Corridor_Sunrays_Prefab);
				sunRays2.name = "Corridor_Sunrays";
				GameObject locks = (GameObject) Instantiate(Corridor_Locks_Prefab);
				locks.name = "Corridor_Locks";
				
				// Build Locks
				if (CurrentPlayerProfile().GetFinishedCorridors() > 0)
				{
					// Locks are hidden in a fixed order as corridors are finished: Lock_01, 02,
					// 06, 05, 03, 04. With 3 finished corridors, Lock_01, Lock_02 and Lock_06 are
					// hidden.
					locks.transform.FindChild("Lock_01").renderer.enabled = false;
				}
				if (CurrentPlayerProfile().GetFinishedCorridors() > 1)
				{
					locks.transform.FindChild("Lock_02").renderer.enabled = false;
				}
				if (CurrentPlayerProfile().GetFinishedCorridors() > 2)
				{
					locks.transform.FindChild("Lock_06").renderer.enabled = false;
				}
				if (CurrentPlayerProfile().GetFinishedCorridors() > 3)
				{
					locks.transform.FindChild("Lock_05").renderer.enabled = false;
				}
				if (CurrentPlayerProfile().GetFinishedCorridors() > 4)
				{
					locks.transform.FindChild("Lock_03").renderer.enabled = false;
				}
				if (CurrentPlayerProfile().GetFinishedCorridors() > 5)
				{
					locks.transform.FindChild("Lock_04").renderer.enabled = false;
				}
				break;
			
			// Final room!
			case "FinalRoom":
				// Sunray
				GameObject sunRays3 = (GameObject) Instantiate(FinalRoom_Sunrays_Prefab);
				sunRays3.name = "FinalRoom_Sunrays";
				
				// Adam
				if (CurrentPlayerProfile().GetFinishedCorridors() >= 5)
				{
					// The Adam clone appears in the final room once at least five corridors are
					// finished.
					GameObject adam = (GameObject) Instantiate(FinalRoom_Adam_Prefab);
					adam.name = "FinalRoom_Adam";
				}
				break;
			}
		
			// IOS needs it, or else background features are messed up....!!!!
			// Start fading (might be changed)
			m_ScreenFader.StartFadingBlackOut();
		}
		
		// Background Feature (careful ios complains Can't add two objects with same name)
		if (m_CurrentStoryScene.GetBackgroundFeature() != m_BackgroundFeatureShown)
		{
			// Change System Int var
			m_BackgroundFeatureShown = m_CurrentStoryScene.GetBackgroundFeature();
			
			// The Case: no background feature (0)
			if (m_BackgroundFeatureShown == 0)
			{
				// Destroy potential Background Feature existing
				DestroyImmediate(GameObject.Find("BackgroundFeature"));
			}
			else
			{
				// The feature number is compared with the one shown last, so an unchanged feature
				// is not cloned twice under the same name. Only Starting Room creates features
				// 1-4; for other backgrounds the number is recorded but nothing is created.
				switch(m_CurrentStoryScene.GetBackgroundName())
				{
					// Starting room background features
					case "Starting Room":
					switch(m_BackgroundFeatureShown)
					{
						case 1:
						GameObject bckFeatureGlasses = (GameObject) Instantiate(StartingRoom_BckFeature01);
						bckFeatureGlasses.name = "BackgroundFeature";
						break;
						
						case 2:
						GameObject bckFeatureCards = (GameObject) Instantiate(StartingRoom_BckFeature02);
						bckFeatureCards.name = "BackgroundFeature";
						break;
						
						case 3:
						GameObject bckFeatureDeck = (GameObject) Instantiate(StartingRoom_BckFeature03);
						bckFeatureDeck.name = "BackgroundFeature";
						break;
						
						case 4:
						GameObject bckFeatureRect = (GameObject) Instantiate(StartingRoom_BckFeature04);
						bckFeatureRect.name = "BackgroundFeature";
						break;
					}
					break;
					
					// Corridor has no background features
					case "Corridor":
					break;
		
					// Final room has no background features
					case "FinalRoom":
					break;
				}
			}
		}
		
		// Use Tutorial (cool thing to be able to show mails and win/lose/pause/tutorial messages during ingame)
		if(m_CurrentStoryScene.UsesTutorial())
		{
			m_CenterPopUp_Image.spriteId = m_CenterPopUp_Image.GetSpriteIdByName(m_CurrentStoryScene.GetTutorialImage());
			GameObject.Find("Center_Text").GetComponent<tk2dTextMesh>().text = m_CurrentStoryScene.GetTutorialText();
			GameObject.Find("Center_Text").GetComponent<tk2dTextMesh>().Commit();
			m_CenterPopUp.GetComponent<PopUpScroller>().StartFadingIn();
		}
		
		// Ingame
		if (m_CurrentStoryScene.IsInGame())
		{
			// Show Ingame
			m_IngameLogic.SetGameMode(m_CurrentStoryScene.GetGameMode());
			
			// Create Field
			m_IngameLogic.CreateField();
			
			// Ready Firefoxy
			m_IngameLogic.StartIngame();
			
			// Show Undo/Retry if needed
			if (m_CurrentStoryScene.GetGameMode().UndoResetEnabled())
			{
				// Undo and retry, with their texts and shadows, are shown only when the game mode
				// enables them. The OUYA cursor layout and OUYA_HitButton follow the same flag.
				m_IngamePopUp_Button_Retry.renderer.enabled = true;
				GameObject.Find("Ingame_Button_01_Text").renderer.enabled = true;
				GameObject.Find("Ingame_Button_01_Text_Shadow").renderer.enabled = true;
				
				m_IngamePopUp_Button_Undo.renderer.enabled = true;
				GameObject.Find("Ingame_Button_02_Text").renderer.enabled = true;
				GameObject.Find("Ingame_Button_02_Text_Shadow").renderer.enabled = true;
			}
			else
			{
				m_IngamePopUp_Button_Retry.renderer.enabled = false;
				GameObject.Find("Ingame_Button_01_Text").renderer.enabled = false;
				GameObject.Find("Ingame_Button_01_Text_Shadow").renderer.enabled = false;
				
				m_IngamePopUp_Button_Undo.renderer.enabled = false;
				GameObject.Find("Ingame_Button_02_Text").renderer.enabled = false;
				GameObject.Find("Ingame_Button_02_Text_Shadow").renderer.enabled = false;
			}
			
			// Show Ingame Popup
			m_IngamePopUp.GetComponent<PopUpScroller>().StartFadingIn();
		}
		
		// Sounds
		if (m_CurrentStoryScene.PlaySnd() != "none")
		{
			string sndFile = m_CurrentStoryScene.PlaySnd();
			
			// A sound name containing .ogg is played as a voice after the extension is removed;
			// any other name has .wav removed and is fired as a sound. For example, x.ogg plays
			// voice x and y.wav fires sound y.
			if (sndFile.Contains(".ogg"))
			{
				sndFile = sndFile.Replace(".ogg", string.Empty);
				m_SoundManager.PlayVoice(sndFile);
			}
			else
			{
				sndFile = sndFile.Replace(".wav", string.Empty);
				m_SoundManager.FireSound(sndFile);
			}
		}

		// Music (old music keeps running on "none" and "continue")
		if (m_CurrentStoryScene.GetMusic() != "none" &&
		    m_CurrentStoryScene.GetMusic() != "continue")
		{
			m_SoundManager.PlayMusic(m_CurrentStoryScene.GetMusic());
		}
	}
	
	public GameObject GetSubtitlePopUp()
	{
		return m_SubtitlePopUp;
	}
	
	public GameObject GetHintPopUp()
	{
		return m_HintPopUp;
	}
	
	/// <summary>
	/// Maps the active profile's language to the folder and file prefix under Loka/; an unknown id
	/// falls back to English/E. LoadLoka and the tutorial and story lookups append the file suffix
	/// to it.
	/// </summary>
	public string GetLanguageFilePrefix()
	{
		switch(CurrentPlayerProfile().GetLanguage())
		{
			case GlobalDefines.LANGUAGE_ENGLISH:
				return "English/E";
			
			case GlobalDefines.LANGUAGE_DEUTSCH:
				return "DE/E";

			case GlobalDefines.LANGUAGE_FRENCH:
				return "FR/E";
				
			case GlobalDefines.LANGUAGE_ITALIAN:
			return "IT/E";

			case GlobalDefines.LANGUAGE_MAGYAR:
				return "Magyar/M";

			default:
				return "English/E";
		}
	}
	
	/// <summary>
	/// True when none of the eight watched popups is moving. A popup counts as moving when its
	/// scroller is neither sleeping nor faded in. Other popups, such as trophies, credits,
	/// purchase, delete question and safety, are not part of this check.
	/// </summary>
	private bool SceneIsNotScrollingSomewhere()
	{
		if (!m_CenterPopUp.GetComponent<PopUpScroller>().IsSleeping() && !m_CenterPopUp.GetComponent<PopUpScroller>().IsFadedIn())
		{
			return false;
		}
		
		if (!m_HintPopUp.GetComponent<PopUpScroller>().IsSleeping() && !m_HintPopUp.GetComponent<PopUpScroller>().IsFadedIn())
		{
			return false;
		}
		
		if (!m_SubtitlePopUp.GetComponent<PopUpScroller>().IsSleeping() && !m_SubtitlePopUp.GetComponent<PopUpScroller>().IsFadedIn())
		{
			return false;
		}
		
		if (!m_MainMenuPopUp.GetComponent<PopUpScroller>().IsSleeping() && !m_MainMenuPopUp.GetComponent<PopUpScroller>().IsFadedIn())
		{
			return false;
		}
		
		if (!m_IngamePopUp.GetComponent<PopUpScroller>().IsSleeping() && !m_IngamePopUp.GetComponent<PopUpScroller>().IsFadedIn())
		{
			return false;
		}
		
		if (!m_ChangePlayerClicker.GetComponent<PopUpScroller>().IsSleeping() && !m_ChangePlayerClicker.GetComponent<PopUpScroller>().IsFadedIn())
		{
			return false;
		}
		
		if (!m_ProfilePopUp.GetComponent<PopUpScroller>().IsSleeping() && !m_ProfilePopUp.GetComponent<PopUpScroller>().IsFadedIn())
		{
			return false;
		}
		
		if (!m_LanguagePopUp.GetComponent<PopUpScroller>().IsSleeping() && !m_LanguagePopUp.GetComponent<PopUpScroller>().IsFadedIn())
		{
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// True when the pending state id lies from GAMESTATE_STORYMODE up to, but not including,
	/// GAMESTATE_ARCADEMODE_START. It relies on the numeric order of those GlobalDefines values.
	/// </summary>
	private bool NextGameStateIsInStoryMode()
	{
		// We use the wonderful, funny, phantasstic and magical range checking!
		if (m_NextGameState >= GlobalDefines.GAMESTATE_STORYMODE && m_NextGameState < GlobalDefines.GAMESTATE_ARCADEMODE_START)
		{
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Inclusive range from GAMESTATE_PUZZLEMODE_START to GAMESTATE_PUZZLEMODE, also relying on
	/// their numeric order.
	/// </summary>
	private bool NextGameStateIsInPuzzleMode()
	{
		// We use the wonderful, funny, phantasstic and magical range checking!
		if (m_NextGameState >= GlobalDefines.GAMESTATE_PUZZLEMODE_START && m_NextGameState <= GlobalDefines.GAMESTATE_PUZZLEMODE)
		{
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Inclusive range from GAMESTATE_ARCADEMODE_START to GAMESTATE_ARCADEMODE.
	/// </summary>
	private bool NextGameStateIsInArcadeMode()
	{
		// We use the wonderful, funny, phantasstic and magical range checking!
		if (m_NextGameState >= GlobalDefines.GAMESTATE_ARCADEMODE_START && m_NextGameState <= GlobalDefines.GAMESTATE_ARCADEMODE)
		{
			return true;
		}
		
		return false;
	}

	void FadePopUp(GameObject popUpElement, bool fadeIn)
	{
		// Shorthand that scrolls a popup in or out through its PopUpScroller.
		if (fadeIn)
		{
			popUpElement.GetComponent<PopUpScroller>().StartFadingIn();
		}
		else
		{
			popUpElement.GetComponent<PopUpScroller>().StartFadingOut();
		}
	}
	
	// With this method we dont mean the nature hub itself
	private string RegisterNextCorridorScene()
	{
		// Counts one more finished corridor on the profile and names the return scene of the
		// corridor just finished, which is the new count minus one. After the first corridor the
		// count is 1 and the result is Scenery/Return_0_0.
		CurrentPlayerProfile().SetFinishedCorridors(CurrentPlayerProfile().GetFinishedCorridors() + 1);
		
		return "Scenery/Return_" + (CurrentPlayerProfile().GetFinishedCorridors() - 1) + "_0";
	}
	
	public bool IsInTimeMode()
	{
		return m_InTimeMode;
	}
	
	/// <summary>
	/// Caches four of the six text files for the profile's language. .text is read straight from
	/// Resources.Load, so every language folder needs all four files. The tutorial and story files
	/// are loaded on each lookup instead.
	/// </summary>
	private void LoadLoka()
	{
		TextAsset file = (TextAsset) Resources.Load("Loka/" + GetLanguageFilePrefix() + "_Lng_Menu");
		m_MenuLokaText = file.text;
		
		file = (TextAsset) Resources.Load("Loka/" + GetLanguageFilePrefix() + "_Lng_Trophies");
		m_TrophiesLokaText = file.text;
		
		file = (TextAsset) Resources.Load("Loka/" + GetLanguageFilePrefix() + "_Lng_Profile");
		m_ProfileLokaText = file.text;
		
		file = (TextAsset) Resources.Load("Loka/" + GetLanguageFilePrefix() + "_Lng_PlayField");
		m_IngameLokaText = file.text;
	}
	
	
	// Delete Players
	private void ProfilePopUpStartDeletingPlayer()
	{
		// Switches the popup into delete mode. The question scrolls in and the rows are redrawn.
		m_ProfileDeleting = true;
		m_DeleteQuestionPopUp.GetComponent<PopUpScroller>().StartFadingIn();
		
		UpdateProfilePopUp();
	}
	
	private void UpdateDeletePlayer()
	{	
			// Yes or cursor 0 deletes the highlighted profile, hides the question, moves the
			// highlight to row 0 and redraws. No, back or cursor 1 only hides the question.
			if (m_DeleteQuestionPopUp.transform.FindChild("DeleteQuestion_Button_01").GetComponent<ClickableTK2DSpriteButton>().WasButtonHit() ||
			OUYA_HitButton(0))
			{
				// KILL him!
				DeletePlayer();
				m_DeleteQuestionPopUp.GetComponent<PopUpScroller>().StartFadingOut();
				m_ProfileChosen = 0;
				m_ProfileDeleting = false;
				
				// Update...
				UpdateProfilePopUp();
			}
			else if (m_DeleteQuestionPopUp.transform.FindChild("DeleteQuestion_Button_02").GetComponent<ClickableTK2DSpriteButton>().WasButtonHit() ||
			InputHelper.AndroidBackButtonHit() ||
			m_InputHelper.ControllerButtonBack(0) ||
			OUYA_HitButton (1))
			{
				// Just close him.. :P
				m_DeleteQuestionPopUp.GetComponent<PopUpScroller>().StartFadingOut();
				m_ProfileDeleting = false;
			}
	}
	
	/// <summary>
	/// Removes the highlighted profile and closes the gap. Later slots move up one, slot 4 gets a
	/// fresh empty profile, and the count drops by one. With A, B, C and B deleted, the slots
	/// become A, C, empty. An active index after the removed slot moves up with its profile; if the
	/// active profile itself was deleted, the index stays and now names the profile that moved into
	/// its slot.
	/// </summary>
	private void DeletePlayer()
	{
		// Delete The Choosen One
		m_PlayerProfiles[m_ProfileChosen].Delete();
		
		// Move Up
		for (int i = m_ProfileChosen + 1; i < 5; i++)
		{
			m_PlayerProfiles[i - 1] = m_PlayerProfiles[i];
		}
		
		// And Delete Last
		m_PlayerProfiles[4] = new PlayerProfile();
		
		// The active profile moved up too
		if (m_PlayerProfileActiveIdx > m_ProfileChosen)
		{
			m_PlayerProfileActiveIdx--;
		}
		
		// Now there is one profile less
		m_PlayerProfileCount--;
	}
	
	
	// Create new Player
	private void ProfilePopUpStartNewPlayer()
	{
		// Start Typing
		m_ProfileCreatingNew = true;
		
		// The new profile goes into the first empty slot, which is the current count; for example
		// slot 2 when two profiles exist.
		m_ProfileChosen = m_PlayerProfileCount;
		
		// Show Textfield
		InputHelper.ShowOnScreenKeyboard(string.Empty);
		
		UpdateProfilePopUp();
	}
	
	private void UpdateNewPlayer()
	{
		// Reads the keyboard text each frame, cuts it to 20 characters and writes the cut text
		// back to the keyboard, so the name cannot grow longer. The row of the new slot shows it
		// live.
		m_NewProfileInput = InputHelper.GetOnScreenKeyboardInput();
		
		
		if (m_NewProfileInput.Length > 20)
		{
			m_NewProfileInput = m_NewProfileInput.Substring(0, 20);
		}

		InputHelper.GetOnScreenKeyboard().text = m_NewProfileInput;
		
		// The Superswitcher: Has to be written to the correct Textfield
		GameObject.Find("Profile_TextLine_0" + (m_ProfileChosen + 1)).GetComponent<tk2dTextMesh>().text = m_NewProfileInput;
		GameObject.Find("Profile_TextLine_0" + (m_ProfileChosen + 1)).GetComponent<tk2dTextMesh>().Commit();
	}
	
	/// <summary>
	/// Creates the profile in the chosen slot with the typed name and the language of the profile
	/// that was active before it. It then makes the new profile active and raises the count.
	/// </summary>
	private void ProfilePopUpStopNewPlayer()
	{
		// No more input (will be saved in the Popup on Closing the) ON SCREEN KEYBOARD
		m_ProfileCreatingNew = false;
		
		// Clear
		m_PlayerProfiles[m_ProfileChosen].CreatyEmptyProfile(m_NewProfileInput, CurrentPlayerProfile().GetLanguage());
		m_PlayerProfileActiveIdx = m_ProfileChosen;
		m_PlayerProfileCount++;
		
		// Update Popup
		UpdateProfilePopUp();
	}
	
	/// <summary>
	/// Redraws the five name rows and the row highlight from m_PlayerProfiles and m_ProfileChosen,
	/// then sets button alpha: 1.0 when usable and 0.40 when not. New dims when all five slots are
	/// full, and Delete, Select and Cancel dim when no profile exists. While typing, every button
	/// dims and the header shows the typing instruction.
	/// </summary>
	private void UpdateProfilePopUp()
	{	
		// Setup TextLines
		for (int i = 1; i <= 5; i++)
		{
			GameObject.Find("Profile_TextLine_0" + i).GetComponent<tk2dTextMesh>().text = m_PlayerProfiles[i-1].GetName();
			GameObject.Find("Profile_TextLine_0" + i).GetComponent<tk2dTextMesh>().Commit();
			
			if (m_ProfileChosen == i - 1)
			{
				GameObject.Find("Profile_TextLine_0" + i + "_Highlight").renderer.enabled = true;
			}
			else
			{
				GameObject.Find("Profile_TextLine_0" + i + "_Highlight").renderer.enabled = false;
			}
		}
		
		
		// If not typing: Change NEW Player DESIGN
		if (!m_ProfileCreatingNew)
		{
			GameObject.Find("Profile_Header").GetComponent<tk2dTextMesh>().text = GetProfileLokaElement("Players");
			GameObject.Find("Profile_Header").GetComponent<tk2dTextMesh>().Commit();
			
			float valueNew = 1.0f;
			if (m_PlayerProfileCount == 5)
			{
				valueNew = 0.40f;
			}
			
			// NEW Sprite TextMesh (Layer)
			m_Profile_ButtonNew.GetComponent<tk2dSprite>().color = new Color(
				m_Profile_ButtonNew.GetComponent<tk2dSprite>().color.r, 
				m_Profile_ButtonNew.GetComponent<tk2dSprite>().color.g, 
				m_Profile_ButtonNew.GetComponent<tk2dSprite>().color.b, 
				valueNew);
			
			foreach(tk2dTextMesh textMesh in m_Profile_ButtonNew.GetComponentsInChildren<tk2dTextMesh>())
			{
				textMesh.color = new Color(
				textMesh.color.r, 
				textMesh.color.g, 
				textMesh.color.b, 
				valueNew);
				textMesh.Commit();
			}
			
			
			// NEW DELETE Sprite TextMesh (Layer)
			valueNew = 1.0f;
			if (m_PlayerProfileCount == 0)
			{
				valueNew = 0.40f;
			}
			
			m_Profile_ButtonDelete.GetComponent<tk2dSprite>().color = new Color(
				m_Profile_ButtonDelete.GetComponent<tk2dSprite>().color.r, 
				m_Profile_ButtonDelete.GetComponent<tk2dSprite>().color.g, 
				m_Profile_ButtonDelete.GetComponent<tk2dSprite>().color.b, 
				valueNew);
			
			foreach(tk2dTextMesh textMesh in m_Profile_ButtonDelete.GetComponentsInChildren<tk2dTextMesh>())
			{
				textMesh.color = new Color(
				textMesh.color.r,
				textMesh.color.g,
				textMesh.color.b,
				valueNew);
				textMesh.Commit();
			}
			
			
			// NEW SELECT Sprite TextMesh (Layer)
			
			m_Profile_ButtonSelect.GetComponent<tk2dSprite>().color = new Color(
				m_Profile_ButtonSelect.GetComponent<tk2dSprite>().color.r, 
				m_Profile_ButtonSelect.GetComponent<tk2dSprite>().color.g, 
				m_Profile_ButtonSelect.GetComponent<tk2dSprite>().color.b, 
				valueNew);
			
			foreach(tk2dTextMesh textMesh in m_Profile_ButtonSelect.GetComponentsInChildren<tk2dTextMesh>())
			{
				textMesh.color = new Color(
				textMesh.color.r, 
				textMesh.color.g, 
				textMesh.color.b, 
				valueNew);
				textMesh.Commit();
			}
			
			// NEW CANCEL Sprite TextMesh (Layer)
			
			m_Profile_ButtonCancel.GetComponent<tk2dSprite>().color = new Color(
				m_Profile_ButtonCancel.GetComponent<tk2dSprite>().color.r, 
				m_Profile_ButtonCancel.GetComponent<tk2dSprite>().color.g, 
				m_Profile_ButtonCancel.GetComponent<tk2dSprite>().color.b, 
				valueNew);
			
			foreach(tk2dTextMesh textMesh in m_Profile_ButtonCancel.GetComponentsInChildren<tk2dTextMesh>())
			{
				textMesh.color = new Color(
				textMesh.color.r, 
				textMesh.color.g, 
				textMesh.color.b, 
				valueNew);
				textMesh.Commit();
			}
		}
		else
		{
			GameObject.Find("Profile_Header").GetComponent<tk2dTextMesh>().text = GetProfileLokaElement("Type_Instruct");
			GameObject.Find("Profile_Header").GetComponent<tk2dTextMesh>().Commit();
			
			float value = 0.4f;
		
			// NEW Sprite TextMesh (Layer)
			m_Profile_ButtonNew.GetComponent<tk2dSprite>().color = new Color(
				m_Profile_ButtonNew.GetComponent<tk2dSprite>().color.r, 
				m_Profile_ButtonNew.GetComponent<tk2dSprite>().color.g, 
				m_Profile_ButtonNew.GetComponent<tk2dSprite>().color.b, 
				value);
			
			foreach(tk2dTextMesh textMesh in m_Profile_ButtonNew.GetComponentsInChildren<tk2dTextMesh>())
			{
				textMesh.color = new Color(
				textMesh.color.r, 
				textMesh.color.g, 
				textMesh.color.b, 
				value);
				textMesh.Commit();
			}
			
			// NEW DELETE Sprite TextMesh (Layer)			
			m_Profile_ButtonDelete.GetComponent<tk2dSprite>().color = new Color(
				m_Profile_ButtonDelete.GetComponent<tk2dSprite>().color.r, 
				m_Profile_ButtonDelete.GetComponent<tk2dSprite>().color.g, 
				m_Profile_ButtonDelete.GetComponent<tk2dSprite>().color.b, 
				value);
			
			foreach(tk2dTextMesh textMesh in m_Profile_ButtonDelete.GetComponentsInChildren<tk2dTextMesh>())
			{
				textMesh.color = new Color(
				textMesh.color.r,
				textMesh.color.g,
				textMesh.color.b,
				value);
				textMesh.Commit();
			}
			
			
			// NEW SELECT Sprite TextMesh (Layer)
			
			m_Profile_ButtonSelect.GetComponent<tk2dSprite>().color = new Color(
				m_Profile_ButtonSelect.GetComponent<tk2dSprite>().color.r, 
				m_Profile_ButtonSelect.GetComponent<tk2dSprite>().color.g, 
				m_Profile_ButtonSelect.GetComponent<tk2dSprite>().color.b, 
				value);
			
			foreach(tk2dTextMesh textMesh in m_Profile_ButtonSelect.GetComponentsInChildren<tk2dTextMesh>())
			{
				textMesh.color = new Color(
				textMesh.color.r, 
				textMesh.color.g, 
				textMesh.color.b, 
				value);
				textMesh.Commit();
			}
			
			// NEW CANCEL Sprite TextMesh (Layer)
			
			m_Profile_ButtonCancel.GetComponent<tk2dSprite>().color = new Color(
				m_Profile_ButtonCancel.GetComponent<tk2dSprite>().color.r, 
				m_Profile_ButtonCancel.GetComponent<tk2dSprite>().color.g, 
				m_Profile_ButtonCancel.GetComponent<tk2dSprite>().color.b, 
				value);
			
			foreach(tk2dTextMesh textMesh in m_Profile_ButtonCancel.GetComponentsInChildren<tk2dTextMesh>())
			{
				textMesh.color = new Color(
				textMesh.color.r, 
				textMesh.color.g, 
				textMesh.color.b, 
				value);
				textMesh.Commit();
			}
		}
	}

	/// <summary>
	/// Fills the trophy group texts from the active profile, showing the highest won tier of each
	/// series. For arcade, trophy 3 gives Arcade_2, else 2 gives Arcade_1, else 1 gives Arcade_0,
	/// and none gives T_Arcade. Combo uses trophies 4-6 and puzzle 7-9 the same way.
	/// </summary>
	private void UpdateTrophyText()
	{
		GameObject.Find("Trophy_0_Text").renderer.enabled = true;
			
		if (CurrentPlayerProfile().HasWonTrophy(0))
		{
			GameObject.Find("Trophy_0_Text").GetComponent<tk2dTextMesh>().text = GetLokaTrophiesElement("Relaxed");
		}
		else
		{
			GameObject.Find("Trophy_0_Text").GetComponent<tk2dTextMesh>().text = GetLokaTrophiesElement("T_Relaxed");
		}
			
		GameObject.Find("Trophy_0_Text").GetComponent<tk2dTextMesh>().Commit();
			
			
		GameObject.Find("Trophy_1_Text").renderer.enabled = true;
			
		if (CurrentPlayerProfile().HasWonTrophy(3))
		{
			GameObject.Find("Trophy_1_Text").GetComponent<tk2dTextMesh>().text = GetLokaTrophiesElement("Arcade_2");
		}
		else if (CurrentPlayerProfile().HasWonTrophy(2))
		{
			GameObject.Find("Trophy_1_Text").GetComponent<tk2dTextMesh>().text = GetLokaTrophiesElement("Arcade_1");
		}
		else if (CurrentPlayerProfile().HasWonTrophy(1))
		{
			GameObject.Find("Trophy_1_Text").GetComponent<tk2dTextMesh>().text = GetLokaTrophiesElement("Arcade_0");
		}
		else
		{
			GameObject.Find("Trophy_1_Text").GetComponent<tk2dTextMesh>().text = GetLokaTrophiesElement("T_Arcade");
			
			// Bonus: Description
			GameObject.Find("Trophy_SubText").GetComponent<tk2dTextMesh>().text = GetLokaTrophiesElement("Arcade_0_Descript");
		}
			
		GameObject.Find("Trophy_1_Text").GetComponent<tk2dTextMesh>().Commit();
			
			
		GameObject.Find("Trophy_4_Text").renderer.enabled = true;
			
		if (CurrentPlayerProfile().HasWonTrophy(6))
		{
			GameObject.Find("Trophy_4_Text").GetComponent<tk2dTextMesh>().text = GetLokaTrophiesElement("Combo_2");
		}
		else if (CurrentPlayerProfile().HasWonTrophy(5))
		{
			GameObject.Find("Trophy_4_Text").GetComponent<tk2dTextMesh>().text = GetLokaTrophiesElement("Combo_1");
		}
		else if (CurrentPlayerProfile().HasWonTrophy(4))
		{
			GameObject.Find("Trophy_4_Text").GetComponent<tk2dTextMesh>().text = GetLokaTrophiesElement("Combo_0");
		}
		else
		{
			GameObject.Find("Trophy_4_Text").GetComponent<tk2dTextMesh>().text = GetLokaTrophiesElement("T_Combo");
		}
			
		GameObject.Find("Trophy_4_Text").GetComponent<tk2dTextMesh>().Commit();
		
		GameObject.Find("Trophy_7_Text").renderer.enabled = true;
			
		if (CurrentPlayerProfile().HasWonTrophy(9))
		{
			GameObject.Find("Trophy_7_Text").GetComponent<tk2dTextMesh>().text = GetLokaTrophiesElement("Puzzle_2");
		}
		else if (CurrentPlayerProfile().HasWonTrophy(8))
		{
			GameObject.Find("Trophy_7_Text").GetComponent<tk2dTextMesh>().text = GetLokaTrophiesElement("Puzzle_1");
		}
		else if (CurrentPlayerProfile().HasWonTrophy(7))
		{
			GameObject.Find("Trophy_7_Text").GetComponent<tk2dTextMesh>().text = GetLokaTrophiesElement("Puzzle_0");
		}
		else
		{
			GameObject.Find("Trophy_7_Text").GetComponent<tk2dTextMesh>().text = GetLokaTrophiesElement("T_Puzzle");
		}
			
		GameObject.Find("Trophy_7_Text").GetComponent<tk2dTextMesh>().Commit();
		
		// Story trophies 10-14 are tested in rising order and each one overwrites the text, so the
		// highest won one decides. With none won, the text is left as it was.
		if (CurrentPlayerProfile().HasWonTrophy(10))
		{
			GameObject.Find("Trophy_10_Text").GetComponent<tk2dTextMesh>().text = GetLokaTrophiesElement("Story_0");
		}
		if (CurrentPlayerProfile().HasWonTrophy(11))
		{
			GameObject.Find("Trophy_10_Text").GetComponent<tk2dTextMesh>().text = GetLokaTrophiesElement("Story_1");
		}
		if (CurrentPlayerProfile().HasWonTrophy(12))
		{
			GameObject.Find("Trophy_10_Text").GetComponent<tk2dTextMesh>().text = GetLokaTrophiesElement("Story_3");
		}
		if (CurrentPlayerProfile().HasWonTrophy(13))
		{
			GameObject.Find("Trophy_10_Text").GetComponent<tk2dTextMesh>().text = GetLokaTrophiesElement("Story_4");
		}
		if (CurrentPlayerProfile().HasWonTrophy(14))
		{
			GameObject.Find("Trophy_10_Text").GetComponent<tk2dTextMesh>().text = GetLokaTrophiesElement("Story_5");
		}
		
		GameObject.Find("Trophy_10_Text").GetComponent<tk2dTextMesh>().Commit();
			
		// The subtext ends as the number of won trophies out of 15, for example 6/15.
		GameObject.Find("Trophy_SubText").GetComponent<tk2dTextMesh>().text = CurrentPlayerProfile().NumberOfTrophiesWon() + "/15";
		GameObject.Find("Trophy_SubText").GetComponent<tk2dTextMesh>().Commit();
			
		GameObject.Find("Trophy_10_Text").renderer.enabled = true;
	}
	
	/// <summary>
	/// Looks up a key in the cached trophies text. The first two lines are skipped, then each line
	/// is split at '=' and the part before it is compared with the key exactly. A line Key="Text"
	/// yields Text with every double quote removed, and a missing key yields NOT FOUND. The lookups
	/// below work the same way on their own text.
	/// </summary>
	public string GetLokaTrophiesElement(string elementKey)
	{
		//Create a StringReader to read the string var and parse line by line
		StringReader reader = new StringReader(m_TrophiesLokaText);
		
		if (reader != null)
		{
			// Remove SPECs
			string elementToBeChecked = reader.ReadLine();
			// Remove SPECs
			elementToBeChecked = reader.ReadLine();
			
			while (elementToBeChecked != null)
			{
				if (elementToBeChecked.Split(new char[] {'='})[0] == elementKey)
				{
					// Found the language set
					string actualValue = elementToBeChecked.Split(new char[] {'='})[1];
					
					// Cut away all "\""
					actualValue = actualValue.Replace("\"", string.Empty);

					reader.Close();
					return actualValue;
				}
				elementToBeChecked = reader.ReadLine();
			}
		}
		
		reader.Close();
		return "NOT FOUND";
	}

	
	public string GetProfileLokaElement(string elementKey)
	{
		//Create a StringReader to read the string var and parse line by line
		StringReader reader = new StringReader(m_ProfileLokaText);
		
		// Same lookup over the cached profile text.
		if (reader != null)
		{
			// Remove SPECs
			string elementToBeChecked = reader.ReadLine();
			// Remove SPECs
			elementToBeChecked = reader.ReadLine();
			
			while (elementToBeChecked != null)
			{
				if (elementToBeChecked.Split(new char[] {'='})[0] == elementKey)
				{
					// Found the language set
					string actualValue = elementToBeChecked.Split(new char[] {'='})[1];
					
					// Cut away all "\""
					actualValue = actualValue.Replace("\"", string.Empty);

					reader.Close();
					return actualValue;
				}
				elementToBeChecked = reader.ReadLine();
			}
		}
		
		reader.Close();
		return "NOT FOUND";
	}
	
	// Loka stuff
	public string GetLokaElement(string elementKey)
	{
		//Create a StringReader to read the string var and parse line by line
		StringReader reader = new StringReader(m_MenuLokaText);
		
		// Same lookup over the cached menu text.
		if (reader != null)
		{
			// Remove SPECs
			string elementToBeChecked = reader.ReadLine();
			// Remove SPECs
			elementToBeChecked = reader.ReadLine();
			
			while (elementToBeChecked != null)
			{
				if (elementToBeChecked.Split(new char[] {'='})[0] == elementKey)
				{
					// Found the language set
					string actualValue = elementToBeChecked.Split(new char[] {'='})[1];
					
					// Cut away all "\""
					actualValue = actualValue.Replace("\"", string.Empty);

					reader.Close();
					return actualValue;
				}
				elementToBeChecked = reader.ReadLine();
			}
		}
		
		reader.Close();
		return "NOT FOUND";
	}
	
	/// <summary>
	/// Loads the tutorial file on every call, so its text always matches the current language.
	/// UpdateAllTextfieldTexts calls it many times in a row.
	/// </summary>
	public string GetLokaTutorialElement(string elementKey)
	{
		TextAsset file = (TextAsset) Resources.Load("Loka/" + GetLanguageFilePrefix() + "_Lng_Tutorial");
		string text = file.text;
		
		//Create a StringReader to read the string var and parse line by line
		StringReader reader = new StringReader(text);
		
		if (reader != null)
		{
			
			// Remove SPECs
			string elementToBeChecked = reader.ReadLine();
			// Remove SPECs
			elementToBeChecked = reader.ReadLine();
			
			while (elementToBeChecked != null)
			{
				if (elementToBeChecked.Split(new char[] {'='})[0] == elementKey)
				{
					// Found the language set
					string actualValue = elementToBeChecked.Split(new char[] {'='})[1];
					
					// Cut away all "\""
					actualValue = actualValue.Replace("\"", string.Empty);

					reader.Close();
					return actualValue;
				}
				elementToBeChecked = reader.ReadLine();
			}
		}
		
		reader.Close();
		return "NOT FOUND";
	}

	public string GetIngameLokaElement(string elementKey)
	{
		//Create a StringReader to read the string var and parse line by line
		StringReader reader = new StringReader(m_IngameLokaText);
		
		// Same lookup over the cached ingame text.
		if (reader != null)
		{
			// Remove SPECs
			string elementToBeChecked = reader.ReadLine();
			// Remove SPECs
			elementToBeChecked = reader.ReadLine();
			
			while (elementToBeChecked != null)
			{
				if (elementToBeChecked.Split(new char[] {'='})[0] == elementKey)
				{
					// Found the language set
					string actualValue = elementToBeChecked.Split(new char[] {'='})[1];
					
					// Cut away all "\""
					actualValue = actualValue.Replace("\"", string.Empty);

					reader.Close();
					return actualValue;
				}
				elementToBeChecked = reader.ReadLine();
			}
		}
		
		reader.Close();
		return "NOT FOUND";
	}

	/// <summary>
	/// Like the tutorial lookup, this loads the story file on every call.
	/// </summary>
	public string GetLokaStoryElement(string elementKey)
	{
		TextAsset file = (TextAsset) Resources.Load("Loka/" + GetLanguageFilePrefix() + "_Lng_Story");
		string text = file.text;
		
		//Create a StringReader to read the string var and parse line by line
		StringReader reader = new StringReader(text);
		
		if (reader != null)
		{
			
			// Remove SPECs
			string elementToBeChecked = reader.ReadLine();
			// Remove SPECs
			elementToBeChecked = reader.ReadLine();
			
			while (elementToBeChecked != null)
			{
				if (elementToBeChecked.Split(new char[] {'='})[0] == elementKey)
				{
					// Found the language set
					string actualValue = elementToBeChecked.Split(new char[] {'='})[1];
					
					// Cut away all "\""
					actualValue = actualValue.Replace("\"", string.Empty);

					reader.Close();
					return actualValue;
				}
				elementToBeChecked = reader.ReadLine();
			}
		}
		
		reader.Close();
		return "NOT FOUND";
	}

	/// <summary>
	/// Picks a music name. Outside time mode it is always Relaxed. In time mode it is DangerTheme
	/// after more than five finished corridors, otherwise one of four puzzle themes, because
	/// Random.Range with integer bounds 0 and 4 returns 0 to 3.
	/// </summary>
	private string GetRandomPuzzleMusic()
	{
		// New Kind of "random" selector, based on his previous finished corridors
		// Background theme for all of them except the last -- Danger theme
		if (IsInTimeMode())
		{
			if(CurrentPlayerProfile().GetFinishedCorridors() > 5)
			{
				return "DangerTheme";
			}
			switch (UnityEngine.Random.Range(0, 4))
			{
			
			case 0:
				return "PuzzleTheme_0";
			
			case 1:
				return "PuzzleTheme_1";
			
			case 2:
				return "PuzzleTheme_2";
			
			case 3:
				return "PuzzleTheme_3";
			
			default:
				return "PuzzleTheme_0";
			}
		}
		else
		{
			return "Relaxed";
		}
	}
	
	/// <summary>
	/// All profile access goes through this. It indexes the array directly, so
	/// m_PlayerProfileActiveIdx must be 0-4.
	/// </summary>
	public PlayerProfile CurrentPlayerProfile()
	{
		return m_PlayerProfiles[m_PlayerProfileActiveIdx];
	}
	
	// SoundManager Files: 
	public float GetPlayerMusicVolume()
	{
		// Music off maps to 0.0001 rather than 0; on maps to 1. The sound volume below works the
		// same way.
		if (CurrentPlayerProfile().GetMusicState())
		{
			return 1f;
		}
		else
		{
			return 0.0001f;
		}
	}
	
	public float GetPlayerSoundVolume()
	{
		if (CurrentPlayerProfile().GetSoundState())
		{
			return 1f;
		}
		else
		{
			return 0.0001f;
		}
	}
	
	/// <summary>
	/// Awards a trophy once: ids already won are ignored. Otherwise the profile records it and a
	/// popup clone named TrophyWonPopUp shows it. The profile is written at the next
	/// SavePlayerProfilesSavegame, not here.
	/// </summary>
	public void ShowTrophyWon(int trophyID)
	{
		if(!CurrentPlayerProfile().HasWonTrophy(trophyID))
		{
			CurrentPlayerProfile().RegisterTrophyWon(trophyID);
			
			// Creating plus dynamic pop of trophy won
			GameObject go = (GameObject) GameObject.Instantiate(TrophyWonPopUp);
			
			// Same name for all objects causes problems on ios -.-, so it is either one static var or
			// a dynamic var which is just a carbon copy...
			go.name = "TrophyWonPopUp";
	
			// Set the ID + Start Mechanic for PopUp
			go.GetComponent<TrophyWonRenderer>().StartShowingTrophyWonPopUp(trophyID);
		}
	}
	
	/// <summary>
	/// Reloads the text files for the current language and rewrites every fixed label of the
	/// popups, buttons and their shadow copies. It runs on entering the main menu and every frame
	/// in the language popup, and every named object must exist in the scene.
	/// </summary>
	private void UpdateAllTextfieldTexts()
	{
		// Loka Lang Set
		LoadLoka();
		
		// Update Tutorial Button
		GameObject.Find("Center_Button_Text").GetComponent<tk2dTextMesh>().text = GetLokaTutorialElement("Close");
		GameObject.Find("Center_Button_Text").GetComponent<tk2dTextMesh>().Commit();
		GameObject.Find("Center_Button_Text_Shadow").GetComponent<tk2dTextMesh>().text = GetLokaTutorialElement("Close");
		GameObject.Find("Center_Button_Text_Shadow").GetComponent<tk2dTextMesh>().Commit();
		
		// Update Profile Question
		GameObject.Find("DeleteQuestion_Button_01_Text").GetComponent<tk2dTextMesh>().text = GetProfileLokaElement("D_Yes");
		GameObject.Find("DeleteQuestion_Button_01_Text").GetComponent<tk2dTextMesh>().Commit();
		GameObject.Find("DeleteQuestion_Button_01_Text_Shadow").GetComponent<tk2dTextMesh>().text = GetProfileLokaElement("D_Yes");
		GameObject.Find("DeleteQuestion_Button_01_Text_Shadow").GetComponent<tk2dTextMesh>().Commit();
		
		GameObject.Find("DeleteQuestion_Button_02_Text").GetComponent<tk2dTextMesh>().text = GetProfileLokaElement("D_No");
		GameObject.Find("DeleteQuestion_Button_02_Text").GetComponent<tk2dTextMesh>().Commit();
		GameObject.Find("DeleteQuestion_Button_02_Text_Shadow").GetComponent<tk2dTextMesh>().text = GetProfileLokaElement("D_No");
		GameObject.Find("DeleteQuestion_Button_02_Text_Shadow").GetComponent<tk2dTextMesh>().Commit();
		
		GameObject.Find("DeleteQuestion_Text").GetComponent<tk2dTextMesh>().text = GetProfileLokaElement("Delete_Question");
		GameObject.Find("DeleteQuestion_Text").GetComponent<tk2dTextMesh>().Commit();
		
		// Update Full-Version DLG
		GameObject.Find("FullVersion_Button_01_Text").GetComponent<tk2dTextMesh>().text = GetLokaElement("FullVersionBuy");
		GameObject.Find("FullVersion_Button_01_Text").GetComponent<tk2dTextMesh>().Commit();
		
		GameObject.Find("FullVersion_Button_01_Text_Shadow").GetComponent<tk2dTextMesh>().text = GetLokaElement("FullVersionBuy");
		GameObject.Find("FullVersion_Button_01_Text_Shadow").GetComponent<tk2dTextMesh>().Commit();
		
		GameObject.Find("FullVersion_Button_02_Text").GetComponent<tk2dTextMesh>().text = GetLokaElement("FullVersionNo");
		GameObject.Find("FullVersion_Button_02_Text").GetComponent<tk2dTextMesh>().Commit();
		
		GameObject.Find("FullVersion_Button_02_Text_Shadow").GetComponent<tk2dTextMesh>().text = GetLokaElement("FullVersionNo");
		GameObject.Find("FullVersion_Button_02_Text_Shadow").GetComponent<tk2dTextMesh>().Commit();
		
		GameObject.Find("FullVersion_Text").GetComponent<tk2dTextMesh>().text = GetLokaElement("FullVersion");
		GameObject.Find("FullVersion_Text").GetComponent<tk2dTextMesh>().Commit();
		
		GameObject.Find("FullVersion_Text_02").GetComponent<tk2dTextMesh>().text = GetLokaElement("FullVersionIAPDesc");
		GameObject.Find("FullVersion_Text_02").GetComponent<tk2dTextMesh>().Commit();
		
		// Update Ingame Buttons
		
		GameObject.Find("Ingame_Button_01_Text").GetComponent<tk2dTextMesh>().text = GetIngameLokaElement("Undo");
		GameObject.Find("Ingame_Button_01_Text").GetComponent<tk2dTextMesh>().Commit();
		GameObject.Find("Ingame_Button_01_Text_Shadow").GetComponent<tk2dTextMesh>().text = GetIngameLokaElement("Undo");
		GameObject.Find("Ingame_Button_01_Text_Shadow").GetComponent<tk2dTextMesh>().Commit();
		
		GameObject.Find("Ingame_Button_02_Text").GetComponent<tk2dTextMesh>().text = GetIngameLokaElement("Reset");
		GameObject.Find("Ingame_Button_02_Text").GetComponent<tk2dTextMesh>().Commit();
		GameObject.Find("Ingame_Button_02_Text_Shadow").GetComponent<tk2dTextMesh>().text = GetIngameLokaElement("Reset");
		GameObject.Find("Ingame_Button_02_Text_Shadow").GetComponent<tk2dTextMesh>().Commit();
		
		GameObject.Find("Ingame_Button_03_Text").GetComponent<tk2dTextMesh>().text = GetIngameLokaElement("To_Menu");
		GameObject.Find("Ingame_Button_03_Text").GetComponent<tk2dTextMesh>().Commit();
		GameObject.Find("Ingame_Button_03_Text_Shadow").GetComponent<tk2dTextMesh>().text = GetIngameLokaElement("To_Menu");
		GameObject.Find("Ingame_Button_03_Text_Shadow").GetComponent<tk2dTextMesh>().Commit();
		
		// Update Ingame Pop Ups
		GameObject.Find("Ingame_NoMovesText").GetComponent<tk2dTextMesh>().text = GetIngameLokaElement("NoMoreMoves");
		GameObject.Find("Ingame_NoMovesText").GetComponent<tk2dTextMesh>().Commit();
		
		GameObject.Find("Ingame_TimesUpText").GetComponent<tk2dTextMesh>().text = GetIngameLokaElement("GameOver_Time");
		GameObject.Find("Ingame_TimesUpText").GetComponent<tk2dTextMesh>().Commit();
		
		// New Option Overlay
		foreach (tk2dTextMesh textMesh in m_Profile_ButtonNew.GetComponentsInChildren<tk2dTextMesh>())
		{
			textMesh.text = GetProfileLokaElement("New");
			textMesh.Commit();
		}
		foreach (tk2dTextMesh textMesh in m_Profile_ButtonDelete.GetComponentsInChildren<tk2dTextMesh>())
		{
			textMesh.text = GetProfileLokaElement("Delete");
			textMesh.Commit();
		}
		foreach (tk2dTextMesh textMesh in m_Profile_ButtonSelect.GetComponentsInChildren<tk2dTextMesh>())
		{
			textMesh.text = GetProfileLokaElement("Select");
			textMesh.Commit();
		}
		foreach (tk2dTextMesh textMesh in m_Profile_ButtonCancel.GetComponentsInChildren<tk2dTextMesh>())
		{
			textMesh.text = GetProfileLokaElement("Cancel");
			textMesh.Commit();
		}
		GameObject.Find("Profile_Header").GetComponent<tk2dTextMesh>().text = GetProfileLokaElement("Players");
		GameObject.Find("Profile_Header").GetComponent<tk2dTextMesh>().Commit();
		
		// Update Safety Question
		GameObject.Find("SafetyQuestion_Button_01_Text").GetComponent<tk2dTextMesh>().text = GetIngameLokaElement("D_Yes");
		GameObject.Find("SafetyQuestion_Button_01_Text").GetComponent<tk2dTextMesh>().Commit();
		GameObject.Find("SafetyQuestion_Button_01_Text_Shadow").GetComponent<tk2dTextMesh>().text = GetIngameLokaElement("D_Yes");
		GameObject.Find("SafetyQuestion_Button_01_Text_Shadow").GetComponent<tk2dTextMesh>().Commit();
		
		GameObject.Find("SafetyQuestion_Button_02_Text").GetComponent<tk2dTextMesh>().text = GetIngameLokaElement("D_No");
		GameObject.Find("SafetyQuestion_Button_02_Text").GetComponent<tk2dTextMesh>().Commit();
		GameObject.Find("SafetyQuestion_Button_02_Text_Shadow").GetComponent<tk2dTextMesh>().text = GetIngameLokaElement("D_No");
		GameObject.Find("SafetyQuestion_Button_02_Text_Shadow").GetComponent<tk2dTextMesh>().Commit();
		
		GameObject.Find("SafetyQuestion_Text").GetComponent<tk2dTextMesh>().text = GetIngameLokaElement("Quit_Question");
		GameObject.Find("SafetyQuestion_Text").GetComponent<tk2dTextMesh>().Commit();
		
		// Update Subtitles
		GameObject.Find("Subtitle_Button_01_Text").GetComponent<tk2dTextMesh>().text = GetLokaStoryElement("Next");
		GameObject.Find("Subtitle_Button_01_Text").GetComponent<tk2dTextMesh>().Commit();
		GameObject.Find("Subtitle_Button_01_Text_Shadow").GetComponent<tk2dTextMesh>().text = GetLokaStoryElement("Next");
		GameObject.Find("Subtitle_Button_01_Text_Shadow").GetComponent<tk2dTextMesh>().Commit();
		
		// Update Time is up Question
		GameObject.Find("TimesUp_Button_01_Text").GetComponent<tk2dTextMesh>().text = GetIngameLokaElement("D_Yes");
		GameObject.Find("TimesUp_Button_01_Text").GetComponent<tk2dTextMesh>().Commit();
		GameObject.Find("TimesUp_Button_01_Text_Shadow").GetComponent<tk2dTextMesh>().text = GetIngameLokaElement("D_Yes");
		GameObject.Find("TimesUp_Button_01_Text_Shadow").GetComponent<tk2dTextMesh>().Commit();
		
		GameObject.Find("TimesUp_Button_02_Text").GetComponent<tk2dTextMesh>().text = GetIngameLokaElement("D_No");
		GameObject.Find("TimesUp_Button_02_Text").GetComponent<tk2dTextMesh>().Commit();
		GameObject.Find("TimesUp_Button_02_Text_Shadow").GetComponent<tk2dTextMesh>().text = GetIngameLokaElement("D_No");
		GameObject.Find("TimesUp_Button_02_Text_Shadow").GetComponent<tk2dTextMesh>().Commit();

		GameObject.Find("TimesUp_Text").GetComponent<tk2dTextMesh>().text = GetIngameLokaElement("Defeat_Question");
		GameObject.Find("TimesUp_Text").GetComponent<tk2dTextMesh>().Commit();

		// Update Trophy Menu
		GameObject.Find("Trophies_Button_Text").GetComponent<tk2dTextMesh>().text = GetLokaTutorialElement("Close");
		GameObject.Find("Trophies_Button_Text").GetComponent<tk2dTextMesh>().Commit();
		GameObject.Find("Trophies_Button_Text_Shadow").GetComponent<tk2dTextMesh>().text = GetLokaTutorialElement("Close");
		GameObject.Find("Trophies_Button_Text_Shadow").GetComponent<tk2dTextMesh>().Commit();
		
		// Update Credits Menu
		GameObject.Find("Credits_Button_Text").GetComponent<tk2dTextMesh>().text = GetLokaTutorialElement("Close");
		GameObject.Find("Credits_Button_Text").GetComponent<tk2dTextMesh>().Commit();
		GameObject.Find("Credits_Button_Text_Shadow").GetComponent<tk2dTextMesh>().text = GetLokaTutorialElement("Close");
		GameObject.Find("Credits_Button_Text_Shadow").GetComponent<tk2dTextMesh>().Commit();
		
		// Update Puzzle Finished Menu
		GameObject.Find("PuzzleFinished_Btn_Text").GetComponent<tk2dTextMesh>().text = GetLokaTutorialElement("Close");
		GameObject.Find("PuzzleFinished_Btn_Text").GetComponent<tk2dTextMesh>().Commit();
		GameObject.Find("PuzzleFinished_Btn_Text_Shadow").GetComponent<tk2dTextMesh>().text = GetLokaTutorialElement("Close");
		GameObject.Find("PuzzleFinished_Btn_Text_Shadow").GetComponent<tk2dTextMesh>().Commit();
		GameObject.Find("PuzzleFinished_Text").GetComponent<tk2dTextMesh>().text = GetLokaTutorialElement("M_Puzzle_Win");
		GameObject.Find("PuzzleFinished_Text").GetComponent<tk2dTextMesh>().Commit();
		
		// Update Purchase Success/Fail/Waiting
		GameObject.Find("PurchaseSuccess_Button_01_Text").GetComponent<tk2dTextMesh>().text = GetLokaTutorialElement("Close");
		GameObject.Find("PurchaseSuccess_Button_01_Text").GetComponent<tk2dTextMesh>().Commit();
		GameObject.Find("PurchaseSuccess_Button_01_Text_Shadow").GetComponent<tk2dTextMesh>().text = GetLokaTutorialElement("Close");
		GameObject.Find("PurchaseSuccess_Button_01_Text_Shadow").GetComponent<tk2dTextMesh>().Commit();
		GameObject.Find("PurchaseSuccess_Text").GetComponent<tk2dTextMesh>().text = GetLokaElement("FullVersionSuccess");
		GameObject.Find("PurchaseSuccess_Text").GetComponent<tk2dTextMesh>().Commit();
		
		GameObject.Find("PurchaseFailed_Button_01_Text").GetComponent<tk2dTextMesh>().text = GetLokaTutorialElement("Close");
		GameObject.Find("PurchaseFailed_Button_01_Text").GetComponent<tk2dTextMesh>().Commit();
		GameObject.Find("PurchaseFailed_Button_01_Text_Shadow").GetComponent<tk2dTextMesh>().text = GetLokaTutorialElement("Close");
		GameObject.Find("PurchaseFailed_Button_01_Text_Shadow").GetComponent<tk2dTextMesh>().Commit();
		GameObject.Find("PurchaseFailed_Text").GetComponent<tk2dTextMesh>().text = GetLokaElement("FullVersionFail");
		GameObject.Find("PurchaseFailed_Text").GetComponent<tk2dTextMesh>().Commit();
		
		GameObject.Find("Waiting_Text").GetComponent<tk2dTextMesh>().text = GetLokaElement("FullVersionPurchasing");
		GameObject.Find("Waiting_Text").GetComponent<tk2dTextMesh>().Commit();
	}

	#region IPauseListener implementation

	/// <summary>
	/// An SDK pause pauses the music, and OuyaOnResume resumes it.
	/// </summary>
	public void OuyaOnPause ()
	{
		// Pause Music on Pause
		m_SoundManager.PauseMusic();
	}

	#endregion



	#region IResumeListener implementation

	public void OuyaOnResume ()
	{
		// Resume Music
		m_SoundManager.ResumeMusic();
	}

	#endregion

	
	
	// OUYA CODE: 
	// Cursor Update
	private void UpdateOUYACursor()
	{
		// Not interresting for IOS/Android, only for OUYA
		if (!SceneIsNotScrollingSomewhere() ||
		    m_ScreenFader.IsFadingIn() ||
		    m_ScreenFader.IsFadingOut())
		{
			// While any watched popup scrolls or the fader moves, the cursor resets to 0 and both
			// highlights move to x = -1000. Every new screen therefore starts with the cursor at
			// 0.
			m_OUYACursorIdx = 0;
			m_OUYAButtonHighlight.transform.position = new Vector3(-1000, 0, 0);
			m_OUYAChangePlayerHighlight.transform.position = new Vector3(-1000, 0, 0);
			return;
		}
		
		// Down in trophies: 0 or 1 jump by 7, 2-5 step by one, and 6-8 go to the close button 9.
		// In profiles it moves from New/Delete (0, 1) to Select/Cancel (2, 3) and through rows 10
		// onward. In other states it steps by one until OUYACursorNotOnEnd reports the last entry.
		if (InputHelper.Instance.ControllerButtonDirDown(0)) // DOWN
		{
			switch(m_CurrentGameState)
			{
			case GlobalDefines.GAMESTATE_MAINMENU_TROPHIES: // TROPHIES
				if (m_OUYACursorIdx == 0 || m_OUYACursorIdx == 1)
				{
					m_OUYACursorIdx += 7;
				}
				else if (m_OUYACursorIdx >= 2 && m_OUYACursorIdx <= 5)
				{
					m_OUYACursorIdx++;
				}
				else if (m_OUYACursorIdx >= 6 && m_OUYACursorIdx < 9)
				{
					m_OUYACursorIdx = 9;
				}
				break;

			case GlobalDefines.GAMESTATE_MAINMENU_PROFILES: // PROFILEMENU
				// Only if no screen with ONLY ONE PURPOUSE was shown
				if (!m_ProfileDeleting && !m_ProfileCreatingNew && m_PlayerProfileCount > 0)
				{
					// Main Options
					if (m_OUYACursorIdx == 0 || m_OUYACursorIdx == 1)
					{
						m_OUYACursorIdx += 2;
					}
					// Player Stuff
					else if (m_OUYACursorIdx >= 10)
					{
						// Rows 10-14 stand for slots 0-4. Moving down stays on rows while a
						// further filled slot exists, then wraps to 0. With three profiles, 10
						// goes to 11 and 11 to 12; at 12, 12 - 9 = 3 is not below 3, so the cursor
						// goes to 0.
						if (m_OUYACursorIdx - 9 < m_PlayerProfileCount)
						{
							m_OUYACursorIdx++;
							m_ProfileChosen = m_OUYACursorIdx - 10;
							UpdateProfilePopUp();
						}
						else
						{
							m_OUYACursorIdx = 0;
						}
					}
				}
				break;
			
			default: // Every other day
				if (OUYACursorNotOnEnd())
				{
					m_OUYACursorIdx++;
				}
				break;
			}
		}
		
		// Up reverses down: in profiles, Select/Cancel go back to New/Delete, and rows step up to
		// the first one.
		if (InputHelper.Instance.ControllerButtonDirUp(0)) // UP
		{
			switch(m_CurrentGameState)
			{
			case GlobalDefines.GAMESTATE_MAINMENU_TROPHIES: // TROPHIES
				if (m_OUYACursorIdx == 7 || m_OUYACursorIdx == 8)
				{
					m_OUYACursorIdx -= 7;
				}
				else if (m_OUYACursorIdx >= 3 && m_OUYACursorIdx <= 6)
				{
					m_OUYACursorIdx--;
				}
				else if(m_OUYACursorIdx == 9)
				{
					m_OUYACursorIdx = 6;
				}
				break;

			case GlobalDefines.GAMESTATE_MAINMENU_PROFILES: // PROFILEMENU
				// Only if no screen with ONLY ONE PURPOUSE was shown
				if (!m_ProfileDeleting && !m_ProfileCreatingNew && m_PlayerProfileCount > 0)
				{
					// Main Options
					if (m_OUYACursorIdx == 2 || m_OUYACursorIdx == 3)
					{
						m_OUYACursorIdx -= 2;
					}
					// Main Options
					else if (m_OUYACursorIdx == 0 || m_OUYACursorIdx == 1)
					{
						// From New or Delete, up jumps to the last filled row and highlights that
						// profile. With three profiles, 9 + 3 = 12, which is slot 2.
						m_OUYACursorIdx = 9 + m_PlayerProfileCount;
							
						// Show me, since it is playerrelated
						m_ProfileChosen = m_OUYACursorIdx - 10;
						UpdateProfilePopUp();
					}
					// Player Stuff
					else if (m_OUYACursorIdx >= 11)
					{
						m_OUYACursorIdx--;
						
						// Show me, since it is playerrelated
						m_ProfileChosen = m_OUYACursorIdx - 10;
						UpdateProfilePopUp();
					}
				}
				break;
			
			default: // Every other day
				if (m_OUYACursorIdx > 0)
				{
					m_OUYACursorIdx--;
				}
				break;
			}
		}

		// Left and right jump to a fixed position in the menus. In the main and options menus,
		// left goes to 4 (change player) and right to 3 (last button); the play menu uses 5 and 4.
		// In the full version popup they switch between buttons 0 and 1.
		if (InputHelper.Instance.ControllerButtonDirLeft(0)) // LEFT
		{
			switch(m_CurrentGameState)
			{
			case GlobalDefines.GAMESTATE_MAINMENU:
			case GlobalDefines.GAMESTATE_MAINMENU_OPTIONS:
				m_OUYACursorIdx = 4;
				break;
			
			case GlobalDefines.GAMESTATE_MAINMENU_PLAY:
				m_OUYACursorIdx = 5;
				break;

			case GlobalDefines.GAMESTATE_MAINMENU_PROFILES: // PROFILEMENU
				// PlayerButtons
				if (!m_ProfileDeleting && !m_ProfileCreatingNew && m_PlayerProfileCount > 0)
				{
					if (m_OUYACursorIdx == 1 || m_OUYACursorIdx == 3)
					{
						m_OUYACursorIdx--;
					}
					// Main Options -> Back to my profile
					else if (m_OUYACursorIdx >= 10)
					{
						m_OUYACursorIdx = 0;
					}
				}
				else if (m_OUYACursorIdx == 1 && m_PlayerProfileCount > 0)
				{
					m_OUYACursorIdx--;
				}
				break;

			case GlobalDefines.GAMESTATE_MAINMENU_TROPHIES:
				if (m_OUYACursorIdx == 1 || m_OUYACursorIdx == 8)
				{
					m_OUYACursorIdx--;
				}
				else if(m_OUYACursorIdx >= 2 && m_OUYACursorIdx <= 4)
				{
					m_OUYACursorIdx = 1;
				}
				else if(m_OUYACursorIdx >= 5 && m_OUYACursorIdx <= 6)
				{
					m_OUYACursorIdx = 8;
				}
				else if (m_OUYACursorIdx == 9)
				{
					m_OUYACursorIdx = 6;
				}
				break;

			case 295: // BUY FULLVERSION
				if (m_OUYACursorIdx == 1)
				{
					m_OUYACursorIdx--;
				}
				break;

			// Right now only for ingame
			case GlobalDefines.GAMESTATE_STORYMODE:
			case GlobalDefines.GAMESTATE_STORYMODE_ONGOING:
			case GlobalDefines.GAMESTATE_ARCADEMODE_START:
			case GlobalDefines.GAMESTATE_ARCADEMODE:
			case GlobalDefines.GAMESTATE_PUZZLEMODE_START:
			case GlobalDefines.GAMESTATE_PUZZLEMODE:
				// Ingame, left steps the cursor down to 0 in every popup situation. When
				// IsOUYAIngame is true, it moves only while the times-up question is up.
				if (m_CurrentStoryScene.IsInGame())
				{
					if (!m_IngameLogic.IsOUYAIngame())
					{

						if (!m_IngameLogic.IsPaused() && !m_IngameLogic.IsTimeUp())
						{
							if (m_OUYACursorIdx > 0)
							{
								m_OUYACursorIdx--;
							}
						}
						// Paused OR TimesUp
						else
						{
							if (m_IngameLogic.IsPaused())
							{
								if (m_IngameLogic.IsShowingTut())
								{
									if (m_OUYACursorIdx > 0)
									{
										m_OUYACursorIdx--;
									}
								}
								else
								{
									// Left Going!
									if (m_OUYACursorIdx > 0)
									{
										m_OUYACursorIdx--;
									}
								}
							}
							// Must be Time's up
							else
							{
								if (m_OUYACursorIdx > 0)
								{
									m_OUYACursorIdx--;
								}
							}
						}
					}
					else
					{
						if (m_IngameLogic.IsTimeUp())
						{
							if (m_OUYACursorIdx > 0)
							{
								m_OUYACursorIdx--;
							}
						}
					}
				}
				break;
			}
		}
		
		if (InputHelper.Instance.ControllerButtonDirRight(0)) // RIGHT
		{
			switch(m_CurrentGameState)
			{
			case GlobalDefines.GAMESTATE_MAINMENU:
			case GlobalDefines.GAMESTATE_MAINMENU_OPTIONS:
				m_OUYACursorIdx = 3;
				break;
			
			case GlobalDefines.GAMESTATE_MAINMENU_PLAY:
				m_OUYACursorIdx = 4;
				break;

			case GlobalDefines.GAMESTATE_MAINMENU_PROFILES: // PROFILEMENU
				// PlayerButtons
				if (!m_ProfileDeleting && !m_ProfileCreatingNew && m_PlayerProfileCount > 0)
				{
					if (m_OUYACursorIdx == 0 || m_OUYACursorIdx == 2)
					{
						m_OUYACursorIdx++;
					}
					// Main Options -> Back to my profile
					else if (m_OUYACursorIdx >= 10)
					{
						m_OUYACursorIdx = 0;
					}
				}
				else if (m_OUYACursorIdx == 0 && m_PlayerProfileCount > 0)
				{
					m_OUYACursorIdx++;
				}
				break;

			case 295: // VERSION BUY
				if (m_OUYACursorIdx == 0)
				{
					m_OUYACursorIdx++;
				}
				break;

			case GlobalDefines.GAMESTATE_MAINMENU_TROPHIES:
				if (m_OUYACursorIdx == 0 || m_OUYACursorIdx == 7)
				{
					m_OUYACursorIdx++;
				}
				else if (m_OUYACursorIdx == 1)
				{
					m_OUYACursorIdx = 2;
				}
				else if(m_OUYACursorIdx == 8)
				{
					m_OUYACursorIdx = 6;
				}
				else if (m_OUYACursorIdx == 6)
				{
					m_OUYACursorIdx = 9;
				}
				break;
					
			// Right now only for ingame
			case GlobalDefines.GAMESTATE_STORYMODE:
			case GlobalDefines.GAMESTATE_STORYMODE_ONGOING:
			case GlobalDefines.GAMESTATE_ARCADEMODE_START:
			case GlobalDefines.GAMESTATE_ARCADEMODE:
			case GlobalDefines.GAMESTATE_PUZZLEMODE_START:
			case GlobalDefines.GAMESTATE_PUZZLEMODE:
				if (m_CurrentStoryScene.IsInGame())
				{
					if (!m_IngameLogic.IsOUYAIngame())
					{
						// Right stops at 3 when undo and retry are shown and at 1 otherwise,
						// matching the highlight positions below. In the quit and times-up
						// questions it moves from 0 to 1, and during a tutorial it does not move.
						if (!m_IngameLogic.IsPaused() && !m_IngameLogic.IsTimeUp())
						{
							if (m_CurrentStoryScene.GetGameMode().UndoResetEnabled())
							{
								if (m_OUYACursorIdx < 3)
								{
									m_OUYACursorIdx++;
								}
							}
							else
							{
								if (m_OUYACursorIdx < 1)
								{
									m_OUYACursorIdx++;
								}
							}
						}
						// Paused OR TimesUp
						else
						{
							if (m_IngameLogic.IsPaused())
							{
								if (m_IngameLogic.IsShowingTut())
								{
								}
								else
								{
									// Right Going!
									if (m_OUYACursorIdx == 0)
									{
										m_OUYACursorIdx++;
									}
								}
							}
							// Must be Time's up
							else
							{
								if (m_OUYACursorIdx == 0)
								{
									m_OUYACursorIdx++;
								}
							}
						}
					}
					else
					{
						if (m_IngameLogic.IsTimeUp())
						{
							if (m_OUYACursorIdx == 0)
							{
								m_OUYACursorIdx++;
							}
						}
					}
				}
				break;
			}
		}

		// TrophiesMenu Cursor
		if (m_CurrentGameState == GlobalDefines.GAMESTATE_MAINMENU_TROPHIES)
		{
			m_OUYACursorIdx = 9;
		}
		
		// Now dep. on current game state, some extra magic (how stupid)
		switch(m_CurrentGameState)
		{
		// Logos: nothing to highlight
		case GlobalDefines.GAMESTATE_START:
		case GlobalDefines.GAMESTATE_LOGO_01:
		case GlobalDefines.GAMESTATE_LOGO_02:
		case GlobalDefines.GAMESTATE_LOGO_03:
			break;
		
		// In the main and options menus, the highlight is widened to 1.33 on x and placed on
		// Button02-05 for cursor 0-3, offset by -0.05 on z. Cursor 4 moves it away and puts the
		// change-player highlight on the clicker instead.
		case GlobalDefines.GAMESTATE_MAINMENU:
		case GlobalDefines.GAMESTATE_MAINMENU_OPTIONS:
			m_OUYAButtonHighlight.transform.localScale = new Vector3(1.33f, 1, 1);
			switch(m_OUYACursorIdx)
			{
			case 0:
				m_OUYAButtonHighlight.transform.position = m_MainMenu_Button02.transform.position + new Vector3(0, 0, -0.05f);
				m_OUYAChangePlayerHighlight.transform.position = new Vector3(-1000, 0, 0);
				break;
			
			case 1:
				m_OUYAButtonHighlight.transform.position = m_MainMenu_Button03.transform.position + new Vector3(0, 0, -0.05f);
				m_OUYAChangePlayerHighlight.transform.position = new Vector3(-1000, 0, 0);
				break;

			case 2:
				m_OUYAButtonHighlight.transform.position = m_MainMenu_Button04.transform.position + new Vector3(0, 0, -0.05f);
				m_OUYAChangePlayerHighlight.transform.position = new Vector3(-1000, 0, 0);
				break;

			case 3:
				m_OUYAButtonHighlight.transform.position = m_MainMenu_Button05.transform.position + new Vector3(0, 0, -0.05f);
				m_OUYAChangePlayerHighlight.transform.position = new Vector3(-1000, 0, 0);
				break;

			case 4:
				m_OUYAButtonHighlight.transform.position = new Vector3(-1000, 0, 0);
				m_OUYAChangePlayerHighlight.transform.position = m_ChangePlayerClicker.transform.position + new Vector3(0, 0, -0.05f);
				break;
			}
			break;
		
		// Play menu: cursor 0-4 covers Button01-05, and 5 the change-player clicker.
		case GlobalDefines.GAMESTATE_MAINMENU_PLAY:
		m_OUYAButtonHighlight.transform.localScale = new Vector3(1.33f, 1, 1);
			switch(m_OUYACursorIdx)
			{
			case 0:
				m_OUYAButtonHighlight.transform.position = m_MainMenu_Button01.transform.position + new Vector3(0, 0, -0.05f);
				m_OUYAChangePlayerHighlight.transform.position = new Vector3(-1000, 0, 0);
				break;
			
			case 1:
				m_OUYAButtonHighlight.transform.position = m_MainMenu_Button02.transform.position + new Vector3(0, 0, -0.05f);
				m_OUYAChangePlayerHighlight.transform.position = new Vector3(-1000, 0, 0);
				break;
				
			case 2:
				m_OUYAButtonHighlight.transform.position = m_MainMenu_Button03.transform.position + new Vector3(0, 0, -0.05f);
				m_OUYAChangePlayerHighlight.transform.position = new Vector3(-1000, 0, 0);
				break;
				
			case 3:
				m_OUYAButtonHighlight.transform.position = m_MainMenu_Button04.transform.position + new Vector3(0, 0, -0.05f);
				m_OUYAChangePlayerHighlight.transform.position = new Vector3(-1000, 0, 0);
				break;
			
			case 4:
				m_OUYAButtonHighlight.transform.position = m_MainMenu_Button05.transform.position + new Vector3(0, 0, -0.05f);
				m_OUYAChangePlayerHighlight.transform.position = new Vector3(-1000, 0, 0);
				break;
			
			case 5:
				m_OUYAButtonHighlight.transform.position = new Vector3(-1000, 0, 0);
				m_OUYAChangePlayerHighlight.transform.position = m_ChangePlayerClicker.transform.position + new Vector3(0, 0, -0.05f);
				break;
			}
			break;
		
		// In trophies only the close button at cursor 9 gets a highlight.
		case GlobalDefines.GAMESTATE_MAINMENU_TROPHIES:
			m_OUYAButtonHighlight.transform.localScale = new Vector3(1, 1, 1);
			if (m_OUYACursorIdx == 9)
			{
				m_OUYAButtonHighlight.transform.position = m_Trophies_Button.transform.position + new Vector3(0, 0, -0.05f);
				m_OUYAChangePlayerHighlight.transform.position = new Vector3(-1000, 0, 0);
			}
			else
			{
				m_OUYAButtonHighlight.transform.position = new Vector3(-1000, 0, 0);
				m_OUYAChangePlayerHighlight.transform.position = new Vector3(-1000, 0, 0);
			}
			break;

		// Profiles: cursor 0-3 highlights New, Delete, Select and Cancel. Rows 10-14 move the
		// button highlight away, since the row highlight shows the choice. In delete mode, 0 and 1
		// are the question's Yes and No buttons.
		case GlobalDefines.GAMESTATE_MAINMENU_PROFILES:				
		m_OUYAButtonHighlight.transform.localScale = new Vector3(1, 1, 1);
			if (!m_ProfileDeleting)
			{
				switch(m_OUYACursorIdx)
				{
				case 0:
					m_OUYAButtonHighlight.transform.position = m_Profile_ButtonNew.transform.position + new Vector3(0, 0, -0.05f);
					m_OUYAChangePlayerHighlight.transform.position = new Vector3(-1000, 0, 0);
					break;
				
				case 1:
					m_OUYAButtonHighlight.transform.position = m_Profile_ButtonDelete.transform.position + new Vector3(0, 0, -0.05f);
					m_OUYAChangePlayerHighlight.transform.position = new Vector3(-1000, 0, 0);
					break;
					
				case 2:
					m_OUYAButtonHighlight.transform.position = m_Profile_ButtonSelect.transform.position + new Vector3(0, 0, -0.05f);
					m_OUYAChangePlayerHighlight.transform.position = new Vector3(-1000, 0, 0);
					break;
					
				case 3:
					m_OUYAButtonHighlight.transform.position = m_Profile_ButtonCancel.transform.position + new Vector3(0, 0, -0.05f);
					m_OUYAChangePlayerHighlight.transform.position = new Vector3(-1000, 0, 0);
					break;
				
				case 10:
				case 11:
				case 12:
				case 13:
				case 14:
					m_OUYAButtonHighlight.transform.position = new Vector3(-1000, 0, 0);
					m_OUYAChangePlayerHighlight.transform.position = new Vector3(-1000, 0, 0);
					break;
				}
			}
			else
			{
				switch(m_OUYACursorIdx)
				{
				case 0:
					m_OUYAButtonHighlight.transform.position = m_DeleteQuestionPopUp.transform.FindChild("DeleteQuestion_Button_01").transform.position + new Vector3(0, 0, -0.05f);
					m_OUYAChangePlayerHighlight.transform.position = new Vector3(-1000, 0, 0);
					break;
				
				case 1:
					m_OUYAButtonHighlight.transform.position = m_DeleteQuestionPopUp.transform.FindChild("DeleteQuestion_Button_02").transform.position + new Vector3(0, 0, -0.05f);
					m_OUYAChangePlayerHighlight.transform.position = new Vector3(-1000, 0, 0);
					break;
				}
			}
			break;
		
		case GlobalDefines.GAMESTATE_MAINMENU_CREDITS:
			m_OUYAButtonHighlight.transform.localScale = new Vector3(1, 1, 1);
			m_OUYAButtonHighlight.transform.position = m_Credits_Button.transform.position + new Vector3(0, 0, -0.05f);
			m_OUYAChangePlayerHighlight.transform.position = new Vector3(-1000, 0, 0);
			break;
		
		case 295:			
		m_OUYAButtonHighlight.transform.localScale = new Vector3(1, 1, 1);
			switch(m_OUYACursorIdx)
			{
			case 0:
				m_OUYAButtonHighlight.transform.position = m_FullVersionPopUp.transform.FindChild("FullVersion_Button_01").transform.position + new Vector3(0, 0, -0.05f);
				break;
			
			case 1:
				m_OUYAButtonHighlight.transform.position = m_FullVersionPopUp.transform.FindChild("FullVersion_Button_02").transform.position + new Vector3(0, 0, -0.05f);
				break;
			}
			m_OUYAChangePlayerHighlight.transform.position = new Vector3(-1000, 0, 0);
			break;
			
		case 210:
            m_OUYAButtonHighlight.transform.localScale = new Vector3(1, 1, 1);
            m_OUYAButtonHighlight.transform.position = GameObject.Find("PurchaseFailed_Button_01").transform.position + new Vector3(0, 0, -0.05f);
            m_OUYAChangePlayerHighlight.transform.position = new Vector3(-1000, 0, 0);
			break;
		
		case 212:
            m_OUYAButtonHighlight.transform.localScale = new Vector3(1, 1, 1);
            m_OUYAButtonHighlight.transform.position = GameObject.Find("PurchaseSuccess_Button_01").transform.position + new Vector3(0, 0, -0.05f);
            m_OUYAChangePlayerHighlight.transform.position = new Vector3(-1000, 0, 0);
			break;
			
		case GlobalDefines.GAMESTATE_MAINMENU_OPTIONS_LANGUAGE:
			m_OUYAButtonHighlight.transform.position = new Vector3(-1000, 0, 0);
			m_OUYAChangePlayerHighlight.transform.position = new Vector3(-1000, 0, 0);
			break;
		
		// Story states: the highlight starts moved away, then subtitle, tutorial and game each
		// place it in that order, so the last one that applies wins. Ingame positions follow the
		// layout that OUYA_HitButton uses. The quit and times-up questions use 0 for the first
		// button and any other index for the second.
		case GlobalDefines.GAMESTATE_STORYMODE:
		case GlobalDefines.GAMESTATE_STORYMODE_ONGOING:
			m_OUYAButtonHighlight.transform.localScale = new Vector3(1, 1, 1);
			// Default
			m_OUYAButtonHighlight.transform.position = new Vector3(-1000, 0, 0);
			m_OUYAChangePlayerHighlight.transform.position = new Vector3(-1000, 0, 0);
			
			if (m_CurrentStoryScene.IsSubtitleUsed())
			{
				m_OUYAButtonHighlight.transform.position = m_Subtitle_Button.transform.position + new Vector3(0, 0, -0.05f);
			}
			if(m_CurrentStoryScene.UsesTutorial())
			{
				m_OUYAButtonHighlight.transform.position = m_CenterPopUp_Button.transform.position + new Vector3(0, 0, -0.05f);
			}
			if (m_CurrentStoryScene.IsInGame())
			{
				if (!m_IngameLogic.IsOUYAIngame())
				{
					if (!m_IngameLogic.IsPaused() && !m_IngameLogic.IsTimeUp())
					{
						if (m_CurrentStoryScene.GetGameMode().UndoResetEnabled())
						{
							switch(m_OUYACursorIdx)
							{
							case 0:
							m_OUYAButtonHighlight.transform.position = m_IngamePopUp_Button_Question.transform.position + new Vector3(0, 0, -0.05f);
							break;
							
							case 1:
							m_OUYAButtonHighlight.transform.position = m_IngamePopUp_Button_Undo.transform.position + new Vector3(0, 0, -0.05f);
							break;			
							
							case 2:
							m_OUYAButtonHighlight.transform.position = m_IngamePopUp_Button_Retry.transform.position + new Vector3(0, 0, -0.05f);
							break;			
							
							case 3:
							m_OUYAButtonHighlight.transform.position = m_IngamePopUp_Button_Menu.transform.position + new Vector3(0, 0, -0.05f);
							break;			
							}
						}
						else
						{
							switch(m_OUYACursorIdx)
							{
							case 0:
							m_OUYAButtonHighlight.transform.position = m_IngamePopUp_Button_Question.transform.position + new Vector3(0, 0, -0.05f);
							break;
							
							case 1:
							m_OUYAButtonHighlight.transform.position = m_IngamePopUp_Button_Menu.transform.position + new Vector3(0, 0, -0.05f);
							break;			
							}
						}
					}
					else
					{
						// TimesUp
						if (m_IngameLogic.IsTimeUp())
						{
							if (m_OUYACursorIdx == 0)
							{
								m_OUYAButtonHighlight.transform.position = GameObject.Find("TimesUp_Button_01").transform.position + new Vector3(0, 0, -0.05f);
							}
							else
							{
								m_OUYAButtonHighlight.transform.position = GameObject.Find("TimesUp_Button_02").transform.position + new Vector3(0, 0, -0.05f);
							}
						}
						// Paused
						else if(m_IngameLogic.IsPaused())
						{
							Debug.Log ("ISPAUSED");
							if (m_IngameLogic.IsShowingTut())
							{
								Debug.Log ("ISHOWINGTUT");
								m_OUYAButtonHighlight.transform.position = m_CenterPopUp_Button.transform.position + new Vector3(0, 0, -0.05f);
							}
							else
							{
								Debug.Log ("IS COOL");
								if (m_OUYACursorIdx == 0)
								{
									m_OUYAButtonHighlight.transform.position = GameObject.Find("SafetyQuestion_Button_01").transform.position + new Vector3(0, 0, -0.05f);
								}
								else
								{
									m_OUYAButtonHighlight.transform.position = GameObject.Find("SafetyQuestion_Button_02").transform.position + new Vector3(0, 0, -0.05f);
								}
							}
						}
					}
				}
				else
				{
					// TimesUp
						if (m_IngameLogic.IsTimeUp())
						{
							if (m_OUYACursorIdx == 0)
							{
								m_OUYAButtonHighlight.transform.position = GameObject.Find("TimesUp_Button_01").transform.position + new Vector3(0, 0, -0.05f);
							}
							else
							{
								m_OUYAButtonHighlight.transform.position = GameObject.Find("TimesUp_Button_02").transform.position + new Vector3(0, 0, -0.05f);
							}
						}
				}
			}
			break;
			
			// Arcade and puzzle states place the highlight the same way as story states.
			case GlobalDefines.GAMESTATE_ARCADEMODE_START:
			case GlobalDefines.GAMESTATE_ARCADEMODE:
			case GlobalDefines.GAMESTATE_PUZZLEMODE_START:
			case GlobalDefines.GAMESTATE_PUZZLEMODE:
			m_OUYAButtonHighlight.transform.localScale = new Vector3(1, 1, 1);
			// Default
			m_OUYAButtonHighlight.transform.position = new Vector3(-1000, 0, 0);
			m_OUYAChangePlayerHighlight.transform.position = new Vector3(-1000, 0, 0);
			
			if (m_CurrentStoryScene.IsSubtitleUsed())
			{
				m_OUYAButtonHighlight.transform.position = m_Subtitle_Button.transform.position + new Vector3(0, 0, -0.05f);
			}
			if(m_CurrentStoryScene.UsesTutorial())
			{
				m_OUYAButtonHighlight.transform.position = m_CenterPopUp_Button.transform.position + new Vector3(0, 0, -0.05f);
			}
			if (m_CurrentStoryScene.IsInGame())
			{
				if (!m_IngameLogic.IsOUYAIngame())
				{
					if (!m_IngameLogic.IsPaused() && !m_IngameLogic.IsTimeUp())
					{
						if (m_CurrentStoryScene.GetGameMode().UndoResetEnabled())
						{
							switch(m_OUYACursorIdx)
							{
							case 0:
							m_OUYAButtonHighlight.transform.position = m_IngamePopUp_Button_Question.transform.position + new Vector3(0, 0, -0.05f);
							break;
							
							case 1:
							m_OUYAButtonHighlight.transform.position = m_IngamePopUp_Button_Undo.transform.position + new Vector3(0, 0, -0.05f);
							break;			
							
							case 2:
							m_OUYAButtonHighlight.transform.position = m_IngamePopUp_Button_Retry.transform.position + new Vector3(0, 0, -0.05f);
							break;			
							
							case 3:
							m_OUYAButtonHighlight.transform.position = m_IngamePopUp_Button_Menu.transform.position + new Vector3(0, 0, -0.05f);
							break;			
							}
						}
						else
						{
							switch(m_OUYACursorIdx)
							{
							case 0:
							m_OUYAButtonHighlight.transform.position = m_IngamePopUp_Button_Question.transform.position + new Vector3(0, 0, -0.05f);
							break;
							
							case 1:
							m_OUYAButtonHighlight.transform.position = m_IngamePopUp_Button_Menu.transform.position + new Vector3(0, 0, -0.05f);
							break;			
							}
						}
					}
					else
					{
						// TimesUp
						if (m_IngameLogic.IsTimeUp())
						{
							if (m_OUYACursorIdx == 0)
							{
								m_OUYAButtonHighlight.transform.position = GameObject.Find("TimesUp_Button_01").transform.position + new Vector3(0, 0, -0.05f);
							}
							else
							{
								m_OUYAButtonHighlight.transform.position = GameObject.Find("TimesUp_Button_02").transform.position + new Vector3(0, 0, -0.05f);
							}
						}
						// Paused
						else if(m_IngameLogic.IsPaused())
						{
							if (m_IngameLogic.IsShowingTut())
							{
								m_OUYAButtonHighlight.transform.position = m_CenterPopUp_Button.transform.position + new Vector3(0, 0, -0.05f);
							}
							else
							{
								if (m_OUYACursorIdx == 0)
								{
									m_OUYAButtonHighlight.transform.position = GameObject.Find("SafetyQuestion_Button_01").transform.position + new Vector3(0, 0, -0.05f);
								}
								else
								{
									m_OUYAButtonHighlight.transform.position = GameObject.Find("SafetyQuestion_Button_02").transform.position + new Vector3(0, 0, -0.05f);
								}
							}
						}
					}
				}
				else
				{
					// TimesUp
						if (m_IngameLogic.IsTimeUp())
						{
							if (m_OUYACursorIdx == 0)
							{
								m_OUYAButtonHighlight.transform.position = GameObject.Find("TimesUp_Button_01").transform.position + new Vector3(0, 0, -0.05f);
							}
							else
							{
								m_OUYAButtonHighlight.transform.position = GameObject.Find("TimesUp_Button_02").transform.position + new Vector3(0, 0, -0.05f);
							}
						}
				}
			}
			break;
			
		// States without a case, such as the waiting states 214 and 216 and the puzzle finished
		// popup, move both highlights away.
		default:
			m_OUYAButtonHighlight.transform.position = new Vector3(-1000, 0, 0);
			m_OUYAChangePlayerHighlight.transform.position = new Vector3(-1000, 0, 0);
			break;
		}
	}
	
	// If someone resets ouya input....
	public void ResetOUYAInput()
	{
		// Lets other code put the cursor back to 0 and move both highlights away.
		m_OUYACursorIdx = 0;
		m_OUYAButtonHighlight.transform.position = new Vector3(-1000, 0, 0);
		m_OUYAChangePlayerHighlight.transform.position = new Vector3(-1000, 0, 0);
	}
	
	// If you should be able to change A/button idx in some way,
	// then it must be done here, else your normal code stays the same and safe ;)
	// All idxes under 100 belong to the menu itself, everything from 100 on is the ingame
	// context: 100 question, 101 undo, 102 reset, 103 quit.
	public bool OUYA_HitButton(int idx)
	{		
		// Button hit!
		if (InputHelper.Instance.ControllerButtonAccept(0))
		{
			// For Ingame Overwriting
			if (idx >= 100)
			{
				// Ingame indices are refused while IsOUYAIngame is true.
				if (m_IngameLogic.IsOUYAIngame())
				{
					return false;
				}
				
				switch(idx)
				{
				case 100: // Ingame Question
					if (m_OUYACursorIdx == 0)
					{
						m_OUYACursorIdx = 0;
						m_OUYAButtonHighlight.transform.position = new Vector3(-1000, 0, 0);
						m_OUYAChangePlayerHighlight.transform.position = new Vector3(-1000, 0, 0);
						return true;
					}
					break;
					
				case 101: // Ingame Undo
					if (m_OUYACursorIdx == 1)
					{
						if (m_CurrentStoryScene.GetGameMode().UndoResetEnabled())
						{
							m_OUYACursorIdx = 0;
							m_OUYAButtonHighlight.transform.position = new Vector3(-1000, 0, 0);
							m_OUYAChangePlayerHighlight.transform.position = new Vector3(-1000, 0, 0);
							return true;
						}
					}
					break;
				
				case 102: // Ingame Reset
					if (m_OUYACursorIdx == 2)
					{
						if (m_CurrentStoryScene.GetGameMode().UndoResetEnabled())
						{
							m_OUYACursorIdx = 0;
							m_OUYAButtonHighlight.transform.position = new Vector3(-1000, 0, 0);
							m_OUYAChangePlayerHighlight.transform.position = new Vector3(-1000, 0, 0);
							return true;
						}
					}
					break;
				
				// Quit maps to cursor 3 when undo and retry are shown and to cursor 1 when they
				// are hidden, matching the highlight layout. It is not accepted while the game is
				// paused.
				case 103: // Ingame Quit
					if(!m_IngameLogic.IsPaused())
					{
						if (m_OUYACursorIdx == 3)
						{
							if (m_CurrentStoryScene.GetGameMode().UndoResetEnabled())
							{
								m_OUYACursorIdx = 0;
								m_OUYAButtonHighlight.transform.position = new Vector3(-1000, 0, 0);
								m_OUYAChangePlayerHighlight.transform.position = new Vector3(-1000, 0, 0);
								return true;
							}
						}
						if (m_OUYACursorIdx == 1)
						{
							if (!m_CurrentStoryScene.GetGameMode().UndoResetEnabled())
							{
								m_OUYACursorIdx = 0;
								m_OUYAButtonHighlight.transform.position = new Vector3(-1000, 0, 0);
								m_OUYAChangePlayerHighlight.transform.position = new Vector3(-1000, 0, 0);
								return true;
							}	
						}
					}
					break;
				}
			}
			// If not ingame AND the button we want matches this current cursor idx, then send it as a Hit!!
			else if (idx == m_OUYACursorIdx)
			{
				// A hit resets the cursor and moves the highlights away, so later checks in the
				// same frame compare against 0 and the next screen starts at 0.
				m_OUYACursorIdx = 0;
				m_OUYAButtonHighlight.transform.position = new Vector3(-1000, 0, 0);
				m_OUYAChangePlayerHighlight.transform.position = new Vector3(-1000, 0, 0);
				return true;
			}
		}

		return false;
	}
	
	/// <summary>
	/// Says whether the cursor may still move down. The main, options and language menus end at 4
	/// and the play menu at 5. Logo states and every state without a case return false, so a plain
	/// down press does nothing there.
	/// </summary>
	private bool OUYACursorNotOnEnd()
	{
		switch(m_CurrentGameState)
		{
		case GlobalDefines.GAMESTATE_START:
		case GlobalDefines.GAMESTATE_LOGO_01:
		case GlobalDefines.GAMESTATE_LOGO_02:
		case GlobalDefines.GAMESTATE_LOGO_03:
		return false;
		
		case GlobalDefines.GAMESTATE_MAINMENU:
		case GlobalDefines.GAMESTATE_MAINMENU_OPTIONS:
		case GlobalDefines.GAMESTATE_MAINMENU_OPTIONS_LANGUAGE:
		if(m_OUYACursorIdx != 4)
		{
			return true;
		}
		break;
		
		case GlobalDefines.GAMESTATE_MAINMENU_PLAY:
		if(m_OUYACursorIdx != 5)
		{
			return true;
		}
		break;
		}
		return false;
	}

	/// <summary>
	/// Maps a trophy id to its group's cursor position on the trophy screen: 0 for id 0, 1 for
	/// arcade ids 1-3, 7 for combo ids 4-6, 8 for puzzle ids 7-9, and 2-6 for story ids 10-14. Any
	/// other id gives 0.
	/// </summary>
	private int OUYA_TrophyIdx(int trophyIdx)
	{
		// NOT FRIENDLY AA ARRANGEMENT
		switch(trophyIdx)
		{
		// Relaxed
		case 0:
		return 0;
		
		// Arcade
		case 1:
		case 2:
		case 3:
		return 1;
		
		// Combo
		case 4:
		case 5:
		case 6:
		return 7;
		
		// Puzzle
		case 7:
		case 8:
		case 9:
		return 8;
		
		// Story
		case 10:
		return 2;
		case 11:
		return 3;
		case 12:
		return 4;
		case 13:
		return 5;
		case 14:
		return 6;
		
		default:
		return 0;
		}
		
	}

	private void OpenGameCircle()
	{
	}
	
	public SoundManager GetSoundManager()
	{
		return m_SoundManager;
	}
}
