using UnityEngine;

/// <summary>
/// Shows the zoomed picture of an item or person over the zoom background.
/// </summary>
public static class GC_ItemManager {
	public static void setZmItem(string strName) {
		GC_GameManager.goZmItemBg.SetActive(true);
		GameObject goZm = Object.Instantiate(Resources.Load<GameObject>("ZmItem"));
		goZm.transform.parent = GC_GameManager.goZmItemBg.transform;
		goZm.tag = "ItemZm";
		goZm.GetComponent<UISprite>().spriteName = strName;
		GameObject.Find("ZmFileLabelTitle").GetComponent<UILabel>().text = strName;
	}
}
