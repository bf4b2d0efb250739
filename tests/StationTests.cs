/*
 * Checks the station end to end: Run feeds command lines to Station.Run and captures the console,
 * so the assertions read Host.Report lines, stamped with the time, and the changes printed after
 * each move. A move line gives the player's position, facing and seconds to run in 0.1 s frames.
 * Each Station.Run or Station.Build starts a fresh scene, so runs within one test share no state.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Each test lays the example's station out anew and reads what the stand-in writes to the console.
public class StationTests
{
	private static string Run(string a_Input) {
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		Station.Run(new StringReader(a_Input));
		return output.ToString();
	}

	private const string c_SpeakerClip = "clip evil_laugh_01 plays at (0.0, 0.0, 21.0), volume 1";

	[Fact]
	public void ProximityTriggerFiresOnceOrRearmsAfterItsCooldown() {
		// At z 16 the player is 4 from the trigger at 20, beyond its range of 3; at 18 it is
		// within range, and m_TriggerOnce lets the clip play once.
		Assert.Single(Regex.Matches(Run("0 0 16 0 0 1 1\n0 0 18 0 0 1 3"), Regex.Escape(c_SpeakerClip)));
		string output = Run("set SpeakerTrigger m_TriggerOnce false\nset SpeakerTrigger m_TriggerCooldown 1\n0 0 18 0 0 1 3");
		float[] times = Regex.Matches(output, @"\[(.*)\] " + Regex.Escape(c_SpeakerClip)).Select(m => float.Parse(m.Groups[1].Value)).ToArray();
		Assert.Equal(3, times.Length);
		// Rearmed after a 1 s cooldown, 3 s in range give three plays, each more than 0.95 s
		// apart.
		Assert.All(times.Skip(1).Zip(times), pair => Assert.True(pair.First - pair.Second > 0.95f));
	}

	[Fact]
	public void LookAtTriggerFiresOnlyWhenLookedAtAndNotBlocked() {
		Assert.Contains("Lamp active on", Run("0 0 8 0 0 1 0.1"));
		// Facing (0.7, 0, 0.7) points 45 degrees away from the lamp, past the 30 that Station sets
		// as m_MaxAngleDifference.
		Assert.DoesNotContain("Lamp active on", Run("0 0 8 0.7 0 0.7 1"));
		// From z 15 the lamp's trigger at 10 is in a range of 6, but the speaker's sphere at 20 is met first.
		Assert.DoesNotContain("Lamp active on", Run("set LampTrigger m_Range 6\n0 0 15 0 0 -1 1"));
		Assert.Contains("Lamp active on", Run("set LampTrigger m_Range 6\n0 0 5 0 0 1 1"));
		// A collider off the trigger layer does not block it.
		Station.Build();
		new GameObject("Pillar", "Untagged").AddComponent<SphereCollider>().transform.position = new Vector3(0.0f, 0.0f, 9.0f);
		GameObject.FindGameObjectWithTag("Player").transform.position = new Vector3(0.0f, 0.0f, 8.0f);
		Host.Step(0.1f);
		Assert.True(GameObject.Find("Lamp").GetComponent<Light>().enabled);
	}

	[Fact]
	public void TriggerSetUpErrorsAreLoggedAndTheLevelGoesOn() {
		// Taking the lamp's target away and giving the sparks trigger a type its object has no
		// action for must each log an error; the speaker clip still playing shows that the run
		// goes on.
		string output = Run("set LampTrigger m_EventTriggerObject none\nset SparksTrigger m_EventTriggerType DoorTrigger\n0 0 8 0 0 1 1\n0 0 18 0 0 1 1");
		Assert.Contains("Error: LampTrigger has no TriggerObject assigned.", output);
		Assert.Contains("Error: SparksTrigger's TriggerObject has no / an incorrect TriggerAction assigned.", output);
		Assert.Contains(c_SpeakerClip, output);
	}

	[Fact]
	public void SelectedTriggerDrawsItsRange() {
		Assert.Contains("wire sphere at (0.0, 0.0, 40.0), radius 3", Run("select MetroTrigger"));
	}

	[Fact]
	public void LightTriggerShowsItsSubtitleForTwoSeconds() {
		// After 2 s of looking the subtitle is still shown, and 0.3 s later it is blank.
		Assert.Matches("SubtitlesText active \"Where are you going\\?\"\nLamp active on\n(?s).*\nSubtitlesText active \"\"\n$", Run("0 0 8 0 0 1 2\n0 0 8 0 0 1 0.3"));
	}

	[Fact]
	public void ParticleTriggerPlaysItsParticles() {
		Assert.Contains("particles on Sparks play", Run("0 0 30 0 0 1 0.1"));
	}

	[Fact]
	public void MetroTriggerStartsTheTrain() {
		string[] lines = Run("0 0 40 0 0 1 1").Split('\n');
		Assert.Contains(lines, line => line.EndsWith("audio source on Metro plays"));
		// Ten 0.1 s frames at speed 10 take the train from 41 to 51; Wall without "on" shows its
		// renderer off, and CrashingMetro, built inactive, is now active.
		Assert.Subset(lines.ToHashSet(), new[] { "Metro active at (0.0, 0.0, 51.0) on", "HeadLight active on", "MetroDoor active at (2.0, 0.0, 41.0)", "Wall active", "CrashingMetro active" }.ToHashSet());
	}

	[Fact]
	public void DoorTriggerOpensTheDoor() {
		Assert.Matches("audio source on Door plays\n(?s).*Door active at \\(2\\.0, 0\\.0, 51\\.0\\)", Run("0 0 50 0 0 1 0.1"));
	}

	[Fact]
	public void DoorShutTriggerEndsTheLevel() {
		string output = Run("0 0 50 0 0 1 0.1\n0 0 60 0 0 1 7.5\nselect DoorTrigger\n0 0 60 0 0 1 1\n0 0 60 0 0 1 7.3\nselect DoorTrigger\n0 0 60 0 0 1 1\n0 0 60 0 0 1 1");
		// The cameras go off within 1 s of 7.6 and the level loads between 16.0 and 16.2; nothing
		// follows, since Run stops once a level loads.
		Assert.Matches("door_close plays at \\(0\\.0, 0\\.0, 51\\.0\\)(?s).*Door active at \\(0\\.0, 0\\.0, 51\\.0\\)\n\\[7\\.6\\] wire.*\nLeftEye active\nRightEye active\n\\[15\\.9\\] wire[^\n]*\n\\[16\\.[0-2]\\] level Opening loaded\n$", output);
		// Volume 0.5 is the random voices' volume, so none may play after the door closes.
		Assert.DoesNotMatch("door_close(?s).*volume 0.5", output);
	}

	[Fact]
	public void RandomVoicesNeverRepeatAndWaitOutEachClip() {
		MatchCollection voices = Regex.Matches(Run("0 0 0 0 0 1 60"), @"\[(.*)\] clip (\w+) plays at \((.*), 0\.0, (.*)\), volume 0.5");
		Assert.True(voices.Count > 20);
		Assert.All(voices, voice => Assert.True(Math.Abs(float.Parse(voice.Groups[3].Value)) <= 3.0f && Math.Abs(float.Parse(voice.Groups[4].Value)) <= 3.0f));
		Assert.All(voices.Skip(1).Zip(voices), pair => {
			Assert.NotEqual(pair.Second.Groups[2].Value, pair.First.Groups[2].Value);
			AudioClip previous = (AudioClip)Resources.Load("Sounds/" + pair.Second.Groups[2].Value, typeof(AudioClip));
			Assert.True(float.Parse(pair.First.Groups[1].Value) - float.Parse(pair.Second.Groups[1].Value) > previous.length - 0.05f);
		});
	}

	[Fact]
	public void SubtitleWaitsItsDelayThenShowsForItsDuration() {
		Station.Build();
		Host.Step(0.1f);
		GameObject.FindGameObjectWithTag("SubtitlesManager").GetComponent<SubtitleManager>().Set("Mind the gap", 1.0f, 3.0f);
		GUIText text = GameObject.FindGameObjectWithTag("SubtitlesText").guiText;
		// With a 1 s delay and a 3 s duration, the text is blank at 0.5 s, shown at 1.5 s and 3.5
		// s, and blank again at 4.5 s.
		foreach((int frames, string expected) in new[] { (5, ""), (10, "Mind the gap"), (20, "Mind the gap"), (10, "") }) {
			for(int frame = 0; frame < frames; ++frame) {
				Host.Step(0.1f);
			}
			Assert.Equal(expected, text.text);
		}
	}
}
