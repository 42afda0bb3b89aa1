// Stand-in for Unity Ads: no ad network is reached here, so no ad is ever ready.
namespace UnityEngine.Advertisements {
	public static class Advertisement {
		public static bool IsReady() { return false; }
		public static void Show() { Debug.Log("Unity Ads: show"); }
	}
}
