// Stand-in of the Unity engine: AudioSource. A playing source moves through its clip by each frame's
// unscaled time × pitch (audio does not follow Time.timeScale, as in Unity); a paused one is not
// playing. The mixer runs at 48 kHz: GetOutputData gives the latest output samples (the clip
// resampled, × volume) and GetSpectrumData their magnitude spectrum through FftSharp.
using System;
using System.Numerics;

namespace UnityEngine
{
	public enum FFTWindow
	{
		Rectangular = 0,
		BlackmanHarris = 5
	}

	public enum AudioType
	{
		UNKNOWN = 0,
		WAV = 20
	}

	public sealed class AudioSource : Behaviour, ITimed
	{
		/// <summary>The output rate of the mixer.</summary>
		public const int OutputRate = 48000;

		[SerializeField] AudioClip m_Clip;
		[SerializeField] float m_Volume = 1f;
		[SerializeField] float m_Pitch = 1f;
		[SerializeField] bool m_Loop;
		[SerializeField] bool m_PlayOnAwake = true;
		double position;
		bool playing;
		bool paused;
		bool wasLive;

		public AudioSource() { Ticker.Add(this); }

		/// <summary>Setting a clip stops the source and rewinds it.</summary>
		public AudioClip clip
		{
			get { return m_Clip; }
			set
			{
				m_Clip = value;
				Stop();
			}
		}

		public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
		public float pitch { get { return m_Pitch; } set { m_Pitch = value; } }
		public bool loop { get { return m_Loop; } set { m_Loop = value; } }
		public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
		public bool isPlaying { get { return playing && !paused; } }

		/// <summary>The play position in seconds.</summary>
		public float time
		{
			get { return m_Clip == null ? 0f : (float)(position / m_Clip.frequency); }
			set { if (m_Clip != null) position = Math.Max(0.0, value * (double)m_Clip.frequency); }
		}

		/// <summary>The play position in samples of the clip.</summary>
		public int timeSamples
		{
			get { return (int)position; }
			set { position = Math.Max(0, value); }
		}

		/// <summary>Resumes after Pause, restarts when playing, else starts from the current position.</summary>
		public void Play()
		{
			if (m_Clip == null) return;
			if (playing && !paused) position = 0;
			playing = true;
			paused = false;
		}

		public void Pause()
		{
			if (playing) paused = true;
		}

		public void Stop()
		{
			playing = false;
			paused = false;
			position = 0;
		}

		/// <summary>Called by the host when the object's activation or the enabled flag changes: plays on becoming live when playOnAwake.</summary>
		internal void Refresh(bool active)
		{
			bool live = active && enabled && !destroyed;
			if (live && !wasLive && m_PlayOnAwake && m_Clip != null) Play();
			wasLive = live;
		}

		void ITimed.Advance()
		{
			if (!playing || paused || m_Clip == null) return;
			position += Time.unscaledDeltaTime * m_Pitch * (double)m_Clip.frequency;
			if (position < m_Clip.samples) return;
			if (m_Loop && m_Clip.samples > 0) position %= m_Clip.samples;
			else Stop();
		}

		/// <summary>The latest data.Length output samples of the channel, up to the play position; zeros when not playing.</summary>
		public void GetOutputData(float[] data, int channel)
		{
			bool sounding = playing && !paused && m_Clip != null;
			double step = sounding ? m_Pitch * (double)m_Clip.frequency / OutputRate : 0.0;
			for (int k = 0; k < data.Length; k++)
			{
				double p = position - (data.Length - 1 - k) * step;
				data[k] = sounding && p >= 0 ? m_Clip.Sample(p, channel) * m_Volume : 0f;
			}
		}

		/// <summary>Magnitudes (divided by the sample count) of the spectrum of the latest 2 × data.Length output samples, windowed.</summary>
		public void GetSpectrumData(float[] data, int channel, FFTWindow window)
		{
			float[] output = new float[data.Length * 2];
			GetOutputData(output, channel);
			double[] buffer = new double[output.Length];
			for (int i = 0; i < output.Length; i++) buffer[i] = output[i];
			Window(window).ApplyInPlace(buffer);
			Complex[] spectrum = FftSharp.FFT.Forward(buffer);
			for (int i = 0; i < data.Length; i++) data[i] = (float)(spectrum[i].Magnitude / buffer.Length);
		}

		static FftSharp.IWindow Window(FFTWindow window)
		{
			// Blackman-Harris is the generalised cosine window with its four coefficients.
			if (window == FFTWindow.BlackmanHarris) return new FftSharp.Windows.FlatTop(0.35875, 0.48829, 0.14128, 0.01168, 0);
			return new FftSharp.Windows.Rectangular();
		}
	}
}
