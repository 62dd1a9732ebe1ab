using UnityEngine;

/// <summary>
/// Finds the scene's shared objects by name when the scene loads; the chapters reach them through
/// these static fields.
/// </summary>
public class GC_GameManager : MonoBehaviour {
	public static bool bSaibanPart;
	public static GameObject goMask;
	public static GameObject goPowerGauge;
	public static GameObject goPowerGaugeHide;
	public static GameObject goAdPanel;
	public static GameObject goThinkButton;
	public static GameObject goThinkTitleText;
	public static GameObject goBatuButton;
	public static GameObject goZmItemBg;
	public static GameObject goZmFileLabelDetail;
	public static GameObject goSepiaMask;
	public static GameObject goSepiaMask2;
	public static GameObject goSerchMode;
	public static TalkObj C_TalkObj;

	void Awake() {
		goMask = GameObject.Find("Mask");
		goPowerGauge = GameObject.Find("PowerGauge");
		goPowerGaugeHide = GameObject.Find("PowerGaugeHide");
		goAdPanel = GameObject.Find("AdPanel");
		goThinkButton = GameObject.Find("ThinkButton");
		goThinkTitleText = GameObject.Find("ThinkTitleText");
		goBatuButton = GameObject.Find("BatuButton");
		goZmItemBg = GameObject.Find("ZmItemBg");
		goZmFileLabelDetail = GameObject.Find("ZmFileLabelDetail");
		goSepiaMask = GameObject.Find("SepiaMask");
		goSepiaMask2 = GameObject.Find("SepiaMask2");
		goSerchMode = GameObject.Find("SerchMode");

		C_TalkObj = new TalkObj();
		C_TalkObj.goParrent = GameObject.Find("Talk");
		C_TalkObj.goWindow = GameObject.Find("Window");
		C_TalkObj.goTap = GameObject.Find("Tap");
		C_TalkObj.goFullLabel = GameObject.Find("FullLabel");
		C_TalkObj.uilFullLabel = C_TalkObj.goFullLabel.GetComponent<UILabel>();
		C_TalkObj.goFullBodyBase = GameObject.Find("FullBodyBase");
		C_TalkObj.uisFullBodyBase = C_TalkObj.goFullBodyBase.GetComponent<UISprite>();
		C_TalkObj.goFullBodyFace = GameObject.Find("FullBodyFace");
		C_TalkObj.uisFullBodyFace = C_TalkObj.goFullBodyFace.GetComponent<UISprite>();
		C_TalkObj.goFaceLabel = GameObject.Find("FaceLabel");
		C_TalkObj.uilFaceLabel = C_TalkObj.goFaceLabel.GetComponent<UILabel>();
		C_TalkObj.goFaceIconBase = GameObject.Find("FaceIconBase");
		C_TalkObj.uisFaceIconBase = C_TalkObj.goFaceIconBase.GetComponent<UISprite>();
		C_TalkObj.goFaceIconFace = GameObject.Find("FaceIconFace");
		C_TalkObj.uisFaceIconFace = C_TalkObj.goFaceIconFace.GetComponent<UISprite>();
		C_TalkObj.goTalkCharaText = GameObject.Find("TalkCharaText");
		C_TalkObj.uilTalkCharaText = C_TalkObj.goTalkCharaText.GetComponent<UILabel>();

		// What starts hidden: the talk window, the zoom, the sepia masks and the search mode.
		C_TalkObj.goParrent.SetActive(false);
		goZmItemBg.SetActive(false);
		goBatuButton.SetActive(false);
		goSepiaMask.SetActive(false);
		goSepiaMask2.SetActive(false);
		goSerchMode.SetActive(false);
	}
}
