/*
 * Lists the recorded performance WAV files found in persistent data as full-width numbered
 * buttons, and plays one through the attached audio source when tapped. It also offers deleting
 * every record or going back to another scene. The file list is read in Awake and read again after
 * deletion, so filePaths and fileNames always stay index-aligned.
 */
using UnityEngine;
using System.Collections;
using System.IO;

namespace ralnelin.test
{
	public class KaraokePerformanceTest : MonoBehaviour
	{
		public float buttonHeight;

		string[] filePaths;
		string[] fileNames;

		protected void Awake()
		{
			this.GetPerformanceRecordFiles();
		}

		protected void Start()
		{

		}

		protected void Update()
		{

		}

		protected void OnGUI()
		{
			for (int i = 0, length = filePaths.Length; i < length; i++)
			{
				if (this.Button((i + 1) + ". " + fileNames[i]))
				{
					this.StartCoroutine(this.PlayPerformanceRecord(filePaths[i]));
				}
			}

			// The delete button is greyed out when there are no records; GUI.enabled is set back
			// to true before Back so that button stays clickable.
			GUI.enabled = this.filePaths.Length > 0;
			if (this.Button("Delete all performance records."))
			{
				for (int i = 0, length = this.filePaths.Length; i < length; i++)
				{
					File.Delete(this.filePaths[i]);
				}

				// Rescans the folder so the buttons drawn on the next GUI pass match the files
				// left.
				this.GetPerformanceRecordFiles();
			}

			GUI.enabled = true;
			if (this.Button("Back"))
			{
				Application.LoadLevel("Room objects");
			}
		}

		IEnumerator PlayPerformanceRecord(string filePath)
		{
			WWW www = new WWW("file://" + filePath);

			// The coroutine waits here for the local file load; if it reports an error, nothing
			// plays.
			yield return www;

			if (string.IsNullOrEmpty(www.error))
			{
				this.audio.clip = www.GetAudioClip(false, true, AudioType.WAV);
				this.audio.Play();
			}
		}
		
		bool Button(string text)
		{
			return GUILayout.Button(text, GUILayout.Width(Screen.width), GUILayout.Height(this.buttonHeight));
		}

		void GetPerformanceRecordFiles()
		{
			this.filePaths = Directory.GetFiles(Application.persistentDataPath, "*_PERFORMANCE_RECORD.wav");
			this.fileNames = new string[this.filePaths.Length];

			for (int i = 0, length = this.filePaths.Length; i < length; i++)
			{
				this.fileNames[i] = Path.GetFileName(this.filePaths[i]);
			}
		}
	}
}
