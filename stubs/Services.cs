// Stand-ins for the ad network, the app store's billing and the sign-in and saved-games service: none can be reached here.
using System;
using System.IO;
using UnityEngine;

namespace Ads
{
	// No ad network: the ad is printed and reported watched to the end.
	public static class Advertisement
	{
		public static void Show (string placement, Action<bool> watched)
		{
			Debug.Log ("ad: " + placement);
			watched (true);
		}
	}
}

namespace Billing
{
	// Buying answers unpaid; only a test's own call sets paid. No products are loaded, so there is no price.
	public static class Store
	{
		public static bool paid;

		public static void Buy (string productId, Action<bool> paidCallback)
		{
			Debug.Log ("buy " + productId + (paid ? ": paid" : ": unpaid"));
			paidCallback (paid);
		}

		public static string Price (string productId)
		{
			return string.Empty;
		}
	}
}

namespace PlayGames
{
	// Sign-in succeeds for a local player; a saved game is kept in a file under persistentDataPath.
	public static class PlayGamesPlatform
	{
		public static bool SignIn ()
		{
			Debug.Log ("signed in: local player");
			return true;
		}

		public static void Save (string name, string data)
		{
			File.WriteAllText (Path.Combine (Application.persistentDataPath, name + ".save"), data);
		}

		public static string Load (string name)
		{
			var file = Path.Combine (Application.persistentDataPath, name + ".save");
			return File.Exists (file) ? File.ReadAllText (file) : null;
		}
	}
}
