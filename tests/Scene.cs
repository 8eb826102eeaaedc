/*
 * Resets the engine's static state and builds test objects in its scene; because that state is
 * shared between tests, test parallelization is turned off for the assembly.
 */
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Builds objects as a scene file would, and plays frames of 1/60 s with keys held.
static class Scene {
	/// <summary>
	/// Loads an empty Test level and puts back every static the tests change (quit flag, fade
	/// state, shared health and screen size), so one test's leftovers do not reach the next.
	/// </summary>
	public static void New() {
		Engine.levels["Test"] = () => { };
		Engine.Load("Test");
		Engine.quit = false;
		FadeTransition.state = 1;
		PlayerHealth.BITBOTHEALTH = 100;
		Screen.width = 1920;
		Screen.height = 1080;
	}

	public static GameObject Make(string name, float x = 0, float y = 0, string tag = "Untagged", bool solid = false, bool body = false, float width = 1, float height = 1) {
		var gameObject = new GameObject(name) { tag = tag };
		gameObject.transform.position = new Vector3(x, y, 0);
		gameObject.transform.localScale = new Vector3(width, height, 1);
		// A solid object gets only a collider; a body gets both a collider and a Rigidbody.
		if (solid || body) gameObject.AddComponent<Collider>();
		if (body) gameObject.AddComponent<Rigidbody>();
		return gameObject;
	}

	public static T Add<T>(string name, float x = 0, float y = 0) where T : Component, new() => Make(name, x, y).AddComponent<T>();

	public static GameObject Prefab(string name) {
		var prefab = Make(name);
		// Taken out of the scene list, so the object is kept only as a template.
		Engine.scene.Remove(prefab);
		return prefab;
	}

	public static void Run(int frames, params string[] keys) {
		// Keys stay held for every frame of the call and are cleared afterwards, so a press never
		// carries into the next Run.
		Engine.keys.UnionWith(keys);
		for (int i = 0; i < frames; i++) Engine.Frame(1 / 60f);
		Engine.keys.Clear();
	}

	public static int Count(string name) => Engine.scene.Count(g => g.name == name);

	public static Vector3 At(Component component) => component.transform.position;

	public static Vector3 V(float x, float y, float z = 0) => new Vector3(x, y, z);
}
