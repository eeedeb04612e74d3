using System.Collections.Generic;
using UnityEngine;
using ralnelin.config;

namespace ralnelin
{
	/// <summary>
	/// Lazily created singleton that plays the clips it is given one after another, in the order
	/// they were queued.
	/// </summary>
	public class QueueAudioPlayer : MonoBehaviour
	{
		private static QueueAudioPlayer instance;

		private Queue<AudioClip> queue = new Queue<AudioClip>();

		public static QueueAudioPlayer Instance
		{
			get
			{
				if (instance == null)
				{
					GameObject go = new GameObject("[Queue Audio Player]");
					go.AddComponent<AudioSource>();
					go.AddComponent<AudioConfig>().audioType = AudioConfig.AudioType.Sfx;
					instance = go.AddComponent<QueueAudioPlayer>();
				}
				return instance;
			}
		}

		/// <summary>
		/// Queues the clip at the Resources path; a path without a clip is skipped.
		/// </summary>
		public void PlaySong(string resourcePath)
		{
			AudioClip clip = Resources.Load<AudioClip>(resourcePath);
			if (clip != null)
				queue.Enqueue(clip);
		}

		void Update()
		{
			if (!audio.isPlaying && queue.Count > 0)
			{
				audio.clip = queue.Dequeue();
				audio.Play();
			}
		}
	}
}
