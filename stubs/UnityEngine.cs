// Stand-in for the Unity engine (namespace UnityEngine): no registry serves it. Only the members that
// the scripts in src/ and the start in example/ call, with a plain frame loop, transforms and a
// box physics step, so that the game's own code runs here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

public struct Vector3 {
	public float x, y, z;
	public Vector3(float x, float y, float z){ this.x = x; this.y = y; this.z = z; }
	public static Vector3 up => new Vector3(0, 1, 0);
	public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
	public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
	public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
}

public struct Quaternion {
	public float x, y, z, w;
	public Quaternion(float x, float y, float z, float w){ this.x = x; this.y = y; this.z = z; this.w = w; }
	public static Quaternion identity => new Quaternion(0, 0, 0, 1);
	static Quaternion Axis(float angle, float ax, float ay, float az){
		float h = angle * MathF.PI / 360, s = MathF.Sin(h);
		return new Quaternion(ax * s, ay * s, az * s, MathF.Cos(h));
	}
	// Turns about z, then x, then y, as Unity does.
	public static Quaternion Euler(float x, float y, float z) => Axis(y, 0, 1, 0) * Axis(x, 1, 0, 0) * Axis(z, 0, 0, 1);
	public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);
	public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
		a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
		a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
		a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
		a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
	public static Vector3 operator *(Quaternion q, Vector3 v){
		var r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
		return new Vector3(r.x, r.y, r.z);
	}
}

public class Object {
	public string name;
	internal static readonly List<GameObject> destroyed = new List<GameObject>();
	/// <summary>
	/// Only GameObjects can be destroyed here: a component throws on the cast, where Unity removes
	/// just the component.
	/// </summary>
	public static void Destroy(Object obj){ destroyed.Add((GameObject)obj); }
	// Copies the object with its components and their field values; the copy is part of the scene.
	public static Object Instantiate(Object original, Vector3 position, Quaternion rotation){
		var from = (GameObject)original;
		var copy = new GameObject(from.name, from.tag){ activeSelf = from.activeSelf };
		foreach (var c in from.components.Skip(1)){
			var k = (Component)c.MemberwiseClone();
			k.gameObject = copy;
			copy.components.Add(k);
		}
		copy.transform.position = position;
		copy.transform.rotation = rotation;
		return copy;
	}
}

public class GameObject : Object {
	public static readonly List<GameObject> scene = new List<GameObject>();
	static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
	public string tag;
	public bool activeSelf = true;
	public readonly List<Component> components = new List<Component>();
	public readonly Transform transform;
	// A prefab is a template that is no part of the scene.
	public GameObject(string name, string tag = "Untagged", bool prefab = false){
		this.name = name;
		this.tag = tag;
		transform = AddComponent<Transform>();
		if (!prefab) scene.Add(this);
	}
	public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
	/// <summary>
	/// Only this object's own behaviours get OnEnable, and turning an object off sends no
	/// OnDisable. Unity sends both, and to children as well.
	/// </summary>
	public void SetActive(bool value){
		bool was = activeSelf;
		activeSelf = value;
		if (value && !was) SendMessage("OnEnable");
	}
	public T AddComponent<T>() where T : Component, new(){
		var c = new T{ gameObject = this };
		components.Add(c);
		return c;
	}
	public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
	/// <summary>
	/// A tag that was never defined gives null in this stub, unlike Unity, which throws.
	/// </summary>
	public static GameObject FindGameObjectWithTag(string tag) => scene.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
	public void SendMessage(string methodName, object value = null){
		foreach (var c in components.OfType<MonoBehaviour>().ToList()) Call(c, methodName, value);
	}
	// Messages are called by name, private ones too.
	internal static void Call(MonoBehaviour b, string methodName, object value = null){
		var key = (b.GetType(), methodName);
		if (!methods.TryGetValue(key, out var m))
			methods[key] = m = key.Item1.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		m?.Invoke(b, m.GetParameters().Length == 0 ? null : new[]{ value });
	}
}

public class Component : Object {
	public GameObject gameObject;
	public Transform transform => gameObject.transform;
	public string tag => gameObject.tag;
	public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class MonoBehaviour : Component {
	internal bool awake, started;
}

public class Transform : Component {
	public Transform parent;
	public Vector3 localPosition;
	public Quaternion localRotation = Quaternion.identity;
	public Vector3 position {
		get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
		set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
	}
	public Quaternion rotation {
		get { return parent == null ? localRotation : parent.rotation * localRotation; }
		set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
	}
	// Both move and turn along the object's own axes.
	public void Translate(float x, float y, float z){ position += rotation * new Vector3(x, y, z); }
	public void Rotate(float x, float y, float z){ localRotation = localRotation * Quaternion.Euler(x, y, z); }
	public void Rotate(Vector3 eulers){ Rotate(eulers.x, eulers.y, eulers.z); }
}

public class Camera : Component {
	public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
}

public static class Time {
	public static float timeScale = 1;
	/// <summary>
	/// A fixed 0.02 s per frame scaled by timeScale, where Unity measures the real time since the
	/// last frame.
	/// </summary>
	public static float deltaTime => 0.02f * timeScale;
}

public static class PlayerPrefs {
	// Int keys kept in a file, one "key=value" a line.
	public static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".freekick-prefs");
	/// <summary>
	/// Reads the file on every call and writes it on every SetInt. Unity instead keeps prefs in
	/// memory and saves them to the platform's own store.
	/// </summary>
	static Dictionary<string, int> Read() => File.Exists(path)
		? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
		: new Dictionary<string, int>();
	public static bool HasKey(string key) => Read().ContainsKey(key);
	public static int GetInt(string key) => Read().GetValueOrDefault(key);
	public static void SetInt(string key, int value){
		var all = Read();
		all[key] = value;
		File.WriteAllLines(path, all.Select(p => p.Key + "=" + p.Value));
	}
}

public static class Application {
	// The scenes by number; loading one clears the scene and runs its builder.
	public static readonly List<Action> levels = new List<Action>();
	public static int loadedLevel;
	public static bool quit;
	static int? next;
	public static void LoadLevel(int level){ next = level; }
	public static void Quit(){ quit = true; }
	static List<MonoBehaviour> Behaviours() => GameObject.scene.Where(o => o.activeInHierarchy)
		.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
	static void Each(string methodName){
		foreach (var b in Behaviours())
			if (b.started && b.gameObject.activeInHierarchy) GameObject.Call(b, methodName);
	}
	// One frame: a fixed step of 0.02 s scaled by Time.timeScale.
	public static void Frame(){
		var all = Behaviours();
		foreach (var b in all.Where(b => !b.awake).ToList()){ b.awake = true; GameObject.Call(b, "Awake"); }
		foreach (var b in all.Where(b => !b.started).ToList()){ b.started = true; GameObject.Call(b, "Start"); }
		if (Time.timeScale > 0){
			Each("FixedUpdate");
			Physics.Step(0.02f);
		}
		Each("Update");
		foreach (var o in Object.destroyed) GameObject.scene.Remove(o);
		Object.destroyed.Clear();
		if (next != null){
			loadedLevel = next.Value;
			next = null;
			GameObject.scene.Clear();
			levels[loadedLevel]();
		}
	}
}

public class AudioClip : Object { }

public class AudioSource : Component {
	// The clips played since the screen last read them; the music's Play and Stop are heard by no one here.
	public readonly List<string> played = new List<string>();
	public void Play(){ }
	public void Stop(){ }
	public void PlayOneShot(AudioClip clip){ played.Add(clip.name); }
}

public class Animator : MonoBehaviour {
	// The clip: events sent in turn, back and forth, one each interval.
	public string[] events;
	public float interval;
	float timer;
	int index, step = 1;
	bool stopped;
	public void Stop(){ stopped = true; }
	void OnEnable(){ stopped = false; }
	void Update(){
		if (stopped || (timer += Time.deltaTime) < interval) return;
		timer = 0;
		gameObject.SendMessage(events[index]);
		if (index + step < 0 || index + step >= events.Length) step = -step;
		index += step;
	}
}

public class PhysicMaterial {
	public float bounciness, dynamicFriction;
}

// A box of the given size about its object's position.
public class Collider : Component {
	public Vector3 size;
	public bool isTrigger;
	public PhysicMaterial material;
	/// <summary>
	/// Boxes stay aligned with the world axes whatever the object's rotation, unlike Unity's
	/// BoxCollider.
	/// </summary>
	internal bool Overlaps(Collider o, Vector3 at){
		var p = o.transform.position;
		return MathF.Abs(at.x - p.x) * 2 <= size.x + o.size.x && MathF.Abs(at.y - p.y) * 2 <= size.y + o.size.y
			&& MathF.Abs(at.z - p.z) * 2 <= size.z + o.size.z;
	}
}

public class Collision {
	public Collider collider;
}

public class ConstantForce : Component {
	public Vector3 force;
}

public class Rigidbody : Component {
	public float mass = 1;
	public Vector3 velocity;
	Vector3 force;
	List<Collider> touching;
	public void AddForce(Vector3 f){ force += f; }

	static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
	/// <summary>
	/// Only a downward landing on a solid box is stopped; other contacts pass through and only send
	/// messages. The PhysicMaterial is never read, unlike in Unity's contact solver.
	/// </summary>
	internal void Step(float dt, List<Collider> colliders){
		var box = GetComponent<Collider>();
		var constant = GetComponent<ConstantForce>();
		velocity += (force + (constant == null ? new Vector3() : constant.force)) * (dt / mass) + gravity * dt;
		force = new Vector3();
		var from = transform.position;
		var to = from + velocity * dt;
		// Moving down onto a collider that is no trigger, it stops on it.
		foreach (var c in colliders){
			float top = c.transform.position.y + c.size.y / 2, half = box.size.y / 2;
			if (c != box && !c.isTrigger && from.y - half >= top - 0.001f && to.y - half < top
				&& box.Overlaps(c, new Vector3(to.x, top + half, to.z))){
				to.y = top + half;
				velocity.y = 0;
			}
		}
		transform.position = to;
		var now = colliders.Where(c => c != box && box.Overlaps(c, to)).ToList();
		foreach (var c in now.Except(touching ?? now).ToList()){
			if (box.isTrigger || c.isTrigger){
				gameObject.SendMessage("OnTriggerEnter", c);
				c.gameObject.SendMessage("OnTriggerEnter", box);
			}
			else {
				gameObject.SendMessage("OnCollisionEnter", new Collision{ collider = c });
				c.gameObject.SendMessage("OnCollisionEnter", new Collision{ collider = box });
			}
		}
		touching = now;
	}
}

static class Physics {
	public static void Step(float dt){
		var live = GameObject.scene.Where(o => o.activeInHierarchy).ToList();
		var colliders = live.Select(o => o.GetComponent<Collider>()).Where(c => c != null).ToList();
		foreach (var r in live.Select(o => o.GetComponent<Rigidbody>()).Where(r => r != null).ToList()) r.Step(dt, colliders);
	}
}

}
