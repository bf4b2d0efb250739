// The host's part, as Unity and its editor would play it: lays the station out and runs it (see README).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using TriggerType = EventTrigger.EventTriggerType;

public static class Station
{
	private static void Main() {
		Run(Console.In);
	}

	private static GameObject Make(string a_Name, float a_Z, string a_Tag = "Untagged") {
		GameObject gameObject = new GameObject(a_Name, a_Tag);
		gameObject.transform.position = new Vector3(0.0f, 0.0f, a_Z);
		return gameObject;
	}

	// The trigger a_Name + "Trigger" at a_Z, for a_Target or else a new object a_Name beside it.
	private static GameObject AddTrigger(string a_Name, TriggerType a_Type, float a_Z, GameObject a_Target = null) {
		GameObject gameObject = Make(a_Name + "Trigger", a_Z, "EventTrigger");
		gameObject.layer = LayerMask.NameToLayer("EventTriggerLayer");
		gameObject.AddComponent<SphereCollider>();
		EventTrigger trigger = gameObject.AddComponent<EventTrigger>();
		trigger.m_EventTriggerType = a_Type;
		trigger.m_EventTriggerObject = a_Target ?? Make(a_Name, a_Z + 1.0f);
		trigger.m_Range = 3.0f;
		trigger.m_TriggerOnce = true;
		trigger.m_MaxAngleDifference = 30.0f;
		trigger.m_RequiresBeingLookAt = a_Type == TriggerType.PointLightTrigger;
		return trigger.m_EventTriggerObject;
	}

	// The station along the z axis: a light trigger that must be looked at, at 10, then sound,
	// particles, the metro, the door and, at 60, the same door shutting behind the player.
	public static void Build() {
		Host.Reset();
		Make("OVRPlayerController", 0.0f, "OVRPlayerController").AddComponent<SoundManager>().gameObject.AddComponent<AudioSource>();
		Make("Player", 0.0f, "Player").AddComponent<Player>().gameObject.AddComponent<SphereCollider>();
		foreach(string eye in new[] { "LeftEye", "RightEye" }) {
			Make(eye, 0.0f, "MainCamera").AddComponent<Camera>().gameObject.AddComponent<Eyes>();
		}
		Make("Managers", 0.0f, "SubtitlesManager").AddComponent<SubtitleManager>().gameObject.AddComponent<EventTriggerManager>();
		Make("SubtitlesText", 0.0f, "SubtitlesText").AddComponent<GUIText>();

		GameObject lamp = AddTrigger("Lamp", TriggerType.PointLightTrigger, 10.0f);
		lamp.AddComponent<Light>().enabled = false;
		lamp.AddComponent<LightEventTriggerAction>();
		AddTrigger("Speaker", TriggerType.SoundTrigger, 20.0f).AddComponent<SoundEventTriggerAction>().m_AudioClip = (AudioClip)Resources.Load("Sounds/evil_laugh_01", typeof(AudioClip));
		AddTrigger("Sparks", TriggerType.ParticleTrigger, 30.0f).AddComponent<ParticleSystem>().gameObject.AddComponent<ParticleEventTriggerAction>();

		GameObject metro = AddTrigger("Metro", TriggerType.MetroTrigger, 40.0f);
		metro.AddComponent<Metro>().m_Speed = 10.0f;
		metro.AddComponent<AudioSource>();
		MetroEventTriggerAction metroAction = metro.AddComponent<MetroEventTriggerAction>();
		metro.AddComponent<Light>().enabled = false;
		GameObject headLight = Make("HeadLight", 41.0f);
		headLight.transform.parent = metro.transform;
		headLight.AddComponent<Light>().enabled = false;
		metroAction.m_Door = Make("MetroDoor", 41.0f).AddComponent<Door>();
		metroAction.m_Door.m_OpenOffset = new Vector3(2.0f, 0.0f, 0.0f);
		metroAction.m_WallHide = Make("Wall", 45.0f);
		metroAction.m_WallHide.AddComponent<Renderer>();
		metroAction.m_CrashingMetro = Make("CrashingMetro", 45.0f);
		metroAction.m_CrashingMetro.SetActive(false);

		GameObject door = AddTrigger("Door", TriggerType.DoorTrigger, 50.0f);
		door.AddComponent<Door>().m_OpenOffset = new Vector3(2.0f, 0.0f, 0.0f);
		door.AddComponent<AudioSource>();
		door.AddComponent<DoorEventTriggerAction>();
		door.AddComponent<DoorShutEventTriggerAction>();
		AddTrigger("DoorShut", TriggerType.DoorCloseTrigger, 60.0f, door);
	}

	// Of each object: active or not, where a door or the train is, a light, renderer or camera on, the text.
	private static List<string> See() {
		return Host.s_Objects.Select(o => o.name + (o.activeSelf ? " active" : " inactive")
			+ (o.GetComponent<Door>() != null || o.GetComponent<Metro>() != null ? " at " + o.transform.position : "")
			+ (((Behaviour)o.GetComponent<Light>() ?? (Behaviour)o.renderer ?? o.GetComponent<Camera>())?.enabled == true ? " on" : "")
			+ (o.guiText != null ? " \"" + o.guiText.text + "\"" : "")).ToList();
	}

	// Sets a public field of a script on a_Object as the inspector does.
	private static void Set(string a_Object, string a_Field, string a_Value) {
		foreach(MonoBehaviour script in GameObject.Find(a_Object).GetComponents<MonoBehaviour>()) {
			FieldInfo field = script.GetType().GetField(a_Field);
			if(field != null) {
				Type type = field.FieldType;
				field.SetValue(script, a_Value == "none" ? null : type.IsEnum ? Enum.Parse(type, a_Value) : type == typeof(GameObject) ? GameObject.Find(a_Value)
					: typeof(Component).IsAssignableFrom(type) ? GameObject.Find(a_Value).GetComponent(type) : Convert.ChangeType(a_Value, type));
			}
		}
	}

	// Builds the station, then runs the lines of a_Input until their end or until another level loads.
	public static void Run(TextReader a_Input) {
		Build();
		List<string> seen = See();
		for(string line = a_Input.ReadLine(); line != null && Application.loadedLevelName == null; line = a_Input.ReadLine()) {
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if(words.Length == 0) {
				continue;
			} else if(words[0] == "set") {
				Set(words[1], words[2], words[3]);
			} else if(words[0] == "select") {
				foreach(MonoBehaviour script in GameObject.Find(words[1]).GetComponents<MonoBehaviour>()) {
					Host.Call(script, "OnDrawGizmosSelected");
				}
			} else {
				float[] numbers = words.Select(float.Parse).ToArray();
				Transform player = GameObject.FindGameObjectWithTag("Player").transform;
				player.position = new Vector3(numbers[0], numbers[1], numbers[2]);
				player.forward = new Vector3(numbers[3], numbers[4], numbers[5]);
				GameObject.FindGameObjectWithTag("OVRPlayerController").transform.position = player.position;
				for(int frame = 0; frame < Math.Round(numbers[6] * 10.0f) && Application.loadedLevelName == null; ++frame) {
					Host.Step(0.1f);
				}
				List<string> now = See();
				foreach(string change in now.Except(seen)) {
					Console.WriteLine(change);
				}
				seen = now;
			}
		}
	}
}
