// Replacement of the SavWav script: writes an AudioClip as a 16-bit PCM WAV file under
// Application.persistentDataPath. Errors (no clip, no disk) are thrown.
using System;
using System.IO;
using System.Text;
using UnityEngine;

public static class SavWav
{
	public static bool Save(string filename, AudioClip clip)
	{
		if (!filename.ToLowerInvariant().EndsWith(".wav")) filename += ".wav";
		string path = Path.Combine(Application.persistentDataPath, filename);
		Directory.CreateDirectory(Path.GetDirectoryName(path));

		float[] samples = new float[clip.samples * clip.channels];
		clip.GetData(samples, 0);
		int dataSize = samples.Length * 2;
		using (BinaryWriter writer = new BinaryWriter(File.Create(path)))
		{
			writer.Write(Encoding.ASCII.GetBytes("RIFF"));
			writer.Write(36 + dataSize);
			writer.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
			writer.Write(16);
			writer.Write((short)1);
			writer.Write((short)clip.channels);
			writer.Write(clip.frequency);
			writer.Write(clip.frequency * clip.channels * 2);
			writer.Write((short)(clip.channels * 2));
			writer.Write((short)16);
			writer.Write(Encoding.ASCII.GetBytes("data"));
			writer.Write(dataSize);
			foreach (float sample in samples) writer.Write((short)(Math.Clamp(sample, -1f, 1f) * 32767f));
		}
		return true;
	}
}
