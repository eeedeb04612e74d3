// Stand-in of the Unity engine: the devices. The one microphone records, in game time (unscaled), the
// samples of the WAV file named by RALNELIN_MICROPHONE (silence when unset); the one front camera's
// frames are the PNG named by RALNELIN_WEBCAM (a plain grey 640×480 frame when unset).
using System;
using System.IO;

namespace UnityEngine
{
	public static class Microphone
	{
		const string DeviceName = "Microphone";
		static AudioClip recording;
		static AudioClip input;
		static bool looping;
		static bool active;
		static double recorded;

		static Microphone()
		{
			Host.FrameStarted += delegate { if (active) Record(Time.unscaledDeltaTime); };
			Host.WorldReset += delegate { active = false; };
		}

		public static string[] devices { get { return new string[] { DeviceName }; } }

		/// <summary>A clip of lengthSec × frequency samples that fills frame by frame; it has its first samples at once.</summary>
		public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
		{
			string path = Environment.GetEnvironmentVariable("RALNELIN_MICROPHONE");
			input = string.IsNullOrEmpty(path) ? null : AudioClip.FromWav(File.ReadAllBytes(path), Path.GetFileName(path));
			recording = AudioClip.Create(DeviceName, lengthSec * frequency, 1, frequency, false, false);
			looping = loop;
			active = true;
			recorded = 0;
			Record(0.01f);
			return recording;
		}

		public static void End(string deviceName) { active = false; }

		public static bool IsRecording(string deviceName) { return active; }

		/// <summary>Where the microphone writes next, in samples of the clip; 0 when not recording.</summary>
		public static int GetPosition(string deviceName)
		{
			return active ? (int)((long)recorded % recording.samples) : 0;
		}

		/// <summary>Any frequency is accepted: 0 and 0.</summary>
		public static void GetDeviceCaps(string deviceName, out int minFreq, out int maxFreq)
		{
			minFreq = 0;
			maxFreq = 0;
		}

		static void Record(float seconds)
		{
			int length = recording.samples;
			long from = (long)recorded;
			recorded += seconds * (double)recording.frequency;
			long to = (long)recorded;
			if (!looping && to >= length)
			{
				to = length;
				active = false;
			}
			double step = input == null ? 0.0 : (double)input.frequency / recording.frequency;
			for (long k = from; k < to; k++)
				recording.data[k % length] = input == null ? 0f : input.Sample(k * step, 0);
		}
	}

	public struct WebCamDevice
	{
		public string name { get; internal set; }
		public bool isFrontFacing { get; internal set; }
	}

	public sealed class WebCamTexture : Texture
	{
		readonly Color[] frame;
		bool playing;
		int playFrame;

		public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight)
		{
			string path = Environment.GetEnvironmentVariable("RALNELIN_WEBCAM");
			Texture2D image = new Texture2D(640, 480);
			if (string.IsNullOrEmpty(path) || !image.LoadImage(File.ReadAllBytes(path)))
				for (int i = 0; i < image.pixels.Length; i++) image.pixels[i] = Color.gray;
			frame = image.pixels;
			widthValue = image.width;
			heightValue = image.height;
		}

		public static WebCamDevice[] devices
		{
			get { return new WebCamDevice[] { new WebCamDevice { name = "Front camera", isFrontFacing = true } }; }
		}

		public bool isPlaying { get { return playing; } }

		/// <summary>True from the first frame after Play: a camera frame has arrived.</summary>
		public bool didUpdateThisFrame { get { return playing && Time.frameCount > playFrame; } }

		public int videoRotationAngle { get { return 0; } }

		public void Play()
		{
			if (playing) return;
			playing = true;
			playFrame = Time.frameCount;
		}

		public void Stop() { playing = false; }

		public Color[] GetPixels() { return (Color[])frame.Clone(); }
	}
}
