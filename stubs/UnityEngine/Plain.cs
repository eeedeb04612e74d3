// Stand-in of the Unity engine: renderers, materials, animations and particle systems, kept as plain
// state. An animation or a particle system plays for its length (scaled game time), then stops.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Animation and ParticleSystem register with Ticker when constructed, and each Advance moves
	/// the playing state on by Time.deltaTime (times the state's speed for an animation) until it
	/// reaches its length or duration; the Component and GameObject shortcuts each return
	/// GetComponent of their type.
	/// </summary>
	public class Renderer : Component
	{
		[SerializeField] Material[] m_Materials = new Material[0];

		public bool enabled { get; set; } = true;

		public Material[] materials
		{
			get { return m_Materials; }
			set { m_Materials = value; }
		}

		/// <summary>The first material; a renderer without one gets a new one.</summary>
		public Material material
		{
			// Returns the first material itself, unlike Unity, which gives the renderer its own
			// copy of it on first access.
			get
			{
				if (m_Materials.Length == 0) m_Materials = new Material[] { new Material() };
				return m_Materials[0];
			}
			set { m_Materials = new Material[] { value }; }
		}
	}

	public class Material : Object
	{
		[SerializeField] Texture m_MainTexture;

		public Material() { }

		public Texture mainTexture
		{
			get { return m_MainTexture; }
			set { m_MainTexture = value; }
		}
	}

	public sealed class AnimationClip : Object
	{
		/// <summary>In seconds; settable here so that tests can make clips.</summary>
		public float length { get; set; }
	}

	[Serializable]
	public sealed class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float speed = 1f;
		public float time;

		public float length { get { return clip != null ? clip.length : 0f; } }
	}

	public sealed class Animation : Behaviour, IEnumerable, ITimed
	{
		[SerializeField] List<AnimationState> m_States = new List<AnimationState>();
		AnimationState playing;

		public Animation() { Ticker.Add(this); }

		public bool playAutomatically { get; set; } = true;

		public bool isPlaying { get { return playing != null; } }

		public AnimationState this[string name]
		{
			get { return m_States.Find(s => s.name == name); }
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			m_States.RemoveAll(s => s.name == newName);
			m_States.Add(new AnimationState { name = newName, clip = clip });
		}

		public int GetClipCount() { return m_States.Count; }

		/// <summary>Plays the first clip.</summary>
		public bool Play() { return m_States.Count > 0 && Play(m_States[0].name); }

		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			if (state == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			state.time = 0f;
			playing = state;
			return true;
		}

		/// <summary>Plain: switches to the animation at once.</summary>
		public void CrossFade(string animation, float fadeLength) { Play(animation); }

		public IEnumerator GetEnumerator() { return m_States.GetEnumerator(); }

		void ITimed.Advance()
		{
			if (playing == null) return;
			playing.time += Time.deltaTime * playing.speed;
			if (playing.time >= playing.length) playing = null;
		}
	}

	public sealed class ParticleSystem : Component, ITimed
	{
		[SerializeField] float m_Duration = 5f;
		float elapsed;
		bool playing;

		public ParticleSystem() { Ticker.Add(this); }

		/// <summary>In seconds; settable here so that tests can set it.</summary>
		public float duration
		{
			get { return m_Duration; }
			set { m_Duration = value; }
		}

		public bool isPlaying { get { return playing; } }

		public void Play()
		{
			playing = true;
			elapsed = 0f;
		}

		public void Stop() { playing = false; }

		void ITimed.Advance()
		{
			if (!playing) return;
			elapsed += Time.deltaTime;
			if (elapsed >= m_Duration) playing = false;
		}
	}

	public partial class Component
	{
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
	}

	public sealed partial class GameObject
	{
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
	}
}
