/*
 * Runs a grid match-three board as a Unity component. m_Elements holds one IngameElement per
 * column and row, with row 0 at the bottom and new pieces spawned at the top. While a round is on,
 * Update watches for pieces that have just come to rest, and each landing triggers
 * DeleteThreeMatches. That method explodes runs of three or more, drops the survivors and spawns
 * replacements, so cascades continue until the board is still. Player input moves a cursor and
 * swaps neighbours through ChooseNewElement, which accepts a swap only if
 * CheckIfElementsMayBeSwapped finds a new run, and saves an undo snapshot first. The game mode
 * from SetGameMode decides the objective, the timer, which piece types appear and whether the
 * layout comes from a text resource; CreateField and StartIngame both read it, so it must be set
 * before either runs.
 */
using System;
using System.IO;
using System.Collections;
using UnityEngine;

public class IngameField : MonoBehaviour {
	/// <summary>
	/// The three POINTBAR values are the states of m_PointBarMode. ResetTimeAndProgressBar picks
	/// one from the objective, and only the first two make UpdateProgressBars fill the point bar.
	/// </summary>
	private const int POINTBAR_ALLMATCHES = 1;
	private const int POINTBAR_7THMATCHES = 2;
	private const int POINTBAR_HIDDEN = 3;
	
	private GameManager m_GameManager;
	
	/// <summary>
	/// Prefabs set in the inspector. ElementPrefab is instantiated once per grid cell, the two
	/// highlighter prefabs mark the cursor and the hint, and RefreshSprite attaches the particle
	/// prefabs to types 8, 14 and 9.
	/// </summary>
	public GameObject ElementPrefab;
	public GameObject ChosenElementPrefab;
	public GameObject ShouldBeChosenElementPrefab;
	public GameObject Elements_Bomb_Particles_Prefab;
	public GameObject Elements_Fuse_Particles_Prefab;
	public GameObject Elements_Core_Particles_Prefab;
	
	/// <summary>
	/// Parent transform of every element object; positions are local to it.
	/// </summary>
	private GameObject IngameFrame;
	private ProgressBar m_TimeBar;
	/// <summary>
	/// Time.time at which the current timer started. Elapsed time is Time.time minus this value, so
	/// pausing and stopwatches move it later instead of changing the limit.
	/// </summary>
	private float m_TimeBarStartTime;
	private ProgressBar m_PointBar;
	private int m_PointBarMode;
	
	/// <summary>
	/// Board indexed [column, row]. Row 0 is the bottom: falling pieces move to lower row indices,
	/// and spawns fill from row 8 downward.
	/// </summary>
	private IngameElement[,] m_Elements;
	/// <summary>
	/// Each cell's IsResting value from the previous check. A cell that was not resting and now is
	/// counts as a landing in UpdateStatusChange.
	/// </summary>
	private bool[,] m_ElementIsResting;
	/// <summary>
	/// Per-cell flag for background tiles that are still lit in modes where the game mode HasBack.
	/// An explosion clears the flag, and OBJECTIVE_DELETE_TILES finishes when no flag remains.
	/// </summary>
	private bool[,] m_WhiteTiles;
	
	private GameObject m_NoMovesText;
	private bool m_NoMovesTextShown;
	/// <summary>
	/// Time.time when the no-moves text appeared, so it can be hidden after
	/// TIME_TO_SHOW_NO_MOVES_TEXT.
	/// </summary>
	private float m_NoMovesTextTimeSave;
	
	private GameObject m_TimesUpPopUp;
	/// <summary>
	/// m_TimesUp and m_TimesUpTextShown together form a three-step sequence in UpdateTimesUp: text
	/// shown, then popup shown, then waiting for a button.
	/// </summary>
	private bool m_TimesUp;
	private GameObject m_TimesUpText;
	private bool m_TimesUpTextShown;
	private float m_TimesUpTextTimeSave;
	
	/// <summary>
	/// Undo snapshots indexed [slot, column, row]; m_HistoryIndex counts the filled slots.
	/// </summary>
	private IngameElement [,,] m_ElementsHistory;
	private int m_HistoryIndex;
	
	/// <summary>
	/// Set by SetGameMode; almost every method reads it, so nothing here works before it is
	/// assigned.
	/// </summary>
	private GameMode m_CurrentGameMode;
	
	private bool m_IsIngame;
	
	/// <summary>
	/// Cursor position in grid coordinates, starting at column 5, row 4. The highlighter is
	/// re-parented onto whichever element currently sits in that cell.
	/// </summary>
	private int m_ChosenElementRow;
	private int m_ChosenElementCol;
	private GameObject m_ChosenHighlighter;
	
	/// <summary>
	/// True only while every element rests. UpdateStatusChange recomputes it each frame, and
	/// CheckGameFinished requires it.
	/// </summary>
	private bool m_InputAllowed;
	
	/// <summary>
	/// Set by the accept button to grab the element under the cursor. While it is set, a left-stick
	/// drag also swaps, and directional buttons stop moving the cursor.
	/// </summary>
	private bool m_LockedInputAtElement;
	
	/// <summary>
	/// Target cell for the hint. UpdateElementsThatMayBeSwapped writes it together with
	/// m_ElementSwappingPossible whenever it finds a move.
	/// </summary>
	private int m_ElementMayBeSwapped_X;
	private int m_ElementMayBeSwapped_Y;
	private bool m_ElementSwappingPossible;
	
	private GameObject m_HintHighlighter;
	/// <summary>
	/// Stays true until ResetHint runs, so UpdateHint creates at most one marker per idle period.
	/// </summary>
	private bool m_HintShowing;
	
	/// <summary>
	/// Piece counts that UpdateNumberOfElements recomputes from scratch; GetObjectiveFinished
	/// compares them against the objective.
	/// </summary>
	private int m_NumberOfElements;
	private int m_NumberOfRocks;
	private int m_NumberOf7ths;
	private int m_NumberOfCores;
	private int m_NumberOfLocks;
	/// <summary>
	/// Accumulated matches, one per run found by DeleteThreeMatches. A no-moves reshuffle keeps
	/// them, while CreateField's ResetField zeroes them.
	/// </summary>
	private int m_MatchedElements;
	private int m_Matched7thElements;
	private int m_NumberOfWhiteTiles;

	/// <summary>
	/// Matches summed over one cascade. The sum is cleared whenever the whole board rests and is
	/// compared against trophy thresholds meanwhile.
	/// </summary>
	private int m_MatchedElementsInLastMove;
	
	/// <summary>
	/// Time.time when pieces last landed or the round started. The hint, reshuffle and finish
	/// checks all measure idle time from it.
	/// </summary>
	private float m_LastActionTime;
	
	private GameObject m_QuitMessagePopUp;
	private bool m_IsPaused;
	private bool m_QuitIngame;
	
	private GameObject m_TutorialMessagePopUp;
	
	/// <summary>
	/// Frame counter that spaces out the full-board recounts in Update.
	/// </summary>
	private int m_UpdateCount;
	
	private InputHelper m_InputHelper;
	
	/// <summary>
	/// Consume-once flag read by HasReset.
	/// </summary>
	private bool m_HasResetted;
	
	/// <summary>
	/// True while directional controller input drives the board cursor. Moving down past row 0
	/// clears it, and pressing up sets it again.
	/// </summary>
	private bool m_OUYA_Ingame;
	
	private bool m_ShowingTut;
	
	/// <summary>
	/// Helper overlay shown beside the highlighter while an element is locked. Unlocking parks it
	/// off-screen instead of destroying it.
	/// </summary>
	private GameObject m_Ctrl_Overlay;
	
	// Use this for initialization
	void Start () {
		// All grid arrays are sized from GlobalDefines. Elsewhere the code also uses the literal
		// last indices column 10 and row 8 alongside these constants.
		m_Elements = new IngameElement[GlobalDefines.NUMBER_OF_COLS, GlobalDefines.NUMBER_OF_ROWS];
		m_ElementsHistory = new IngameElement[GlobalDefines.NUMBER_OF_UNDOS, GlobalDefines.NUMBER_OF_COLS, GlobalDefines.NUMBER_OF_ROWS];
		m_ElementIsResting = new bool[GlobalDefines.NUMBER_OF_COLS, GlobalDefines.NUMBER_OF_ROWS];
		m_WhiteTiles = new bool[GlobalDefines.NUMBER_OF_COLS, GlobalDefines.NUMBER_OF_ROWS];
		// Scene objects are found by name once here. GameObject.Find returns null for a missing
		// name, so the GetComponent calls below would then throw.
		IngameFrame = GameObject.Find ("Ingame_Elements");
		
		m_TimeBar = GameObject.Find ("Ingame_TimeBar").GetComponent<ProgressBar>();
		
		m_PointBar = GameObject.Find ("Ingame_ProgressBar").GetComponent<ProgressBar>();
		m_PointBarMode = POINTBAR_HIDDEN;
		
		m_QuitMessagePopUp = GameObject.Find ("SafetyQuestionPopUp");
		m_IsPaused = false;
		m_QuitIngame = false;
		
		m_TutorialMessagePopUp = GameObject.Find ("CenterPopUp");
		
		m_InputHelper = GameObject.Find("InputHelper").GetComponent<InputHelper>();
		
		m_NoMovesText = GameObject.Find ("Ingame_NoMovesText");
		m_NoMovesTextShown = false;
		m_NoMovesTextTimeSave = 0.0f;
		
		m_TimesUp = false;
		m_TimesUpPopUp = GameObject.Find ("TimesUpPopUp");
		m_TimesUpText = GameObject.Find ("Ingame_TimesUpText");
		m_TimesUpTextShown = false;
		m_TimesUpTextTimeSave = 0.0f;
		
		m_HistoryIndex = 0;
		
		// Column 5, row 4 is the cursor start here, in MakeReset and in CreateField.
		m_ChosenElementCol = 5;
		m_ChosenElementRow = 4;
		m_LockedInputAtElement = false;
		// This first highlighter sits at a fixed screen position; CreateField replaces it with one
		// parented to the cursor element.
		m_ChosenHighlighter = (GameObject) Instantiate(ChosenElementPrefab, new Vector3(640.0f, 360.0f, 100.0f), Quaternion.identity);
		m_HintHighlighter = null;
		
		m_IsIngame = false;

		m_InputAllowed = true;
			
		m_NumberOfElements = 0;
		m_NumberOfRocks = 0;
		m_NumberOf7ths = 0;
		m_NumberOfCores = 0;
		m_NumberOfLocks = 0;
		m_MatchedElements = 0;
		m_MatchedElementsInLastMove = 0;
		m_Matched7thElements = 0;
		m_NumberOfWhiteTiles = 0;
		m_LastActionTime = 0.0f;
		m_ElementMayBeSwapped_X = 0;
		m_ElementMayBeSwapped_Y = 0;
		
		m_GameManager = GameObject.Find ("GameManager").GetComponent<GameManager>();
		
		m_HasResetted = false;
		
		m_OUYA_Ingame = true;
		m_ShowingTut = false;
		
		m_Ctrl_Overlay = GameObject.Find("Ctrl_Overlay");
	}
	
	// Update is called once per frame
	void Update () {
		// Nothing runs until StartIngame sets m_IsIngame.
		if(!m_IsIngame) {
			return;
		}
		
		// Every 67th frame the counts and the move check are redone in full, independent of
		// landings: the counter climbs from 0 to 66, then this branch runs and resets it.
		if(m_UpdateCount >= 66) {
			UpdateNumberOfElements();
			UpdateElementsThatMayBeSwapped();
			
			m_UpdateCount = 0;
		} else {
			++m_UpdateCount;
		}
		
		// Time-up handling takes over the whole frame. Pieces stop settling and board input is
		// ignored until the player answers the popup.
		if(CheckTimesUp()) {
			UpdateTimesUp();
			return;
		}
		
		// Landing detection runs before the pause check, so matches already in motion still
		// resolve while a popup is open.
		UpdateStatusChange();
		
		if(m_IsPaused) {
			UpdatePause();
			return;
		}
		
		UpdateProgressBars();
		
		UpdateHint();
		
		UpdateNoMoveResetting();
		
		// The element in the cursor cell can be a different object after a swap, fall or spawn.
		// The highlighter is also destroyed along with the element it is a child of, so it is
		// recreated if needed and re-parented every frame.
		if(m_Elements[m_ChosenElementCol, m_ChosenElementRow] != null && m_Elements[m_ChosenElementCol, m_ChosenElementRow].gameObject != null) {
			if(m_ChosenHighlighter == null) {
				m_ChosenHighlighter = (GameObject) Instantiate(ChosenElementPrefab, new Vector3(0.0f, 0.0f, -100.0f), Quaternion.identity);
			}
			
			m_ChosenHighlighter.transform.parent = m_Elements[m_ChosenElementCol, m_ChosenElementRow].gameObject.transform;
			m_ChosenHighlighter.transform.localPosition = new Vector3(0.0f, 0.0f, -1.0f);
		}
		
		// Board input is ignored once the objective is met and during the first second after the
		// timer start.
		if(!GetObjectiveFinished() && Time.time - m_TimeBarStartTime > 1.0f) {
			//OUYA INGAME INPUT!!!
			
			bool ouyaDraggedElement = false;
			// The accept button toggles between grabbing and releasing the element under the
			// cursor.
			if(InputHelper.Instance.ControllerButtonAccept(0) && m_OUYA_Ingame) {
				//drop or drag element
				if(m_LockedInputAtElement) {
					UnlockElement();
				} else {
					LockElement();
				}
			}	
			
			// Swaps are only offered while some legal move exists. OUYADid*Drag inputs swap at
			// once; left-stick drags swap only while an element is locked.
			if(m_ElementSwappingPossible && m_ChosenElementCol >= 0 && m_ChosenElementRow >= 0 && m_OUYA_Ingame) {
				if(InputHelper.Instance.OUYADidLeftDrag() || (m_LockedInputAtElement && InputHelper.Instance.LeftStickDidLeftDrag())) {
					//Left
					if(m_ChosenElementCol > 0) {
						// Each branch stays within columns 0 to 10 and rows 0 to 8. It passes the
						// neighbour to ChooseNewElement, which performs or refuses the swap, and
						// then releases the lock.
						ChooseNewElement(m_ChosenElementCol - 1, m_ChosenElementRow);
						ouyaDraggedElement = true;
						
						UnlockElement();
					}
				} else if(InputHelper.Instance.OUYADidRightDrag() || (m_LockedInputAtElement && InputHelper.Instance.LeftStickDidRightDrag())) {
					//Right
					if(m_ChosenElementCol < 10) {
						ChooseNewElement(m_ChosenElementCol + 1, m_ChosenElementRow);
						ouyaDraggedElement = true;
						
						UnlockElement();
					}
				} else if(InputHelper.Instance.OUYADidDownDrag() || (m_LockedInputAtElement && InputHelper.Instance.LeftStickDidDownDrag())) {
					//Down
					if(m_ChosenElementRow > 0) {
						ChooseNewElement(m_ChosenElementCol, m_ChosenElementRow - 1);
						ouyaDraggedElement = true;
						
						UnlockElement();
					}
				} else if(InputHelper.Instance.OUYADidUpDrag() || (m_LockedInputAtElement && InputHelper.Instance.LeftStickDidUpDrag())) {
					//Up
					if(m_ChosenElementRow < 8) {
						ChooseNewElement(m_ChosenElementCol, m_ChosenElementRow + 1);
						UnlockElement();
						
						ouyaDraggedElement = true;
					}
				}
			}
			
			// Plain cursor movement happens only when no drag was handled this frame and nothing
			// is locked.
			if(!ouyaDraggedElement && !m_LockedInputAtElement) {
				OUYAUpdateInput();
			}
		}
	}
	
	/// <summary>
	/// Releases the grab and parks the overlay far off-screen. The overlay is rebuilt from the
	/// GameManager prefab if it does not exist or was destroyed, for example together with the
	/// highlighter it was parented to.
	/// </summary>
	void UnlockElement() {
		m_LockedInputAtElement = false;
		if(m_Ctrl_Overlay == null) {
			m_Ctrl_Overlay = (GameObject) Instantiate(m_GameManager.ControllerHelperPrefab);
		}
		
		m_Ctrl_Overlay.transform.position = new Vector3(-10000.0f, -10000.0f, -250.0f);
	}
	
	/// <summary>
	/// Grabs the cursor element and parents the overlay to the highlighter, 46 units to its left in
	/// local space, so it moves with the cursor.
	/// </summary>
	void LockElement() {
		m_LockedInputAtElement = true;
		if(m_Ctrl_Overlay == null) {
			m_Ctrl_Overlay = (GameObject) Instantiate(m_GameManager.ControllerHelperPrefab);
		}
		
		m_Ctrl_Overlay.transform.parent = m_ChosenHighlighter.transform;
		m_Ctrl_Overlay.transform.localPosition = new Vector3(-46.0f, 0.0f, 0.0f);
	}
	
	/// <summary>
	/// Polls whichever popup is up: the tutorial popup when IsShowingTut is true, otherwise the
	/// quit question.
	/// </summary>
	void UpdatePause() {
		if(!IsShowingTut()) {
			//[Quit], yes, cancel
			if(GameObject.Find ("SafetyQuestion_Button_01").GetComponent<ClickableTK2DSpriteButton>().WasButtonHit() || m_GameManager.OUYA_HitButton(0)) {
				// Button 01 or controller button 0 confirms quitting, which HasQuit then reports.
				// In the next branch, button 02, the Android back button, the controller back
				// button or controller button 1 resume the game.
				m_QuitIngame = true;
				UnlockElement();
				
				m_QuitMessagePopUp.GetComponent<PopUpScroller>().StartFadingOut();
			} else if(GameObject.Find ("SafetyQuestion_Button_02").GetComponent<ClickableTK2DSpriteButton>().WasButtonHit() || InputHelper.AndroidBackButtonHit() || m_InputHelper.ControllerButtonBack(0) || m_GameManager.OUYA_HitButton(1)) {
				HideQuitMessage();
			}
		} else {
			//[Ok]
			if(GameObject.Find("Center_Button").GetComponent<ClickableTK2DSpriteButton>().WasButtonHit() || InputHelper.AndroidBackButtonHit() || m_InputHelper.ControllerButtonBack(0) || m_GameManager.OUYA_HitButton(0)) {
				HideTutorialMessage();
			}
		}
		
		// Shifting the timer start by each paused frame's deltaTime keeps the remaining time
		// frozen. Pausing for 4 seconds moves the start 4 seconds later, so elapsed time is
		// unchanged.
		if(m_CurrentGameMode.GetRemainingTime() != -1) {
			m_TimeBarStartTime += Time.deltaTime;
		}
	}
						   
	/// <summary>
	/// Returns true once per reset and clears the flag, so a caller polling every frame sees each
	/// reset only once. No-moves reshuffles clear the flag themselves, so only other MakeReset
	/// calls are reported.
	/// </summary>
	public bool HasReset() {
		if(m_HasResetted) {
			m_HasResetted = false;
			return true;
		}
		
		return false;
	}
	
	public bool HasQuit() {
		return m_QuitIngame;
	}
	
	/// <summary>
	/// A remaining time of -1 means no limit. Otherwise time runs out when the time elapsed since
	/// m_TimeBarStartTime exceeds the limit, and only while the GameManager is in time mode.
	/// Example: with limit 90, start 10 and now 100.5, the elapsed 90.5 is over 90, so this returns
	/// true.
	/// </summary>
	public bool CheckTimesUp() {
		if(m_CurrentGameMode.GetRemainingTime() != -1 && m_GameManager.IsInTimeMode()) {
			return(Time.time - m_TimeBarStartTime > m_CurrentGameMode.GetRemainingTime()); 
		}
		
		return false;
	}
	
	public bool IsTimeUp() {
		return m_TimesUp;
	}
	
	/// <summary>
	/// Called every frame while time is up. The first call shows the text and resets controller
	/// input. After TIME_TO_SHOW_TIMESUP_TEXT the text is hidden and the popup fades in, and from
	/// then on the popup's buttons are polled.
	/// </summary>
	public void UpdateTimesUp() {
		if(!m_TimesUp) {
			m_TimesUpText.renderer.enabled = true;
			m_TimesUpTextTimeSave = Time.time;
		
			m_TimesUp = true;
			m_TimesUpTextShown = true;
			
			m_GameManager.ResetOUYAInput();
		} else if(m_TimesUp) {
			if(m_TimesUpTextShown) {
				if(Time.time - m_TimesUpTextTimeSave > GlobalDefines.TIME_TO_SHOW_TIMESUP_TEXT) {
					m_TimesUpText.renderer.enabled = false;
					m_TimesUpTextShown = false;
				
					m_TimesUpPopUp.GetComponent<PopUpScroller>().StartFadingIn();
					
					m_GameManager.ResetOUYAInput();
				}
			} else {
				// Retry restarts the timer before MakeReset rebuilds the board. Because the new
				// start time is now, CheckTimesUp turns false and clearing m_TimesUp ends the
				// sequence.
				if(GameObject.Find("TimesUp_Button_01").GetComponent<ClickableTK2DSpriteButton>().WasButtonHit() || m_GameManager.OUYA_HitButton(0)) {
				//[yes]
					m_CurrentGameMode.RegisterReset();
					m_TimeBarStartTime = Time.time;
				
					MakeReset();
				
					m_TimesUp = false;
					m_TimesUpPopUp.GetComponent<PopUpScroller>().StartFadingOut();		
				} else if(GameObject.Find("TimesUp_Button_02").GetComponent<ClickableTK2DSpriteButton>().WasButtonHit() || InputHelper.AndroidBackButtonHit() || m_InputHelper.ControllerButtonBack(0) || m_GameManager.OUYA_HitButton(1)) {
				//[quit]
					m_QuitIngame = true;
				
					// Quit only sets the flag read by HasQuit. m_TimesUp stays set, so Update
					// keeps routing here until the caller ends the round.
					m_TimesUpPopUp.GetComponent<PopUpScroller>().StartFadingOut();
				}
			}
		}
	}
	
	/// <summary>
	/// Reports completion only when every piece rests and TIME_TO_WAIT_BEFORE_INGAME_FINISHED has
	/// passed since the last landing, so a win is never declared mid-cascade. A finished game also
	/// closes the quit popup.
	/// </summary>
	public bool CheckGameFinished() {
		if(!m_InputAllowed) {
			return false;
		}
		if(Time.time - m_LastActionTime < GlobalDefines.TIME_TO_WAIT_BEFORE_INGAME_FINISHED) {
			return false;
		}
		
		bool objectiveFinished = GetObjectiveFinished();
		
		if(objectiveFinished) {
			HideQuitMessage();
		}
		
		return objectiveFinished;
	}
	
	/// <summary>
	/// OBJECTIVE_10K and OBJECTIVE_CLASSIC never finish here. Count objectives use the counters
	/// from the latest UpdateNumberOfElements run, which follows every match pass. Match objectives
	/// compare accumulated matches against GetTargetAmount.
	/// </summary>
	private bool GetObjectiveFinished() {
		switch(m_CurrentGameMode.GetObjective()) {
			case GameMode.OBJECTIVE_10K:
				return false;
			case GameMode.OBJECTIVE_CLASSIC:
				return false;
			case GameMode.OBJECTIVE_ONLY_ROCKS:
				return m_NumberOfRocks <= 0;
			case GameMode.OBJECTIVE_ONLY_SEVENTH:
				return m_NumberOf7ths <= 0;
			case GameMode.OBJECTIVE_ONLY_CORE:
				return m_NumberOfCores <= 0;
			case GameMode.OBJECTIVE_END_ELEMENTS:
				return m_NumberOfElements == 0;
			case GameMode.OBJECTIVE_ONLY_LOCKS:
				return m_NumberOfLocks <= 0;
			case GameMode.OBJECTIVE_ALL_MATCHES:
				return m_MatchedElements >= m_CurrentGameMode.GetTargetAmount();
			case GameMode.OBJECTIVE_7TH_MATCHES:
				return m_Matched7thElements >= m_CurrentGameMode.GetTargetAmount();
			case GameMode.OBJECTIVE_DELETE_EVERYTHING:
				return m_NumberOfElements == 0;
			case GameMode.OBJECTIVE_DELETE_TILES:
				return m_NumberOfWhiteTiles == 0;
			case GameMode.OBJECTIVE_7TH_DOWN:
				return (IsThereA7thOnBottom());
		}
		
		return false;
	}
	
	/// <summary>
	/// True as soon as any column holds type 7 in row 0, the bottom row.
	/// </summary>
	private bool IsThereA7thOnBottom() {
		for(int i = 0; i < GlobalDefines.NUMBER_OF_COLS; i++) {
			if(m_Elements[i,0].GetElementType() == 7) {
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// The point bar fill is matches over target; 15 of 60 gives 0.25. The time bar shows the
	/// remaining share, 1 minus elapsed over limit, so 30 of 120 seconds gone gives 0.75; outside
	/// time mode it stays full.
	/// </summary>
	private void UpdateProgressBars() {
		switch(m_PointBarMode) {
			case POINTBAR_ALLMATCHES:
				m_PointBar.ChangePercentage((float) m_MatchedElements / (float) m_CurrentGameMode.GetTargetAmount());
				break;
			case POINTBAR_7THMATCHES:
				m_PointBar.ChangePercentage((float) m_Matched7thElements / (float) m_CurrentGameMode.GetTargetAmount());
				break;
		}
		if(m_CurrentGameMode.GetRemainingTime() != -1) {
			if(m_GameManager.IsInTimeMode()) {
				m_TimeBar.ChangePercentage(1.0f - (Time.time - m_TimeBarStartTime) / m_CurrentGameMode.GetRemainingTime());
			} else {
				m_TimeBar.ChangePercentage(1.0f);
			}
		}
	}
	
	/// <summary>
	/// Runs only where the mode disables undo and reset. It hides the no-moves text after
	/// TIME_TO_SHOW_NO_MOVES_TEXT and reshuffles a board that has no legal move.
	/// </summary>
	private void UpdateNoMoveResetting() {
		if(!m_CurrentGameMode.UndoResetEnabled()) {
			if(m_NoMovesTextShown && Time.time - m_NoMovesTextTimeSave > GlobalDefines.TIME_TO_SHOW_NO_MOVES_TEXT) {
				m_NoMovesTextShown = false;
				m_NoMovesText.renderer.enabled = false;
			}
			
			// The reshuffle waits TIME_TO_WAIT_BEFORE_RESETTING_FIELD after the last landing.
			// MakeReset zeroes the match counters through CreateField and ResetField, so they are
			// saved and restored around it to keep progress.
			if(!m_ElementSwappingPossible && Time.time - m_LastActionTime > GlobalDefines.TIME_TO_WAIT_BEFORE_RESETTING_FIELD) {
				//Save done points!
				int savedMatchedElements = m_MatchedElements;
				int saved7thMatched = m_Matched7thElements;
				MakeReset();
				m_HasResetted = false;	// a reshuffle is no retry
				m_MatchedElements = savedMatchedElements;
				m_Matched7thElements = saved7thMatched;
				
				m_NoMovesTextShown = true;
				m_NoMovesText.renderer.enabled = true;
				m_NoMovesTextTimeSave = Time.time;
			}
		}
	}
	
	/// <summary>
	/// Compares every cell's resting state with the previous check. Any moving cell blocks input,
	/// and a cell that has just landed also blocks input for this frame and triggers a match pass.
	/// </summary>
	private void UpdateStatusChange() {
		m_InputAllowed = true;
		
		bool elementHasStoppedMoving = false;
		
		for(int x = 0; x < GlobalDefines.NUMBER_OF_COLS; x++) {
			for(int y = 0; y < GlobalDefines.NUMBER_OF_ROWS; y++) {
				if(!m_Elements[x,y].IsResting()) {
					m_InputAllowed = false;
				}
				if(!m_ElementIsResting[x,y] && m_Elements[x,y].IsResting()) {
					elementHasStoppedMoving = true;
					m_InputAllowed = false;
				}
				
				m_ElementIsResting[x,y] = m_Elements[x,y].IsResting();
			}
		}
		
		// After DeleteThreeMatches has moved and spawned elements, the snapshot is refreshed so
		// that replaced slots are not read as new landings. The next landing after that starts the
		// next pass, which is how cascades continue.
		if(elementHasStoppedMoving) {
			m_LastActionTime = Time.time;
			DeleteThreeMatches();
			
			for(int x = 0; x < GlobalDefines.NUMBER_OF_COLS; x++) {
				for(int y = 0; y < GlobalDefines.NUMBER_OF_ROWS; y++) {
					m_ElementIsResting[x,y] = m_Elements[x,y].IsResting();
				}
			}
		}
		
		UpdateMatchedElementsInLastMove();
	}
	
	/// <summary>
	/// Matches from one cascade pile up until the board is fully still, then reset. Above 5, 10 and
	/// 20 matches, ShowTrophyWon is called with 4, 5 and 6, on every frame the total stays above
	/// the threshold.
	/// </summary>
	private void UpdateMatchedElementsInLastMove() {
		if(m_InputAllowed) {
			m_MatchedElementsInLastMove = 0;
		}
		if(m_MatchedElementsInLastMove > 5) {
			m_GameManager.ShowTrophyWon(4);
		}
		if(m_MatchedElementsInLastMove > 10) {
			m_GameManager.ShowTrophyWon(5);
		}
		if(m_MatchedElementsInLastMove > 20) {
			m_GameManager.ShowTrophyWon(6);
		}
	}
	
	/// <summary>
	/// DestroyImmediate removes every element object at once along with its children, such as the
	/// highlighter on the cursor element. UnlockElement recreates the overlay if it went with them,
	/// and CreateField creates a new highlighter and board.
	/// </summary>
	public void MakeReset() {
		for(int x = 0; x < GlobalDefines.NUMBER_OF_COLS; x++) {
			for(int y = 0; y < GlobalDefines.NUMBER_OF_ROWS; y++) {
				DestroyImmediate(m_Elements[x, y].gameObject);
			}
		}
		m_ChosenElementCol = 5;
		m_ChosenElementRow = 4;
		m_LockedInputAtElement = false;
		UnlockElement();
		
		m_ElementSwappingPossible = true;
		
		m_HasResetted = true;
		
		CreateField();
	}
	
	/// <summary>
	/// Restores the snapshot in slot m_HistoryIndex - 1, taken just before the latest swap, then
	/// drops that slot. The index never goes below 1, so slot 0, written by CreateField, is never
	/// restored here. Example: after two swaps the index is 3; one undo restores slot 2 and leaves
	/// 2, and a second restores slot 1 and leaves 1.
	/// </summary>
	public void MakeUndo() {
		if(m_HistoryIndex > 1) {
			// The highlighter is moved onto the board frame first so that destroying the elements
			// does not destroy it too.
			m_ChosenHighlighter.transform.parent = GameObject.Find ("Ingame_Elements").transform;
			
			for(int x = 0; x < GlobalDefines.NUMBER_OF_COLS; x++) {
				for(int y = 0; y < GlobalDefines.NUMBER_OF_ROWS; y++) {
					DestroyImmediate(m_Elements[x, y].gameObject);
					
					// Each cell gets a new object built as in InitiateElements, with its state
					// copied from the stored clone.
					GameObject newIngameElement = (GameObject) GameObject.Instantiate(ElementPrefab);
					newIngameElement.name = "Ingame_Element_" + x + "_" + y;
					newIngameElement.transform.parent = IngameFrame.transform;
					newIngameElement.transform.localPosition = new Vector3(GlobalDefines.FIRST_COL_X_POS + GlobalDefines.COL_SPACING * x, GlobalDefines.FIRST_ROW_Y_POS + GlobalDefines.ROW_SPACING * y, 0.001f * (x*y));
					
					newIngameElement.GetComponent<IngameElement>().MakeCopyFrom(m_ElementsHistory[m_HistoryIndex - 1, x, y]);
				
					m_Elements[x, y] = newIngameElement.GetComponent<IngameElement>();
					m_ElementIsResting[x, y] = true;
					
					RefreshSprite(x, y, newIngameElement.GetComponent<IngameElement>().GetElementType());
				}
			}
			
			UpdateNumberOfElements();
			
			ResetHint();
			
			--m_HistoryIndex;
			
			// The flag is assumed true until the next UpdateElementsThatMayBeSwapped run, either
			// at the periodic recount in Update or after the next match pass.
			m_ElementSwappingPossible = true;
			
			if(m_Elements[m_ChosenElementCol, m_ChosenElementRow].gameObject != null) {
				m_ChosenHighlighter.transform.parent = m_Elements[m_ChosenElementCol, m_ChosenElementRow].gameObject.transform;
				m_ChosenHighlighter.transform.localPosition = new Vector3(0.0f, 0.0f, -1.0f);
			}
		}
	}
	
	/// <summary>
	/// Stores clones of all elements in slot m_HistoryIndex and advances the index. When the
	/// history is full, slots 1 to 4 move down one place, dropping the oldest, and the current
	/// board overwrites slot m_HistoryIndex - 1, leaving the index at NUMBER_OF_UNDOS.
	/// </summary>
	private void SaveSnapshotToHistory() {
		if(m_HistoryIndex < GlobalDefines.NUMBER_OF_UNDOS) {
			for(int x = 0; x < GlobalDefines.NUMBER_OF_COLS; x++) {
				for(int y = 0; y < GlobalDefines.NUMBER_OF_ROWS; y++) {
					m_ElementsHistory[m_HistoryIndex, x, y] = m_Elements[x, y].Clone();
				}
			}
			
			++m_HistoryIndex;
		} else {
			for(int i = 0; i < 4; i++) {
				for(int x = 0; x < GlobalDefines.NUMBER_OF_COLS; x++) {
					for(int y = 0; y < GlobalDefines.NUMBER_OF_ROWS; y++) {
						m_ElementsHistory[i, x, y] = m_ElementsHistory[i+1, x, y];
					}
				}
			}
			
			for(int x = 0; x < GlobalDefines.NUMBER_OF_COLS; x++) {
				for(int y = 0; y < GlobalDefines.NUMBER_OF_ROWS; y++) {
					m_ElementsHistory[m_HistoryIndex-1, x, y] = m_Elements[x, y].Clone();
				}
			}
		}
	}
	
	/// <summary>
	/// One match pass over the resting board. Pass one marks cells in isExploding or isShocked from
	/// runs and special pieces. Pass two explodes marked cells, turns shocked ones into type 3 and
	/// drops the survivors. Pass three spawns replacements at the top of each column, and then
	/// counters, tiles, the move check and the hint are refreshed.
	/// </summary>
	private void DeleteThreeMatches() {
		int newElems = 0;
		int newSevenths = 0;

		bool[,] isExploding = new bool[GlobalDefines.NUMBER_OF_COLS, GlobalDefines.NUMBER_OF_ROWS];
		bool[,] isShocked = new bool[GlobalDefines.NUMBER_OF_COLS, GlobalDefines.NUMBER_OF_ROWS];
		
		bool red = false;
		bool green = false;
		bool blue = false;
		bool orange = false;
		
		for(int yClear = 0; yClear < GlobalDefines.NUMBER_OF_COLS; yClear++) {
			for(int xClear = 0; xClear < GlobalDefines.NUMBER_OF_ROWS; xClear++) {
				isExploding[yClear, xClear] = false;
				isShocked[yClear, xClear] = false;
			}
		}
		
		//////////
		//X-Axis
		/////////
		
		for(int y = 0; y < GlobalDefines.NUMBER_OF_COLS; ++y) {
			// In this method y walks columns and x walks rows, so m_Elements[y, x] is column y,
			// row x.
			for(int x = 0; x < GlobalDefines.NUMBER_OF_ROWS; ++x) {
				int horzCount = 1;
				// Types 0, 10 and 12 never start a run. Moving elements are skipped so that pieces
				// still falling do not match.
				if(m_Elements[y, x].GetElementType() != 0 && m_Elements[y, x].GetElementType() != 10 && m_Elements[y,x].GetElementType() != 12 && m_Elements[y,x].IsResting()) {
					//check right
					bool[] exploding = new bool[5];
					exploding[0] = false; exploding[1] = false; exploding[2] = true; exploding[3] = false; exploding[4] = false;
					// Scans at most two cells toward lower column indices; the next loop scans
					// toward higher ones.
					for(int right = 1; right < 3; right++) {
						if(y - right >= 0) {
							if(m_Elements[y - right, x].IsResting() && m_Elements[y - right, x].GetElementType() != 0 && m_Elements[y - right, x].GetElementType() == m_Elements[y, x].GetElementType()) {
								exploding[2 - right] = true;
								horzCount++;
							} else {
								right = 100;
							}
						}
					}
					//check left
					for(int left = 1; left < 3; left++) {
						if(y + left < GlobalDefines.NUMBER_OF_COLS) {
							if(m_Elements[y+left, x].IsResting() && m_Elements[y + left, x].GetElementType() != 0 && m_Elements[y + left, x].GetElementType() == m_Elements[y, x].GetElementType()) {
								horzCount++;
								exploding[2 + left] = true;
							} else {
								left = 100;
							}
						}
					}
					// A cell counts when its own window holds a run of at least three, so every
					// cell of a run adds one to newElems. A run of three adds 3, of four adds 4
					// and of five adds 5, and the division by 3 at the end turns each of these
					// into one match.
					if(horzCount >= 3) {
						newElems++;
						if(m_Elements[y, x].GetElementType() == 7) {
							++newSevenths;
						}
						
						// Plain types 1 to 7 and 13 explode only the run cells; the other cases
						// add area effects on top.
						switch(m_Elements[y, x].GetElementType()) {
							case 1:
							case 2:
							case 3:
							case 4:
							case 5:
							case 6:
							case 7:
							case 13:
								for(int ex = 0; ex < 5; ex++) {
									if((y - 2 + ex) >= 0 && exploding[ex] == true && ((y - 2 + ex) <= 10)) {
										isExploding[y - 2 + ex, x] = true;
									}
								}
								break;
							// Type 8 explodes every run cell together with its eight neighbours,
							// except neighbours of type 12.
							case 8:
								for(int ex = 0; ex < 5; ex++) {
									if((y - 2 + ex) >= 0 && exploding[ex] == true && ((y - 2 + ex) <= 10)) {
										if(x - 1 >= 0) {
											if((y - 2 + ex - 1) >= 0) {
												if(m_Elements[y - 2 + ex - 1, x - 1].GetElementType() != 12) {
													isExploding[y - 2 + ex - 1, x - 1] = true;
												}
											}
											if(m_Elements[y - 2 + ex, x - 1].GetElementType() != 12) {
												isExploding[y - 2 + ex, x - 1] = true;
											}
											if((y - 2 + ex) <= 9) {
												if((y - 2 + ex + 1) <= 10) {
													if(m_Elements[y - 2 + ex + 1, x - 1].GetElementType() != 12) {
														isExploding[y - 2 + ex + 1, x - 1] = true;
													}
												}
											}
										}
										if((y - 2 + ex - 1) >= 0) {
											if(m_Elements[y - 2 + ex - 1, x].GetElementType() != 12) {
												isExploding[y - 2 + ex - 1, x] = true;
											}
										}
										if(m_Elements[y - 2 + ex, x].GetElementType() != 12) {
											isExploding[y - 2 + ex, x] = true;
										}
										if((y - 2 + ex) <= 9) {
											if((y - 2 + ex + 1) <= 10) {
												if(m_Elements[y - 2 + ex + 1, x].GetElementType() != 12) {
													isExploding[y - 2 + ex + 1, x] = true;
												}
											}
										}
										if(x + 1 <= 8) {
											if((y - 2 + ex - 1) >= 0) {
												if(m_Elements[y - 2 + ex - 1, x + 1].GetElementType() != 12) {
													isExploding[y - 2 + ex - 1, x + 1] = true;
												}
											}
											if(m_Elements[y - 2 + ex, x + 1].GetElementType() != 12) {
												isExploding[y - 2 + ex, x + 1] = true;
											}
											if((y - 2 + ex) <= 9) {
												if((y - 2 + ex + 1) <= 10) {
													if(m_Elements[y - 2 + ex + 1, x + 1].GetElementType() != 12) {
														isExploding[y - 2 + ex + 1, x + 1] = true;
													}
												}
											}
										}
									}
								}
								break;
							// Type 9 explodes the run cells and marks their four orthogonal
							// neighbours as shocked. Shocked cells that do not explode become type
							// 3 in the second pass.
							case 9:
								for(int ex = 0; ex < 5; ex++) {
									if((y - 2 + ex) >= 0 && exploding[ex] == true && ((y - 2 + ex) <= 10)) {
										if(x - 1 >= 0) {
											isShocked[y - 2 + ex, x - 1] = true;
										}											
										if((y - 2 + ex - 1) >= 0) {
											isShocked[y - 2 + ex - 1, x] = true;
										}
										if((y - 2 + ex + 1) <= 10) {
											isShocked[y - 2 + ex + 1, x] = true;
										}
										if(x + 1 <= 8) {
											isShocked[y - 2 + ex, x + 1] = true;
										}
									}
									if((y - 2 + ex) >= 0 && exploding[ex] == true && ((y - 2 + ex) <= 10)) {
										isExploding[y - 2 + ex, x] = true;	
									}
								}
								break;
							// Type 11 explodes the run cells and, among their eight neighbours,
							// only those of type 12.
							case 11:
								for(int ex = 0; ex < 5; ex++) {
									if((y - 2 + ex) >= 0 && exploding[ex] == true && ((y - 2 + ex) <= 10)) {
										if(x - 1 >= 0) {
											if(((y - 2 + ex) - 1) >= 0 && m_Elements[(y - 2 + ex) - 1, x - 1].GetElementType() == 12) {
												isExploding[(y - 2 + ex) - 1, x - 1] = true;
											}
											if(m_Elements[y - 2 + ex, x - 1].GetElementType() == 12) {
												isExploding[y - 2 + ex, x - 1] = true;
											}
											if((y - 2 + ex) <= 9 && ((y - 2 + ex) + 1) <= 10 && m_Elements[(y - 2 + ex) + 1, x - 1].GetElementType() == 12) {
												isExploding[(y - 2 + ex) + 1, x - 1] = true;
											}
										}											
										if(((y - 2 + ex) - 1) >= 0 && m_Elements[(y - 2 + ex) - 1, x].GetElementType() == 12) {
											isExploding[(y - 2 + ex) - 1, x] = true;
										}
										if(m_Elements[y - 2 + ex, x].GetElementType() == 12) {
											isExploding[y - 2 + ex, x] = true;
										}
										if((y - 2 + ex) <= 9 && ((y - 2 + ex) + 1) <= 10 && m_Elements[(y - 2 + ex) + 1, x].GetElementType() == 12) {
											isExploding[(y - 2 + ex) + 1, x] = true;
										}
										if(x + 1 <= 8) {
											if(((y - 2 + ex) - 1) >= 0 && m_Elements[(y - 2 + ex) - 1, x + 1].GetElementType() == 12) {
												isExploding[(y - 2 + ex) - 1, x + 1] = true;
											}
											if(m_Elements[y - 2 + ex, x + 1].GetElementType() == 12) {
												isExploding[y - 2 + ex, x + 1] = true;
											}
											if((y - 2 + ex) <= 9 && ((y - 2 + ex) + 1) <= 10 && m_Elements[(y - 2 + ex) + 1, x + 1].GetElementType() == 12) {
												isExploding[(y - 2 + ex) + 1, x + 1] = true;
											}
										}
									}
									if((y - 2 + ex) >= 0 && exploding[ex] == true && ((y - 2 + ex) <= 10)) {
										isExploding[y - 2 + ex, x] = true;	
									}
								}
								break;
							// A horizontal run of type 14 explodes its entire row: every column at
							// row x.
							case 14:
								for(int sh = 0; sh < GlobalDefines.NUMBER_OF_COLS; sh++) {
									isExploding[sh, x] = true;
								}
								break;
							// Types 18 to 21 explode the run and raise a colour flag. In the
							// second pass, red explodes every type 4, green every type 1, blue
							// every type 2 and orange every type 6 on the board.
							case 18:
								for(int ex = 0; ex < 5; ex++) {
									if((y - 2 + ex) >= 0 && exploding[ex] == true && ((y - 2 + ex) <= 10)) {
										isExploding[y - 2 + ex, x] = true;
									}
								}
								red = true;
								break;
							case 19:
								for(int ex = 0; ex < 5; ex++) {
									if((y - 2 + ex) >= 0 && exploding[ex] == true && ((y - 2 + ex) <= 10)) {
										isExploding[y - 2 + ex, x] = true;
									}
								}
								green = true;
								break;
							case 20:
								for(int ex = 0; ex < 5; ex++) {
									if((y - 2 + ex) >= 0 && exploding[ex] == true && ((y - 2 + ex) <= 10)) {
										isExploding[y - 2 + ex, x] = true;
									}
								}
								blue = true;
								break;
							case 21:
								for(int ex = 0; ex < 5; ex++) {
									if((y - 2 + ex) >= 0 && exploding[ex] == true && ((y - 2 + ex) <= 10)) {
										isExploding[y - 2 + ex, x] = true;
									}
								}
								orange = true;
								break;
						}
					}
				
					//VERTICAL!
					exploding[0] = false; exploding[1] = false; exploding[2] = true; exploding[3] = false; exploding[4] = false;
					// The same window is reused along the column: indices 0 and 1 are one and two
					// rows lower, 3 and 4 one and two rows higher, and the count restarts at 1.
					horzCount = 1;
					for(int right = 1; right < 3; right++) {
						if(x - right >= 0) {
							if(m_Elements[y, x - right].IsResting() && m_Elements[y, x - right].GetElementType() != 0 && m_Elements[y, x - right].GetElementType() == m_Elements[y, x].GetElementType()) {
								exploding[2 - right] = true;
								horzCount++;
							} else {
								right = 100;
							}
						}
					}
					for(int left = 1; left < 3; left++) {
						if(x + left < GlobalDefines.NUMBER_OF_ROWS) {
							if(m_Elements[y, x + left].IsResting() && m_Elements[y, x + left].GetElementType() != 0 && m_Elements[y, x + left].GetElementType() == m_Elements[y, x].GetElementType()) {
								horzCount++;
								exploding[2 + left] = true;
							} else {
								left = 100;
							}
						}
					}
					// Counting works as in the horizontal case, and a cell in both a horizontal
					// and a vertical run adds twice. An L of two runs of three sharing a corner
					// adds 6, which is 2 matches.
					if(horzCount >= 3) {
						
						newElems++;
						if(m_Elements[y, x].GetElementType() == 7) {
							++newSevenths;
						}
					
						switch(m_Elements[y, x].GetElementType()) {
							case 1:
							case 2:
							case 3:
							case 4:
							case 5:
							case 6:
							case 7:
							case 13:
								for(int ex = 0; ex < 5; ex++) {
									if((x - 2 + ex) >= 0 && exploding[ex] == true && ((x - 2 + ex) <= 8)) {
										isExploding[y, x - 2 + ex] = true;
									}
								}
								break;
							// As in the horizontal case, type 8 clears the 3 by 3 block around
							// each run cell, sparing type 12.
							case 8:
								for(int ex = 0; ex < 5; ex++) {
									if((x - 2 + ex) >= 0 && exploding[ex] == true && ((x - 2 + ex) <= 8)) {
										if((x - 2 + ex - 1) >= 0) {
											if((y - 1) >= 0) {
												if(m_Elements[y - 1, x - 2 + ex - 1].GetElementType() != 12) {
													isExploding[y - 1, x - 2 + ex - 1] = true;
												}
											}
											if(m_Elements[y, x - 2 + ex - 1].GetElementType() != 12) {
													isExploding[y, x - 2 + ex - 1] = true;
											}
											if((y + 1) <= 10) {
												if(m_Elements[y + 1, x - 2 + ex - 1].GetElementType() != 12) {
													isExploding[y + 1, x - 2 + ex - 1] = true;
												}
											}
										}
										if((y - 1) >= 0) {
											if(m_Elements[y - 1, x - 2 + ex].GetElementType() != 12) {
													isExploding[y - 1, x - 2 + ex] = true;
											}
										}
										if(m_Elements[y, x - 2 + ex].GetElementType() != 12) {
												isExploding[y, x - 2 + ex] = true;
										}
										if((y + 1) <= 10) {
											if(m_Elements[y + 1, x - 2 + ex].GetElementType() != 12) {
												isExploding[y + 1, x - 2 + ex] = true;
											}
										}
										if((x - 2 + ex + 1) <= 8) {
											if((y - 1) >= 0) {
												if(m_Elements[y - 1, x - 2 + ex + 1].GetElementType() != 12) {
													isExploding[y - 1, x - 2 + ex + 1] = true;
												}
											}
											if(m_Elements[y, x - 2 + ex + 1].GetElementType() != 12) {
													isExploding[y, x - 2 + ex + 1] = true;
											}
											if((y + 1) <= 10) {
												if(m_Elements[y + 1, x - 2 + ex + 1].GetElementType() != 12) {
													isExploding[y + 1, x - 2 + ex + 1] = true;
												}
											}
										}
									}
								}
								break;
							case 9:
								for(int ex = 0; ex < 5; ex++) {
									if((x - 2 + ex) >= 0 && exploding[ex] == true && ((x - 2 + ex) <= 8)) {
										if((x - 2 + ex - 1) >= 0) {
											isShocked[y, x - 2 + ex - 1] = true;
										}
										if((y - 1) >= 0) {
											isShocked[y - 1, x - 2 + ex] = true;
										}
										if((y + 1) <= 10) {
											isShocked[y + 1, x - 2 + ex] = true;
										}
										if((x - 2 + ex + 1) <= 8) {
											isShocked[y, x - 2 + ex + 1] = true;
										}
									}
									if((x - 2 + ex) >= 0 && exploding[ex] == true && ((x - 2 + ex) <= 8)) {
										isExploding[y, x - 2 + ex] = true;
									}
								}
								break;
							case 11:
								for(int ex = 0; ex < 5; ex++) {
									if((x - 2 + ex) >= 0 && exploding[ex] == true && ((x - 2 + ex) <= 8)) {
										if((x - 2 + ex - 1) >= 0) {
											if((y - 1) >= 0 && m_Elements[y - 1, x - 2 + ex - 1].GetElementType() == 12) {
												isExploding[y - 1, x - 2 + ex - 1] = true;
											}
											if(m_Elements[y, x - 2 + ex - 1].GetElementType() == 12) {
												isExploding[y, x - 2 + ex - 1] = true;
											}
											if((y + 1) <= 10 && m_Elements[y + 1, x - 2 + ex - 1].GetElementType() == 12) {
												isExploding[y + 1, x - 2 + ex - 1] = true;
											}
										}
										if((y - 1) >= 0 && m_Elements[y - 1, x - 2 + ex].GetElementType() == 12) {
											isExploding[y - 1, x - 2 + ex] = true;
										}
										if(m_Elements[y, x - 2 + ex].GetElementType() == 12) {
												isExploding[y, x - 2 + ex] = true;
										}
										if((y + 1) <= 10 && m_Elements[y + 1, x - 2 + ex].GetElementType() == 12) {
											isExploding[y + 1, x - 2 + ex] = true;
										}
										if((x - 2 + ex + 1) <= 8) {
											if((y - 1) >= 0 && m_Elements[y - 1, x - 2 + ex + 1].GetElementType() == 12) {
												isExploding[y - 1, x - 2 + ex + 1] = true;
											}
											if(m_Elements[y, x - 2 + ex + 1].GetElementType() == 12) {
												isExploding[y, x - 2 + ex + 1] = true;
											}
											if((y + 1) <= 10 && m_Elements[y + 1, x - 2 + ex + 1].GetElementType() == 12) {
												isExploding[y + 1, x - 2 + ex + 1] = true;
											}
										}
									}
									if((x - 2 + ex) >= 0 && exploding[ex] == true && ((x - 2 + ex) <= 8)) {
										isExploding[y, x - 2 + ex] = true;
									}
								}
								break;
							// A vertical run of type 14 explodes its whole column.
							case 14:
								for(int sh = 0; sh < GlobalDefines.NUMBER_OF_ROWS; sh++) {
									isExploding[y, sh] = true;
								}
								break;
							case 18:
								for(int ex = 0; ex < 5; ex++) {
									if((x - 2 + ex) >= 0 && exploding[ex] == true && ((x - 2 + ex) <= 8)) {
										isExploding[y, x - 2 + ex] = true;
									}
								}
								red = true;
								break;
							case 19:
								for(int ex = 0; ex < 5; ex++) {
									if((x - 2 + ex) >= 0 && exploding[ex] == true && ((x - 2 + ex) <= 8)) {
										isExploding[y, x - 2 + ex] = true;
									}
								}
								green = true;
								break;
							case 20:
								for(int ex = 0; ex < 5; ex++) {
									if((x - 2 + ex) >= 0 && exploding[ex] == true && ((x - 2 + ex) <= 8)) {
										isExploding[y, x - 2 + ex] = true;
									}
								}
								blue = true;
								break;
							case 21:
								for(int ex = 0; ex < 5; ex++) {
									if((x - 2 + ex) >= 0 && exploding[ex] == true && ((x - 2 + ex) <= 8)) {
										isExploding[y, x - 2 + ex] = true;
									}
								}
								orange = true;
								break;
						}
					}
				}
			}
		}
		
		// Second pass, column by column with rows ascending. Colour flags raised by any run in
		// pass one apply to the whole board here, before the cell's own explosion test.
		for(int y = 0; y < GlobalDefines.NUMBER_OF_COLS; ++y) {
			for(int x = 0; x < GlobalDefines.NUMBER_OF_ROWS; ++x) {
				if((blue) && m_Elements[y,x].GetElementType() == 2) {
					isExploding[y,x] = true;
				}
				if((green) && m_Elements[y,x].GetElementType() == 1) {
					isExploding[y,x] = true;
				}
				if((red) && m_Elements[y,x].GetElementType() == 4) {
					isExploding[y,x] = true;
				}
				if((orange) && m_Elements[y,x].GetElementType() == 6) {
					isExploding[y,x] = true;
				}
				bool fuseActive = false;
				
				// Exploding a type 13 adds time, and in modes with a background the tile under the
				// cell is cleared.
				if(isExploding[y, x]) {
					if(m_Elements[y,x].GetElementType() == 13) {
						AddOneStopWatchToTime();
					}
					
					if(m_CurrentGameMode.HasBack()) {
						m_WhiteTiles[y, x] = false;
					}
					
					m_Elements[y, x].Explode();
					
					if(!fuseActive) {
						// Each exploding cell plays one of two explosion sounds, chosen with even
						// odds.
						if(UnityEngine.Random.value > 0.5f) {
							m_GameManager.GetSoundManager().FireSound("Sounds/Explode_0");
						} else {
							m_GameManager.GetSoundManager().FireSound("Sounds/Explode_1");
						}
					}
				} else {
					// Shock changes only non-empty cells that are not exploding themselves.
					if(isShocked[y, x] && m_Elements[y, x].GetElementType() != 0) {
						m_Elements[y,x].SetElementType(3);
						RefreshSprite(y, x, 3);
					}
					// A surviving cell falls by the number of exploding cells below it in its
					// column. Rows are visited upward, so the lower slots are already settled when
					// a cell moves down. Example: if rows 1 and 3 explode, the element in row 4
					// moves to row 2 and falls 2.
					int missingBlanks = 0;
					for(int i = x - 1; i >= 0; i--) {
						if(isExploding[y, i]) {
							++missingBlanks;
						}
					}
					if(missingBlanks > 0) {
						IngameElement elemToMove = m_Elements[y, x];
						m_Elements[y, x - missingBlanks] = elemToMove;
						m_Elements[y, x - missingBlanks].StartFallingDown(missingBlanks);
					}
				}
			}
		}
		
		// Third pass: a column that lost n cells gets n new elements in rows 8 down to 9 - n, each
		// set falling n rows. Example: n = 2 spawns rows 8 and 7, drawn two rows higher so they
		// fall into place.
		for(int y = 0; y < GlobalDefines.NUMBER_OF_COLS; ++y) {
			int missingBlanks = 0;
			for(int x = 0; x < GlobalDefines.NUMBER_OF_ROWS; ++x) {
				if(isExploding[y, x]) {
					++missingBlanks;
				}
			}
			if(missingBlanks > 0) {
				for(int i = 0; i < missingBlanks; i++) {
					SpawnNewElement(y, 8-i, missingBlanks);
					m_Elements[y, 8-i].StartFallingDown(missingBlanks);
				}
			}
		}
		
		// Integer division turns per-cell run counts into matches: 3 cells give 1 and 7 cells give
		// 2. newSevenths is reduced the same way for runs of type 7.
		m_MatchedElements += newElems/3;
		m_MatchedElementsInLastMove += newElems/3;
		m_Matched7thElements += newSevenths/3;
		
		UpdateNumberOfElements();
		
		// The tile display refreshes only in background modes, after the second pass has cleared
		// the tile flags.
		if(m_CurrentGameMode.HasBack()) {
			UpdateWhiteTiles();
		}
		
		UpdateElementsThatMayBeSwapped();
		
		ResetHint();
	}
	
	/// <summary>
	/// Looks for any legal move by scanning every three-cell window across and up the board. When
	/// two of the three share a type (types 0, 10 and 12 excluded), the odd cell j is the gap. A
	/// matching piece beside the gap, or just past the window's end when the gap is at an end,
	/// could be swapped in. The first such piece becomes the hint target and the flag is set; if
	/// none is found, the flag is cleared.
	/// </summary>
	private bool UpdateElementsThatMayBeSwapped() {
		for(int x = 0; x < GlobalDefines.NUMBER_OF_COLS; x++) {
			for(int y = 0; y < GlobalDefines.NUMBER_OF_ROWS; y++) {
				// Horizontal windows need columns x to x+2, so they start no later than column 8.
				if(x + 2 <= 10) {
					//Horizontal
					ArrayList typesUntilNow = new ArrayList();
					for(int i = 0; i < 3; i++) {
						if(m_Elements[x + i, y].GetElementType() != 0 && m_Elements[x + i, y].GetElementType() != 10 && m_Elements[x+i,y].GetElementType() != 12) {
							if(typesUntilNow.Contains(m_Elements[x + i, y].GetElementType())) {
								//Found match
								for(int j = 0; j < 3; j++) {
									// Example: row y holds A, B, A in columns x to x+2. Then j = 1
									// is the gap B, and an A at (x+1, y-1) or (x+1, y+1) becomes
									// the hint target.
									if(m_Elements[x + j, y].GetElementType() != m_Elements[x + i, y].GetElementType()) {
										if(y > 0 && m_Elements[x + j, y - 1].GetElementType() == m_Elements[x + i, y].GetElementType()) {
											m_ElementMayBeSwapped_X = x + j;
											m_ElementMayBeSwapped_Y = y - 1;
											m_ElementSwappingPossible = true;
											return true;
										} else if(y < 8 && m_Elements[x + j, y + 1].GetElementType() == m_Elements[x + i, y].GetElementType()) {
											m_ElementMayBeSwapped_X = x + j;
											m_ElementMayBeSwapped_Y = y + 1;
											m_ElementSwappingPossible = true;
											return true;
										} else if(j == 0 && x > 0 && m_Elements[x - 1, y].GetElementType() == m_Elements[x + i, y].GetElementType()) {
											m_ElementMayBeSwapped_X = x - 1;
											m_ElementMayBeSwapped_Y = y;
											m_ElementSwappingPossible = true;
											return true;
										} else if(j == 2 && x < 8 && m_Elements[x + 3, y].GetElementType() == m_Elements[x + i, y].GetElementType()) {
											m_ElementMayBeSwapped_X = x + 3;
											m_ElementMayBeSwapped_Y = y;
											m_ElementSwappingPossible = true;
											return true;
										}
									}
								}
							} else {
								typesUntilNow.Add(m_Elements[x + i, y].GetElementType());
							}
						}
					}
				}
				// Vertical windows mirror the horizontal case, checking the columns on either side
				// of the gap and the cells just below or above the window.
				if(y + 2 <= 8) {
					//Vertical
					ArrayList typesUntilNow = new ArrayList();
					for(int i = 0; i < 3; i++) {
						if(m_Elements[x, y + i].GetElementType() != 0 && m_Elements[x, y + i].GetElementType() != 10 && m_Elements[x,y+i].GetElementType() != 12) {
							if(typesUntilNow.Contains(m_Elements[x, y + i].GetElementType())) {
								//Found match
								for(int j = 0; j < 3; j++) {
									if(m_Elements[x, y + j].GetElementType() != m_Elements[x, y + i].GetElementType()) {
										if(x > 0 && m_Elements[x - 1, y + j].GetElementType() == m_Elements[x, y + i].GetElementType()) {
											m_ElementMayBeSwapped_X = x - 1;
											m_ElementMayBeSwapped_Y = y + j;
											m_ElementSwappingPossible = true;
											return true;
										} else if(x < 10 && m_Elements[x + 1, y + j].GetElementType() == m_Elements[x, y + i].GetElementType()) {
											m_ElementMayBeSwapped_X = x + 1;
											m_ElementMayBeSwapped_Y = y + j;
											m_ElementSwappingPossible = true;
											return true;
										} else if(j == 0 && y > 0 && m_Elements[x, y - 1].GetElementType() == m_Elements[x, y + i].GetElementType()) {
											m_ElementMayBeSwapped_X = x;
											m_ElementMayBeSwapped_Y = y - 1;
											m_ElementSwappingPossible = true;
											return true;
										} else if(j == 2 && y < 6 && m_Elements[x, y + 3].GetElementType() == m_Elements[x, y + i].GetElementType()) {
											m_ElementMayBeSwapped_X = x;
											m_ElementMayBeSwapped_Y = y + 3;
											m_ElementSwappingPossible = true;
											return true;
										}
									}
								}
							} else {
								typesUntilNow.Add(m_Elements[x, y + i].GetElementType());
							}
						}
					}
				}
			}
		}
		
		m_ElementSwappingPossible = false;
		return false;
	}
	
	/// <summary>
	/// Moves the timer start later by TIME_INC_PER_STOPWATCH, capped at now so the bar cannot go
	/// above full. Example: start 100, now 105 and bonus 10 give 110, which is capped to 105,
	/// restoring the full limit.
	/// </summary>
	private void AddOneStopWatchToTime() {
		m_TimeBarStartTime += GlobalDefines.TIME_INC_PER_STOPWATCH;
		if(m_TimeBarStartTime > Time.time) {
			m_TimeBarStartTime = Time.time;
		}
	}
	
	/// <summary>
	/// Clears match progress and the undo history. CreateField calls it before
	/// SaveSnapshotToHistory so the new board fills slot 0.
	/// </summary>
	private void ResetField() {
		m_MatchedElements = 0;
		m_Matched7thElements = 0;
		
		UpdateNumberOfElements();
		
		m_HistoryIndex = 0;
	}
	
	/// <summary>
	/// Creates one empty element (type 0) per cell at its grid position and overwrites the array
	/// references. Earlier objects are not destroyed here; MakeReset destroys them before
	/// rebuilding.
	/// </summary>
	private void InitiateElements() {
		for(int x = 0; x < GlobalDefines.NUMBER_OF_COLS; x++) {
			for(int y = 0; y < GlobalDefines.NUMBER_OF_ROWS; y++) {
				GameObject newIngameElement = (GameObject) GameObject.Instantiate(ElementPrefab);
				newIngameElement.name = "Ingame_Element_" + x + "_" + y;
				newIngameElement.transform.parent = IngameFrame.transform;
				newIngameElement.transform.localPosition = new Vector3(GlobalDefines.FIRST_COL_X_POS + GlobalDefines.COL_SPACING * x, GlobalDefines.FIRST_ROW_Y_POS + GlobalDefines.ROW_SPACING * y, 0.001f * (x*y));
				
				newIngameElement.GetComponent<IngameElement>().SetElementType(0);
				
				m_Elements[x, y] = newIngameElement.GetComponent<IngameElement>();
				m_ElementIsResting[x, y] = true;
				
				m_WhiteTiles[x, y] = false;
			}
		}
	}
	
	/// <summary>
	/// Starts a round on an already built field. It clears the quit, pause and reset flags, sets up
	/// the bars from the game mode, hides both texts and starts the idle clock so hints and finish
	/// checks wait from now.
	/// </summary>
	public void StartIngame() {
		m_IsIngame = true;
		m_QuitIngame = false;
		m_IsPaused = false;
		m_HasResetted = false;
		
		ResetTimeAndProgressBar();
		
		m_NoMovesText.renderer.enabled = false;
		m_TimesUpText.renderer.enabled = false;
		
		m_LastActionTime = Time.time;
	}
	
	/// <summary>
	/// Stops the round and calls StopExisting on every element; StopIngame only clears the flag and
	/// leaves the elements.
	/// </summary>
	public void EndIngame() {
		m_IsIngame = false;
		
		for(int x = 0; x < GlobalDefines.NUMBER_OF_COLS; x++) {
			for(int y = 0; y < GlobalDefines.NUMBER_OF_ROWS; y++) {
				m_Elements[x,y].StopExisting();
			}
		}
	}
	
	public bool IsIngame() {
		return m_IsIngame;
	}
	
	/// <summary>
	/// The point bar is visible only for OBJECTIVE_ALL_MATCHES and OBJECTIVE_7TH_MATCHES. The time
	/// bar and its clock appear only when the mode has a limit (remaining time not -1), and in that
	/// case the timer starts now.
	/// </summary>
	private void ResetTimeAndProgressBar() {
		if(m_CurrentGameMode.GetObjective() == GameMode.OBJECTIVE_ALL_MATCHES) {
			m_PointBar.gameObject.renderer.enabled = true;
			m_PointBar.ChangePercentage(0.0f);
			m_PointBarMode = POINTBAR_ALLMATCHES;
		} else if(m_CurrentGameMode.GetObjective() == GameMode.OBJECTIVE_7TH_MATCHES) {
			m_PointBar.gameObject.renderer.enabled = true;
			m_PointBar.ChangePercentage(0.0f);
			m_PointBarMode = POINTBAR_7THMATCHES;
		} else {
			m_PointBar.gameObject.renderer.enabled = false;
			m_PointBar.ChangePercentage(0.0f);
			m_PointBarMode = POINTBAR_HIDDEN;
		}
		
		if(m_CurrentGameMode.GetRemainingTime() != -1) {
			m_TimeBar.gameObject.renderer.enabled = true;
			m_TimeBar.gameObject.transform.FindChild("Ingame_TimeBar_Clock").renderer.enabled = true;
			m_TimeBar.ChangePercentage(1.0f);
			m_TimeBarStartTime = Time.time;
		} else {
			m_TimeBar.gameObject.renderer.enabled = false;
			m_TimeBar.gameObject.transform.FindChild("Ingame_TimeBar_Clock").renderer.enabled = false;
			m_TimeBar.ChangePercentage(0.0f);
		}
	}
	
	public void StopIngame() {
		m_IsIngame = false;
	}
	
	public void SetGameMode(GameMode gameMode) {
		m_CurrentGameMode = gameMode;
	}
	
	/// <summary>
	/// Fills the board column by column with rows ascending, drawing random types and redrawing
	/// while a draw would complete a run of three. Cells not yet filled are still type 0, so in
	/// effect only pieces to the left and below are checked.
	/// </summary>
	public void CreateFieldRandom() {
		InitiateElements();
		
		for(int x = 0; x < GlobalDefines.NUMBER_OF_COLS; x++) {
			for(int y = 0; y < GlobalDefines.NUMBER_OF_ROWS; y++) {
				if(m_CurrentGameMode.GetObjective() == GameMode.OBJECTIVE_7TH_DOWN) {
					// In OBJECTIVE_7TH_DOWN the top cell of column 5 is fixed to type 7 without
					// the run check.
					if(x == 5 && y == 8) {
						m_Elements[x,y].SetElementType(7);
						RefreshSprite(x, y, 7);
					} else {
						int newElemIdx = GetRandomElementMatchingGameMode(false);
						
						while(CheckIfElementWouldMakeThreeInARow(x, y, newElemIdx)) {
							newElemIdx = GetRandomElementMatchingGameMode(false);
						}
						
						m_Elements[x, y].SetElementType(newElemIdx);
						RefreshSprite(x, y, newElemIdx);
					}
				} else {
					int newElemIdx = GetRandomElementMatchingGameMode(false);
					
					while(CheckIfElementWouldMakeThreeInARow(x, y, newElemIdx)) {
						newElemIdx = GetRandomElementMatchingGameMode(false);
					}
					
					m_Elements[x, y].SetElementType(newElemIdx);
					RefreshSprite(x, y, newElemIdx);
				}
			}
		}
	}
	
	/// <summary>
	/// Creates an element for (col, row), placed deletedRowsUnderneath rows above its cell so it
	/// can fall into place. The type is random unless the mode forbids new pieces; then the cell is
	/// left empty as type 0, which RefreshSprite hides.
	/// </summary>
	public void SpawnNewElement(int col, int row, int deletedRowsUnderneath) {
		GameObject newIngameElement = (GameObject) GameObject.Instantiate(ElementPrefab);
		newIngameElement.name = "Ingame_Element_" + col + "_" + row;
		newIngameElement.transform.parent = IngameFrame.transform;
		newIngameElement.transform.localPosition = new Vector3(GlobalDefines.FIRST_COL_X_POS + GlobalDefines.COL_SPACING * col, GlobalDefines.FIRST_ROW_Y_POS + GlobalDefines.ROW_SPACING * (row+deletedRowsUnderneath), 0.001f * (col*row));
		
		if(m_CurrentGameMode.MayNewElementsFallIn()) {
			newIngameElement.GetComponent<IngameElement>().SetElementType(GetRandomElementMatchingGameMode(true));
		} else {
			newIngameElement.GetComponent<IngameElement>().SetElementType(0);
		}
		
		m_Elements[col, row] = newIngameElement.GetComponent<IngameElement>();
		
		RefreshSprite(col, row, m_Elements[col, row].GetElementType());
	}
	
	/// <summary>
	/// Builds a fresh field and resets everything tied to the old one. ResetField must empty the
	/// history before SaveSnapshotToHistory stores this board in slot 0, and the counts, tiles and
	/// move check must be current before play starts.
	/// </summary>
	public void CreateField() {
		if(m_CurrentGameMode.HasPredefined()) {
			CreateFieldFromFile(m_CurrentGameMode.GetMap());
		} else {
			CreateFieldRandom();
		}
		
		ResetField();
		
		SetupWhiteTiles();
		
		UpdateNumberOfElements();
		
		ResetHint();
		
		UpdateElementsThatMayBeSwapped();
		
		SaveSnapshotToHistory();
		
		// The old highlighter, if it still exists, is unchosen before a new one is created and
		// placed on column 5, row 4.
		if(m_ChosenHighlighter != null) {
			m_ChosenHighlighter.GetComponent<IngameChosenElement>().Unchosen();
		}
		
		m_ChosenElementCol = 5;
		m_ChosenElementRow = 4;
		
		m_ChosenHighlighter = (GameObject) Instantiate(ChosenElementPrefab, new Vector3(0.0f, 0.0f, -100.0f), Quaternion.identity);
		
		if(m_Elements[m_ChosenElementCol, m_ChosenElementRow].gameObject != null) {
			m_ChosenHighlighter.transform.parent = m_Elements[m_ChosenElementCol, m_ChosenElementRow].gameObject.transform;
			m_ChosenHighlighter.transform.localPosition = new Vector3(0.0f, 0.0f, -1.0f);
		}
		
		m_OUYA_Ingame = true;
	}
	
	/// <summary>
	/// Mirrors m_WhiteTiles onto the scene tiles. Each object named "Row_" plus the row index has
	/// children taken as the columns in order, and each child is shown while its flag is set.
	/// </summary>
	private void UpdateWhiteTiles() {
		if(m_CurrentGameMode.HasBack()) {
			for(int y = 0; y < GlobalDefines.NUMBER_OF_ROWS; y++) {
				GameObject currentRow = GameObject.Find("Row_" + y);
			
				for(int x = 0; x < currentRow.transform.GetChildCount(); x++) {
					currentRow.transform.GetChild(x).renderer.enabled = m_WhiteTiles[x,y];
				}
			}
		}
	}
	
	/// <summary>
	/// Initialises tile flags and visibility from the mode's layout, tinted white at 90 percent
	/// opacity, or clears all tiles in modes without a background.
	/// </summary>
	private void SetupWhiteTiles() {
		if(m_CurrentGameMode.HasBack()) {
			for(int y = 0; y < GlobalDefines.NUMBER_OF_ROWS; y++) {
				GameObject currentRow = GameObject.Find("Row_" + y);
				
				for(int x = 0; x < currentRow.transform.GetChildCount(); x++) {
					currentRow.transform.GetChild(x).renderer.enabled = m_CurrentGameMode.GetBckTileWhite(x, y);
					m_WhiteTiles[x,y] = m_CurrentGameMode.GetBckTileWhite(x, y);
					
					currentRow.transform.GetChild(x).GetComponent<tk2dSprite>().color = new Color(1.0f, 1.0f, 1.0f, 0.9f);
				}
			}
		} else {
			for(int y = 0; y < GlobalDefines.NUMBER_OF_ROWS; y++) {
				GameObject currentRow = GameObject.Find("Row_" + y);
				
				for(int x = 0; x < currentRow.transform.GetChildCount(); x++) {
					m_WhiteTiles[x,y] = false;
					currentRow.transform.GetChild(x).renderer.enabled = false;
				}
			}
		}
	}
	
	/// <summary>
	/// Recounts from scratch the non-empty cells, the cells of types 10, 7, 9 and 12, and the lit
	/// tiles.
	/// </summary>
	private void UpdateNumberOfElements() {
		m_NumberOfElements = 0;
		m_NumberOfRocks = 0;
		m_NumberOf7ths = 0;
		m_NumberOfCores = 0;
		m_NumberOfLocks = 0;
		m_NumberOfWhiteTiles = 0;
		
		for(int x = 0; x < GlobalDefines.NUMBER_OF_COLS; x++) {
			for(int y = 0; y < GlobalDefines.NUMBER_OF_ROWS; y++) {
				if(m_Elements[x,y].GetElementType() != 0) {
					m_NumberOfElements++;
				}
 				if(m_Elements[x,y].GetElementType() == 10) {
					m_NumberOfRocks++;
				}
				if(m_Elements[x,y].GetElementType() == 7) {
					m_NumberOf7ths++;
				}
				if(m_Elements[x,y].GetElementType() == 9) {
					m_NumberOfCores++;
				}
				if(m_Elements[x,y].GetElementType() == 12) {
					m_NumberOfLocks++;
				}
				if(m_WhiteTiles[x,y]) {
					m_NumberOfWhiteTiles++;
				}
			}
		}
	}
	
	/// <summary>
	/// Reads a text resource holding one integer type per line. Within each column the rows run
	/// from 8 down to 0, so the file lists every column top to bottom, first column first. A
	/// missing resource only logs a warning and leaves every cell at type 0; a short file or a
	/// non-numeric line makes int.Parse throw.
	/// </summary>
	private void CreateFieldFromFile(string fileAsString) {
		InitiateElements();
		
		TextAsset fileAsText = (TextAsset) Resources.Load(fileAsString);
		
		if(fileAsText != null) {
			StringReader fileAsReader = new StringReader(fileAsText.text);
			string line = string.Empty;
			
			for(int x = 0; x < GlobalDefines.NUMBER_OF_COLS; x++) {
				for(int y = 8; y >= 0; y--) {
					line = fileAsReader.ReadLine();
					
					m_Elements[x, y].SetElementType(int.Parse(line));
					
					RefreshSprite(x, y, m_Elements[x, y].GetElementType());
				}
			}
		} else {
			Debug.LogWarning("Could not find file: " + fileAsString);
		}
	}
	
	/// <summary>
	/// Tests whether elemIdx placed at (col, row) would be part of a run of three, looking two
	/// cells each way and ignoring whatever is at (col, row) now. Types 10 and 12 never match. Left
	/// and right share one counter, so one match on each side already gives 3; the vertical count
	/// starts over.
	/// </summary>
	private bool CheckIfElementWouldMakeThreeInARow(int col, int row, int elemIdx) {
		if(elemIdx == 10 || elemIdx == 12) {
			return false;
		}
		
		//Horizontal
		int oldRow = 1;
		bool stillFine = true;
		
		for(int i = 1; i < 3; i++) {
			if(stillFine && col - i >= 0) {
				if(m_Elements[col - i, row].GetElementType() == elemIdx) {
					oldRow++;
				} else {
					stillFine = false;
				}
			}
		}
		
		if(oldRow >= 3) {
			return true;
		}
		
		stillFine = true;
		for(int i = 1; i < 3; i++) {
			if(stillFine && col + i < GlobalDefines.NUMBER_OF_COLS) {
				if(m_Elements[col + i, row].GetElementType() == elemIdx) {
					oldRow++;
				} else {
					stillFine = false;
				}
			}
		}
		
		if(oldRow >= 3) {
			return true;
		}
		
		//Vertikal
		oldRow = 1;
		stillFine = true;
		
		for(int i = 1; i < 3; i++) {
			if(stillFine && row - i >= 0) {
				if(m_Elements[col, row - i].GetElementType() == elemIdx) {
					oldRow++;
				} else {
					stillFine = false;
				}
			}
		}
		
		if(oldRow >= 3) {
			return true;
		}
		
		stillFine = true;
		for(int i = 1; i < 3; i++) {
			if(stillFine && row + i < GlobalDefines.NUMBER_OF_ROWS) {
				if(m_Elements[col, row + i].GetElementType() == elemIdx) {
					oldRow++;
				} else {
					stillFine = false;
				}
			}
		}
		
		if(oldRow >= 3) {
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Moves the cursor one cell per directional press within columns 0 to 10 and rows 0 to 8.
	/// Pressing down in row 0 takes focus off the board by clearing m_OUYA_Ingame, and pressing up
	/// then returns it without moving the cursor.
	/// </summary>
	private void OUYAUpdateInput() {
		if(m_OUYA_Ingame) {
			//Left
			if(InputHelper.Instance.ControllerButtonDirLeft(0) && m_ChosenElementCol > 0) {
				m_ChosenElementCol--;
			}
				
			//Right
			if(InputHelper.Instance.ControllerButtonDirRight(0) && m_ChosenElementCol < 10) {
				m_ChosenElementCol++;
			}
				
			//Up
			if(InputHelper.Instance.ControllerButtonDirUp(0) && m_ChosenElementRow < 8) {
				m_ChosenElementRow++;
			}
			
			//Down
			if(InputHelper.Instance.ControllerButtonDirDown(0)) {
				if(m_ChosenElementRow > 0) {
					m_ChosenElementRow--;
				} else {
					m_OUYA_Ingame = false;
				}
			}
		} else {
			if(InputHelper.Instance.ControllerButtonDirUp(0)) {
				m_OUYA_Ingame = true;
			}
		}
	}
	
	/// <summary>
	/// Handles picking a cell. An empty or moving cell, or the current one, is ignored. An
	/// orthogonal neighbour is tried as a swap: legal swaps start opposite Swap animations, and
	/// refused ones play ShowErrorSwap and change nothing. Any other cell simply becomes the new
	/// cursor.
	/// </summary>
	private void ChooseNewElement(int chosenIdxCol, int chosenIdxRow) {
		if((m_ChosenElementCol == chosenIdxCol && m_ChosenElementRow == chosenIdxRow) || m_Elements[chosenIdxCol, chosenIdxRow].GetElementType() == 0) {
			return;
		}
		if(!m_Elements[chosenIdxCol, chosenIdxRow].IsResting()) {
			return;
		}
		if(m_Elements[chosenIdxCol, chosenIdxRow].GetElementType() == 0) {
			return;
		}
		
		bool wasSwapped = false;
		bool wasErrorSwapped = false;
		
		//Horizontal check
		if(m_ChosenElementCol == chosenIdxCol) {
			//Above
			if(m_ChosenElementRow == chosenIdxRow + 1) {
				if(CheckIfElementsMayBeSwapped(m_ChosenElementCol, m_ChosenElementRow, chosenIdxCol, chosenIdxRow)) {
					m_Elements[m_ChosenElementCol, m_ChosenElementRow].Swap(GlobalDefines.DIRECTION_S);
					m_Elements[chosenIdxCol, chosenIdxRow].Swap(GlobalDefines.DIRECTION_N);
					wasSwapped = true;
				} else {
					m_Elements[m_ChosenElementCol, m_ChosenElementRow].ShowErrorSwap(GlobalDefines.DIRECTION_S);
					m_Elements[chosenIdxCol, chosenIdxRow].ShowErrorSwap(GlobalDefines.DIRECTION_N);
					wasErrorSwapped = true;
				}
				//swap with above
			}
			
			//Under
			if(m_ChosenElementRow == chosenIdxRow - 1) {
				if(CheckIfElementsMayBeSwapped(m_ChosenElementCol, m_ChosenElementRow, chosenIdxCol, chosenIdxRow)) {
					m_Elements[m_ChosenElementCol, m_ChosenElementRow].Swap(GlobalDefines.DIRECTION_N);
					m_Elements[chosenIdxCol, chosenIdxRow].Swap(GlobalDefines.DIRECTION_S);
					wasSwapped = true;
				} else {
					m_Elements[m_ChosenElementCol, m_ChosenElementRow].ShowErrorSwap(GlobalDefines.DIRECTION_N);
					m_Elements[chosenIdxCol, chosenIdxRow].ShowErrorSwap(GlobalDefines.DIRECTION_S);
					wasErrorSwapped = true;
				}
			}
		}
		
		//Vertical check
		if(m_ChosenElementRow == chosenIdxRow) {
			//right
			if(m_ChosenElementCol == chosenIdxCol + 1) {
				if(CheckIfElementsMayBeSwapped(m_ChosenElementCol, m_ChosenElementRow, chosenIdxCol, chosenIdxRow)) {
					m_Elements[m_ChosenElementCol, m_ChosenElementRow].Swap(GlobalDefines.DIRECTION_W);
					m_Elements[chosenIdxCol, chosenIdxRow].Swap(GlobalDefines.DIRECTION_E);
					wasSwapped = true;
				} else {
					m_Elements[m_ChosenElementCol, m_ChosenElementRow].ShowErrorSwap(GlobalDefines.DIRECTION_W);
					m_Elements[chosenIdxCol, chosenIdxRow].ShowErrorSwap(GlobalDefines.DIRECTION_E);
					wasErrorSwapped = true;
				}
			}
			
			//left
			if(m_ChosenElementCol == chosenIdxCol - 1) {
				if(CheckIfElementsMayBeSwapped(m_ChosenElementCol, m_ChosenElementRow, chosenIdxCol, chosenIdxRow)) {
					m_Elements[m_ChosenElementCol, m_ChosenElementRow].Swap(GlobalDefines.DIRECTION_E);
					m_Elements[chosenIdxCol, chosenIdxRow].Swap(GlobalDefines.DIRECTION_W);
					wasSwapped = true;
				} else {
					m_Elements[m_ChosenElementCol, m_ChosenElementRow].ShowErrorSwap(GlobalDefines.DIRECTION_E);
					m_Elements[chosenIdxCol, chosenIdxRow].ShowErrorSwap(GlobalDefines.DIRECTION_W);
					wasErrorSwapped = true;
				}
			}
		}
		
		if(wasErrorSwapped) {
			return;
		}
		
		// After a legal swap the undo snapshot is taken first, then the array references are
		// exchanged to match the animation. The cursor indices stay put, so the cursor now sits on
		// the other element.
		if(wasSwapped) {
			SaveSnapshotToHistory();
			
			IngameElement firstElemHelper = m_Elements[m_ChosenElementCol, m_ChosenElementRow];
			IngameElement secondElemHelper = m_Elements[chosenIdxCol, chosenIdxRow];
			m_Elements[m_ChosenElementCol, m_ChosenElementRow] = secondElemHelper;
			m_Elements[chosenIdxCol, chosenIdxRow] = firstElemHelper;
		} else {
			// A pick that is not adjacent moves the cursor and its highlighter without any swap.
			m_ChosenElementCol = chosenIdxCol;
			m_ChosenElementRow = chosenIdxRow;
			
			m_ChosenHighlighter.transform.parent = m_Elements[chosenIdxCol, chosenIdxRow].gameObject.transform;
			m_ChosenHighlighter.transform.localPosition = new Vector3(0.0f, 0.0f, -1.0f);
		}
	}
	
	/// <summary>
	/// Shows a hint when the mode has hints, a move exists, no hint is showing and
	/// TIME_TO_SHOW_HINT has passed since the last landing. The marker is created off-screen and
	/// then parented to the hint target. ResetHint, called after each match pass and undo, lets it
	/// appear again.
	/// </summary>
	private void UpdateHint() {
		if(m_CurrentGameMode.HasHint() && m_ElementSwappingPossible && !m_HintShowing && Time.time - m_LastActionTime > GlobalDefines.TIME_TO_SHOW_HINT) {
			//Show Hint
			if(m_HintHighlighter != null) {
				// A previous marker is unchosen before the next one is made.
				m_HintHighlighter.GetComponent<IngameChosenElement>().Unchosen();
			}
			
			m_HintHighlighter = (GameObject) Instantiate(ShouldBeChosenElementPrefab, new Vector3(-1000.0f, -1000.0f, -100.0f), Quaternion.identity);
			
			//Highlight m_ElementMayBeSwapped_X, m_ElementMayBeSwapped_Y
			
			m_HintHighlighter.transform.parent = m_Elements[m_ElementMayBeSwapped_X, m_ElementMayBeSwapped_Y].gameObject.transform;
			m_HintHighlighter.transform.localPosition = new Vector3(0.0f, 0.0f, -1.0f);
			
			m_HintShowing = true;
		}
	}
	
	private void ResetHint() {
		if(m_HintHighlighter != null) {
			m_HintHighlighter.GetComponent<IngameChosenElement>().Unchosen();
		}
		
		m_HintShowing = false;
	}
	
	/// <summary>
	/// Swaps the two array entries temporarily, checks whether either piece would then be in a run
	/// of three, and swaps back, leaving the board unchanged. If either cell is empty, the swap is
	/// not allowed.
	/// </summary>
	private bool CheckIfElementsMayBeSwapped(int elem01Col, int elem01Row, int elem02Col, int elem02Row) {
		if(m_Elements[elem01Col, elem01Row].GetElementType() == 0) {
			return false;
		}
		if(m_Elements[elem02Col, elem02Row].GetElementType() == 0) {
			return false;
		}
		
		IngameElement firstElemHelper = m_Elements[elem01Col, elem01Row];
		IngameElement secondElemHelper = m_Elements[elem02Col, elem02Row];
		
		m_Elements[elem01Col, elem01Row] = secondElemHelper;
		m_Elements[elem02Col, elem02Row] = firstElemHelper;
		
		bool success = false;
		
		if(CheckIfElementWouldMakeThreeInARow(elem01Col, elem01Row, m_Elements[elem01Col, elem01Row].GetElementType())) {
			success = true;
		} else if(CheckIfElementWouldMakeThreeInARow(elem02Col, elem02Row, m_Elements[elem02Col, elem02Row].GetElementType())) {
			success = true;
		}	
		
		m_Elements[elem01Col, elem01Row] = firstElemHelper;
		m_Elements[elem02Col, elem02Row] = secondElemHelper;
		
		return success;
	}
	
	/// <summary>
	/// Builds the pool of types the mode allows and picks one uniformly. Types 1 to 6 are always in
	/// it. Type 8 joins on 70 percent of calls, and type 10 on 40 percent, though for falling
	/// pieces only if the mode has falling rocks. Type 12 joins only in the initial fill. maxRandom
	/// tracks the pool size because Range's upper bound is exclusive. Example: with 8 drawn in and
	/// sevenths on, the pool is 1 to 6, 8 and 7, each with chance 1/8.
	/// </summary>
	private int GetRandomElementMatchingGameMode(bool flyingIn) {
		int maxRandom = 6; //1,2,3,4,5,6
		
		ArrayList possibleRandCombos = new ArrayList();
		
		for(int i = 1; i < 7; i++) {
			possibleRandCombos.Add(i);
		}
		
		if(m_CurrentGameMode.HasBomb() && UnityEngine.Random.value > 0.3f) {
			maxRandom++;
			possibleRandCombos.Add(8);
		}
		
		if(m_CurrentGameMode.HasRocks() && UnityEngine.Random.value > 0.6f) {
			if(flyingIn) {
				if(m_CurrentGameMode.HasFallInRocks()) {
					maxRandom++;
					possibleRandCombos.Add(10);
				}
			} else {
				maxRandom++;
				possibleRandCombos.Add(10);
			}
		}
		
		if(m_CurrentGameMode.HasSeventh()) {
			maxRandom++;
			possibleRandCombos.Add(7);
		}
		
		if(m_CurrentGameMode.HasKeysAndLocks()) {
			if(flyingIn) {
				maxRandom++;
				possibleRandCombos.Add(11);
			} else {
				maxRandom += 2;
				possibleRandCombos.Add(11);
				possibleRandCombos.Add(12);
			}
		}
		
		if(m_CurrentGameMode.HasColorTNT()) {
			maxRandom++;
			possibleRandCombos.Add(18);
		}
		// Fuse modes add both 9 and 14.
		if(m_CurrentGameMode.HasFuse()) {
			maxRandom += 2;
			possibleRandCombos.Add(9);
			possibleRandCombos.Add(14);
		}
		if(m_CurrentGameMode.HasStopWatch()) {
			maxRandom++;
			possibleRandCombos.Add(13);
		}
		
		int random = ((int) possibleRandCombos.ToArray()[UnityEngine.Random.Range(0, maxRandom)]);
		
		// A draw of 18 becomes 18, 19, 20 or 21 with equal odds, so the four share one slot in the
		// pool.
		if(random == 18) {
			//Dynamite: 18/19/20/21
			float dynaRand = UnityEngine.Random.value;
			
			if(dynaRand < 0.25f) {
				return 18;
			} else if(dynaRand < 0.50f) {
				return 19;
			} else if(dynaRand < 0.75f) {
				return 20;
			} 
			
			return 21;
		}
		
		return random;
	}
	
	/// <summary>
	/// Sets the element's sprite by name from GetFileNameFromIdx and adds the matching particle
	/// child for types 8, 14 and 9. The child is looked up by name first, so repeated refreshes do
	/// not stack particles. Type 0 hides the renderer instead.
	/// </summary>
	private void RefreshSprite(int col, int row, int newElem) {
		if(newElem > 0) {
			m_Elements[col, row].gameObject.GetComponent<tk2dSprite>().spriteId = m_Elements[col, row].gameObject.GetComponent<tk2dSprite>().GetSpriteIdByName(GetFileNameFromIdx(newElem));
		
			if(newElem == 8) {
				Transform isThereParticles = m_Elements[col, row].gameObject.transform.FindChild("Ingame_Element_Bomb_Particles");
				
				if(isThereParticles == null) {
					GameObject particles = (GameObject) Instantiate(Elements_Bomb_Particles_Prefab);
					particles.name = "Ingame_Element_Bomb_Particles";
					particles.transform.parent = m_Elements[col, row].transform;
					particles.transform.localPosition = new Vector3(0.0f, 0.0f, -0.1f);
				}
			}
			if(newElem == 14) {
				Transform isThereParticles = m_Elements[col, row].gameObject.transform.FindChild("Ingame_Element_Fuse_Particles");
				
				if(isThereParticles == null) {
					GameObject particles = (GameObject) Instantiate(Elements_Fuse_Particles_Prefab);
					particles.name = "Ingame_Element_Fuse_Particles";
					particles.transform.parent = m_Elements[col, row].transform;
					particles.transform.localPosition = new Vector3(0.0f, 0.0f, -0.1f);
				}
			}
			if(newElem == 9) {
				Transform isThereParticles = m_Elements[col, row].gameObject.transform.FindChild("Ingame_Element_Core_Particles");
				
				if(isThereParticles == null) {
					GameObject particles = (GameObject) Instantiate(Elements_Core_Particles_Prefab);
					particles.name = "Ingame_Element_Core_Particles";
					particles.transform.parent = m_Elements[col, row].transform;
					particles.transform.localPosition = new Vector3(0.0f, 0.0f, -0.1f);
				}
			}
		} else {
			m_Elements[col, row].renderer.enabled = false;
		}
	}
	
	/// <summary>
	/// Maps each type to its sprite name; numbers without a case, such as 15 to 17, log a warning
	/// and map to "none".
	/// </summary>
	private string GetFileNameFromIdx(int idxInFile) {
		switch(idxInFile) {
			case 0:
				return "none";
			case 1:
				return "Item01_greensphere";
			case 2:
				return "Item08_bluesquare";
			case 3:
				return "Item09_purplediamond";
			case 4:
				return "Item15_redoctagon";
			case 5:
				return "Item17_bronzetriangle";
			case 6:
				return "Item05_goldbrick";
			case 7:
				return "Item16_greypentagon";
			case 8:
				return "Item02_bomb";
			case 9:
				return "Item03_blueglow";
			case 10:
				return "Item04_greystone";
			case 11:
				return "Item10_key";
			case 12:
				return "Item14_padlock";
			case 13:
				return "Item20_stopwatch";
			case 14:
				return "Item18_redglow";
			case 18:
				return "Item06_dynamitered";
			case 19:
				return "Item13_dynamitegreen";
			case 20:
				return "Item19_dynamiteblue";
			case 21:
				return "Item07_dynamiteyellow";
		}
		
		Debug.LogWarning("No matching element-file found");
		return "none";
	}
	
	/// <summary>
	/// The call is ignored while paused, so a second call neither fades again nor switches popups.
	/// The quit popup also takes board focus away, and HideQuitMessage gives it back.
	/// </summary>
	public void ShowQuitMessage() {
		if(!m_IsPaused) {
			m_QuitMessagePopUp.GetComponent<PopUpScroller>().StartFadingIn();
			m_IsPaused = true;
			m_ShowingTut = false;
			m_OUYA_Ingame = false;
		}
	}
	
	private void HideQuitMessage() {
		if(m_IsPaused) {
			m_QuitMessagePopUp.GetComponent<PopUpScroller>().StartFadingOut();
			m_IsPaused = false;
			m_ShowingTut = false;
			m_OUYA_Ingame = true;
		}
	}
	
	/// <summary>
	/// The tutorial popup pauses the game the same way but leaves m_OUYA_Ingame unchanged.
	/// UpdatePause closes it on the Ok button or any back input.
	/// </summary>
	public void ShowTutorialMessage() {
		if(!m_IsPaused) {
			m_TutorialMessagePopUp.GetComponent<PopUpScroller>().StartFadingIn();
			m_IsPaused = true;
			m_ShowingTut = true;
		}
	}
	
	private void HideTutorialMessage() {
		if(m_IsPaused) {
			m_TutorialMessagePopUp.GetComponent<PopUpScroller>().StartFadingOut();
			m_IsPaused = false;
			m_ShowingTut = false;
		}
	}
	
	public bool IsPaused() {
		return m_IsPaused;
	}
	
	public bool IsShowingTut() {
		return m_ShowingTut;
	}
	
	public bool IsOUYAIngame() {
		return m_OUYA_Ingame;
	}
}
