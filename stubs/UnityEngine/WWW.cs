// Stand-in of the Unity engine: WWW for local files ("file://" URLs and plain paths). The file is
// read at once, so the request is done as soon as it is made; a missing file sets error.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public sealed class WWW : IDisposable, IPendingOperation
	{
		readonly byte[] data = new byte[0];
		readonly string errorText;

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
			}
		}

		public string url { get; private set; }
		public byte[] bytes { get { return data; } }
		public string text { get { return Encoding.UTF8.GetString(data); } }
		public string error { get { return errorText; } }
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }

		bool IPendingOperation.IsDone { get { return true; } }

		/// <summary>Decodes the PCM WAV file that was read.</summary>
		public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType)
		{
			return AudioClip.FromWav(data, Path.GetFileNameWithoutExtension(url));
		}

		public void Dispose() { }
	}
}
