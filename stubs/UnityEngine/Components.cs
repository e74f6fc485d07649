// Plain stand-in of Unity's built-in components: Transform, Renderer/Material, Rigidbody, Collider,
// Animation, AudioSource, Camera, and the assets they hold. No physics, sound or rendering happens.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum Space { World, Self }
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parentT; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				if (parentT != null) parentT.children.Remove(this);
				parentT = value;
				if (value != null) value.children.Add(this);
				position = p;
				rotation = r;
			}
		}
		public void SetParent(Transform p) { parent = p; }
		public Transform root { get { return parentT == null ? this : parentT.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int i) { return children[i]; }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
		Vector3 lossyScale { get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); } }

		public Vector3 position
		{
			get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
			set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
			set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale, l = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(l.x / s.x, l.y / s.y, l.z / s.z);
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

		public void Translate(Vector3 v) { Translate(v, Space.Self); }
		public void Translate(Vector3 v, Space space) { position += space == Space.Self ? rotation * v : v; }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
		public void Rotate(Vector3 euler) { Rotate(euler, Space.Self); }
		public void Rotate(Vector3 euler, Space space)
		{
			if (space == Space.Self) localRotation = localRotation * Quaternion.Euler(euler);
			else rotation = Quaternion.Euler(euler) * rotation;
		}
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
		public void LookAt(Vector3 target) { rotation = Quaternion.LookRotation(target - position); }
		public void LookAt(Transform target) { LookAt(target.position); }

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string path) { return Find(path); }
		public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.parentT) if (t == p) return true; return false; }
	}

	public class Texture : Object { public int width, height; }
	public class Texture2D : Texture { public Texture2D() { } public Texture2D(int w, int h) { width = w; height = h; } }
	public class AudioClip : Object { }
	public class Shader : Object { public static Shader Find(string name) { return new Shader { name = name }; } }
	public class Mesh : Object { }

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Shader shader;
		public Material() { }
		public Material(Material source) { color = source.color; mainTexture = source.mainTexture; shader = source.shader; }
		public Material(Shader shader) { this.shader = shader; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material mat;
		/// <summary>The renderer's own material (Unity copies the shared one on first use).</summary>
		public Material material { get { if (mat == null) mat = sharedMaterial != null ? new Material(sharedMaterial) : new Material(); return mat; } set { mat = value; } }
		public Material sharedMaterial;
		public Material[] materials { get { return new[] { material }; } set { material = value.FirstOrDefault(); } }
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class LineRenderer : Renderer
	{
		/// <summary>
		/// These bodies are empty, so nothing is stored or drawn. Unity's LineRenderer keeps the
		/// positions, vertex count and widths it is given.
		/// </summary>
		public void SetPosition(int index, Vector3 position) { }
		public void SetVertexCount(int count) { }
		public void SetWidth(float start, float end) { }
	}
	public class TrailRenderer : Renderer { }
	public class MeshFilter : Component { public Mesh mesh; }
	/// <summary>
	/// Play and Stop do nothing here, and isPlaying is a plain field that they never change. In
	/// Unity, Play starts the system and isPlaying reports it.
	/// </summary>
	public class ParticleSystem : Component { public void Play() { } public void Stop() { } public bool isPlaying; }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool isKinematic;
		public bool useGravity = true;
		public bool freezeRotation;
		public float mass = 1;
		public float drag;
		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode)
		{
			// Velocity changes at once here, using fixedDeltaTime for Force and Acceleration.
			// Unity gathers forces and applies them at the next physics step.
			if (mode == ForceMode.Force) velocity += force / mass * Time.fixedDeltaTime;
			else if (mode == ForceMode.Acceleration) velocity += force * Time.fixedDeltaTime;
			else if (mode == ForceMode.Impulse) velocity += force / mass;
			else velocity += force;
		}
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
		public void AddRelativeForce(Vector3 force) { AddForce(transform.rotation * force); }
		public void AddTorque(Vector3 torque) { angularVelocity += torque / mass * Time.fixedDeltaTime; }
		/// <summary>
		/// The transform moves at once here. Unity moves the body during the next physics step.
		/// </summary>
		public void MovePosition(Vector3 p) { transform.position = p; }
	}

	public class Collider : Component { public bool enabled = true; public bool isTrigger; }
	public class BoxCollider : Collider { }
	public class SphereCollider : Collider { }
	public class CapsuleCollider : Collider { }
	public class MeshCollider : Collider { }

	public class Collision
	{
		public Collision(GameObject other) { gameObject = other; }
		public GameObject gameObject { get; private set; }
		public Transform transform { get { return gameObject.transform; } }
		public Collider collider { get { return gameObject.GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return gameObject.GetComponent<Rigidbody>(); } }
		public Vector3 relativeVelocity;
	}

	public class RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider ? collider.transform : null; } }
	}

	public static class Physics
	{
		/// <summary>No physics engine here: a ray finds nothing.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit) { hit = null; return false; }
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance) { hit = null; return false; }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance) { hit = null; return false; }
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance) { return false; }
	}

	public class AnimationState
	{
		public string name;
		public float speed = 1;
		public float time;
		public bool enabled;
		public WrapMode wrapMode;
	}
	public enum PlayMode { StopSameLayer, StopAll }
	public enum WrapMode { Default, Once, Loop, PingPong, ClampForever }
	public class AnimationClip : Object { }

	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		public List<AnimationState> states = new List<AnimationState>();
		/// <summary>The clip that plays now, null when stopped.</summary>
		public string playing;
		/// <summary>
		/// A name that is not known gets a new state here. Unity returns null for it.
		/// </summary>
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s = states.FirstOrDefault(x => x.name == name);
				if (s == null) states.Add(s = new AnimationState { name = name });
				return s;
			}
		}
		public bool isPlaying { get { return playing != null; } }
		public bool IsPlaying(string name) { return playing == name; }
		public bool Play() { playing = clip != null ? clip.name : (states.Count > 0 ? states[0].name : ""); return true; }
		/// <summary>
		/// Any name plays and returns true here, even without a clip. Unity returns false and logs
		/// an error when no such state exists.
		/// </summary>
		public bool Play(string name) { this[name].enabled = true; playing = name; return true; }
		public bool Play(string name, PlayMode mode) { return Play(name); }
		public void CrossFade(string name) { Play(name); }
		public void Stop() { playing = null; }
		public void Stop(string name) { if (playing == name) playing = null; }
		public IEnumerator GetEnumerator() { return states.GetEnumerator(); }
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public float pitch = 1;
		public bool mute;
		public bool loop;
		public AudioClip clip;
		public bool isPlaying;
		/// <summary>What was played through this source, for the host to read.</summary>
		public List<AudioClip> played = new List<AudioClip>();
		/// <summary>
		/// isPlaying stays true until Stop is called. In Unity it turns false when a non-looping
		/// clip ends.
		/// </summary>
		public void Play() { isPlaying = true; played.Add(clip); }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { played.Add(clip); }
		public void PlayOneShot(AudioClip clip, float volume) { played.Add(clip); }
		/// <summary>
		/// Does nothing here. Unity creates a temporary object that plays the clip at that point.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
	}
	public class AudioListener : Behaviour { }
	public class Light : Behaviour { public Color color; public float intensity; }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public static Camera main { get { GameObject g = GameObject.FindWithTag("MainCamera"); return g ? g.GetComponent<Camera>() : null; } }
		public static Camera current { get { return main ?? Object.FindObjectOfType<Camera>(); } }
		/// <summary>A plain pinhole projection of the screen's size.</summary>
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float f = Screen.height / 2f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			float z = Math.Abs(l.z) < 1e-4f ? 1e-4f : l.z;
			return new Vector3(Screen.width / 2f + l.x / z * f, Screen.height / 2f + l.y / z * f, l.z);
		}
		public Ray ScreenPointToRay(Vector3 p)
		{
			float f = Screen.height / 2f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			Vector3 d = new Vector3(p.x - Screen.width / 2f, p.y - Screen.height / 2f, f);
			return new Ray(transform.position, transform.rotation * d);
		}
	}
}
