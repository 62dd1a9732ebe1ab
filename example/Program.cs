// The host's part, as Unity would do it: builds the chapter's bare scene, runs frames, and delivers
// the player's taps (one line each: "handler [argument]") to the chapter object.
using System;
using System.Linq;
using UnityEngine;

public static class Program {
	public static int Main(string[] args) {
		GameObject goStg = buildScene(args.Length > 0 ? args[0] : "Stg7");
		Engine.run();
		show();
		string strLine;
		while (Engine.strLoadScene == null && (strLine = Console.ReadLine()) != null) {
			string[] strWords = strLine.Trim().Split(' ', 2);
			if (strWords[0].Length == 0) {
				continue;
			}
			Console.WriteLine("> " + strLine.Trim());
			try {
				goStg.SendMessage(strWords[0], strWords.Length > 1 ? strWords[1] : null);
			} catch (MissingMethodException) {
				Console.WriteLine("no handler " + strWords[0]);
				continue;
			}
			Engine.run();
			show();
		}
		if (Engine.strLoadScene != null) {
			Console.WriteLine("load scene " + Engine.strLoadScene);
		}
		PlayerPrefs.Save();
		return 0;
	}

	/// <summary>The bare scene: the objects that GC_GameManager and the chapters find, then the managers and the chapter.</summary>
	public static GameObject buildScene(string strStg) {
		Engine.reset();
		add("Bottom", null);
		add("Middle", null);
		add("Mask", null, typeof(UISprite), typeof(BoxCollider));
		add("PowerGauge", null, typeof(UISprite));
		add("PowerGaugeHide", null, typeof(UISprite));
		add("AdPanel", null, typeof(UISprite));
		add("FileButton", null, typeof(UISprite), typeof(BoxCollider));
		add("FileSelectMessage", null, typeof(UISprite), typeof(TweenAlpha));
		add("ThinkButton", null, typeof(UISprite), typeof(BoxCollider));
		add("ThinkTitleText", null, typeof(UILabel));
		add("BatuButton", null, typeof(UISprite), typeof(BoxCollider));
		add("SepiaMask", null, typeof(UISprite));
		add("SepiaMask2", null, typeof(UISprite));
		add("SerchMode", null, typeof(UISprite));
		GameObject goZm = add("ZmItemBg", null, typeof(UISprite));
		foreach (string strName in new string[] { "ZmFileLabelTitle", "ZmCharaLabelTitle", "ZmFileLabelDetail" }) {
			add(strName, goZm, typeof(UILabel));
		}
		add("ZmPicDetailButton", goZm, typeof(UISprite), typeof(BoxCollider));
		GameObject goTalk = add("Talk", null);
		foreach (string strName in new string[] { "Window", "Tap", "FullBodyBase", "FullBodyFace", "FaceIconBase", "FaceIconFace" }) {
			add(strName, goTalk, typeof(UISprite));
		}
		foreach (string strName in new string[] { "FullLabel", "FaceLabel", "TalkCharaText" }) {
			add(strName, goTalk, typeof(UILabel));
		}
		add("GameManager", null, typeof(GC_GameManager), typeof(AudioManager));
		AppManager.instance.iChallengeStgNum = int.Parse(strStg.Substring("Stg".Length));
		return add(strStg, null, Type.GetType(strStg + ", Game"));
	}

	static GameObject add(string strName, GameObject goParent, params Type[] types) {
		GameObject go = new GameObject(strName);
		go.transform.parent = goParent == null ? null : goParent.transform;
		foreach (Type type in types) {
			go.AddComponent(type);
		}
		return go;
	}

	/// <summary>Prints what a player sees: the labels that show, both gauges, and what the chapter put on screen.</summary>
	static void show() {
		Console.WriteLine("--- " + Engine.fTime + " s");
		foreach (UILabel uil in UnityEngine.Object.FindObjectsOfType<UILabel>().Where(x => x.enabled && x.text.Length > 0)) {
			Console.WriteLine(uil.name + ": " + uil.text);
		}
		Console.WriteLine("power " + GC_GameManager.goPowerGauge.GetComponent<UISprite>().fillAmount + " (hidden " + GC_GameManager.goPowerGaugeHide.GetComponent<UISprite>().fillAmount + ")");
		Console.WriteLine("on screen: " + string.Join(", ", Engine.allObj().Where(x => x.activeInHierarchy && x.name.EndsWith("(Clone)")).Select(x => x.name)));
	}
}
