using UnityEngine;

/// <summary>
/// Plays one clip of its list, picked at random, on its AudioSource when it starts, if
/// playAutomatically is set by then.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class RandomAudioPlayer : MonoBehaviour
{
	public bool playAutomatically;
	public AudioClip[] clips;

	void Start()
	{
		if (playAutomatically && clips != null && clips.Length > 0)
		{
			audio.clip = clips[Random.Range(0, clips.Length)];
			audio.Play();
		}
	}
}
