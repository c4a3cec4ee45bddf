// Stand-in of the game engine (UnityEngine), not the engine itself: sound, animation, camera and
// UI components keep the state that the speaker, the animator and the screen would show.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		/// <summary>Every clip it was told to play, in order.</summary>
		public List<AudioClip> played = new List<AudioClip>();
		float until = -1;

		public bool isPlaying => Time.time < until;
		public void Play() => Note(clip);
		public void PlayOneShot(AudioClip clip, float volumeScale = 1) => Note(clip);
		public void Stop() => until = -1;

		void Note(AudioClip clip)
		{
			played.Add(clip);
			until = Math.Max(until, Time.time + (clip ? clip.length : 0));
		}
	}

	public class Animator : Behaviour
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		public float speed = 1;

		public void SetBool(string name, bool value) => parameters[name] = value;
		public void SetFloat(string name, float value) => parameters[name] = value;
		public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && (bool)v;
		public float GetFloat(string name) => parameters.TryGetValue(name, out var v) ? (float)v : 0;
	}

	public class Animation : Behaviour
	{
		string last;

		public void Play(string animation) => last = animation;
		/// <summary>True for the clip last played.</summary>
		public bool IsPlaying(string name) => last == name;
	}

	public class Camera : Behaviour
	{
		public Color backgroundColor;

		/// <summary>The enabled camera on an active object tagged "MainCamera".</summary>
		public static Camera main => Engine.objects.Where(g => g.activeInHierarchy && g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
	}
}

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Color color = Color.white;
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
	}
}
