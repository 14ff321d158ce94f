// Stand-in for the Unity engine's built-in components and static services. They record what
// they are told (and put in the host's log what a player would see or hear); nothing is rendered
// and no physics is simulated.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public class AudioClip : Object { public AudioClip(string name) { this.name = name; } }
	public class Texture : Object { public Texture(string name) { this.name = name; } }
	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public Material(string name) { this.name = name; }
		public void SetColor(string property, Color value) => colors[property] = value;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop, isPlaying;
		public void Play() { isPlaying = true; Host.Write($"{(loop ? "music" : "sound")} {clip?.name}"); }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) => Host.Write($"sound {clip?.name}");
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, List<(float, string)>> _events = new Dictionary<string, List<(float, string)>>();
		readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();

		/// <summary>Host-facing: an event that the clip started by this trigger fires after some seconds.</summary>
		public void AddEvent(string trigger, float seconds, string method)
		{
			if (!_events.TryGetValue(trigger, out var list)) _events[trigger] = list = new List<(float, string)>();
			list.Add((seconds, method));
		}
		public void SetTrigger(string name)
		{
			Host.Write($"anim {gameObject.name}: {name}");
			if (isActiveAndEnabled && _events.TryGetValue(name, out var list)) Host.ScheduleEvents(this, list);
		}
		/// <summary>
		/// This body is empty, while Unity's ResetTrigger clears a trigger that was set but not yet
		/// consumed.
		/// </summary>
		public void ResetTrigger(string name) { }
		public void SetBool(string name, bool value) => _parameters[name] = value;
		public void SetFloat(string name, float value) => _parameters[name] = value;
		public float GetFloat(string name) => _parameters.TryGetValue(name, out var v) ? (float)v : 0;
	}

	public class ParticleSystem : Component
	{
		public Color startColor = Color.white;
		public bool isPlaying;
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
		/// <summary>
		/// This body is empty, while Unity's ParticleSystem.Clear removes the particles already
		/// emitted.
		/// </summary>
		public void Clear() { }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material("Default");
	}
	public class MeshRenderer : Renderer { }

	public class Light : Behaviour
	{
		public float intensity = 1;
		public Color color = Color.white;
	}

	public enum RenderingPath { UsePlayerSettings, VertexLit, Forward, DeferredShading }

	public class Camera : Behaviour
	{
		public RenderingPath renderingPath = RenderingPath.UsePlayerSettings;
		public static Camera main => Host.Objects.Where(g => g.activeInHierarchy && g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
		/// <summary>
		/// Both methods return the point unchanged, while Unity projects it through the camera.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 p) => p;
		public Vector3 ScreenToWorldPoint(Vector3 p) => p;
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}
	public class BoxCollider : Collider
	{
		public Vector3 center, size = new Vector3(1, 1, 1);
	}
	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float height = 2, radius = 0.5f;
	}

	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
	public enum RigidbodyConstraints { None = 0, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }
	public class Rigidbody : Component
	{
		public bool isKinematic, useGravity = true;
		public Vector3 velocity;
		public RigidbodyConstraints constraints;
		/// <summary>
		/// Every force is added straight to velocity, whatever the mode or mass, while Unity scales
		/// it by mass, time step or both in every mode except VelocityChange.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { if (!isKinematic) velocity += force; }
	}

	public class ScriptableObject : Object { }

	public static class Time
	{
		public static float time { get; internal set; }
		public static float timeScale = 1;
		public static float fixedDeltaTime = 0.02f;
		/// <summary>
		/// deltaTime is fixedDeltaTime times timeScale here, which gives 0.02 at scale 1, while
		/// Unity measures the duration of the last frame.
		/// </summary>
		public static float deltaTime => fixedDeltaTime * timeScale;
	}

	public enum KeyCode { None, Escape, Space, Return }

	public static class Input
	{
		public static Vector3 mousePosition;
		public static Vector3 acceleration;
		public static bool GetKeyDown(KeyCode key) => Host.KeyDownThisFrame == key;
		public static bool GetMouseButtonUp(int button) => Host.MouseUpThisFrame == button;
	}

	public enum SystemLanguage { English, German, French, Portuguese, Spanish, Italian, Slovak, Czech, Unknown }

	public static class Application
	{
		public static int targetFrameRate = -1;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static void Quit() => Host.Quit();
	}

	public static class SystemInfo
	{
		public static string graphicsDeviceName = "Unknown";
	}

	public static class RenderSettings
	{
		public static bool fog;
		public static Color fogColor, ambientLight;
		public static float fogStartDistance, fogEndDistance, ambientIntensity = 1;
	}

	public class AsyncOperation { public bool isDone; }

	/// <summary>Kept in a file (the host sets its path) so progress survives a restart.</summary>
	public static class PlayerPrefs
	{
		internal static string _path;
		internal static Dictionary<string, string> _values;
		static Dictionary<string, string> Values
		{
			get
			{
				if (_values != null) return _values;
				_values = new Dictionary<string, string>();
				if (_path != null && File.Exists(_path))
					foreach (var line in File.ReadAllLines(_path))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) _values[line.Substring(0, tab)] = line.Substring(tab + 1);
					}
				return _values;
			}
		}
		static void Set(string key, string value)
		{
			Values[key] = value;
			if (_path != null) File.WriteAllLines(_path, _values.Select(p => p.Key + "\t" + p.Value));
		}
		public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
		public static void SetFloat(string key, float value) => Set(key, value.ToString("R", CultureInfo.InvariantCulture));
		/// <summary>
		/// Line breaks become spaces because each key is kept on one tab-separated line of the
		/// file, while Unity's PlayerPrefs stores the string as given.
		/// </summary>
		public static void SetString(string key, string value) => Set(key, value.Replace("\n", " "));
		public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0) => Values.TryGetValue(key, out var v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) ? v : defaultValue;
	}

	/// <summary>Loads a ScriptableObject from Resources/&lt;name&gt;.json beside the program; like
	/// Unity, a loaded asset is kept and handed out again.</summary>
	public static class Resources
	{
		static readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>();
		public static T Load<T>(string path) where T : Object
		{
			if (_loaded.TryGetValue(path, out var kept)) return (T)kept;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
			if (!File.Exists(file)) return null;
			var loaded = JsonSerializer.Deserialize<T>(File.ReadAllText(file), new JsonSerializerOptions { IncludeFields = true });
			loaded.name = path;
			_loaded[path] = loaded;
			return loaded;
		}
	}

}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static AsyncOperation LoadSceneAsync(string sceneName) => Host.LoadSceneAsync(sceneName);
	}
}

// The scripts name these two namespaces in using lines; a marker type makes each exist.
namespace UnityEngine.UI { public static class NamespaceMarker { } }
namespace UnityEngine.Rendering { public static class NamespaceMarker { } }
