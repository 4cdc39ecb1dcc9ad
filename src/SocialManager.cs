using UnityEngine;
using Facebook;

/// <summary>
/// Shares the score as a feed story.
/// </summary>
public class SocialManager : MonoBehaviour
{
	private static SocialManager _instance = null;

	public static SocialManager instance
	{
		get {
			if (!_instance) {
				_instance = FindObjectOfType (typeof(SocialManager)) as SocialManager;

				if (!_instance) {
					GameObject obj = new GameObject ("SocialManager");

					_instance = obj.AddComponent<SocialManager> ();
				}
			}

			return _instance;
		}
	}

	void OnApplicationQuit()
	{
		_instance = null;
	}

	public void InitializeFB()
	{
		if (!FB.IsInitialized)
		{
			FB.Init(OnInit);
		}
	}

	/// <summary>
	/// Logs in where needed and posts the score; the share button works again however it ends.
	/// </summary>
	public void FBStart(int score, bool isHighScore)
	{
		string story = isHighScore ? "New high score: " + score + "!" : "I scored " + score + ".";

		if (FB.IsLoggedIn)
		{
			FB.Feed(story, OnDone);
		}
		else
		{
			FB.LogIn(loggedIn => {
				if (loggedIn)
				{
					FB.Feed(story, OnDone);
				}
				else
				{
					OnDone(false);
				}
			});
		}
	}

	private void OnInit()
	{
		print("Facebook initialized");
	}

	private void OnDone(bool posted)
	{
		ButtonManager.instance.CancelFB();
	}
}
