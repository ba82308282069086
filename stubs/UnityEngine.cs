//
// Stand-in for the Unity engine (UnityEngine): the scene of GameObjects and components, the
// engine messages, the frame loop, input, time, PlayerPrefs and Resources. It holds only what the
// game's scripts and the start program call. The class Engine is not engine API: it is the
// engine's own side (frame loop, prefabs, typed input, reset), used by the start program and tests.
//

using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	#region Math

	public struct Vector2
	{
		public float x, y;

		public Vector2( float x, float y ) { this.x = x; this.y = y; }

		public static Vector2 operator -( Vector2 a, Vector2 b ) { return new Vector2( a.x - b.x, a.y - b.y ); }
		public static Vector2 operator /( Vector2 a, float d ) { return new Vector2( a.x / d, a.y / d ); }
		public static implicit operator Vector3( Vector2 v ) { return new Vector3( v.x, v.y, 0.0f ); }
		public static implicit operator Vector2( Vector3 v ) { return new Vector2( v.x, v.y ); }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3( float x, float y, float z ) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 operator +( Vector3 a, Vector3 b ) { return new Vector3( a.x + b.x, a.y + b.y, a.z + b.z ); }
		public static Vector3 operator -( Vector3 a, Vector3 b ) { return new Vector3( a.x - b.x, a.y - b.y, a.z - b.z ); }
		public static Vector3 operator *( float d, Vector3 a ) { return new Vector3( a.x * d, a.y * d, a.z * d ); }
	}

	public struct Quaternion
	{
		// Only rotations about Z are made by the scripts, so the angle about Z is kept.
		public float eulerZ;

		public static Quaternion identity { get { return new Quaternion(); } }
		public static Quaternion Euler( Vector3 euler ) { Quaternion q = new Quaternion(); q.eulerZ = euler.z; return q; }
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color( float r, float g, float b, float a ) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color( 1.0f, 1.0f, 1.0f, 1.0f ); } }
	}

	public static class Mathf
	{
		public const float Deg2Rad = (float)( Math.PI / 180.0 );
		public const float Rad2Deg = (float)( 180.0 / Math.PI );

		public static float Abs( float f ) { return Math.Abs( f ); }
		public static float Atan2( float y, float x ) { return (float)Math.Atan2( y, x ); }
		public static float Cos( float f ) { return (float)Math.Cos( f ); }
		public static float Sin( float f ) { return (float)Math.Sin( f ); }
	}

	public static class Random
	{
		private static System.Random s_Random = new System.Random();

		public static void InitState( int seed ) { s_Random = new System.Random( seed ); }
		/// <summary>
		/// Drawn with System.Random.NextDouble, so the value lies in [0, 1) and is never 1.0 here,
		/// while Unity's Random.value can also return 1.0.
		/// </summary>
		public static float value { get { return (float)s_Random.NextDouble(); } }
		// The upper bound is excluded, as for the engine's int overload.
		public static int Range( int min, int max ) { return s_Random.Next( min, max ); }
	}

	#endregion



	#region Objects and components

	public class Object
	{
		private string m_Name = string.Empty;
		internal bool m_Destroyed;

		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		internal virtual bool IsAlive { get { return !m_Destroyed; } }

		// A destroyed object compares equal to null, as in the engine.
		public static bool operator ==( Object a, Object b )
		{
			bool aNull = ReferenceEquals( a, null ) || !a.IsAlive;
			bool bNull = ReferenceEquals( b, null ) || !b.IsAlive;
			if( aNull || bNull )
			{
				return aNull && bNull;
			}
			return ReferenceEquals( a, b );
		}
		public static bool operator !=( Object a, Object b ) { return !( a == b ); }
		public static implicit operator bool( Object o ) { return !( o == null ); }
		public override bool Equals( object o ) { return ReferenceEquals( this, o ); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode( this ); }

		public static Object Instantiate( Object original )
		{
			// Only a GameObject can be copied here: a component passed in fails the cast with
			// InvalidCastException, while Unity clones that component's whole GameObject and
			// returns the matching component.
			return Engine.Copy( (GameObject)original, null );
		}

		public static Object Instantiate( Object original, Vector3 position, Quaternion rotation )
		{
			GameObject copy = Engine.Copy( (GameObject)original, null );
			copy.transform.localPosition = position;
			copy.transform.localRotation = rotation;
			return copy;
		}

		public static void Destroy( Object obj )
		{
			// Only GameObjects are destroyed, and a component or asset passed in is ignored,
			// unlike Unity, which removes a component from its object. DestroyImmediate below does
			// the same.
			if( obj is GameObject && obj )
			{
				Engine.s_PendingDestroy.Add( (GameObject)obj );
			}
		}

		public static void DestroyImmediate( Object obj )
		{
			if( obj is GameObject && obj )
			{
				Engine.DestroyNow( (GameObject)obj );
			}
		}

		public static void DontDestroyOnLoad( Object obj ) { }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_IsPrefab;

		// A new GameObject is an object of the scene; Engine.CreatePrefab makes one outside it.
		public GameObject( string name )
		{
			this.name = name;
			AddComponent<Transform>();
			// Every new GameObject gets a Renderer here, so its renderer property is never null,
			// unlike Unity, where a new GameObject holds only its Transform.
			AddComponent<Renderer>();
			Engine.s_Objects.Add( this );
		}

		// Live: not destroyed and not part of a prefab, so found and updated.
		internal bool IsLive
		{
			get
			{
				for( Transform t = transform; !ReferenceEquals( t, null ); t = t.m_Parent )
				{
					if( t.gameObject.m_Destroyed || t.gameObject.m_IsPrefab )
					{
						return false;
					}
				}
				return true;
			}
		}

		public Transform transform { get { return (Transform)m_Components[0]; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public T AddComponent<T>() where T : Component, new()
		{
			T comp = new T();
			comp.m_GameObject = this;
			m_Components.Add( comp );
			if( comp is MonoBehaviour && IsLive )
			{
				Engine.SendMessage( comp, "Awake" );
			}
			return comp;
		}

		public T GetComponent<T>() where T : class
		{
			foreach( Component comp in m_Components )
			{
				if( comp is T )
				{
					return comp as T;
				}
			}
			return null;
		}

		public T GetComponentInChildren<T>() where T : class
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : null;
		}

		// Itself and everything below it, depth first.
		public T[] GetComponentsInChildren<T>() where T : class
		{
			List<T> found = new List<T>();
			CollectComponents( found );
			return found.ToArray();
		}

		private void CollectComponents<T>( List<T> found ) where T : class
		{
			foreach( Component comp in m_Components )
			{
				if( comp is T )
				{
					found.Add( comp as T );
				}
			}
			foreach( Transform child in transform.m_Children )
			{
				child.gameObject.CollectComponents( found );
			}
		}

		public static GameObject Find( string name )
		{
			foreach( GameObject go in Engine.s_Objects )
			{
				// Names are compared whole, so a path such as "Parent/Child" finds nothing here,
				// while Unity reads a name containing '/' as a path through the hierarchy.
				if( go.name == name && go.IsLive )
				{
					return go;
				}
			}
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;

		internal override bool IsAlive { get { return !m_Destroyed && m_GameObject != null; } }

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public Renderer renderer { get { return m_GameObject.renderer; } }
		public ParticleSystem particleSystem { get { return m_GameObject.particleSystem; } }
		public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }

		// Fields are copied shallow, as Instantiate needs.
		internal Component CloneComponent() { return (Component)MemberwiseClone(); }

		public T GetComponent<T>() where T : class { return m_GameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Started;
	}

	public sealed class Transform : Component
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3( 1.0f, 1.0f, 1.0f );

		// Setting the parent keeps the world position, as in the engine.
		public Transform parent
		{
			get { return m_Parent; }
			set
			{
				Vector3 worldPos = position;
				if( m_Parent != null )
				{
					m_Parent.m_Children.Remove( this );
				}
				m_Parent = value;
				if( value != null )
				{
					value.m_Children.Add( this );
				}
				position = worldPos;
			}
		}

		// World position: the parent's world position plus the local one.
		public Vector3 position
		{
			// Parent rotation and scale are ignored here: the world position is the sum of the
			// local positions up the chain, while Unity also rotates and scales by each parent.
			// For the same reason, the parent setter keeps only the world position and leaves
			// rotation and scale as local values, where Unity keeps all three in world space.
			get { return m_Parent == null ? localPosition : m_Parent.position + localPosition; }
			set { localPosition = m_Parent == null ? value : value - m_Parent.position; }
		}

		public Transform FindChild( string name )
		{
			foreach( Transform child in m_Children )
			{
				if( child.name == name )
				{
					return child;
				}
			}
			return null;
		}

		public Transform GetChild( int index ) { return m_Children[index]; }
		public int GetChildCount() { return m_Children.Count; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class Camera : Behaviour
	{
		// The game's camera shows the 1280x720 screen one pixel to one unit, origin bottom left.
		public Vector3 ScreenToWorldPoint( Vector3 position ) { return position; }
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
	}

	#endregion



	#region Assets and sound

	public class TextAsset : Object
	{
		public string text;
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1.0f;
		public bool loop;
		public bool playOnAwake = true;
		public float time;
		private bool m_IsPlaying;
		private AudioClip m_LastOneShot;
		private float m_OneShotEnd;

		public bool isPlaying { get { return m_IsPlaying; } }
		// The clip fired last by PlayOneShot while it still sounds, else null.
		public AudioClip SoundingOneShot { get { return Time.time < m_OneShotEnd ? m_LastOneShot : null; } }

		public void Play() { m_IsPlaying = clip != null; }
		public void Pause() { m_IsPlaying = false; }
		public void Stop() { m_IsPlaying = false; time = 0.0f; }

		public void PlayOneShot( AudioClip oneShot )
		{
			m_LastOneShot = oneShot;
			m_OneShotEnd = Time.time + oneShot.length;
		}

		// Advances the play position by one frame; a clip that does not loop stops at its end.
		internal void Advance( float deltaTime )
		{
			if( !m_IsPlaying || clip == null )
			{
				return;
			}
			time += deltaTime;
			if( time >= clip.length )
			{
				if( loop && clip.length > 0.0f )
				{
					time %= clip.length;
				}
				else
				{
					Stop();
				}
			}
		}
	}

	public static class Resources
	{
		// <path>.txt is a TextAsset, <path>.wav an AudioClip; null when there is no such file.
		public static Object Load( string path )
		{
			string file = Path.Combine( Engine.ResourcesPath, path );
			if( File.Exists( file + ".txt" ) )
			{
				TextAsset asset = new TextAsset();
				asset.name = Path.GetFileName( path );
				asset.text = File.ReadAllText( file + ".txt" );
				return asset;
			}
			if( File.Exists( file + ".wav" ) )
			{
				AudioClip clip = new AudioClip();
				clip.name = Path.GetFileName( path );
				clip.length = WavLength( File.ReadAllBytes( file + ".wav" ) );
				return clip;
			}
			return null;
		}

		/// <summary>
		/// Does nothing and returns nothing here, while Unity frees unreferenced assets and returns
		/// an AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets() { }

		// Seconds of a PCM WAV: the data chunk's size over the byte rate of the fmt chunk.
		private static float WavLength( byte[] wav )
		{
			int byteRate = 0;
			for( int pos = 12; pos + 8 <= wav.Length; )
			{
				string chunk = System.Text.Encoding.ASCII.GetString( wav, pos, 4 );
				int size = BitConverter.ToInt32( wav, pos + 4 );
				if( chunk == "fmt " )
				{
					byteRate = BitConverter.ToInt32( wav, pos + 16 );
				}
				else if( chunk == "data" && byteRate > 0 )
				{
					return (float)size / byteRate;
				}
				pos += 8 + size + ( size & 1 );
			}
			return 0.0f;
		}
	}

	#endregion



	#region Time, input, application

	public static class Time
	{
		public static float time { get; internal set; }
		/// <summary>
		/// Always 1/60 s here, whatever Application.targetFrameRate holds and however long a frame
		/// really takes, while Unity reports the measured duration of the last frame.
		/// </summary>
		public static float deltaTime { get { return Engine.FRAME_TIME; } }
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		internal static bool s_MouseHeld, s_MouseDown;
		internal static Vector3 s_MousePosition;
		internal static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get { return s_MousePosition; } }
		/// <summary>
		/// Only button 0 is ever reported, so the right and middle buttons (1 and 2) always read
		/// false here, unlike Unity.
		/// </summary>
		public static bool GetMouseButton( int button ) { return button == 0 && s_MouseHeld; }
		public static bool GetMouseButtonDown( int button ) { return button == 0 && s_MouseDown; }
		public static bool GetKeyDown( KeyCode key ) { return s_KeysDown.Contains( key ); }
	}

	public enum TouchScreenKeyboardType { Default }

	public class TouchScreenKeyboard
	{
		public string text;
		public bool active;

		public static TouchScreenKeyboard Open( string text, TouchScreenKeyboardType type, bool autocorrection, bool multiline, bool secure )
		{
			// No keyboard is shown, and type, autocorrection, multiline and secure are ignored:
			// the keyboard is only stored in Engine.Keyboard with the given text and marked
			// active, unlike Unity, which opens the device's on-screen keyboard.
			TouchScreenKeyboard keyboard = new TouchScreenKeyboard();
			keyboard.text = text;
			keyboard.active = true;
			Engine.Keyboard = keyboard;
			return keyboard;
		}
	}

	public static class Application
	{
		public static int targetFrameRate;

		/// <summary>
		/// Only sets Engine.QuitRequested, and nothing stops here, while Unity closes the running
		/// player.
		/// </summary>
		public static void Quit() { Engine.QuitRequested = true; }
	}

	public static class Debug
	{
		public static void Log( object message ) { Engine.Write( message ); }
		public static void LogWarning( object message ) { Engine.Write( "Warning: " + message ); }
		public static void LogError( object message ) { Engine.Write( "Error: " + message ); }
	}

	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, string> s_Values = new Dictionary<string, string>();

		public static int GetInt( string key ) { string v; return s_Values.TryGetValue( "i:" + key, out v ) ? int.Parse( v ) : 0; }
		public static string GetString( string key ) { string v; return s_Values.TryGetValue( "s:" + key, out v ) ? v : string.Empty; }
		public static void SetInt( string key, int value ) { s_Values["i:" + key] = value.ToString(); }
		public static void SetString( string key, string value ) { s_Values["s:" + key] = value; }
		public static bool HasKey( string key ) { return s_Values.ContainsKey( "i:" + key ) || s_Values.ContainsKey( "s:" + key ); }

		// Written to the file Engine.PrefsPath names, one "kind:key=value" a line.
		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach( KeyValuePair<string, string> pair in s_Values )
			{
				// A newline in a stored string comes back as a space after Save and a reload,
				// unlike Unity, which keeps the value as it was set.
				lines.Add( pair.Key + "=" + pair.Value.Replace( "\n", " " ) );
			}
			File.WriteAllLines( Engine.PrefsPath, lines );
		}

		internal static void Load()
		{
			s_Values.Clear();
			if( File.Exists( Engine.PrefsPath ) )
			{
				foreach( string line in File.ReadAllLines( Engine.PrefsPath ) )
				{
					int split = line.IndexOf( '=' );
					s_Values[line.Substring( 0, split )] = line.Substring( split + 1 );
				}
			}
		}
	}

	#endregion



	#region Engine side

	/// <summary>
	/// The engine's own part, not engine API: the objects, the frame loop, prefabs, typed input,
	/// and the reset that tests use.
	/// </summary>
	public static class Engine
	{
		public const float FRAME_TIME = 1.0f / 60.0f;

		internal static readonly List<GameObject> s_Objects = new List<GameObject>();
		internal static readonly List<GameObject> s_PendingDestroy = new List<GameObject>();
		private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_Messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		private static string s_PrefsPath = "PlayerPrefs.txt";

		public static string ResourcesPath = Path.Combine( AppContext.BaseDirectory, "Resources" );
		public static bool QuitRequested;
		public static TouchScreenKeyboard Keyboard;
		public static Action<string> Output = Console.WriteLine;

		// Setting the path loads the prefs kept there.
		public static string PrefsPath
		{
			get { return s_PrefsPath; }
			set { s_PrefsPath = value; PlayerPrefs.Load(); }
		}

		internal static void Write( object message ) { Output( message == null ? "null" : message.ToString() ); }

		// A prefab lives outside the scene until it is instantiated.
		public static GameObject CreatePrefab( string name )
		{
			GameObject prefab = new GameObject( name );
			prefab.m_IsPrefab = true;
			return prefab;
		}

		// Every live object of the scene, in the order they were made.
		public static List<GameObject> SceneObjects()
		{
			return s_Objects.FindAll( go => go.IsLive );
		}

		internal static GameObject Copy( GameObject original, Transform parent )
		{
			GameObject copy = new GameObject( parent == null ? original.name + "(Clone)" : original.name );
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			copy.transform.localScale = original.transform.localScale;
			copy.transform.m_Parent = parent;
			if( parent != null )
			{
				parent.m_Children.Add( copy.transform );
			}
			// The other components' fields are copied shallow
			copy.m_Components.RemoveRange( 1, copy.m_Components.Count - 1 );
			for( int i = 1; i < original.m_Components.Count; i++ )
			{
				Component compCopy = original.m_Components[i].CloneComponent();
				compCopy.m_GameObject = copy;
				if( compCopy is MonoBehaviour )
				{
					( (MonoBehaviour)compCopy ).m_Started = false;
				}
				copy.m_Components.Add( compCopy );
			}
			foreach( Transform child in original.transform.m_Children.ToArray() )
			{
				Copy( child.gameObject, copy.transform );
			}
			if( parent == null )
			{
				foreach( MonoBehaviour script in copy.GetComponentsInChildren<MonoBehaviour>() )
				{
					SendMessage( script, "Awake" );
				}
			}
			return copy;
		}

		internal static void DestroyNow( GameObject go )
		{
			if( go.m_Destroyed )
			{
				return;
			}
			if( go.IsLive )
			{
				foreach( MonoBehaviour script in go.GetComponentsInChildren<MonoBehaviour>() )
				{
					SendMessage( script, "OnDestroy" );
				}
			}
			foreach( Transform t in go.GetComponentsInChildren<Transform>() )
			{
				t.gameObject.m_Destroyed = true;
				s_Objects.Remove( t.gameObject );
			}
			go.transform.parent = null;
		}

		// The engine's messages are found on each script whatever their access.
		private static Dictionary<string, MethodInfo> Messages( Type type )
		{
			Dictionary<string, MethodInfo> methods;
			if( !s_Messages.TryGetValue( type, out methods ) )
			{
				methods = new Dictionary<string, MethodInfo>();
				for( Type t = type; t != typeof( MonoBehaviour ) && t != typeof( Component ); t = t.BaseType )
				{
					foreach( MethodInfo method in t.GetMethods( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly ) )
					{
						if( method.GetParameters().Length == 0 && !methods.ContainsKey( method.Name ) )
						{
							methods[method.Name] = method;
						}
					}
				}
				s_Messages[type] = methods;
			}
			return methods;
		}

		internal static void SendMessage( Component script, string message )
		{
			Dictionary<string, MethodInfo> methods = Messages( script.GetType() );
			MethodInfo found;
			if( methods.TryGetValue( message, out found ) )
			{
				try
				{
					found.Invoke( script, null );
				}
				catch( TargetInvocationException e )
				{
					System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture( e.InnerException ).Throw();
				}
			}
		}

		// The live scripts that have an engine message to be sent each frame
		private static List<MonoBehaviour> LiveScripts( List<GameObject> liveObjects )
		{
			List<MonoBehaviour> scripts = new List<MonoBehaviour>();
			foreach( GameObject go in liveObjects )
			{
				foreach( Component comp in go.m_Components )
				{
					if( comp is MonoBehaviour && HasFrameMessage( comp ) )
					{
						scripts.Add( (MonoBehaviour)comp );
					}
				}
			}
			return scripts;
		}

		private static bool HasFrameMessage( Component script )
		{
			Dictionary<string, MethodInfo> methods = Messages( script.GetType() );
			return methods.ContainsKey( "Start" ) || methods.ContainsKey( "Update" ) || methods.ContainsKey( "LateUpdate" );
		}

		/// <summary>
		/// One frame: Start of the scripts not yet started, Update of each, LateUpdate of each,
		/// then the pending Destroys; then the frame's presses end and time moves on by 1/60 s.
		/// </summary>
		public static void Frame()
		{
			List<GameObject> liveObjects = SceneObjects();
			List<MonoBehaviour> scripts = LiveScripts( liveObjects );
			foreach( MonoBehaviour script in scripts )
			{
				if( !script.m_Started && script )
				{
					script.m_Started = true;
					SendMessage( script, "Start" );
				}
			}
			foreach( MonoBehaviour script in scripts )
			{
				if( script && script.m_GameObject.IsLive )
				{
					SendMessage( script, "Update" );
				}
			}
			foreach( MonoBehaviour script in scripts )
			{
				if( script && script.m_GameObject.IsLive )
				{
					SendMessage( script, "LateUpdate" );
				}
			}
			foreach( GameObject go in s_PendingDestroy.ToArray() )
			{
				DestroyNow( go );
			}
			s_PendingDestroy.Clear();
			foreach( GameObject go in liveObjects )
			{
				AudioSource source = go.GetComponent<AudioSource>();
				if( !ReferenceEquals( source, null ) )
				{
					source.Advance( FRAME_TIME );
				}
			}
			Input.s_MouseDown = false;
			Input.s_MouseHeld = false;
			Input.s_KeysDown.Clear();
			Time.time += FRAME_TIME;
		}

		// The mouse button goes down at a screen point for the next frame.
		public static void Click( float x, float y )
		{
			Input.s_MousePosition = new Vector3( x, y, 0.0f );
			Input.s_MouseDown = true;
			Input.s_MouseHeld = true;
		}

		// A key goes down for the next frame.
		public static void PressKey( KeyCode key ) { Input.s_KeysDown.Add( key ); }

		// What quitting does: OnApplicationQuit, then every object destroyed, and the prefs kept.
		public static void Shutdown()
		{
			ClearScene();
			PlayerPrefs.Save();
		}

		private static void ClearScene()
		{
			foreach( GameObject go in SceneObjects() )
			{
				foreach( Component script in go.m_Components.ToArray() )
				{
					SendMessage( script, "OnApplicationQuit" );
				}
			}
			foreach( GameObject go in s_Objects.ToArray() )
			{
				if( go.transform.parent == null )
				{
					DestroyNow( go );
				}
			}
			s_Objects.Clear();
			s_PendingDestroy.Clear();
		}

		// For tests: OnApplicationQuit, then the scene, time, input, pad, keyboard and the prefs in
		// memory are cleared.
		public static void Reset()
		{
			ClearScene();
			Time.time = 0.0f;
			Input.s_MouseDown = false;
			Input.s_MouseHeld = false;
			Input.s_KeysDown.Clear();
			GamepadInput.GamePad.Clear();
			if( Keyboard != null )
			{
				Keyboard.active = false;
			}
			QuitRequested = false;
			PlayerPrefs.s_Values.Clear();
		}
	}

	#endregion
}
