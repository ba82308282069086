/*
 * Gathers the game's input queries in one component that persists across scene loads: clicks and
 * swipes measured in the tk2dCamera's world units, a shared on-screen keyboard, and eight-way
 * gamepad directions and face buttons. ClickedArea records where the left button went down. The
 * Did*Drag checks compare that point with the release point, in the frame the button comes up,
 * before LateUpdate clears the drag flag. Gamepad queries share one timestamp that any query
 * reporting input stamps, and Update then blocks every gamepad query for
 * OUYA_CONTROLLER_INPUT_WAITTIME seconds, so held input repeats at a limited rate.
 */
using UnityEngine;
using System;

public class InputHelper : MonoBehaviour {

    /// <summary>
    /// Cached camera used for screen-to-world conversion; GetCamera looks it up again by name
    /// whenever this reads as null, for example after the referenced object was destroyed.
    /// </summary>
    private GameObject m_Camera;
    
    /// <summary>
    /// Single keyboard shared by every caller of the static keyboard methods; it stays null until
    /// ShowOnScreenKeyboard first opens one.
    /// </summary>
    private static TouchScreenKeyboard onscreenKeys;

    // dragging
    private bool m_IsDragging;
    /// <summary>
    /// Pointer position, in camera world units, at the last press seen by ClickedArea; the Did*Drag
    /// methods measure swipes from this point.
    /// </summary>
    private Vector2 m_DraggingStart;

    // OUYA stuff
    private bool m_OUYACtrlLock;
    /// <summary>
    /// Minimum gap in seconds between two accepted gamepad inputs; being public static, changing it
    /// alters the repeat rate of every gamepad query at once.
    /// </summary>
    public static float OUYA_CONTROLLER_INPUT_WAITTIME = 0.2f;     // seconds
    /// <summary>
    /// Time.time of the most recent gamepad query that reported input; starting at 0 means gamepad
    /// input is also blocked during the first 0.2 seconds of play.
    /// </summary>
    private float m_OUYACtrlLockTime;
    private GameManager m_GameManager;
    
    // Use this for initialization
    void Start () {
	    m_Camera = GameObject.Find( "tk2dCamera" );
        m_IsDragging = false;
        m_DraggingStart = new Vector2( 0, 0 );

        m_OUYACtrlLockTime = 0.0f;
        m_OUYACtrlLock = false;

        m_GameManager = GameObject.Find( "GameManager" ).GetComponent<GameManager>();
    }

    void Awake() {
        // Surviving scene loads keeps the drag and lock state alive, and registering the instance
        // here lets Instance return this component without a name lookup for any script's Start.
        DontDestroyOnLoad( transform.gameObject );
        instance = this;
    }

    // Update is called once per frame
	void Update () {
        // The lock is recomputed once per frame, so a query that stamps the time mid-frame does
        // not block other queries in that same frame; from the next frame on, all gamepad queries
        // return nothing until more than 0.2 s have passed. Example: input accepted at 10.00 s
        // keeps queries blocked in frames up to 10.20 s.
        if( Time.time - m_OUYACtrlLockTime > OUYA_CONTROLLER_INPUT_WAITTIME ) {
            m_OUYACtrlLock = false;
        }
        else {
            m_OUYACtrlLock = true;
        }
	}

    void LateUpdate() {
        // LateUpdate runs after every Update, so scripts calling Did*Drag from their Update still
        // see m_IsDragging set in the frame the button is released; only afterwards is it cleared.
        if( !Input.GetMouseButton( 0 ) ) {
            m_IsDragging = false;
        }
    }

    public static bool AndroidBackButtonHit() {
        // Unity reports the Android back key as Escape; this is true only in the frame the key
        // goes down.
        return Input.GetKeyDown( KeyCode.Escape );
    }

    // on screen keyboard stuff

    // show a new keyboard. requires an input string that is the current text in it
    public static void ShowOnScreenKeyboard( string textInKeyboard ) {

        // if there is no keyboard yet, just display a new one
        if( onscreenKeys == null ) {
            // Opens a default keyboard with autocorrection, multiline and secure input all turned
            // off.
            onscreenKeys = TouchScreenKeyboard.Open( textInKeyboard, TouchScreenKeyboardType.Default, false, false, false );
        }
        else {
            // open a new one IF THE CURRENT ONE IS NOT ACTIVE ANYMORE
            if( !onscreenKeys.active ) {
                // While the current keyboard is still active the call does nothing and
                // textInKeyboard is ignored; only an inactive keyboard is replaced.
                onscreenKeys = TouchScreenKeyboard.Open( textInKeyboard, TouchScreenKeyboardType.Default, false, false, false );
            }
        }
    }

    public static void HideOnScreenKeyboard() {
    }

    // check if the keyboard was closed automatically
    public static bool OnScreenKeyboardWasClosed() {
        return !onscreenKeys.active;
    }

    // get the contents of the current keyboard
    public static String GetOnScreenKeyboardInput() {

        // Returns an empty string rather than null before any keyboard was opened, so callers can
        // use the result directly.
        if( onscreenKeys != null ) {
            return onscreenKeys.text;
        }
        return String.Empty;

    }

    public static TouchScreenKeyboard GetOnScreenKeyboard() {
        return onscreenKeys;
    }

    // Force the current keyboard to have only a certain number of characters
    // useful for getting save names, since they has to be only so long
    public static void ForceOnScreenKeyboardMaxChars( int numberOfChars ) {

        if( onscreenKeys == null ) {
            return;
        }

        // Trims the keyboard text in place; example: "ABCDEFGHIJ" with numberOfChars 8 becomes
        // "ABCDEFGH". Calling this every frame keeps typed text from growing past the limit.
        // numberOfChars must not be negative, since Substring would then throw.
        if( onscreenKeys.text.Length > numberOfChars ) {
            onscreenKeys.text = onscreenKeys.text.Substring( 0, numberOfChars );
        }

    }

    public static void ClearOnScreenKeyboard() {

        if( onscreenKeys != null ) {
            onscreenKeys.text = String.Empty;
        }
    }

    // checker if an area was clicked
    public bool ClickedArea( Vector2 pos, Vector2 size ) {
        // Only the frame the left button goes down counts, so holding the button does not report
        // repeated clicks.
        if( Input.GetMouseButtonDown( 0 ) ) {
            Vector2 mousePos = GetMouseScreenPosition();
            // keep track of starting position IF ON CLICK
            m_DraggingStart = mousePos;
            m_IsDragging = true;
            // All four bounds are strict. Example: pos (100,50), size (200,40) accepts (150,60)
            // but rejects (100,60) and (300,60).
            if( mousePos.x > pos.x && mousePos.x < ( pos.x + size.x ) &&
                mousePos.y > pos.y && mousePos.y < ( pos.y + size.y ) ) {
                return true;
            }
        }
        return false;
    }


    public Vector2 GetMouseScreenPosition() {
        // Input.mousePosition reaches the camera with z 0, because the Vector2 parameter drops z,
        // and the result is in world units rather than pixels, so areas given to ClickedArea and
        // Did*Drag must use those units too.
        Vector3 convertedMousePos = ConvertScreenTo2DToolkitViewport( Input.mousePosition );
        // convert the 3d coordinates that have z 0 into 2d vectors
        return new Vector2( convertedMousePos.x,
                          convertedMousePos.y );
    }

    public Vector3 ConvertScreenTo2DToolkitViewport( Vector2 pos ) {
        return GetCamera().camera.ScreenToWorldPoint( pos );
    }

    public GameObject GetCamera() {
        if( m_Camera == null ) {
            m_Camera = GameObject.Find( "tk2dCamera" );
        }
        return m_Camera;
    }

    
    // OUYA stuff

    private int ControllerButtonDir( int playerId ) {
        // While locked, no direction is reported and the timestamp is left alone.
        if( m_OUYACtrlLock ) {
            return 0;
        }

        int buttonPressedAngle = 0;
        float axisX = GamepadInput.GamePad.GetAxis( GamepadInput.GamePad.Axis.LeftStick, (GamepadInput.GamePad.Index)playerId ).x;
        float axisY = GamepadInput.GamePad.GetAxis( GamepadInput.GamePad.Axis.LeftStick, (GamepadInput.GamePad.Index)playerId ).y;
        Vector2 axis = new Vector2( axisX, axisY );

        // dead area
        if( axis.x <= 0.25f && axis.x >= -0.25f &&
            axis.y <= 0.25f && axis.y >= -0.25f ) {
                buttonPressedAngle = 0;
        }
        else {
            // The stick is read first, and both axes within ±0.25 count as centred (a square dead
            // zone). Outside it, the angle in degrees goes to GlobalDefines.GetAngleDirection;
            // Atan2 gives -180..180 with 0 pointing right, so a full-up stick (0,1) passes 90 and
            // full down passes -90.
            buttonPressedAngle = GlobalDefines.GetAngleDirection( Mathf.Rad2Deg * Mathf.Atan2( axis.y, axis.x ) );
        }
        
        // The d-pad is consulted only when the stick gave 0, so the stick wins when both are used;
        // 0 means no direction throughout.
        GamepadInput.GamepadState myButton = GamepadInput.GamePad.GetState( (GamepadInput.GamePad.Index)playerId, false );
        if( buttonPressedAngle == 0 ) {
            // Excluding Left here lets Up+Left fall through to the last branch and give NW.
            // Traces: Up+Right gives NE, Right+Down gives SE, Down+Left gives SW, Left+Up gives
            // NW.
            if( myButton.Up && !myButton.Left ) {
                if( myButton.Right ) {
                    buttonPressedAngle = GlobalDefines.DIRECTION_02_NE;
                }
                else {
                    buttonPressedAngle = GlobalDefines.DIRECTION_01_N;
                }
            }
            else if( myButton.Right ) {
                if( myButton.Down ) {
                    buttonPressedAngle = GlobalDefines.DIRECTION_04_SE;
                }
                else {
                    buttonPressedAngle = GlobalDefines.DIRECTION_03_E;
                }
            }
            else if( myButton.Down ) {
                if( myButton.Left ) {
                    buttonPressedAngle = GlobalDefines.DIRECTION_06_SW;
                }
                else {
                    buttonPressedAngle = GlobalDefines.DIRECTION_05_S;
                }
            }
            else if( myButton.Left ) {
                if( myButton.Up ) {
                    buttonPressedAngle = GlobalDefines.DIRECTION_08_NW;
                }
                else {
                    buttonPressedAngle = GlobalDefines.DIRECTION_07_W;
                }
            }
        }
        
        // Only a real direction stamps the lock time, so a centred stick leaves other queries
        // unblocked.
        if( buttonPressedAngle != 0 ) {
            m_OUYACtrlLockTime = Time.time;
        }
        return buttonPressedAngle;
    }
    /// <summary>
    /// Same stick handling as ControllerButtonDir but on the right stick and without the d-pad
    /// fallback. It shares the lock and timestamp, so right-stick input also blocks left-stick and
    /// button queries for the wait time.
    /// </summary>
    private int RightStickButtonDir( int playerId ) {
        if( m_OUYACtrlLock ) {
            return 0;
        }

        int buttonPressedAngle = 0;
        float axisX = GamepadInput.GamePad.GetAxis( GamepadInput.GamePad.Axis.RightStick, (GamepadInput.GamePad.Index)playerId ).x;
        float axisY = GamepadInput.GamePad.GetAxis( GamepadInput.GamePad.Axis.RightStick, (GamepadInput.GamePad.Index)playerId ).y;
        Vector2 axis = new Vector2( axisX, axisY );

        // dead area
        if( axis.x <= 0.25f && axis.x >= -0.25f &&
            axis.y <= 0.25f && axis.y >= -0.25f ) {
                buttonPressedAngle = 0;
        }
        else {
            buttonPressedAngle = GlobalDefines.GetAngleDirection( Mathf.Rad2Deg * Mathf.Atan2( axis.y, axis.x ) );
        }
        
        if( buttonPressedAngle != 0 ) {
            m_OUYACtrlLockTime = Time.time;
        }
        return buttonPressedAngle;
    }
    /// <summary>
    /// Left-stick-only variant of ControllerButtonDir; the LeftStickDid* methods check the d-pad
    /// separately.
    /// </summary>
    private int LeftStickButtonDir( int playerId ) {
        if( m_OUYACtrlLock ) {
            return 0;
        }

        int buttonPressedAngle = 0;
        float axisX = GamepadInput.GamePad.GetAxis( GamepadInput.GamePad.Axis.LeftStick, (GamepadInput.GamePad.Index)playerId ).x;
        float axisY = GamepadInput.GamePad.GetAxis( GamepadInput.GamePad.Axis.LeftStick, (GamepadInput.GamePad.Index)playerId ).y;
        Vector2 axis = new Vector2( axisX, axisY );

        // dead area
        if( axis.x <= 0.25f && axis.x >= -0.25f &&
            axis.y <= 0.25f && axis.y >= -0.25f ) {
                buttonPressedAngle = 0;
        }
        else {
            buttonPressedAngle = GlobalDefines.GetAngleDirection( Mathf.Rad2Deg * Mathf.Atan2( axis.y, axis.x ) );
        }
        
        if( buttonPressedAngle != 0 ) {
            m_OUYACtrlLockTime = Time.time;
        }
        return buttonPressedAngle;
    }
        
    /// <summary>
    /// True only while A is held and the lock is open, so a held button reports true again roughly
    /// every 0.2 s.
    /// </summary>
    public bool ControllerButtonAccept( int playerId ) {
        if( m_OUYACtrlLock ) {
            return false;
        }
        GamepadInput.GamepadState myButton = GamepadInput.GamePad.GetState( (GamepadInput.GamePad.Index)playerId, false );

        if( myButton.A ) {
            m_OUYACtrlLockTime = Time.time;
            return true;
        }
        return false;
    }
    public bool ControllerButtonBack( int playerId ) {
        if( m_OUYACtrlLock ) {
            return false;
        }
        GamepadInput.GamepadState myButton = GamepadInput.GamePad.GetState( (GamepadInput.GamePad.Index)playerId, false );

        if( myButton.B ) {
            m_OUYACtrlLockTime = Time.time;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same pattern as ControllerButtonAccept, but for the Y button.
    /// </summary>
    public bool ControllerButtonSkip( int playerId ) {
        if( m_OUYACtrlLock ) {
            return false;
        }
        GamepadInput.GamepadState myButton = GamepadInput.GamePad.GetState( (GamepadInput.GamePad.Index)playerId, false );

        if( myButton.Y ) {
            m_OUYACtrlLockTime = Time.time;
            return true;
        }

        return false;
    }

    // check the skip button of all players
    public bool ControllerButtonSkip() {
        // Checks gamepad indices 1 to 4 and stops at the first that reports Y; later pads are not
        // read in that call.
        for( int playerId = 1; playerId <= 4; playerId++ ) {
            if( ControllerButtonSkip( playerId ) ) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Diagonals count for both neighbouring directions: NE satisfies both Up and Right. Each of
    /// these four checks reads the controller anew, and because the lock only updates in Update,
    /// checking Up and then Right in one frame can both succeed.
    /// </summary>
    public bool ControllerButtonDirUp( int playerId ) {
        int buttonDir = ControllerButtonDir( playerId );
        return( ( buttonDir == GlobalDefines.DIRECTION_01_N ) ||
                ( buttonDir == GlobalDefines.DIRECTION_02_NE ) ||
                ( buttonDir == GlobalDefines.DIRECTION_08_NW ) );
    }

    public bool ControllerButtonDirRight( int playerId ) {
        int buttonDir = ControllerButtonDir( playerId );
        return( ( buttonDir == GlobalDefines.DIRECTION_03_E ) ||
                ( buttonDir == GlobalDefines.DIRECTION_02_NE ) ||
                ( buttonDir == GlobalDefines.DIRECTION_04_SE ) );
    }

    public bool ControllerButtonDirDown( int playerId ) {
        int buttonDir = ControllerButtonDir( playerId );
        return( ( buttonDir == GlobalDefines.DIRECTION_05_S ) ||
                ( buttonDir == GlobalDefines.DIRECTION_04_SE ) ||
                ( buttonDir == GlobalDefines.DIRECTION_06_SW ) );
    }
    
    public bool ControllerButtonDirLeft( int playerId ) {
        int buttonDir = ControllerButtonDir( playerId );
        return( ( buttonDir == GlobalDefines.DIRECTION_07_W ) ||
                ( buttonDir == GlobalDefines.DIRECTION_06_SW ) ||
                ( buttonDir == GlobalDefines.DIRECTION_08_NW ) );
    }

    /// <summary>
    /// Only succeeds in the release frame, while m_IsDragging is still set and the button is no
    /// longer held. The start point must lie inside the box, with the left, bottom and top edges
    /// excluded and the right edge included.
    /// </summary>
    public bool DidLeftDrag( int maximumDragHeight, int minimumDragLength, Vector2 startDraggingPos, Vector2 startDraggingSize ) {
        // check if started dragging inside the box
        if( m_IsDragging && !Input.GetMouseButton( 0 ) &&
            ( m_DraggingStart.x > startDraggingPos.x &&
              m_DraggingStart.y > startDraggingPos.y &&
              m_DraggingStart.x <= ( startDraggingPos.x + startDraggingSize.x ) &&
              m_DraggingStart.y < ( startDraggingPos.y + startDraggingSize.y ) ) ) {

            Vector2 mousePos = GetMouseScreenPosition();
            // Left swipe means vertical drift under maximumDragHeight, an end left of the start,
            // and a distance over minimumDragLength. Example: start (200,100), end (120,110),
            // height 30, length 50 gives drift 10 and distance 80, so true.
            if( Mathf.Abs( mousePos.y - m_DraggingStart.y ) < maximumDragHeight &&
                mousePos.x < m_DraggingStart.x &&
                Mathf.Abs( mousePos.x - m_DraggingStart.x ) > minimumDragLength ) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Mirror of DidLeftDrag that requires the end point to lie right of the start.
    /// </summary>
    public bool DidRightDrag( int maximumDragHeight, int minimumDragLength, Vector2 startDraggingPos, Vector2 startDraggingSize ) {
        // check if started dragging inside the box
        if( m_IsDragging && !Input.GetMouseButton( 0 ) &&
            ( m_DraggingStart.x > startDraggingPos.x &&
              m_DraggingStart.y > startDraggingPos.y &&
              m_DraggingStart.x <= ( startDraggingPos.x + startDraggingSize.x ) &&
              m_DraggingStart.y < ( startDraggingPos.y + startDraggingSize.y ) ) ) {

            Vector2 mousePos = GetMouseScreenPosition();
            if( Mathf.Abs( mousePos.y - m_DraggingStart.y ) < maximumDragHeight &&
                mousePos.x > m_DraggingStart.x &&
                Mathf.Abs( mousePos.x - m_DraggingStart.x ) > minimumDragLength ) {
                return true;
            }
        }
        return false;
    }

    public bool DidUpDrag( int maximumDragHeight, int minimumDragLength, Vector2 startDraggingPos, Vector2 startDraggingSize ) {
        // check if started dragging inside the box
        if( m_IsDragging && !Input.GetMouseButton( 0 ) &&
            ( m_DraggingStart.x > startDraggingPos.x &&
              m_DraggingStart.y > startDraggingPos.y &&
              m_DraggingStart.x <= ( startDraggingPos.x + startDraggingSize.x ) &&
              m_DraggingStart.y < ( startDraggingPos.y + startDraggingSize.y ) ) ) {
                
            Vector2 mousePos = GetMouseScreenPosition();

            // For vertical swipes, maximumDragHeight limits horizontal drift, and the end must
            // have a larger y than the start by more than minimumDragLength.
            if( Mathf.Abs( mousePos.x - m_DraggingStart.x ) < maximumDragHeight &&
                mousePos.y > m_DraggingStart.y &&
                Mathf.Abs(mousePos.y - m_DraggingStart.y) > minimumDragLength ) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Mirror of DidUpDrag where the end must have a smaller y.
    /// </summary>
    public bool DidDownDrag( int maximumDragHeight, int minimumDragLength, Vector2 startDraggingPos, Vector2 startDraggingSize ) {
        // check if started dragging inside the box
        if( m_IsDragging && !Input.GetMouseButton( 0 ) &&
            ( m_DraggingStart.x > startDraggingPos.x &&
              m_DraggingStart.y > startDraggingPos.y &&
              m_DraggingStart.x <= ( startDraggingPos.x + startDraggingSize.x ) &&
              m_DraggingStart.y < ( startDraggingPos.y + startDraggingSize.y ) ) ) {

            Vector2 mousePos = GetMouseScreenPosition();
            if( Mathf.Abs( mousePos.x - m_DraggingStart.x ) < maximumDragHeight &&
                mousePos.y < m_DraggingStart.y &&
                Mathf.Abs(mousePos.y - m_DraggingStart.y) > minimumDragLength ) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Reads the right stick of index 0, and only a pure W result counts, not NW or SW; it also
    /// returns false while the shared lock is on.
    /// </summary>
    public bool OUYADidLeftDrag() {
        return ( RightStickButtonDir( 0 ) == GlobalDefines.DIRECTION_07_W );
    }

    public bool OUYADidRightDrag() {
        return ( RightStickButtonDir( 0 ) == GlobalDefines.DIRECTION_03_E );
    }

    public bool OUYADidUpDrag() {
        return ( RightStickButtonDir( 0 ) == GlobalDefines.DIRECTION_01_N );
    }
    
    public bool OUYADidDownDrag() {
        return ( RightStickButtonDir( 0 ) == GlobalDefines.DIRECTION_05_S );
    }

    

    /// <summary>
    /// Tries the left stick of index 0 first, then the d-pad of any pad. The d-pad path ignores the
    /// lock and sets no timestamp, so a held d-pad reports true every frame.
    /// </summary>
    public bool LeftStickDidLeftDrag() {
        if( LeftStickButtonDir( 0 ) == GlobalDefines.DIRECTION_07_W ) {
            return true;
        }
        GamepadInput.GamepadState myButton = GamepadInput.GamePad.GetState( GamepadInput.GamePad.Index.Any, false );
        if( myButton.Left ) {
            return true;
        }
        return false;
    }

    public bool LeftStickDidRightDrag() {
        if( LeftStickButtonDir( 0 ) == GlobalDefines.DIRECTION_03_E ) {
            return true;
        }
        GamepadInput.GamepadState myButton = GamepadInput.GamePad.GetState( GamepadInput.GamePad.Index.Any, false );
        if( myButton.Right ) {
            return true;
        }
        return false;
    }

    public bool LeftStickDidUpDrag() {
        if( LeftStickButtonDir( 0 ) == GlobalDefines.DIRECTION_01_N ) {
            return true;
        }
        GamepadInput.GamepadState myButton = GamepadInput.GamePad.GetState( GamepadInput.GamePad.Index.Any, false );
        if( myButton.Up ) {
            return true;
        }
        return false;
    }
    
    public bool LeftStickDidDownDrag() {
        if( LeftStickButtonDir( 0 ) == GlobalDefines.DIRECTION_05_S ) {
            return true;
        }
        GamepadInput.GamepadState myButton = GamepadInput.GamePad.GetState( GamepadInput.GamePad.Index.Any, false );
        if( myButton.Down ) {
            return true;
        }
        return false;
    }
    
    // singleton stuff
    private static InputHelper instance;
    public static InputHelper Instance {
        get {
            // Lazy lookup for callers that run before Awake; it expects a scene object named
            // InputHelper that carries this component.
            if( instance == null ) {
                instance = GameObject.Find( "InputHelper" ).GetComponent<InputHelper>();
            }
            return instance;
        }
    }
    public void OnApplicationQuit() {
        // Drops the static reference when the application quits.
        instance = null;
    }
}
