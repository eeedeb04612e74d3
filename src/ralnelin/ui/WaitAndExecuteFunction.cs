/*
 * Runs one delayed action when the component starts: enabling a GameObject, disabling one,
 * destroying one, or sending a message to one, chosen by FunctionType and waiting Delay seconds.
 * Only the target field for the chosen action is used. Enable, disable and message run as
 * coroutines, so deactivating or destroying this GameObject before Delay passes stops them, while
 * Destroy with a delay is scheduled by the engine.
 */
using System.Collections;
using UnityEngine;

namespace ralnelin.ui
{
	public class WaitAndExecuteFunction : MonoBehaviour
	{
		public float Delay;
		public FunctionType FunctionType;
		public GameObject EnableTarget;
		public GameObject DisableTarget;
		public GameObject DestroyTarget;
		public GameObject MessageTarget;
		public string MethodName;
		
		void Start()
		{
			switch (FunctionType) 
			{
				case FunctionType.EnableObject:
					StartCoroutine(WaitAndEnableGameObject());
					break;
				case FunctionType.DisableObject:
					StartCoroutine(WaitAndDisableGameObject());
					break;
				case FunctionType.DestroyObject:
					Destroy(DestroyTarget, Delay);
					break;
				case FunctionType.SendMessage:
					StartCoroutine(WaitAndSendMessage());
					break;
			}
		}
		
		private IEnumerator WaitAndEnableGameObject()
		{
			yield return new WaitForSeconds(Delay);
			EnableTarget.SetActive(true);
		}
		
		private IEnumerator WaitAndDisableGameObject()
		{
			yield return new WaitForSeconds(Delay);
			DisableTarget.SetActive(false);
		}
		
		private IEnumerator WaitAndSendMessage()
		{
			yield return new WaitForSeconds(Delay);
			// DontRequireReceiver means no error is raised if MessageTarget has no method named
			// MethodName.
			MessageTarget.SendMessage(MethodName, SendMessageOptions.DontRequireReceiver);
		}
	}
}
