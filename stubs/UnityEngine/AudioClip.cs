// Stand-in of the Unity engine: AudioClip, float samples (interleaved by channel) at a frequency.
// WAV files (PCM 8, 16, 24 or 32 bit, or 32-bit float) decode into clips.
using System;
using System.IO;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		internal float[] data = new float[0];
		int channelCount = 1;
		int sampleRate = 44100;

		public int channels { get { return channelCount; } }
		public int frequency { get { return sampleRate; } }

		/// <summary>Samples per channel.</summary>
		public int samples { get { return data.Length / channelCount; } }

		public float length { get { return sampleRate == 0 ? 0f : (float)samples / sampleRate; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.channelCount = Math.Max(1, channels);
			clip.sampleRate = frequency;
			clip.data = new float[lengthSamples * clip.channelCount];
			return clip;
		}

		/// <summary>Copies samples from offsetSamples (per channel) into data.</summary>
		public bool GetData(float[] target, int offsetSamples)
		{
			int start = offsetSamples * channelCount;
			for (int i = 0; i < target.Length; i++)
			{
				int index = start + i;
				target[i] = data.Length == 0 ? 0f : data[index % data.Length];
			}
			return true;
		}

		public bool SetData(float[] source, int offsetSamples)
		{
			int start = offsetSamples * channelCount;
			for (int i = 0; i < source.Length && data.Length > 0; i++) data[(start + i) % data.Length] = source[i];
			return true;
		}

		/// <summary>The channel's sample at a fractional position (per channel), linearly interpolated; 0 past the end.</summary>
		internal float Sample(double position, int channel)
		{
			int i = (int)position;
			if (position < 0 || i >= samples) return 0f;
			channel = Math.Min(channel, channelCount - 1);
			float a = data[i * channelCount + channel];
			float b = i + 1 < samples ? data[(i + 1) * channelCount + channel] : 0f;
			return a + (b - a) * (float)(position - i);
		}

		internal static AudioClip FromWav(byte[] bytes, string name)
		{
			using (BinaryReader reader = new BinaryReader(new MemoryStream(bytes)))
			{
				if (new string(reader.ReadChars(4)) != "RIFF") throw new InvalidDataException("Not a WAV file: " + name);
				reader.ReadInt32();
				if (new string(reader.ReadChars(4)) != "WAVE") throw new InvalidDataException("Not a WAV file: " + name);
				int format = 1, channels = 1, rate = 44100, bits = 16;
				byte[] pcm = null;
				while (reader.BaseStream.Position + 8 <= reader.BaseStream.Length)
				{
					string id = new string(reader.ReadChars(4));
					int size = reader.ReadInt32();
					long next = reader.BaseStream.Position + size + (size & 1);
					if (id == "fmt ")
					{
						format = reader.ReadInt16();
						channels = reader.ReadInt16();
						rate = reader.ReadInt32();
						reader.ReadInt32();
						reader.ReadInt16();
						bits = reader.ReadInt16();
					}
					else if (id == "data")
					{
						pcm = reader.ReadBytes((int)Math.Min(size, reader.BaseStream.Length - reader.BaseStream.Position));
					}
					if (next > reader.BaseStream.Length) break;
					reader.BaseStream.Position = next;
				}
				if (pcm == null) throw new InvalidDataException("WAV file without data: " + name);
				int bytesPerSample = bits / 8;
				float[] samples = new float[pcm.Length / bytesPerSample];
				for (int i = 0; i < samples.Length; i++)
				{
					int o = i * bytesPerSample;
					if (format == 3 && bits == 32) samples[i] = BitConverter.ToSingle(pcm, o);
					else if (bits == 8) samples[i] = (pcm[o] - 128) / 128f;
					else if (bits == 16) samples[i] = BitConverter.ToInt16(pcm, o) / 32768f;
					else if (bits == 24) samples[i] = ((pcm[o] | (pcm[o + 1] << 8) | ((sbyte)pcm[o + 2] << 16))) / 8388608f;
					else samples[i] = BitConverter.ToInt32(pcm, o) / 2147483648f;
				}
				AudioClip clip = Create(name, samples.Length / channels, channels, rate, false, false);
				clip.data = samples;
				return clip;
			}
		}
	}
}
