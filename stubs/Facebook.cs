// Stand-in for the Facebook SDK (a sign-in service, not rebuilt): a stand-in user logs in, and a feed
// story is printed, each answered on the next frame.
using System;
using UnityEngine;

namespace Facebook
{
	public static class FB
	{
		public static bool IsInitialized, IsLoggedIn;

		public static void Init(Action onInit)
		{
			IsInitialized = true;
			onInit();
		}

		public static void LogIn(Action<bool> onLogIn)
		{
			Engine.Later(() =>
			{
				IsLoggedIn = true;
				Debug.Log("Facebook stand-in: logged in as the stand-in user.");
				onLogIn(true);
			});
		}

		public static void Feed(string story, Action<bool> onFeed)
		{
			Engine.Later(() =>
			{
				Debug.Log("Facebook stand-in: posted \"" + story + "\"");
				onFeed(true);
			});
		}
	}
}
