/*
 * Logs in on start, then subscribes to the authentication result, logs success or failure, and
 * requests the generic leaderboard either way.
 */
using UnityEngine;

public class TestAlvoFen : MonoBehaviour
{
	void Start()
	{
		AlvoFenHub.Instance.Login("demo_player", "PASSWORD_PLACEHOLDER");
		AlvoFenHub.Instance.OnAuthenticateReturnHandler += OnAuthenticateReturnHandler;
	}

	private void OnAuthenticateReturnHandler(bool success)
	{
		if (success)
		{
			Debug.Log("SUCCESS !!");
		}
		else
		{
			Debug.Log("FAIL !!");
		}

		AlvoFenHub.Instance.LoadLeaderboard_Generic();
	}
	
	void Update()
	{
	}
}
