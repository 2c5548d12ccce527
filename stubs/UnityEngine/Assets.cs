// Stand-in for Unity's assets and media: Resources (from the Resources folder beside the build), TextAsset, textures,
// sprites, materials, renderers, physics bodies, animators, audio, particles, cameras. They hold state; nothing renders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; private set; }
		public TextAsset (string text) { this.text = text; }
		public override string ToString () { return text; }
	}

	public class Texture : Object { public int width, height; }
	public class Texture2D : Texture
	{
		internal byte[] png;
		public Texture2D (int width, int height) { this.width = width; this.height = height; }
		public Texture2D (int width, int height, TextureFormat format, bool mipmap) : this (width, height) { }
		/// <summary>Keeps the bytes; a PNG's width and height are read from its header.</summary>
		public bool LoadImage (byte[] data)
		{
			// Only a PNG is accepted, and just the size in its header is read; Unity also loads
			// JPG and decodes the pixels.
			if (data == null || data.Length < 24 || data [1] != 'P' || data [2] != 'N' || data [3] != 'G') { width = height = 8; png = null; return false; }
			png = data;
			width = (data [16] << 24) | (data [17] << 16) | (data [18] << 8) | data [19];
			height = (data [20] << 24) | (data [21] << 16) | (data [22] << 8) | data [23];
			return true;
		}
		/// <summary>
		/// Returns the bytes last loaded, or null for a texture built in code, where Unity encodes
		/// the current pixels.
		/// </summary>
		public byte[] EncodeToPNG () { return png; }
	}
	public enum TextureFormat { ARGB32 = 5, RGBA32 = 4 }
	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public static Sprite Create (Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, name = texture == null ? "" : texture.name }; }
		public static Sprite Create (Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { return Create (texture, rect, pivot); }
	}
	public class Shader : Object { }
	public class Material : Object
	{
		public Color color = Color.white;
		internal Material () { }
		public Material (Shader shader) { }
	}
	public class Renderer : Component
	{
		public Material[] sharedMaterials = new Material[] { new Material ((Shader)null) };
		/// <summary>
		/// Gives the shared material itself; Unity's material getter hands back a per-renderer
		/// copy.
		/// </summary>
		public Material material { get { return sharedMaterials [0]; } set { sharedMaterials [0] = value; } }
		public Material[] materials { get { return sharedMaterials; } set { sharedMaterials = value; } }
	}
	public class MeshRenderer : Renderer { }

	public class Collider : Component { }
	public class BoxCollider : Collider { }
	public class Collision
	{
		public Collider collider;
		public Collision (Collider collider) { this.collider = collider; }
		public GameObject gameObject { get { return collider.gameObject; } }
	}
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1;
		public bool isKinematic, useGravity = true, freezeRotation;
		public void AddForce (Vector3 f) { AddForce (f, ForceMode.Force); }
		/// <summary>
		/// The velocity changes at once, with Force scaled by one fixed step; Unity applies forces
		/// at the next physics step.
		/// </summary>
		public void AddForce (Vector3 f, ForceMode mode) { velocity += mode == ForceMode.VelocityChange ? f : mode == ForceMode.Impulse ? f / mass : f / mass * Time.fixedDeltaTime; }
	}

	public struct AnimatorStateInfo
	{
		internal string state;
		public int nameHash { get { return Animator.StringToHash (state); } }
	}
	public class Animator : Behaviour
	{
		public readonly Dictionary<string, object> parameters = new Dictionary<string, object> ();
		public string currentState = "";
		public static int StringToHash (string name)
		{
			uint crc = 0xFFFFFFFF;
			foreach (char ch in name) { crc ^= (byte)ch; for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1)); }
			return (int)~crc;
		}
		public void SetBool (string name, bool v) { parameters [name] = v; }
		public bool GetBool (string name) { object v; return parameters.TryGetValue (name, out v) && (bool)v; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo (int layer) { return new AnimatorStateInfo { state = currentState }; }
	}

	public class AudioClip : Object { }
	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public bool mute;
		/// <summary>
		/// Play and Stop do nothing here; Unity starts and stops the clip.
		/// </summary>
		public void Play () { }
		public void Stop () { }
	}
	public class AudioListener : Behaviour
	{
		public static float volume = 1;
	}

	public class ParticleSystem : Component
	{
		public struct MainModule { public float duration; }
		public MainModule main = new MainModule { duration = 5 };
		public bool playOnAwake = true;
		public bool isPlaying { get; private set; }
		public bool isEmitting { get { return isPlaying; } }
		public void Play () { isPlaying = true; }
		public void Stop () { isPlaying = false; }
	}

	public class Camera : Behaviour
	{
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public float fieldOfView = 60;
		public static Camera main { get { return Object.FindObjectsOfType<Camera> ().FirstOrDefault (c => c.enabled && c.CompareTag ("MainCamera")); } }
	}

	public static class Caching
	{
		public static bool ready { get { return true; } }
	}

	public static class JsonUtility
	{
		/// <summary>
		/// Uses System.Text.Json, which also fills public properties and skips private fields,
		/// where Unity's JsonUtility fills serialized fields only, private [SerializeField] ones
		/// included.
		/// </summary>
		static JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
		public static T FromJson<T> (string json) { return JsonSerializer.Deserialize<T> (json, options); }
	}

	/// <summary>Loads from the Resources folder beside the build: text assets, and a prefab described as plain text
	/// (a file NAME.prefab, one line a component: its type name, then field=value pairs, "_" for a space, "\_" for an underscore; "child NAME" starts a child). Missing art is a blank placeholder, any other missing asset null.</summary>
	public static class Resources
	{
		static Dictionary<string, Object> cache = new Dictionary<string, Object> ();
		public static string Folder = Path.Combine (AppContext.BaseDirectory, "Resources");
		internal static void Reset () { cache.Clear (); }

		public static Object Load (string path) { return Load (path, typeof (Object)); }
		public static T Load<T> (string path) where T : Object { return Load (path, typeof (T)) as T; }
		public static Object Load (string path, Type type)
		{
			string key = type.Name + ":" + path;
			Object o;
			if (cache.TryGetValue (key, out o)) return o;
			string dir = Path.Combine (Folder, Path.GetDirectoryName (path) ?? ""), leaf = Path.GetFileName (path);
			// A name given with its extension also matches here; Unity finds assets only by the
			// path without the extension.
			string file = Directory.Exists (dir) ? Directory.GetFiles (dir).FirstOrDefault (f => Path.GetFileName (f) == leaf || Path.GetFileNameWithoutExtension (f) == leaf) : null;
			bool prefab = file != null && file.EndsWith (".prefab");
			if (prefab && (type == typeof (GameObject) || type == typeof (Object))) o = Prefab (leaf, File.ReadAllLines (file));
			else if (file != null && !prefab && (type == typeof (TextAsset) || type == typeof (Object))) o = new TextAsset (File.ReadAllText (file)) { name = leaf };
			else if (type == typeof (GameObject) || type == typeof (TextAsset)) o = null;
			else if (type == typeof (Object) || type == typeof (Texture) || type == typeof (Texture2D)) o = new Texture2D (8, 8) { name = leaf };
			else if (file == null && !Art (type)) o = null;
			else {
				o = (Object)Activator.CreateInstance (type, true);
				o.name = leaf;
				if (file != null) foreach (string line in File.ReadAllLines (file)) SetFields (o, line.Split (' '));
			}
			return cache [key] = o;
		}
		// Art is not written: a missing one loads as a blank placeholder; other missing assets load as null, as in Unity.
		static bool Art (Type type) { return type == typeof (Sprite) || type == typeof (AudioClip) || type == typeof (Material) || type == typeof (Shader); }
		static GameObject Prefab (string name, string[] lines)
		{
			GameObject go = new GameObject (name, true);
			GameObject current = go;
			foreach (string raw in lines) {
				string line = raw.Trim ();
				if (line.Length == 0 || line.StartsWith ("#")) continue;
				string[] parts = line.Split (' ');
				if (parts [0].StartsWith ("name=")) { go.name = parts [0].Substring (5); continue; }
				if (parts [0] == "child") {
					current = new GameObject (parts [1], true);
					current.transform.SetParent (go.transform, false);
					continue;
				}
				Type t = AppDomain.CurrentDomain.GetAssemblies ().Select (a => a.GetType (parts [0]) ?? a.GetType ("UnityEngine." + parts [0])).FirstOrDefault (x => x != null);
				if (t == null) { Debug.LogError ("Prefab " + name + ": no component type " + parts [0]); continue; }
				Component c = current.GetComponent (t) ?? current.AddComponent (t);
				SetFields (c, parts.Skip (1).ToArray ());
			}
			return go;
		}
		static void SetFields (object o, string[] pairs)
		{
			foreach (string pair in pairs) {
				int eq = pair.IndexOf ('=');
				if (eq < 0) continue;
				FieldInfo f = o.GetType ().GetField (pair.Substring (0, eq), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				string v = pair.Substring (eq + 1).Replace ("\\_", "\0").Replace ('_', ' ').Replace ('\0', '_');
				if (f == null) continue;
				f.SetValue (o, f.FieldType.IsEnum ? Enum.Parse (f.FieldType, v) : Convert.ChangeType (v, f.FieldType, System.Globalization.CultureInfo.InvariantCulture));
			}
		}
	}

	/// <summary>Real HTTP through HttpClient (GET, or POST with a body). The answer is awaited when it is first read, so frames stay deterministic.</summary>
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static System.Net.Http.HttpClient client = new System.Net.Http.HttpClient { Timeout = TimeSpan.FromSeconds (15) };
		System.Threading.Tasks.Task<System.Net.Http.HttpResponseMessage> task;
		byte[] body;
		string err;
		bool finished;
		public WWW (string url) : this (url, (byte[])null) { }
		public WWW (string url, byte[] postData)
		{
			if (Application.internetReachability == NetworkReachability.NotReachable) { err = "Cannot resolve destination host"; finished = true; return; }
			try {
				task = postData == null ? client.GetAsync (url) : client.PostAsync (url, new System.Net.Http.ByteArrayContent (postData));
			} catch (Exception e) { err = e.Message; finished = true; }
		}
		void Finish ()
		{
			if (finished) return;
			finished = true;
			try {
				var r = task.GetAwaiter ().GetResult ();
				body = r.Content.ReadAsByteArrayAsync ().GetAwaiter ().GetResult ();
				if (!r.IsSuccessStatusCode) err = (int)r.StatusCode + " " + r.ReasonPhrase;
			} catch (Exception e) { err = e.InnerException != null ? e.InnerException.Message : e.Message; }
		}
		/// <summary>
		/// Reading blocks until the reply is in, so this is always true; in Unity it stays false
		/// while the request runs.
		/// </summary>
		public bool isDone { get { Finish (); return true; } }
		public override bool keepWaiting { get { return !isDone; } }
		public string error { get { Finish (); return err; } }
		public byte[] bytes { get { Finish (); return body ?? new byte[0]; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString (bytes); } }
		public Texture2D texture { get { Texture2D t = new Texture2D (2, 2); t.LoadImage (bytes); return t; } }
		public void Dispose () { }
	}

	/// <summary>The Android device: a class or object answers from StandIn.Device ("class.member" or "member"); an unknown member answers its default. Off Android there is no Java bridge, and creating one throws.</summary>
	public class AndroidJavaObject : IDisposable
	{
		public string className { get; private set; }
		public AndroidJavaObject (string className, params object[] args)
		{
			if (Application.platform != RuntimePlatform.Android) throw new Exception ("AndroidJavaObject is not supported on " + Application.platform);
			this.className = className;
		}
		static T Answer<T> (string cls, string member, object[] args)
		{
			object v;
			if (!StandIn.Device.TryGetValue (cls + "." + member, out v) && !StandIn.Device.TryGetValue (member, out v))
				v = typeof (T) == typeof (AndroidJavaObject) ? new AndroidJavaObject (member) : null;
			StandIn.AddLog ("[Android] " + cls + "." + member);
			if (v is Func<object[], object>) v = ((Func<object[], object>)v) (args);
			return v == null ? default (T) : (T)v;
		}
		public T Get<T> (string field) { return Answer<T> (className, field, null); }
		public T GetStatic<T> (string field) { return Answer<T> (className, field, null); }
		public T Call<T> (string method, params object[] args) { return Answer<T> (className, method, args); }
		public T CallStatic<T> (string method, params object[] args) { return Answer<T> (className, method, args); }
		public void Dispose () { }
	}
	public class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass (string className) : base (className) { } }
}
