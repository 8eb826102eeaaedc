// Stand-in for the Unity engine: the frame loop, levels, input, time, screen and GUI draws recorded in place of a renderer.
using System.Reflection;

namespace UnityEngine;

public enum KeyCode { A, D, W, LeftArrow, RightArrow, UpArrow, Space, Escape, Mouse0, Mouse1 }

public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

// The host's side of the engine: what a scene file, the player's devices and the editor would do.
public static class Engine {
	public static readonly List<GameObject> scene = new();
	public static readonly Dictionary<string, Action> levels = new();
	public static readonly HashSet<string> keys = new();
	public static bool quit;
	internal static string pendingLevel;
	internal static readonly List<GameObject> doomed = new();
	static readonly Dictionary<(Type, string), MethodInfo> methods = new();

	public static void Load(string level) {
		scene.Clear();
		Physics.contacts.Clear();
		Application.loadedLevelName = level;
		levels[level]();
	}

	public static void Frame(float deltaTime) {
		Time.deltaTime = deltaTime;
		Time.time += deltaTime;
		var behaviours = scene.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
		foreach (var behaviour in behaviours) {
			if (behaviour.started) continue;
			behaviour.started = true;
			Send(behaviour, "Start");
		}
		foreach (var behaviour in behaviours) Send(behaviour, "Update");
		foreach (var behaviour in behaviours) behaviour.RunInvokes();
		Physics.Step(deltaTime);
		GUI.draws.Clear();
		GUI.color = new Color(1, 1, 1, 1);
		foreach (var behaviour in behaviours) Send(behaviour, "OnGUI");
		foreach (var gameObject in doomed) {
			gameObject.transform.parent = null;
			Remove(gameObject);
		}
		doomed.Clear();
		if (pendingLevel != null) {
			var level = pendingLevel;
			pendingLevel = null;
			Load(level);
		}
		Input.lastKeys = new HashSet<string>(keys);
	}

	static void Remove(GameObject gameObject) {
		scene.Remove(gameObject);
		foreach (var child in gameObject.transform.children) Remove(child.gameObject);
	}

	internal static void SendAll(GameObject gameObject, string message, params object[] args) {
		foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>().ToList()) Send(behaviour, message, args);
	}

	internal static void Send(MonoBehaviour behaviour, string message, params object[] args) {
		var key = (behaviour.GetType(), message);
		if (!methods.TryGetValue(key, out var method)) methods[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
	}
}

public static class Input {
	public static Vector3 mousePosition;
	internal static HashSet<string> lastKeys = new();

	static string Name(KeyCode key) => key.ToString().ToLower().Replace("arrow", "");
	public static bool GetKey(string name) => Engine.keys.Contains(name);
	public static bool GetKey(KeyCode key) => GetKey(Name(key));
	public static bool GetKeyDown(KeyCode key) => GetKey(key) && !lastKeys.Contains(Name(key));
	public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
	public static bool anyKeyDown => Engine.keys.Any(key => !lastKeys.Contains(key));
}

public static class Time {
	public static float deltaTime, time;
}

public static class Screen {
	/// <summary>
	/// Width and height are plain settable fields in this stub, 1920 by 1080 until set, while
	/// Unity's Screen.width and Screen.height are read-only.
	/// </summary>
	public static int width = 1920, height = 1080;
	public static bool showCursor = true;
}

public static class Application {
	public static string loadedLevelName { get; internal set; }

	public static void LoadLevel(string name) => Engine.pendingLevel = name;
	public static void Quit() => Engine.quit = true;
}

public static class GUI {
	public static int depth;
	public static Color color = new Color(1, 1, 1, 1);
	public static readonly List<(Rect rect, Texture texture, Color color)> draws = new();

	/// <summary>
	/// This stub only records the rectangle, the texture and the current GUI.color, ignoring
	/// scaleMode, alphaBlend and imageAspect, where Unity renders the texture using them.
	/// </summary>
	public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode = ScaleMode.StretchToFill, bool alphaBlend = true, float imageAspect = 0) => draws.Add((position, image, color));
}
