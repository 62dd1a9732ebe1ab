// Stand-in for the video ad service: it never has a video ready.
namespace UnityEngine.Advertisements {
	public static class Advertisement {
		public static bool IsReady() {
			return false;
		}
	}
}
