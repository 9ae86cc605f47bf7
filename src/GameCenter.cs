/*
 * Wraps Unity's Social API for sign-in, posting scores to the "SCORE" leaderboard, and showing the
 * leaderboard UI. Each entry point checks Social.localUser.authenticated first and authenticates
 * when needed, so callers need no prior login.
 */
using UnityEngine;

public class GameCenter : MonoBehaviour {

	static  System.Action<bool> jp;
	static System.Action<bool> jq;

	public static void GameCenterLogin(System.Action<bool> callback)
	{
		// The callback gets the sign-in result; a user who is already signed in gets true at once.
		if (!Social.localUser.authenticated)
		{
			Social.localUser.Authenticate((bool success) =>
        		{
					if (success)
					{
						if(callback != null)
						{
							callback(success);
						}
					}
					else
					{
						if(callback != null)
						{
							callback(success);
						}
					}
		});
		}
		else if(callback != null)
		{
			callback(true);
		}
	}

	public static void ReportScore(int score)
	{
		if (Social.localUser.authenticated)
        {
			Social.ReportScore(score, "SCORE", (bool success) =>
			{
				if(success)
				{
					dcUtil.Log("Success to report score.");
				}
				else
				{
					dcUtil.Log("Fail to report score.");
				}
			});
        }
		else
		{
			// Signs in, then calls ReportScore again; after a successful sign-in the user is
			// authenticated, so the retry takes the reporting branch.
			GameCenterLogin((bool success) => 
			{
				if(success)
				{
					ReportScore(score);
				}
			});

			dcUtil.Log("Fail to report score.");

		}
	}

	
	public static void ShowLeaderboard()
	{
		if (!Social.localUser.authenticated)
		{
			Social.localUser.Authenticate((bool success) =>
        		{
					if (success)
					{
						Social.ShowLeaderboardUI();
					}
		});
		}
		else
		{
			Social.ShowLeaderboardUI();
		}
	}
}
