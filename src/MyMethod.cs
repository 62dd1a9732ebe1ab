using UnityEngine;

namespace MyLib {
	public static class MyMethod {
		public static void setDestroyTag(string strTag) {
			foreach (GameObject go in GameObject.FindGameObjectsWithTag(strTag)) {
				Object.Destroy(go);
			}
		}
	}
}
