// Stand-in for the game engine (Unity 4 era): animation, sound, cameras, lights and renderers. Nothing
// is drawn or heard; each keeps the state that the scripts read back (a clip plays for its length).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationClip : Object
	{
		public AnimationClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}

		public float length { get; private set; }
	}

	public class AnimationState
	{
		internal AnimationState(string name, AnimationClip clip)
		{
			this.name = name;
			this.clip = clip;
			speed = 1;
		}

		public string name { get; private set; }
		public AnimationClip clip { get; private set; }
		public float speed { get; set; }
	}

	/// <summary>Clips by name, enumerated as states in the order they were added.</summary>
	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> states = new List<AnimationState>();
		AnimationState playing;
		float playStart;

		public AnimationClip clip { get; set; }
		public WrapMode wrapMode { get; set; }

		public void AddClip(AnimationClip newClip, string newName)
		{
			states.Add(new AnimationState(newName, newClip));
			if (clip == null)
				clip = newClip;
		}

		public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }

		public AnimationClip GetClip(string name)
		{
			AnimationState state = this[name];
			return state == null ? null : state.clip;
		}

		public bool Play() { return clip != null && Play(clip.name); }

		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			if (state == null) {
				Debug.Log("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			playing = state;
			playStart = Time.time;
			return true;
		}

		public void CrossFade(string animation) { Play(animation); }

		public void Stop() { playing = null; }

		/// <summary>A clip plays for its length at its speed, or for ever when looped.</summary>
		public bool isPlaying
		{
			get
			{
				if (playing == null)
					return false;
				return wrapMode == WrapMode.Loop || Time.time - playStart < playing.clip.length / playing.speed;
			}
		}

		public bool IsPlaying(string name) { return isPlaying && playing.name == name; }

		public IEnumerator GetEnumerator() { return states.GetEnumerator(); }

		internal override void OnCopied()
		{
			states = states.ConvertAll(s => new AnimationState(s.name, s.clip) { speed = s.speed });
			playing = null;
		}
	}

	public class RuntimeAnimatorController : Object { }

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
	}

	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	public class AudioClip : Object
	{
		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}

		public float length { get; private set; }
	}

	/// <summary>Plays nothing aloud: a clip counts as playing for its length from Play.</summary>
	public class AudioSource : Behaviour
	{
		float started = float.NaN;

		public AudioSource()
		{
			volume = 1;
			playOnAwake = true;
		}

		public AudioClip clip { get; set; }
		public float volume { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; }
		public AudioRolloffMode rolloffMode { get; set; }

		public void Play() { started = Time.time; }
		public void Stop() { started = float.NaN; }
		public bool isPlaying { get { return clip != null && Time.time - started < clip.length; } }
	}

	public class AudioListener : Behaviour { }

	public class Camera : Behaviour
	{
		/// <summary>The active camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindWithTag("MainCamera");
				return go == null ? null : go.GetComponent<Camera>();
			}
		}
	}

	public class Light : Behaviour
	{
		public Light() { intensity = 1; }
		public float intensity { get; set; }
	}

	public class Material : Object { }

	/// <summary>Draws nothing; every enabled renderer of an active object counts as seen.</summary>
	public class Renderer : Component
	{
		bool isEnabled = true;
		public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
		public bool isVisible { get { return isEnabled && gameObject.activeInHierarchy; } }
	}

	public static class RenderSettings
	{
		public static Material skybox { get; set; }
		public static Color ambientLight { get; set; }
	}
}
