// A plain stand-in for the Unity engine (4.x API): only the members that the scripts and the example
// call, and Host, the frame loop. What sound and rendering would do is reported on the console.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	public static class Host
	{
		public static List<GameObject> s_Objects = new List<GameObject>();
		private static List<(float, IEnumerator)> s_Coroutines = new List<(float, IEnumerator)>();

		public static void Reset() {
			s_Objects = new List<GameObject>();
			s_Coroutines.Clear();
			Time.time = 0.0f;
			Application.loadedLevelName = null;
		}

		// Awake once, Start once, Update on the scripts of active objects, then the coroutines due.
		public static void Step(float a_DeltaTime) {
			Time.deltaTime = a_DeltaTime;
			Time.time += a_DeltaTime;
			List<GameObject> scene = s_Objects;
			foreach(string callback in new[] { "Awake", "Start", "Update" }) {
				foreach(MonoBehaviour script in scene.Where(o => o.activeSelf).SelectMany(o => o.GetComponents<MonoBehaviour>()).ToArray()) {
					if(s_Objects == scene && (callback == "Awake" || script.enabled) && (callback == "Update" || script.m_Called.Add(callback))) {
						Call(script, callback);
					}
				}
			}
			foreach(var coroutine in s_Coroutines.Where(c => c.Item1 <= Time.time).ToArray()) {
				s_Coroutines.Remove(coroutine);
				Resume(coroutine.Item2);
			}
		}

		// Calls a callback by name, private or a base class's; what it throws is logged.
		public static void Call(MonoBehaviour a_Script, string a_Callback) {
			for(Type type = a_Script.GetType(); type != typeof(MonoBehaviour); type = type.BaseType) {
				MethodInfo method = type.GetMethod(a_Callback, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
				if(method != null) {
					try {
						method.Invoke(a_Script, null);
					} catch(TargetInvocationException e) {
						Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
					}
					return;
				}
			}
		}

		internal static void Resume(IEnumerator a_Routine) {
			if(a_Routine.MoveNext()) {
				s_Coroutines.Add((Time.time + ((a_Routine.Current as WaitForSeconds)?.m_Seconds ?? 0.0f), a_Routine));
			}
		}

		internal static void Report(string a_Message) {
			Console.WriteLine("[" + Time.time.ToString("F1") + "] " + a_Message);
		}
	}

	public class Object
	{
		public string name;
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public T GetComponent<T>() where T : class {
			return gameObject.GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>() where T : class {
			// Inactive children are included here, unlike Unity, whose GetComponentsInChildren
			// skips them by default.
			return gameObject.GetComponents<T>().Concat(Host.s_Objects.Where(o => o.transform.parent == transform).SelectMany(o => o.transform.GetComponentsInChildren<T>())).ToArray();
		}

		public T GetComponentInChildren<T>() where T : class {
			return GetComponentsInChildren<T>().FirstOrDefault();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal HashSet<string> m_Called = new HashSet<string>();

		/// <summary>
		/// Coroutines here keep running after their object is deactivated, unlike Unity, which
		/// stops them.
		/// </summary>
		public void StartCoroutine(IEnumerator a_Routine) {
			Host.Resume(a_Routine);
		}

		public static void print(object a_Message) {
			Debug.Log(a_Message);
		}
	}

	public class GameObject : Object
	{
		public string tag;
		public int layer;
		public Transform transform;
		public bool activeSelf = true;
		private List<Component> m_Components = new List<Component>();

		public GameObject(string a_Name, string a_Tag) {
			name = a_Name;
			tag = a_Tag;
			transform = new Transform { gameObject = this };
			Host.s_Objects.Add(this);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }

		public T AddComponent<T>() where T : Component, new() {
			T component = new T { gameObject = this };
			m_Components.Add(component);
			return component;
		}

		public Component GetComponent(Type a_Type) {
			return m_Components.FirstOrDefault(a_Type.IsInstanceOfType);
		}

		public T GetComponent<T>() where T : class {
			return GetComponent(typeof(T)) as T;
		}

		public T[] GetComponents<T>() where T : class {
			return m_Components.OfType<T>().ToArray();
		}

		/// <summary>
		/// Only the flag changes here; Unity would also call OnDisable or OnEnable on the object's
		/// scripts.
		/// </summary>
		public void SetActive(bool a_Value) {
			activeSelf = a_Value;
		}

		public static GameObject Find(string a_Name) {
			return Host.s_Objects.FirstOrDefault(o => o.activeSelf && o.name == a_Name);
		}

		public static GameObject FindGameObjectWithTag(string a_Tag) {
			return FindGameObjectsWithTag(a_Tag).FirstOrDefault();
		}

		/// <summary>
		/// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string a_Tag) {
			return Host.s_Objects.Where(o => o.activeSelf && o.tag == a_Tag).ToArray();
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Vector3 forward = new Vector3(0.0f, 0.0f, 1.0f);
		/// <summary>
		/// A child's position does not follow its parent here, unlike Unity; parent only serves
		/// GetComponentsInChildren.
		/// </summary>
		public Transform parent;
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float a_X, float a_Y, float a_Z) {
			x = a_X;
			y = a_Y;
			z = a_Z;
		}

		public static Vector3 operator +(Vector3 a_A, Vector3 a_B) { return new Vector3(a_A.x + a_B.x, a_A.y + a_B.y, a_A.z + a_B.z); }
		public static Vector3 operator -(Vector3 a_A, Vector3 a_B) { return a_A + a_B * -1.0f; }
		public static Vector3 operator *(Vector3 a_A, float a_F) { return new Vector3(a_A.x * a_F, a_A.y * a_F, a_A.z * a_F); }
		internal static float Dot(Vector3 a_A, Vector3 a_B) { return a_A.x * a_B.x + a_A.y * a_B.y + a_A.z * a_B.z; }
		internal float magnitude { get { return (float)Math.Sqrt(Dot(this, this)); } }

		public static float Distance(Vector3 a_A, Vector3 a_B) {
			return (a_A - a_B).magnitude;
		}

		public static float Angle(Vector3 a_From, Vector3 a_To) {
			return (float)(Math.Acos(Math.Clamp(Dot(a_From, a_To) / a_From.magnitude / a_To.magnitude, -1.0f, 1.0f)) * 180.0 / Math.PI);
		}

		public override string ToString() {
			return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 a_Origin, Vector3 a_Direction) {
			origin = a_Origin;
			direction = a_Direction * (1.0f / a_Direction.magnitude);
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public class Collider : Component {}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
	}

	/// <summary>
	/// IgnoreCollision does nothing here, whereas Unity stops the two colliders from colliding.
	/// </summary>
	public static class Physics
	{
		// Nothing moves by physics here.
		public static void IgnoreCollision(Collider a_A, Collider a_B) {}

		// The hit: the active SphereCollider on a_LayerMask's layers, not holding the origin, whose sphere
		// grown by a_Radius the ray enters first within a_Distance (an entry behind the origin counts while
		// the ray is inside).
		public static bool SphereCast(Ray a_Ray, float a_Radius, out RaycastHit a_Hit, float a_Distance, int a_LayerMask = -1) {
			a_Hit = new RaycastHit();
			float first = float.MaxValue;
			foreach(SphereCollider sphere in Host.s_Objects.Where(o => o.activeSelf && (a_LayerMask >> o.layer & 1) != 0).SelectMany(o => o.GetComponents<SphereCollider>())) {
				Vector3 toCenter = sphere.transform.position - a_Ray.origin;
				float along = Vector3.Dot(toCenter, a_Ray.direction);
				float half = (float)Math.Sqrt(along * along - Vector3.Dot(toCenter, toCenter) + (sphere.radius + a_Radius) * (sphere.radius + a_Radius));
				// Unity's SphereCast skips colliders that the sphere overlaps at its start, but
				// here such a collider still counts unless it holds the origin; only
				// SphereColliders are cast against.
				if(toCenter.magnitude >= sphere.radius && along + half >= 0.0f && along - half <= a_Distance && along - half < first) {
					first = along - half;
					a_Hit.collider = sphere;
				}
			}
			return a_Hit.collider != null;
		}
	}

	public static class LayerMask
	{
		public static int NameToLayer(string a_Name) {
			// Only user layers are read from the settings file, so a built-in name such as Default
			// gives -1 here, where Unity gives 0.
			Match match = Regex.Match(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "ProjectSettings/TagManager.asset")), @"User Layer (\d+): " + a_Name + @"\s*$", RegexOptions.Multiline);
			return match.Success ? int.Parse(match.Groups[1].Value) : -1;
		}
	}

	public class Light : Behaviour {}

	public class Camera : Behaviour {}

	public class Renderer : Behaviour {}

	public class GUIText : Behaviour
	{
		public string text = "";
	}

	public class ParticleSystem : Component
	{
		public void Play() {
			Host.Report("particles on " + gameObject.name + " play");
		}
	}

	public class AudioSource : Behaviour
	{
		public void Play() {
			Host.Report("audio source on " + gameObject.name + " plays");
		}

		public static void PlayClipAtPoint(AudioClip a_Clip, Vector3 a_Position, float a_Volume) {
			Host.Report("clip " + a_Clip.name + " plays at " + a_Position + ", volume " + a_Volume);
		}
	}

	public class AudioClip : Object
	{
		public float length;
		public bool isReadyToPlay = true;
	}

	public static class Resources
	{
		public static Object Load(string a_Path, Type a_Type) {
			string path = Path.Combine(AppContext.BaseDirectory, "Resources", a_Path + ".wav");
			if(!File.Exists(path)) {
				return null;
			}
			byte[] wave = File.ReadAllBytes(path);
			return new AudioClip { name = Path.GetFileName(a_Path), length = (float)BitConverter.ToInt32(wave, 40) / BitConverter.ToInt32(wave, 28) };
		}
	}

	public static class Random
	{
		private static System.Random s_Random = new System.Random();

		public static float Range(float a_Min, float a_Max) {
			return a_Min + (a_Max - a_Min) * s_Random.Next(1001) / 1000.0f;
		}

		public static int Range(int a_Min, int a_Max) {
			return s_Random.Next(a_Min, a_Max);
		}
	}

	public static class Time
	{
		public static float deltaTime, time;
	}

	public static class Debug
	{
		public static void Log(object a_Message) {
			Console.WriteLine(a_Message);
		}

		public static void LogError(object a_Message) {
			Console.WriteLine("Error: " + a_Message);
		}
	}

	public static class Gizmos
	{
		public static void DrawWireSphere(Vector3 a_Center, float a_Radius) {
			Host.Report("wire sphere at " + a_Center + ", radius " + a_Radius);
		}
	}

	public static class Application
	{
		/// <summary>
		/// It is null until LoadLevel here, unlike Unity, where it names the level currently
		/// loaded.
		/// </summary>
		public static string loadedLevelName;

		public static void LoadLevel(string a_Name) {
			Host.Report("level " + a_Name + " loaded");
			Host.Reset();
			loadedLevelName = a_Name;
		}
	}

	public class WaitForSeconds
	{
		internal float m_Seconds;

		public WaitForSeconds(float a_Seconds) {
			m_Seconds = a_Seconds;
		}
	}

	public class RequireComponent : Attribute
	{
		public RequireComponent(Type a_Type) {}
	}
}
