// Stand-in for the Unity engine: box colliders, raycasts and a simple physics step.
namespace UnityEngine;

public struct RaycastHit {
	public float distance;
	public Vector3 point;
	public Collider collider;
}

public class Collision {
	public GameObject gameObject;
	public Rigidbody rigidbody => gameObject.rigidbody;
	public Transform transform => gameObject.transform;
}

public static class Physics {
	static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
	static readonly HashSet<(int, int)> ignoredLayers = new();
	internal static HashSet<(Collider, Collider)> contacts = new();

	/// <summary>
	/// Passing false does not undo an earlier ignore in this stub, while Unity restores collision
	/// between the layers.
	/// </summary>
	public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore) {
		if (ignore) ignoredLayers.UnionWith(new[] { (layer1, layer2), (layer2, layer1) });
	}

	public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) {
		var hits = Cast(new Ray(origin, direction));
		hitInfo = hits.OrderBy(h => h.distance).FirstOrDefault();
		return hits.Length > 0;
	}

	public static RaycastHit[] RaycastAll(Ray ray) => Cast(ray);

	static List<Collider> Colliders() => Engine.scene.SelectMany(g => g.components.OfType<Collider>()).ToList();

	static RaycastHit[] Cast(Ray ray) {
		var hits = new List<RaycastHit>();
		foreach (var collider in Colliders()) {
			float near = 0, far = float.PositiveInfinity;
			bool inside = true;
			for (int i = 0; i < 3; i++) {
				float low = collider.transform.position[i] - collider.transform.localScale[i] / 2, high = low + collider.transform.localScale[i];
				float o = ray.origin[i], d = ray.direction[i];
				inside &= o > low && o < high;
				if (d == 0) {
					if (o < low || o > high) far = -1;
				} else {
					near = Math.Max(near, Math.Min((low - o) / d, (high - o) / d));
					far = Math.Min(far, Math.Max((low - o) / d, (high - o) / d));
				}
			}
			if (!inside && near <= far) hits.Add(new RaycastHit { distance = near, point = ray.origin + ray.direction * near, collider = collider });
		}
		return hits.ToArray();
	}

	// How deep two boxes reach into each other along each axis; null when their layers do not touch.
	static Vector3? Overlap(Collider a, Collider b) {
		if (ignoredLayers.Contains((a.gameObject.layer, b.gameObject.layer))) return null;
		var depth = new Vector3();
		// Boxes here are axis-aligned and sized by localScale, ignoring rotation, whereas a Unity
		// BoxCollider turns with its object.
		for (int i = 0; i < 3; i++) depth[i] = (a.transform.localScale[i] + b.transform.localScale[i]) / 2 - Math.Abs(a.transform.position[i] - b.transform.position[i]);
		return depth;
	}

	static bool Touching(Vector3? depth, float margin) => depth is Vector3 d && d.x > margin && d.y > margin && d.z > margin;

	internal static void Step(float deltaTime) {
		var colliders = Colliders();
		foreach (var body in Engine.scene.Select(g => g.rigidbody).Where(r => r != null).ToList()) {
			body.velocity += (gravity + body.force) * deltaTime;
			body.force = new Vector3();
			body.position += body.velocity * deltaTime;
			var own = body.GetComponent<Collider>();
			if (own == null) continue;
			// Bodies are pushed out only of colliders without a Rigidbody, so two Rigidbodies pass
			// through each other here, though they still get OnCollisionEnter; in Unity they
			// collide.
			foreach (var wall in colliders.Where(c => c.rigidbody == null)) {
				var depth = Overlap(own, wall);
				if (!Touching(depth, 0)) continue;
				var d = depth.Value;
				int axis = d.x < d.y ? (d.x < d.z ? 0 : 2) : (d.y < d.z ? 1 : 2);
				var push = new Vector3();
				push[axis] = body.position[axis] >= wall.transform.position[axis] ? d[axis] : -d[axis];
				body.position += push;
				var velocity = body.velocity;
				velocity[axis] = 0;
				body.velocity = velocity;
			}
		}
		var now = new HashSet<(Collider, Collider)>();
		foreach (var a in colliders.Where(c => c.rigidbody != null))
			foreach (var b in colliders)
				if (b.gameObject != a.gameObject && (b.rigidbody == null || a.GetHashCode() < b.GetHashCode()) && Touching(Overlap(a, b), -0.01f)) now.Add((a, b));
		var before = contacts;
		contacts = now;
		foreach (var pair in now.Except(before)) Message(pair, "OnCollisionEnter");
		foreach (var pair in before.Except(now)) Message(pair, "OnCollisionExit");
	}

	static void Message((Collider a, Collider b) pair, string message) {
		if (!Engine.scene.Contains(pair.a.gameObject) || !Engine.scene.Contains(pair.b.gameObject)) return;
		Engine.SendAll(pair.a.gameObject, message, new Collision { gameObject = pair.b.gameObject });
		Engine.SendAll(pair.b.gameObject, message, new Collision { gameObject = pair.a.gameObject });
	}
}
