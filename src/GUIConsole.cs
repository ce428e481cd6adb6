/*
 * Collects every Unity log message into a static list and draws it as a draggable, scrollable
 * window on the right half of the screen. Init creates the FPS and memory helpers and hooks
 * Update, OnGUI and HandleLog into ApplicationManager's events and Application.logMessageReceived,
 * so nothing runs before it. Update toggles visibility on a four-finger touch and calls
 * onUpdateCallback every frame. OnGUI runs onGUICallback and draws the window only while the
 * console is shown.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIConsole
{
    private struct ConsoleMessage
    {
        public readonly string message;
        public readonly string stackTrace;
        public readonly LogType type;

        public ConsoleMessage( string message, string stackTrace, LogType type )
        {
            this.message = message;
            this.stackTrace = stackTrace;
            this.type = type;
        }
    }

    public delegate void OnUpdateCallback();
    public delegate void OnGUICallback();

    public static OnUpdateCallback onUpdateCallback = null;
    public static OnGUICallback onGUICallback = null;

    private static FPSCounter fpsCounter = null;
    private static MemoryDetector memoryDetector = null;

    private static bool showGUI = false;

    private static List<ConsoleMessage> entries = new List< ConsoleMessage >();
    private static Vector2 scrollPos;
    private static bool scrollToBottom = true;

    /// <summary>
    /// Latch for the four-finger gesture: it stays set until every finger lifts, so one held touch
    /// toggles the console only once.
    /// </summary>
    private static bool mTouching = false;
    private static bool collapse;

    private const int margin = 20;
    /// <summary>
    /// Computed once from the screen size when the class is first used: at 1920x1080 it gives x
    /// 980, y 20, width 920 and height 1040. Later drags replace it through GUILayout.Window.
    /// </summary>
    private static Rect windowRect = new Rect( margin + Screen.width * 0.5f, margin, Screen.width * 0.5f - ( margin * 2 ), Screen.height - ( margin * 2 ) );
    private static GUIContent clearLabel = new GUIContent( "Clear", "Clear the contents of the console." );
    private static GUIContent collapseLabel = new GUIContent( "Collapse", "Hide repeated messages." );
    private static GUIContent scrollToBottomLabel = new GUIContent( "ScrollToBottom", "Scroll bar always at bottom" );

    public static void Init()
    {
        fpsCounter = new FPSCounter();
        fpsCounter.Init();

        memoryDetector = new MemoryDetector();
        memoryDetector.Init();

        ApplicationManager.s_OnApplicationUpdate += Update;
        ApplicationManager.s_OnApplicationOnGUI += OnGUI;
        Application.logMessageReceived += HandleLog;
    }

    ~GUIConsole()
    {
        Application.logMessageReceived -= HandleLog;
    }

    private static void Update()
    {
        if ( !mTouching && Input.touchCount >= 4 )
        {
            mTouching = true;
            showGUI = !showGUI;
        }
        else if ( Input.touchCount == 0 )
        {
            mTouching = false ;
        }

        if ( onUpdateCallback != null )
            onUpdateCallback();
    }

    private static void OnGUI()
    {
        if ( !showGUI )
            return;

        if ( onGUICallback != null )
            onGUICallback();

        windowRect = GUILayout.Window( 123456, windowRect, ConsoleWindow, "Console" );
    }

    private static void ConsoleWindow( int windowID )
    {
        // Asks for a scroll y of 100 per entry, e.g. 700 for 7 entries, which pins the view at the
        // bottom for normal line heights; the result is discarded, so scrollPos keeps its last
        // manual value.
        if ( scrollToBottom )
            GUILayout.BeginScrollView( Vector2.up * entries.Count * 100 );
        else
            scrollPos = GUILayout.BeginScrollView( scrollPos );

        for ( int i = 0; i < entries.Count; i++ )
        {
            // Collapse compares only the message text with the entry directly before, so A, A, B,
            // A shows A, B, A.
            ConsoleMessage entry = entries[i];

            // Skip this entry if collapse is on and it is a repeat of the last one.
            if ( collapse && i > 0 && entry.message == entries[i - 1].message )
                continue;

            switch ( entry.type )
            {
                case LogType.Error:
                case LogType.Exception:
                    GUI.contentColor = Color.red;
                    break;

                case LogType.Warning:
                    GUI.contentColor = Color.yellow;
                    break;

                default:
                    GUI.contentColor = Color.white;
                    break;
            }

            if ( entry.type == LogType.Exception )
                GUILayout.Label( entry.message + " || " + entry.stackTrace );
            else
                GUILayout.Label( entry.message );
        }

        // Reset so the buttons and toggles below are not drawn in the last entry's color.
        GUI.contentColor = Color.white;

        GUILayout.EndScrollView();

        GUILayout.BeginHorizontal();
        if ( GUILayout.Button( clearLabel ) )
            entries.Clear();

        collapse = GUILayout.Toggle( collapse, collapseLabel, GUILayout.ExpandWidth( false ) );
        scrollToBottom = GUILayout.Toggle( scrollToBottom, scrollToBottomLabel, GUILayout.ExpandWidth( false ) );

        GUILayout.EndHorizontal();

        // A 20-pixel strip across the top acts as the drag handle, and the large width covers any
        // window width.
        GUI.DragWindow( new Rect( 0, 0, 10000, 20 ) );
    }

    private static void HandleLog( string message, string stackTrace, LogType type )
    {
        ConsoleMessage entry = new ConsoleMessage( message, stackTrace, type );
        entries.Add( entry );
    }
}
