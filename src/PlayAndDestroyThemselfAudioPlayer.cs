using UnityEngine;

/// <summary>
/// Spawn makes a copy of this object that plays its clip and destroys itself when the clip ends,
/// so a sound can outlive the button that asked for it.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class PlayAndDestroyThemselfAudioPlayer : MonoBehaviour
{
	public void Spawn()
	{
		GameObject copy = (GameObject)Instantiate(gameObject);
		copy.audio.Play();
		Destroy(copy, copy.audio.clip.length);
	}
}
