/*
 * Animates the mouths and eyes of every character that has the characters tag. Start reads the
 * song's facial CSV, then builds one FacialRendererStruct per character. It creates a
 * RhythmFacialRenderer for the mouth and each eye and starts a blink coroutine. Each frame Update
 * finds the facial block covering the song time. Only when that block changes does it switch all
 * mouths to the mapped state, or to Shut outside any block.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Holds one character's name and its three renderers; because this is a class, filling it in
/// SetupRenderer updates the entry already in the list.
/// </summary>
public class FacialRendererStruct
{
	public string CharName = string.Empty;
	public RhythmFacialRenderer Mouth;
	public RhythmFacialRenderer EyeL;
	public RhythmFacialRenderer EyeR;
}

public class RhythmFacialController : MonoBehaviour
{
	public string charactersTag = "Player";
	
	private List<FacialRendererStruct> facialRenderer;
	
	/// <summary>
	/// Maps the one-letter block type to a mouth state; every type in the CSV must be a key here,
	/// since Update indexes the map directly.
	/// </summary>
	private Dictionary<string, FacialRendererComponent.FacialState> NoteToStateHash;
	
	private BaseRhythmFacialData facialDataMouth;
	private RhythmSongPlayer songPlayer;
	/// <summary>
	/// Starts at -2, which differs from -1 (no block) and from every index, so the first Update
	/// always applies a mouth state.
	/// </summary>
	private int currentFacialDataMouthIndex = -2;
	
	void Start () {
		if ((songPlayer = GameObject.FindObjectOfType<RhythmSongPlayer>()) == null) {
			Debug.Log("Error : cannot find [RhythmSongPlayer] in current scene");
			// Destroy takes effect after Start returns, so the rest of Start still runs; disabling
			// keeps Update from running on the missing data this frame.
			enabled = false;
			Destroy(this);
		}
		else {
			
			TextAsset facialData = songPlayer.Song.FacialDatabase;
			
			if (facialData == null) {
				
				Debug.Log("Error : FacialDatabase was not assign to a song");
				enabled = false;
				Destroy(this);
				
			} else {
				
				facialDataMouth = new BaseRhythmFacialData();
				CSVReader.DebugOutputGrid( CSVReader.SplitCsvGrid( facialData.text ) );
				facialDataMouth.ReadData( CSVReader.SplitCsvGrid( facialData.text ) );
				
			}
		}
		
		
		NoteToStateHash = new Dictionary<string, FacialRendererComponent.FacialState>();
		NoteToStateHash.Add("C",FacialRendererComponent.FacialState.Idle);
		NoteToStateHash.Add("D",FacialRendererComponent.FacialState.Hold);
							
		facialRenderer = new List<FacialRendererStruct>();
		// Characters are found by tag; the GameObject name becomes the key for materials and
		// resource paths.
		GameObject[] characterFound = GameObject.FindGameObjectsWithTag(charactersTag);
		
		foreach(GameObject character in characterFound)
		{
			FacialRendererStruct renderStruct = new FacialRendererStruct();
			renderStruct.CharName = character.name;
			
			facialRenderer.Add(renderStruct);
		}
		
		for (int i = 0; i < facialRenderer.Count; i++)
		{
			SetupRenderer(facialRenderer[i],"mouth","Face_L","Face_R");
			StartCoroutine(BlinkEyeInterval(facialRenderer[i]));
		}
			
	}
	
	private void SetupRenderer(FacialRendererStruct toSetupRenderer, string subStringMaterialName_mouth, string subStringMaterialName_eyeL, string subStringMaterialName_eyeR)
	{
		// Each part gets its own GameObject; materials are matched on the character name plus the
		// part substring, and sprites load from Facial/<name>/.
		toSetupRenderer.Mouth = new GameObject("[_RhythmFacialRenderer_"+toSetupRenderer.CharName+"_Mouth]").AddComponent<RhythmFacialRenderer>();
		toSetupRenderer.Mouth.Init( GetMaterialOf(toSetupRenderer.CharName, subStringMaterialName_mouth), RhythmFacialComponentFactory.Create(FacialRendererComponent.FacialType.Mouth,"Facial/"+toSetupRenderer.CharName+"/",toSetupRenderer.CharName));
		toSetupRenderer.Mouth.SetBehavior(new RhythmFacialRendererBehaviorMouth());
		
		toSetupRenderer.EyeL = new GameObject("[_RhythmFacialRenderer_"+toSetupRenderer.CharName+"_Eye_L]").AddComponent<RhythmFacialRenderer>();
		toSetupRenderer.EyeL.Init( GetMaterialOf(toSetupRenderer.CharName, subStringMaterialName_eyeL), RhythmFacialComponentFactory.Create(FacialRendererComponent.FacialType.Eye_L,"Facial/"+toSetupRenderer.CharName+"/",toSetupRenderer.CharName));
		toSetupRenderer.EyeL.SetBehavior(new RhythmFacialRendererBehaviorEye());
		
		toSetupRenderer.EyeR = new GameObject("[_RhythmFacialRenderer_"+toSetupRenderer.CharName+"_Eye_R]").AddComponent<RhythmFacialRenderer>();
		toSetupRenderer.EyeR.Init( GetMaterialOf(toSetupRenderer.CharName, subStringMaterialName_eyeR), RhythmFacialComponentFactory.Create(FacialRendererComponent.FacialType.Eye_R,"Facial/"+toSetupRenderer.CharName+"/",toSetupRenderer.CharName));
		toSetupRenderer.EyeR.SetBehavior(new RhythmFacialRendererBehaviorEye());
	}
	
	private void SetRenderer_Mouth(FacialRendererComponent.FacialState facialState)
	{
		for (int i = 0; i < facialRenderer.Count; i++)
		{
			facialRenderer[i].Mouth.ToggleFacial(facialState, FacialRendererComponent.FacialEmotion.Normal);
		}
	}
	private void SetRenderer_Eye(FacialRendererComponent.FacialState facialState)
	{
		for (int i = 0; i < facialRenderer.Count; i++)
		{
			facialRenderer[i].EyeL.ToggleFacial(facialState, FacialRendererComponent.FacialEmotion.Normal);
			facialRenderer[i].EyeR.ToggleFacial(facialState, FacialRendererComponent.FacialEmotion.Normal);
		}
	}
	
	private void SetRenderer_Eye(FacialRendererComponent.FacialState facialState, FacialRendererStruct targetFacial)
	{
			targetFacial.EyeL.ToggleFacial(facialState, FacialRendererComponent.FacialEmotion.Normal);
			targetFacial.EyeR.ToggleFacial(facialState, FacialRendererComponent.FacialEmotion.Normal);
	}
	
	/// <summary>
	/// Scans every Renderer in the scene and keeps each material whose name contains both the part
	/// and character strings, ignoring case; the result may be empty.
	/// </summary>
	public List<Material> GetMaterialOf(string charName, string typeName)
	{
		Renderer[] charsFacialFound = GameObject.FindObjectsOfType<Renderer>();
		List<Material> targetMat = new List<Material>();
	
		for(int i = 0; i < charsFacialFound.Length; i++)
		{			
			for (int j = 0; j < charsFacialFound[i].materials.Length; j++)
			{
				if (charsFacialFound[i].materials[j].name.ToLower().Contains(typeName.ToLower()) && 
					charsFacialFound[i].materials[j].name.ToLower().Contains(charName.ToLower()))
				{
					targetMat.Add(charsFacialFound[i].materials[j]);
				}
			}
		}
		
		return targetMat;
	}
	

	void Update () {
		int currentFaceBlock = UpdateFaceBlockData();
		// Switching only on a change keeps the mouth animation coroutine from restarting every
		// frame.
		if (currentFaceBlock != currentFacialDataMouthIndex) {
			currentFacialDataMouthIndex = currentFaceBlock;
			if (currentFaceBlock == -1) {
				// -1 means no block covers the current time.
				SetRenderer_Mouth(FacialRendererComponent.FacialState.Shut);
			} else {
				SetRenderer_Mouth(NoteToStateHash[facialDataMouth.FacialBlockList[currentFacialDataMouthIndex].facialType]);	
			}
			
		}
	}
	
	IEnumerator BlinkEyeInterval(FacialRendererStruct targetFacial)
	{
		while(true)
		{
			// The int overload excludes 4, so blinks come every 1, 2 or 3 seconds, with one
			// coroutine per character.
			yield return new WaitForSeconds(Random.Range(1,4));
			
			SetRenderer_Eye(FacialRendererComponent.FacialState.Idle, targetFacial);
		}
	}

	private int UpdateFaceBlockData()
    {
        // A linear scan that returns the first block covering the time, so overlapping blocks
        // resolve to the earlier one in the list.
        for (int index = 0; index < facialDataMouth.FacialBlockList.Count; index++) {
			
            if (WasInRange(songPlayer.GetCurrentTime(), facialDataMouth.FacialBlockList[index].startTime, facialDataMouth.FacialBlockList[index].endTime)) {
                return index;
			}
		}
		
        return -1;
    }

    private bool WasInRange(float currentTime, float startTime, float endTime)
    {
        // Both ends are inclusive: at a time equal to one block's end and the next block's start,
        // the earlier block wins.
        return (currentTime >= startTime && currentTime <= endTime);
	}	

}
