using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts a chapter in the example's scene and plays it as a player would.</summary>
static class Play {
	public static GameObject goStg;

	/// <summary>Fresh start when no save point is given; else a resume from the last one.</summary>
	public static void start(string strStg, params int[] iSaveTalks) {
		PlayerPrefs.DeleteAll();
		if (iSaveTalks.Length > 0) {
			save(iSaveTalks);
		}
		boot(strStg);
	}

	/// <summary>Saves a chapter under way: the talks, background 12, items 1-19 but 16 (no chapter grants it) and some people.</summary>
	public static void save(params int[] iSaveTalks) {
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("Start", 1);
		PlayerPrefs.SetInt("Bg", 12);
		foreach (int i in iSaveTalks) {
			PlayerPrefs.SetInt("Talk" + i, i);
		}
		for (int i = 1; i <= 19; i++) {
			if (i != 16) {
				PlayerPrefs.SetInt("HaveItem" + i, i);
			}
		}
		foreach (int i in new int[] { 1, 3, 5, 9, 10 }) {
			PlayerPrefs.SetInt("HaveChara" + i, i);
		}
	}

	public static void boot(string strStg) {
		goStg = Program.buildScene(strStg);
		Engine.run();
	}

	public static void tap(string strHandler, string strArg = null) {
		goStg.SendMessage(strHandler, strArg);
		Engine.run();
	}

	public static void taps(int iCount) {
		for (int i = 0; i < iCount; i++) {
			tap("onClickTalk");
		}
	}

	public static void tapUntilSceneLoad() {
		for (int i = 0; i < 20 && Engine.strLoadScene == null; i++) {
			tap("onClickTalk");
		}
	}

	/// <summary>The talk shown: the tables' placeholder text starts with the talk number.</summary>
	public static int talk() {
		return int.Parse(GC_GameManager.C_TalkObj.uilTalkCharaText.text.Split(' ')[0]);
	}

	public static float power() {
		return GC_GameManager.goPowerGauge.GetComponent<UISprite>().fillAmount;
	}

	public static float hidden() {
		return GC_GameManager.goPowerGaugeHide.GetComponent<UISprite>().fillAmount;
	}

	public static bool shown(string strName) {
		return GameObject.Find(strName) != null;
	}

	public static bool on(GameObject go, string strChild) {
		return go.transform.FindChild(strChild).GetComponent<UISprite>().enabled;
	}

	public static string label(string strName) {
		return GameObject.Find(strName).GetComponent<UILabel>().text;
	}

	public static void openFile() {
		tap("onClickFile");
		Assert.True(shown("File(Clone)"));
	}

	public static string[] icons() {
		Transform t = GameObject.Find("IconBox").transform;
		return Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i).name).ToArray();
	}

	/// <summary>A chapter field that no screen shows (the lists of what is held).</summary>
	public static T field<T>(string strName) {
		return (T)typeof(StgBase).GetField(strName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(goStg.GetComponent<StgBase>());
	}
}
