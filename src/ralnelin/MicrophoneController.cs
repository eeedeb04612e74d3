/*
 * Singleton component that records from the default microphone into its AudioSource clip and plays
 * that clip back. Instance creates a host GameObject when none exists, and each Awake replaces the
 * stored instance.
 */
using UnityEngine;

namespace ralnelin
{	
	[RequireComponent (typeof(AudioSource))]
	public class MicrophoneController : MonoBehaviour
	{
		private static MicrophoneController instance;
		
		public int frequency = 44100;
		
		public static MicrophoneController Instance
		{
			get
			{
				if (instance == null)
				{
					GameObject go = new GameObject("[Microphone Controller]");
					instance = go.AddComponent<MicrophoneController>();
				}
				
				return instance;
			}
		}
		
		private void Awake()
		{
			instance = this;
			Application.RequestUserAuthorization(UserAuthorization.Microphone);
		}
		
		public void StartRecord(int lengthSec)
		{
			if (Microphone.devices.Length > 0 && !Microphone.IsRecording(null))
			{
				int unused;
				int frequency;
				Microphone.GetDeviceCaps(null, out unused, out frequency);
				// A maximum of zero from GetDeviceCaps means any rate is supported, so the
				// configured frequency is used instead.
				frequency = frequency == 0 ? this.frequency : frequency;
				
				this.audio.clip = Microphone.Start(null, false, lengthSec, frequency);
				// Spins until the device has written samples before starting playback.
				while (!(Microphone.GetPosition(null) > 0)) {}
				this.audio.Play();
			}
		}
		
		public void StopRecord()
		{
			Microphone.End(null);
		}
	}
}
