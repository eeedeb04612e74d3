/*
 * Plays one random spoken cheer after the next scene load: Spawn creates a single persistent audio
 * object holding a clip picked from an English or non-English list, and when the next level loads
 * the object waits one second, plays the clip and destroys itself once the clip has ended.
 */
using UnityEngine;
using ralnelin.config;

public class AvatarCheering : MonoBehaviour
{
	public static void Spawn()
	{
		if(FindObjectOfType(typeof(AvatarCheering)) == null)
		{
			GameObject go = new GameObject("RalneLin cheering");
			go.AddComponent<AudioSource>();
			go.AddComponent<AudioConfig>().audioType = AudioConfig.AudioType.Sfx;
			go.AddComponent<AvatarCheering>();
			
			string[] audioNames = null;
			if(MainApp.ApplicationLanguage == LANGUAGE.English)
			{
				audioNames = new string[]{"LR107_Line034_Auriana", "LR205_Line152_Auriana", "LR204_Line042_Auriana", "LR104_Line004_Iris", "LR00_Iris_SP101_Line168_Iris_Waoh"};
			}
			else
			{
				audioNames = new string[]{"10 - Beau", "12 - Super", "14 - Photo"};
			}
			// Random.Range with int arguments excludes the upper bound, so the index runs from 0
			// to Length-1.
			AudioClip clip = Resources.Load<AudioClip>("Audio/" + audioNames[Random.Range(0, audioNames.Length)]);
			go.audio.clip = clip;
			
			DontDestroyOnLoad(go);
		}
	}
	
	private void OnLevelWasLoaded()
	{
		Invoke("Play", 1f);
	}
	
	private void Play()
	{
		audio.Play();
		Invoke("Die", audio.clip.length + 0.1f);
	}
	
	private void Die()
	{
		Destroy(gameObject);
	}
}
