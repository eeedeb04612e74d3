using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

// Player Prefs
using PlayerPrefs = UnityEngine.PlayerPrefs;

namespace ralnelin {
	public class KaraokePerformanceRecordController : MonoBehaviour {

		// Inspector Value
		public Transform buttonParent;
		public Vector3[] buttonPositions;
		public Vector3[] buttonPositionsForFrance;
		public UILabel songNameLabel;
		public AudioSource performanceRecordAudio;

		public ui.PerformanceRecordButton performanceRecordButtonPrefab;
		public GameObject deleteButton;

		// Instance data
		private ralnelin.data.SongData songData;

		private ralnelin.Enum.Song selectedSong = ralnelin.Enum.Song.None;

		private bool isPerformanceRecordStreaming = false;
		private bool isPerformanceRecordPlaying = false;
		private bool isPerformanceRecordPause = false;

		private Dictionary<ralnelin.Enum.Song, ralnelin.ui.PerformanceRecordButton> songRecordMapper;

		private AudioSource backgroundMusic;
		private WWW www = null;
		private UIButtonMessage buttonMessageOfDeleteButton;
		private ralnelin.Common.NGUI.UIAnimatedButton2 animatedButtonOfDeleteButton;

		// --------------------------------------------------
		// Static Field
		private static KaraokePerformanceRecordController instance;
		public static KaraokePerformanceRecordController Instance { 
			get { return instance; }
		}
		// Static Field
		// --------------------------------------------------

		protected void Awake()
		{
			instance = this;

			songData = Resources.Load<ralnelin.data.SongData>("SongData");
			songRecordMapper = new Dictionary<ralnelin.Enum.Song, ralnelin.ui.PerformanceRecordButton>();

			// Ex. When we add song, then remove some song, the total record file is more than non-empty record file.
			buttonMessageOfDeleteButton = deleteButton.GetComponent<UIButtonMessage>();
			animatedButtonOfDeleteButton = deleteButton.GetComponent<ralnelin.Common.NGUI.UIAnimatedButton2>();
			RemoveUnusedPerformanceRecordFiles();
		}

		// Use this for initialization
		protected void Start () {
			backgroundMusic = GameObject.FindGameObjectWithTag("BGM").GetComponent<AudioSource>();
			EnableDeleteButton(false);
			CreatePerformanceRecordButtons();
		}
		
		// Update is called once per frame
		protected void Update () {
			if(isPerformanceRecordPlaying && !isPerformanceRecordPause && !performanceRecordAudio.isPlaying) {
				StopPerformanceRecord();
			}
		}

		protected void OnDestroy() {
		}

		public void ShowSongName(ralnelin.Enum.Song songEnum) {
			ralnelin.template.Song song = songData.GetSongData(songEnum);
			if(!song.isShow || !song.isFree) {
				songNameLabel.text = "Coming Soon";
				songNameLabel.GetComponent<UILocalize>().Localize();
			} else {
				songNameLabel.text = song.name;
			}
		}

		public bool PlayPerformanceRecord(ralnelin.Enum.Song songEnum) {
			if(isPerformanceRecordStreaming) {
				return true; // Break if streaming
			}

			// A take that ended or was cleared is not paused or playing, so tapping it plays it anew.
			if(selectedSong == songEnum && (isPerformanceRecordPlaying || isPerformanceRecordPause)) {
				if(isPerformanceRecordPlaying && !isPerformanceRecordPause) {
					PausePerformanceRecord();
					return false;
				} else if(!isPerformanceRecordPlaying && isPerformanceRecordPause) {
					ResumePerformanceRecord();
				}
			} else {
				Debug.Log("ss: " + selectedSong + " se: " + songEnum);

				StopAndClearRecord();

				ralnelin.template.Song song = songData.GetSongData(songEnum);

				if(ContainsPerformanceRecord(song.PerformanceRecordFileName)) {
					EnableDeleteButton(true);
					StartCoroutine(StreamAndPlayPerformanceRecord(song));
				} else {
					EnableDeleteButton(false);
					return false;
				}
			}
			return true;
		}

		public void DeletePerformanceRecordFile() {
			Debug.Log("Click delete button.");

			ralnelin.template.Song song = songData.GetSongData(selectedSong);
			if(song != null && ContainsPerformanceRecord(song.PerformanceRecordFileName)) {
				Debug.Log("Delete " + song.PerformanceRecordFileName);
				
				string filePath = Path.Combine(Application.persistentDataPath, song.PerformanceRecordFileName);
				File.Delete(filePath);

				if(songRecordMapper.ContainsKey(selectedSong)) {
					songRecordMapper[selectedSong].IsEnabled = false;
				}
				EnableDeleteButton(false);
			}
			StopPerformanceRecord();
			StopAndClearRecord();
		}

		public void LoadRoomObjectScene() {
			StopAndClearRecord();
			SceneLoadingManager.Instance.LoadNextScene("Room objects");
		}

		private bool ContainsPerformanceRecord(string fileName) {
			string filePath = Path.Combine(Application.persistentDataPath, fileName);
			return File.Exists(filePath);
		}
		
		private IEnumerator StreamAndPlayPerformanceRecord(ralnelin.template.Song aSong) {
			string fileName = aSong.PerformanceRecordFileName;
			
			selectedSong = aSong.song;
			
			isPerformanceRecordStreaming = true;
			string filePath = Path.Combine(Application.persistentDataPath, fileName);
			www = new WWW("file://" + filePath);
			yield return www;
			isPerformanceRecordStreaming = false;

			#if UNITY_STANDALONE_OSX || UNITY_IOS
			AudioType audioForWindow = AudioType.WAV;
			#elif UNITY_WEBPLAYER || UNITY_WEBGL || UNITY_STANDALONE_WIN || UNITY_ANDROID
			AudioType audioForWindow = AudioType.WAV;
			#endif
			
			if(string.IsNullOrEmpty(www.error)) {
				Debug.Log ("Play performance record (" + fileName + ")");
				
				backgroundMusic.Pause();
				performanceRecordAudio.clip = www.GetAudioClip(false, true, audioForWindow);
				performanceRecordAudio.Play();
				
				isPerformanceRecordPlaying = true;
				isPerformanceRecordPause = false;
				selectedSong = aSong.song;
			} else {
				Debug.Log ("File Path = " + filePath + ", Error = " + www.error);
			}
		}
		
		private void PausePerformanceRecord() {
			if(isPerformanceRecordPlaying && !isPerformanceRecordPause) {
				Debug.Log ("Pause performance record.");
				performanceRecordAudio.Pause();
				backgroundMusic.Play();
				isPerformanceRecordPlaying = false;
				isPerformanceRecordPause = true;
			}
		}
		
		private void ResumePerformanceRecord() {
			if(!isPerformanceRecordPlaying && isPerformanceRecordPause) {
				Debug.Log ("Resume performance record.");
				backgroundMusic.Pause();
				performanceRecordAudio.Play();
				isPerformanceRecordPlaying = true;
				isPerformanceRecordPause = false;
			}
		}
		
		private void StopPerformanceRecord() {
			Debug.Log ("Stop performance record");
			
			performanceRecordAudio.Stop();
			backgroundMusic.Play();
			
			// The song stays selected, so the delete button still deletes its take.
			isPerformanceRecordPlaying = false;
			isPerformanceRecordPause = false;
		}

		private void CreatePerformanceRecordButtons() {
			songRecordMapper.Clear();
			List<string> existRecordFileNames = GetExistingPerformanceRecordFileNames();
			int index = 0;
			for(int i = 0, length = songData.SongList.Count; i < length; i++) {
				ralnelin.ui.PerformanceRecordButton button = 
					Instantiate(performanceRecordButtonPrefab) as ralnelin.ui.PerformanceRecordButton;
				
				button.transform.parent = buttonParent;
				if(MainApp.ApplicationLanguage == LANGUAGE.French) {
					button.transform.localPosition = buttonPositionsForFrance[index];
				} else {
					button.transform.localPosition = buttonPositions[index];
				}
				button.transform.localScale = Vector3.one;
				if(!songData.SongList[i].isShow || !songData.SongList[i].isFree) {
					button.background.spriteName = "icon_coming_soon";
					button.comingSoonLabel.gameObject.SetActive(true);
				} else {
					button.background.spriteName = songData.SongList[i].recordSpriteName;
					button.comingSoonLabel.gameObject.SetActive(false);
				}

				button.numberLabel.text = (index+1).ToString();
				button.song = songData.SongList[i].song;
				button.IsEnabled = existRecordFileNames.Contains(songData.SongList[i].PerformanceRecordFileName);

				songRecordMapper.Add(songData.SongList[i].song, button);

				index++;
			}
		}

		private void StopAndClearRecord() {
			performanceRecordAudio.Stop();
			// A paused take is gone with its clip, so there is nothing left to resume.
			isPerformanceRecordPause = false;
			if(performanceRecordAudio.clip != null) {
				Destroy(performanceRecordAudio.clip);
				performanceRecordAudio.clip = null;
			}

			if (www != null) {
				www.Dispose();
				www = null;
			}

			System.GC.Collect();
		}

		private List<string> GetExistingPerformanceRecordFileNames() {
			List<string> existRecordFileNames = new List<string>();
			string[] recordFilePaths = Directory.GetFiles(Application.persistentDataPath, "*_PERFORMANCE_RECORD.wav");

			Debug.Log("===== All Record Files =====");
			for(int i = 0, length = recordFilePaths.Length; i < length; i++) {
				string fileName = Path.GetFileName(recordFilePaths[i]);
				Debug.Log((i+1) + ". " + fileName);
				existRecordFileNames.Add(fileName);
			}

			return existRecordFileNames;
		}

		private void RemoveUnusedPerformanceRecordFiles() {
			string[] recordFilePaths = Directory.GetFiles(Application.persistentDataPath, "*_PERFORMANCE_RECORD.wav");

			Debug.Log("===== Removing Files =====");
			for(int index = 0, length = recordFilePaths.Length; index < length; index++) {
				string recordFileName = Path.GetFileName(recordFilePaths[index]);
				bool needToRemove = true;
				for(int i = 0, count = songData.SongList.Count; i < count; i++) {
					if(songData.SongList[i].PerformanceRecordFileName.Equals(recordFileName)) {
						needToRemove = false;
						break;
					}
				}

				if(needToRemove) {
					Debug.Log("- " + recordFileName);
					File.Delete(recordFilePaths[index]);
				}
			}
		}

		private void EnableDeleteButton(bool enable) {
			buttonMessageOfDeleteButton.enabled = enable;
			animatedButtonOfDeleteButton.IsEnabled = enable;
		}
	}
}
