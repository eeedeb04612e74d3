using UnityEngine;

namespace ralnelin.test
{
	public class AndroidPathTest : MonoBehaviour
	{
		string SongName;
		string message;
		int counter;

		void Awake()
		{
			this.SongName = "RalneLin";
			this.message = string.Empty;
			this.counter = 0;
		}

		void Start ()
		{
		}

		void OnGUI()
		{
			// The text field is redrawn every GUI pass, so the typed song name is read back into
			// the field each frame.
			this.SongName = GUI.TextField(new Rect(100, 100, 500, 30), this.SongName);
			
			if (GUI.Button(new Rect(250, 150, 100, 30), "Test"))
			{
				this.FindMoviePath();

				this.PrintMessage("+++ Finish Test +++");
			}
			
			GUI.TextArea(new Rect(100, 200, 400, 200), this.message);
		}

		void PrintMessage(string message)
		{
			// New messages are prepended, so the newest appears at the top of the text area; the
			// counter numbers them in order of arrival.
			this.message = "Message " + (this.counter++) + ": " + message + "\n" + this.message;
		}
		
		void FindMoviePath()
		{
			this.GetMovieFile(this.SongName);
		}
		
		void GetMovieFile(string songName)
		{
			string[] extensions = {".mov", ".mp4"};
			WWW www = null;
			
			bool foundMovie = false;
			// Tries each extension in order and stops at the first one whose request reports
			// progress, so ".mov" wins over ".mp4" when both exist.
			for (int i = 0, length = extensions.Length; i < length && !foundMovie; i++)
			{
				www = new WWW(Application.streamingAssetsPath + "/" + songName + extensions[i]);
				
				// Busy-waits on the request inside one frame, polling at least once, so a request
				// already finished is checked too; the loop ends when the request finishes or
				// reports progress above zero.
				do
				{
					Debug.Log("Song = " + songName + extensions[i] + ", Progress = " + www.progress);
					// Any progress above zero is taken as proof the file exists; a request that
					// finishes with no progress never counts as found.
					if (www.progress > 0.0f)
					{
						foundMovie = true;
						this.PrintMessage("Found: " + songName + extensions[i]);
						break;
					}
				} while (!www.isDone);
			}
		}
	}
}
