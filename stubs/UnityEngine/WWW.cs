// Stand-in of the Unity engine: WWW for local files ("file://" URLs and plain paths). The file is
// read at once (progress 1), but the request is in flight until the next frame; a missing file sets
// error and is done at once.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public sealed class WWW : IDisposable, IPendingOperation
	{
		readonly byte[] data = new byte[0];
		readonly string errorText;
		readonly int doneFrame = Time.frameCount + 1;

		public WWW(string url)
		{
			this.url = url;
			string path = url.StartsWith("file://") ? url.Substring("file://".Length) : url;
			try
			{
				data = File.ReadAllBytes(path);
			}
			catch (Exception e)
			{
				errorText = "Couldn't open file " + path + ": " + e.Message;
				doneFrame = Time.frameCount;
			}
		}

		public string url { get; private set; }
		public byte[] bytes { get { return data; } }
		public string text { get { return Encoding.UTF8.GetString(data); } }
		public string error { get { return errorText; } }
		public bool isDone { get { return Time.frameCount >= doneFrame; } }
		public float progress { get { return errorText == null ? 1f : 0f; } }

		bool IPendingOperation.IsDone { get { return isDone; } }

		/// <summary>Decodes the PCM WAV file that was read.</summary>
		public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType)
		{
			return AudioClip.FromWav(data, Path.GetFileNameWithoutExtension(url));
		}

		public void Dispose() { }
	}
}
