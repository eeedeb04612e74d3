/*
 * Builds and plays a facial part's sprite animations. For each part, the factory loads one
 * component per state and emotion from Resources. Each RhythmFacialRenderer holds such a list
 * along with its target materials. ToggleFacial picks the matching component and runs its
 * behaviour as a coroutine that swaps the materials' main texture.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class RhythmFacialComponentFactory
{
	public static List<FacialRendererComponent> Create(FacialRendererComponent.FacialType resType, string resPath, string resCharName)
	{
		// Maps a count's position in the ':'-separated list to an emotion, so a count list of
		// "3:2" means 3 Normal frames and 2 Happy frames.
		Dictionary<int, FacialRendererComponent.FacialEmotion> emotionFactory = new Dictionary<int, FacialRendererComponent.FacialEmotion>();
		emotionFactory.Add(0, FacialRendererComponent.FacialEmotion.Normal);
		emotionFactory.Add(1, FacialRendererComponent.FacialEmotion.Happy);
		emotionFactory.Add(2, FacialRendererComponent.FacialEmotion.Sad);
		
		string outResPath = resPath;
		string outResCharName = resCharName;
		
		string[,] facialAnimationSetting;
		if (resType == FacialRendererComponent.FacialType.Mouth)
		{
			// Each row is a state name and its frame count; the mouth has three states, the eyes
			// only Idle.
			facialAnimationSetting = new string[,]{
				{FacialRendererComponent.FacialState.Hold.ToString(),"1"},
				{FacialRendererComponent.FacialState.Idle.ToString(),"3"},
				{FacialRendererComponent.FacialState.Shut.ToString(),"1"},
			};
		}
		else
		{
			facialAnimationSetting = new string[,]{
				{FacialRendererComponent.FacialState.Idle.ToString(),"3"},
			};
		}
	
		
		List<FacialRendererComponent> outComponents = new List<FacialRendererComponent>();
		for (int stateCount = 0; stateCount < facialAnimationSetting.GetLength(0); stateCount++)
		{
			string[] emoteAmountList =  facialAnimationSetting[stateCount,1].Split(':');
			
			for (int emoteCount = 0; emoteCount < emoteAmountList.Length; emoteCount++)
			{

				FacialRendererComponent theComp = new FacialRendererComponent();
				
				// load sprites
				int spriteAmount = 0;
				
				spriteAmount = int.Parse(emoteAmountList[emoteCount]);
				
				Texture2D[] spriteList = new Texture2D[spriteAmount] ;
				for (int spriteCount = 0; spriteCount < spriteAmount; spriteCount++)
				{
					string spritePath = string.Empty;	
					if (resType == FacialRendererComponent.FacialType.Mouth)
					{
						// E.g. path "Facial/N/", name "N", Idle, Normal and frame 1 give
						// "Facial/N/N_Mouth_Idle_Normal01"; eye paths leave out the state.
						spritePath = outResPath+outResCharName+"_"+resType.ToString()+"_"+facialAnimationSetting[stateCount,0]+"_"+emotionFactory[emoteCount].ToString()+(spriteCount+1).ToString("00");
					}
					else
					{
						spritePath = outResPath+outResCharName+"_"+resType.ToString()+"_"+emotionFactory[emoteCount].ToString()+(spriteCount+1).ToString("00");					
					}
					spriteList[spriteCount] = (Texture2D)Resources.Load(spritePath,typeof(Texture2D));
				}
				
				// setup component
		
				theComp.type = resType;
				// Parsed without regard to case from the state name written into the row above, so
				// it matches the enum member used to build that row.
				theComp.state = ParseEnum<FacialRendererComponent.FacialState>(facialAnimationSetting[stateCount,0]);
				theComp.emotion = emotionFactory[emoteCount];
				
				theComp.sprite = spriteList;
				
				outComponents.Add(theComp);
			}			
		}

		return outComponents;
	}
	
	public static T ParseEnum<T>(string stringToParse) {
		return (T)Enum.Parse(typeof(T), stringToParse, true);
	}
}

public class FacialRendererComponent
{
	public enum FacialType{
		Mouth = 0,
		Eye_L = 1,
		Eye_R = 2
	}
	public enum FacialState{
		Hold,
		Idle,
		Shut
	}
		
	public enum FacialEmotion{
		Normal = 0,
 		Happy = 1,
		Sad = 2
	}

	
	public FacialType type;
	public FacialState state;
	public FacialEmotion emotion;
	public Texture2D[] sprite;	
}

public class RhythmFacialRenderer : MonoBehaviour 
{	
		
	private List<FacialRendererComponent> facialComponentList;
	private List<Material> targetRenderMat;
	private RhythmFacialRendererBehavior renderBehavior;
	
	/// <summary>
	/// -1 until ToggleFacial finds a match.
	/// </summary>
	private int currentComponentIndex = -1;
	/// <summary>
	/// Seconds each sprite frame stays on screen; passed to the behaviour.
	/// </summary>
	private float spriteFrameTime = 0.09f;
	
	public void Init( List<Material> targetRenderMat, List<FacialRendererComponent> facialComponentList  )
	{	
		this.targetRenderMat = targetRenderMat;
		
		this.facialComponentList = facialComponentList;
	}
	
	public void SetBehavior(RhythmFacialRendererBehavior renderBehavior)
	{
		this.renderBehavior = renderBehavior;
	}
	
	public void Update()
	{
		if (currentComponentIndex == -1)
			return;
	}
	
	public void ToggleFacial(FacialRendererComponent.FacialState state, FacialRendererComponent.FacialEmotion emotion)
	{		
		// Picks the first component with matching state and emotion; when none matches, the
		// running animation carries on unchanged.
		for (int i = 0; i< facialComponentList.Count; i++)
		{
			if (facialComponentList[i].state == state && facialComponentList[i].emotion == emotion)
			{
				currentComponentIndex = i;			
				// Stopping first ensures only one animation coroutine writes to the materials.
				StopAllCoroutines();
				
				if (renderBehavior != null)
				{
					StartCoroutine(renderBehavior.RunBehavior(facialComponentList[currentComponentIndex], spriteFrameTime, targetRenderMat));
				}
				
				break;
			}
		}
	}

}
