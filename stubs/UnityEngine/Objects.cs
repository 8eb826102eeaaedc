// Stand-in for the Unity engine: objects, components, behaviours and the transform hierarchy.
namespace UnityEngine;

public class Object {
	public virtual string name { get; set; }

	/// <summary>
	/// This stub copies only the GameObject and shallow copies of its components, not its children,
	/// and references in the copies still point at the originals; Unity clones the whole hierarchy
	/// and remaps references inside it.
	/// </summary>
	public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
		var source = (GameObject)original;
		var copy = new GameObject(source.name + "(Clone)") { tag = source.tag, layer = source.layer };
		copy.transform.position = position;
		copy.transform.rotation = rotation;
		copy.transform.localScale = source.transform.localScale;
		foreach (var component in source.components) {
			if (component is Transform) continue;
			var clone = component.Clone();
			clone.gameObject = copy;
			if (clone is MonoBehaviour behaviour) {
				behaviour.started = false;
				behaviour.invokes = new();
			}
			copy.components.Add(clone);
		}
		return copy;
	}

	/// <summary>
	/// Components passed here are ignored in this stub, while Unity destroys them.
	/// </summary>
	public static void Destroy(Object obj) {
		if (obj is GameObject gameObject) Engine.doomed.Add(gameObject);
	}
}

public class GameObject : Object {
	public string tag = "Untagged";
	public int layer;
	public readonly Transform transform;
	internal readonly List<Component> components = new();

	public GameObject(string name) {
		this.name = name;
		transform = AddComponent<Transform>();
		Engine.scene.Add(this);
	}

	public T AddComponent<T>() where T : Component, new() {
		var component = new T { gameObject = this };
		components.Add(component);
		return component;
	}

	public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
	public Rigidbody rigidbody => GetComponent<Rigidbody>();
	public AudioSource audio => GetComponent<AudioSource>();
	public Animation animation => GetComponent<Animation>();
	public ParticleSystem particleSystem => GetComponent<ParticleSystem>();
}

public class Component : Object {
	public GameObject gameObject { get; internal set; }
	public Transform transform => gameObject.transform;
	public string tag { get => gameObject.tag; set => gameObject.tag = value; }
	public override string name { get => gameObject.name; set => gameObject.name = value; }

	public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
	public Rigidbody rigidbody => gameObject.rigidbody;
	public AudioSource audio => gameObject.audio;
	public Animation animation => gameObject.animation;
	public ParticleSystem particleSystem => gameObject.particleSystem;
	internal Component Clone() => (Component)MemberwiseClone();
}

public class MonoBehaviour : Component {
	internal bool started;
	internal Dictionary<string, (float next, float rate)> invokes = new();

	public void InvokeRepeating(string methodName, float time, float repeatRate) => invokes[methodName] = (Time.time + time, repeatRate);
	public void CancelInvoke() => invokes.Clear();

	internal void RunInvokes() {
		foreach (var method in invokes.Keys.ToList()) {
			while (invokes.TryGetValue(method, out var due) && due.next <= Time.time) {
				invokes[method] = (due.next + due.rate, due.rate);
				Engine.Send(this, method);
			}
		}
	}
}

public class Transform : Component {
	Vector3 worldPosition;
	Transform parentTransform;
	internal readonly List<Transform> children = new();
	/// <summary>
	/// Children do not turn with this rotation in this stub, unlike in Unity.
	/// </summary>
	public Quaternion rotation = Quaternion.identity;
	public Vector3 localScale = new Vector3(1, 1, 1);

	public Vector3 position {
		get => worldPosition;
		set {
			var moved = value - worldPosition;
			worldPosition = value;
			foreach (var child in children) child.position += moved;
		}
	}

	public Transform parent {
		get => parentTransform;
		set {
			parentTransform?.children.Remove(this);
			parentTransform = value;
			value?.children.Add(this);
		}
	}

	public Vector3 localEulerAngles { set => rotation = (parentTransform?.rotation ?? Quaternion.identity) * Quaternion.Euler(value.x, value.y, value.z); }
	public Transform Find(string name) => children.FirstOrDefault(child => child.name == name);
	public void LookAt(Vector3 target) => rotation = Quaternion.LookRotation(target - position, Vector3.up);
	public void Translate(Vector3 translation) => position += rotation * translation;
	public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
	public void Rotate(float xAngle, float yAngle, float zAngle) => rotation = rotation * Quaternion.Euler(xAngle, yAngle, zAngle);
}
