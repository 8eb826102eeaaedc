// Stand-in for the Unity engine: the components the scripts reach, doing only what the scripts ask of them.
namespace UnityEngine;

public class Rigidbody : Component {
	public Vector3 velocity;
	internal Vector3 force;
	public Vector3 position { get => transform.position; set => transform.position = value; }

	public void AddForce(Vector3 force) => this.force += force;
	public void AddRelativeForce(float x, float y, float z) => AddForce(transform.rotation * new Vector3(x, y, z));
}

public class Collider : Component { }

public class AudioSource : Component {
	public float volume = 1;
	public bool isPlaying;

	public void Play() => isPlaying = true;
}

public class AnimationState {
	public float speed = 1;
}

public class Animation : Component {
	readonly Dictionary<string, AnimationState> states = new();
	public string playing;

	public AnimationState this[string name] => states.TryGetValue(name, out var state) ? state : states[name] = new AnimationState();
	public void Play(string animation) => playing = animation;
	public void CrossFade(string animation) => playing = animation;
	public void Stop(string name) { if (playing == name) playing = null; }
	public bool IsPlaying(string name) => playing == name;
}

public class ParticleSystem : Component {
	public float duration;
	float? born;

	/// <summary>
	/// In this stub the clock starts at the first IsAlive call and the system counts as alive for
	/// duration seconds after it, whereas Unity checks for emitting or living particles.
	/// </summary>
	public bool IsAlive() {
		born ??= Time.time;
		return Time.time - born < duration;
	}
}

public class GUITexture : Component {
	public Color color;
	public Rect pixelInset;
}

public class Camera : Component {
	public static Camera main => Engine.scene.FirstOrDefault(g => g.tag == "MainCamera")?.GetComponent<Camera>();

	public Ray ScreenPointToRay(Vector3 position) {
		float tan = MathF.Tan(MathF.PI / 6);
		var local = new Vector3((position.x / Screen.width * 2 - 1) * tan * Screen.width / Screen.height, (position.y / Screen.height * 2 - 1) * tan, 1);
		return new Ray(transform.position, transform.rotation * local);
	}
}

public class Texture : Object { }

public class Texture2D : Texture { }

public class GUIStyle { }
