using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections;
using System.Collections.Generic;
using MyLib;

/// <summary>
/// The chapter engine: loads the talk table, runs the talks row by row, and hands the player's taps
/// (the scene's button messages) to the chapter's hooks.
/// </summary>
public abstract class StgBase : MonoBehaviour {

	//共通
	protected int iFirstStartFlg;
	protected int iNowBg;
	protected int iNowTalk;
	protected bool bDead;
	protected bool bGameOverTextStart;
	protected string strThinkStatus;
	protected string strNowBGM;
	protected float fDownPower;

	//会話 [talk number, column]: 0 number, 1 speaker, 2 character, 3 text, 4 argument, 5 save flag, 6 kind
	protected string[,] strStgLoadText;
	protected string strCharaName;
	protected string strCharaNameTmp;
	protected string strCharaNumTmp;
	protected string strFileNum;

	protected GameObject goChara;
	protected GameObject goStill;
	protected GameObject goBg;
	protected GameObject goGrayScreen;
	protected GameObject goSceneFadeIn;
	protected GameObject goSceneFadeOut;
	protected GameObject goItemOne;
	protected GameObject goItemTwo;
	protected GameObject goItemThree;
	protected GameObject goItemFour;
	protected GameObject goItemFive;

	//資料
	protected List<string> listItem = new List<string>();
	protected List<string> listChara = new List<string>();
	protected GameObject goItemBoxSelect;
	protected GameObject goCharaBoxSelect;
	protected GameObject goZmFileLabelTitle;
	protected GameObject goZmFileLabelTitle2;
	protected string strItemSelectNum;
	protected string strCharaSelectNum;
	protected int iClickCount = 1;
	protected bool bItemSelect;
	protected bool bCharaSelect;
	protected bool bZmItemSelect;
	protected bool bCharaListContains;
	protected bool bUsingChara;
	protected bool bFileMenuClear;
	protected bool bFileMenuActive;
	protected bool bFirstFileMenu;
	protected bool bPersonMenuActive;
	protected bool bSearchMode;
	protected bool bAddPlacePanel;

	//選択肢
	protected GameObject goQuestionMenu;
	protected GameObject goQuestionText;
	protected GameObject goQuestionText1;
	protected GameObject goQuestionText2;
	protected GameObject goQuestionText3;
	protected GameObject goQuestionText4;
	protected GameObject goQuestionAns3;
	protected GameObject goQuestionAns4;

	//矛盾探し
	protected GameObject goWrongModeBg;
	protected GameObject goWrongModeTap;
	protected UISprite uisWrongModeOkButton;
	protected UILabel uilWrongModeTitle;
	protected bool bTriggerPoint;

	private GameObject goFileButton;
	//A resume replays its saved talk before loadBg: saving it again would store the chapter's first background.
	private bool bStartingStg;

	//listItem holds at most 24 (ctrlGetItem), so no saved number is higher.
	private const int iMaxFileNum = 24;

	protected virtual void Start() {
		iFirstStartFlg = PlayerPrefs.HasKey("Start") ? 1 : 0;
		PPManager.instance.setPP("Start", 1);
		goFileButton = GameObject.Find("FileButton");
		setLoadText();
		if (iFirstStartFlg == 1) {
			for (int i = 1; i <= iMaxFileNum; i++) {
				if (PPManager.instance.getPPHaveItem(i.ToString()) != 0) {
					listItem.Add("Item" + i);
				}
				if (PPManager.instance.getPPHaveChara(i.ToString()) != 0) {
					listChara.Add("Chara" + i);
				}
			}
			float fPower = PPManager.instance.getPPPower();
			GC_GameManager.goPowerGauge.GetComponent<UISprite>().fillAmount = fPower;
			GC_GameManager.goPowerGaugeHide.GetComponent<UISprite>().fillAmount = fPower;
		}
		bStartingStg = true;
		StartStg();
		bStartingStg = false;
	}

	private void setLoadText() {
		string[] strLines = Resources.Load<TextAsset>(GetType().Name + "LoadText").text.Split('\n');
		Dictionary<int, string[]> dicRow = new Dictionary<int, string[]>();
		int iMax = 0;
		foreach (string strLine in strLines) {
			string[] strCells = strLine.TrimEnd('\r').Split(',');
			int iNum;
			if (strCells.Length == 7 && int.TryParse(strCells[0], out iNum)) {
				dicRow[iNum] = strCells;
				iMax = System.Math.Max(iMax, iNum);
			}
		}
		strStgLoadText = new string[iMax + 1, 7];
		foreach (KeyValuePair<int, string[]> kv in dicRow) {
			for (int i = 0; i < 7; i++) {
				strStgLoadText[kv.Key, i] = kv.Value[i];
			}
		}
	}

	protected abstract void StartStg();
	protected abstract void loadTalk();
	protected abstract void setPlace();
	protected abstract void setPlace(int iNowBg);

	protected void loadBg() {
		iNowBg = PPManager.instance.getPPBg();
		setPlace(iNowBg);
	}

	protected void chkAdUnityVideo() {
		GC_GameManager.goAdPanel.SetActive(Advertisement.IsReady());
	}

	//------------------------------------- 会話 -------------------------------------------------

	/// <summary>Shows talk row iTalkNum; bSave hands its save flag to setTalkSave, bGray greys the buttons.</summary>
	protected void ctrlTalk(int iTalkNum, bool bSave, bool bGray) {
		iNowTalk = iTalkNum;
		GC_GameManager.C_TalkObj.goParrent.SetActive(true);
		GC_GameManager.C_TalkObj.uilFullLabel.text = strStgLoadText[iTalkNum, 1];
		GC_GameManager.C_TalkObj.uilTalkCharaText.text = strStgLoadText[iTalkNum, 3];
		strCharaName = strStgLoadText[iTalkNum, 2] == string.Empty ? null : strStgLoadText[iTalkNum, 2];
		GC_GameManager.goMask.GetComponent<BoxCollider>().enabled = true;
		if (bGray) {
			setButtonColorGray();
		}
		if (bSave && !bStartingStg) {
			setTalkSave(strStgLoadText[iTalkNum, 5], iTalkNum);
		}

		string strArg = strStgLoadText[iTalkNum, 4];
		switch (strStgLoadText[iTalkNum, 6]) {
		case "Question":
			setQuestionMenu(iTalkNum);
			break;
		case "Wrong":
			setWrongMode();
			break;
		case "GetItem":
			ctrlGetItem(strArg);
			break;
		case "GetChara":
			ctrlGetChara(strArg);
			break;
		case "GameOver":
			setGameOver(strArg);
			break;
		case "StgEnd":
			setEndStg();
			break;
		}
	}

	private void setNextTalk() {
		int iNext = iNowTalk + 1;
		while (strStgLoadText[iNext, 6] == null) {
			iNext++;
		}
		setNextTalkOption(iNext);
		ctrlTalk(iNext, true, true);
	}

	private void setEndTalk() {
		int iTalkNum = iNowTalk;
		if (bGameOverTextStart || bDead) {
			GC_GameManager.C_TalkObj.goParrent.SetActive(false);
			GC_GameManager.goMask.GetComponent<BoxCollider>().enabled = false;
			setMiddleObj("GameOver");
			return;
		}
		UISprite uisHide = GC_GameManager.goPowerGaugeHide.GetComponent<UISprite>();
		uisHide.fillAmount += fDownPower;
		GC_GameManager.goPowerGauge.GetComponent<UISprite>().fillAmount = uisHide.fillAmount;
		fDownPower = 0f;
		if (uisHide.fillAmount <= 0f) {
			setGameOver("1");
			return;
		}
		setEndCommonOption(iTalkNum);
		setEndTalkOption(new string[] { iTalkNum.ToString() });
		chkAddPlacePanel();
		resetFileButtonColor();
	}

	protected abstract void setTalkSave(string strSaveFlg, int iTalkNum);
	protected abstract void setNextTalkOption(int talkNum);
	protected abstract void setEndCommonOption(int talkNum);
	protected abstract void setEndTalkOption(string[] strArrArg);
	protected abstract void chkAddPlacePanel();
	protected abstract void setGameOver(string strGameOverNum);

	protected virtual void setEndTalkGetItem(string[] strArrArg) {
	}

	protected virtual void setEndTalkSpecialProcessing(string[] strArrArg) {
	}

	protected virtual void setEndTalkAfterChara() {
	}

	protected void setDownButton() {
		setBottomObj("DownButton");
	}

	//------------------------------------- 選択肢 -------------------------------------------------

	private void setQuestionMenu(int iTalkNum) {
		setMiddleObj("QuestionMenu", ref goQuestionMenu);
		goQuestionText = GameObject.Find("QuestionText");
		goQuestionText1 = GameObject.Find("QuestionText1");
		goQuestionText2 = GameObject.Find("QuestionText2");
		goQuestionText3 = GameObject.Find("QuestionText3");
		goQuestionText4 = GameObject.Find("QuestionText4");
		goQuestionAns3 = GameObject.Find("QuestionAns3");
		goQuestionAns4 = GameObject.Find("QuestionAns4");
		resetTalkMenuOpt();
		setQuestionMenuOption(iTalkNum);
	}

	protected abstract void resetTalkMenuOpt();
	protected abstract void setQuestionMenuOption(int iTalkNum);
	protected abstract void setQuestionAns(string[] strArrArg);

	//------------------------------------- 矛盾探し -------------------------------------------------

	private void setWrongMode() {
		setMiddleObj("WrongModeBg", ref goWrongModeBg);
		goWrongModeTap = goWrongModeBg.transform.FindChild("WrongModeTap").gameObject;
		setWrongUseObj();
		bTriggerPoint = false;
	}

	protected void setWrongUseObj() {
		uisWrongModeOkButton = goWrongModeTap.GetComponent<UISprite>();
		uilWrongModeTitle = goWrongModeBg.transform.FindChild("WrongModeTitle").GetComponent<UILabel>();
	}

	protected void setWrongModePos() {
		goWrongModeTap.transform.localPosition = goWrongModeBg.transform.FindChild("WrongModePoint").localPosition;
	}

	protected abstract void setWrongModeTrue();
	protected abstract void setWrongModeAnsOpt();

	//------------------------------------- 資料 -------------------------------------------------

	protected abstract void setFileMenuOpt();
	protected abstract void resetToFileMenuOpt();
	protected abstract void ctrlGetItem(string strItemName);
	protected abstract void ctrlGetChara(string strArrArg);
	protected abstract void destroyViewItem(string strItemName);
	protected abstract void destroyZmItem();
	protected abstract void setItemText(string itemName);
	protected abstract void setCharaText(string charaName);
	protected abstract void setPicDetail(string itemName);
	protected abstract void showPicDetail();
	protected abstract void resetPicDetail();
	protected abstract void setUseItemCharaAction(string itemNum, string charaNum);
	protected abstract void setUseCharaItemAction(string strSelectNum, string strCharaNum);

	protected virtual void chkItemSelected() {
	}

	protected virtual string setForSangatuTaiou() {
		return "Chara3";
	}

	/// <summary>Lays out one icon per item held, or per person held while the people list is open.</summary>
	protected void setFirstItemBox() {
		goItemBoxSelect = null;
		goCharaBoxSelect = null;
		Transform tBox = GameObject.Find("IconBox").transform;
		while (tBox.childCount > 0) {
			Destroy(tBox.GetChild(0).gameObject);
		}
		List<string> listName = bPersonMenuActive ? listChara : listItem;
		for (int i = 0; i < listName.Count; i++) {
			string strName = listName[i] == "Chara3" ? setForSangatuTaiou() : listName[i];
			GameObject goIcon = Instantiate(Resources.Load<GameObject>("Icon/" + strName + "icon"));
			goIcon.transform.parent = tBox;
			goIcon.transform.localPosition = new Vector3(i % 6 * 120, -(i / 6) * 120, 0);
		}
		chkItemSelected();
	}

	protected void resetToFileMenu() {
		Destroy(GameObject.Find("File(Clone)"));
		MyMethod.setDestroyTag("GrayScreen");
		bFileMenuActive = false;
		bPersonMenuActive = false;
		resetToFileMenuOpt();
		resetFileButtonColor();
	}

	//------------------------------------- 画面 -------------------------------------------------

	protected void setBottomObj(string strPath) {
		setObj(strPath, "Bottom");
	}

	protected void setBottomObj(string strPath, ref GameObject go) {
		go = setObj(strPath, "Bottom");
	}

	protected void setMiddleObj(string strPath) {
		setObj(strPath, "Middle");
	}

	protected void setMiddleObj(string strPath, ref GameObject go) {
		go = setObj(strPath, "Middle");
	}

	private GameObject setObj(string strPath, string strLayer) {
		GameObject go = Instantiate(Resources.Load<GameObject>(strPath));
		go.transform.parent = GameObject.Find(strLayer).transform;
		return go;
	}

	protected void setButtonColorGray() {
		setButtonColor(new Color32(70, 70, 70, 255), false);
	}

	protected void setTwoButtonColorGray() {
		setButtonColorGray();
	}

	protected void resetFileButtonColor() {
		setButtonColor(new Color32(255, 255, 255, 255), true);
	}

	private void setButtonColor(Color32 color, bool bTap) {
		foreach (GameObject go in new GameObject[] { goFileButton, GC_GameManager.goThinkButton }) {
			go.GetComponent<UISprite>().color = color;
			go.GetComponent<BoxCollider>().enabled = bTap;
		}
	}

	protected void setAllNotActive(bool bNotActive) {
		GC_GameManager.C_TalkObj.goParrent.SetActive(!bNotActive);
		goFileButton.SetActive(!bNotActive);
		GC_GameManager.goThinkButton.SetActive(!bNotActive);
		GC_GameManager.goPowerGauge.SetActive(!bNotActive);
		GC_GameManager.goPowerGaugeHide.SetActive(!bNotActive);
	}

	protected void resetBg() {
		Destroy(goStill);
		goStill = null;
		Destroy(goBg);
		goBg = null;
	}

	protected void setGrayScreen() {
		setMiddleObj("GrayScreen", ref goGrayScreen);
		goGrayScreen.tag = "GrayScreen";
	}

	protected void startGrayScreen() {
		goGrayScreen.GetComponent<TweenAlpha>().enabled = true;
	}

	protected void setFadeIn() {
		setMiddleObj("SceneFadeIn", ref goSceneFadeIn);
	}

	protected void startFadeIn() {
		goSceneFadeIn.GetComponent<TweenAlpha>().enabled = true;
		StartCoroutine("scFadeIn", goSceneFadeIn.GetComponent<TweenAlpha>().duration);
	}

	protected void setFadeOut() {
		setMiddleObj("SceneFadeOut", ref goSceneFadeOut);
	}

	protected void startFadeOut() {
		goSceneFadeOut.GetComponent<TweenAlpha>().enabled = true;
	}

	protected abstract IEnumerator scFadeIn(float fTime);
	protected abstract IEnumerator scFadeOut(float fTime);
	protected abstract IEnumerator scFadePackToTalk(float fTime);
	protected abstract IEnumerator scFadePackToTalk2(float fTime);
	protected abstract IEnumerator scFadePackToTalk3(float fTime);
	protected abstract IEnumerator scFadePackToTalk4(float fTime);

	protected virtual IEnumerator scFadePackToTalk5(float fTime) {
		yield break;
	}

	protected virtual IEnumerator scFadePackToTalk6(float fTime) {
		yield break;
	}

	protected virtual IEnumerator scFadePackToTalk7(float fTime) {
		yield break;
	}

	protected virtual IEnumerator scFileMask(float fTime) {
		yield break;
	}

	//------------------------------------- 終了 -------------------------------------------------

	protected virtual void setEndStg() {
		if (PPManager.instance.iClearStgNum < AppManager.instance.iChallengeStgNum) {
			PPManager.instance.setPP("ClearStgNum", AppManager.instance.iChallengeStgNum);
		}
		AppManager.instance.iChallengeStgNum++;
		PPManager.instance.setPP("ChallengeStgNum", AppManager.instance.iChallengeStgNum);
		PlayerPrefs.DeleteKey("Start");
		StartCoroutine("scEndStg", 6f);
	}

	/// <summary>Waits, then loads the next chapter's scene.</summary>
	protected virtual IEnumerator scEndStg(float fTime) {
		yield return new WaitForSeconds(fTime);
		Application.LoadLevel("Stg" + AppManager.instance.iChallengeStgNum);
	}

	//------------------------------------- ボタン -------------------------------------------------

	private bool chkTap(string strName) {
		GameObject go = GameObject.Find(strName);
		return go != null && go.GetComponent<BoxCollider>() != null && go.GetComponent<BoxCollider>().enabled;
	}

	public void onClickTalk() {
		if (!chkTap("Mask") || !GC_GameManager.C_TalkObj.goParrent.activeSelf) {
			return;
		}
		switch (strStgLoadText[iNowTalk, 6]) {
		case "Talk":
		case "GetItem":
		case "GetChara":
			setNextTalk();
			break;
		case "End":
			setEndTalk();
			break;
		}
	}

	public void onClickFile() {
		if (chkTap("FileButton") && !bFileMenuActive) {
			setFileMenuOpt();
		}
	}

	public void onClickPerson() {
		if (chkTap("PersonTab")) {
			bPersonMenuActive = true;
			setFirstItemBox();
		}
	}

	public void onClickItem() {
		if (chkTap("ItemTab")) {
			bPersonMenuActive = false;
			setFirstItemBox();
		}
	}

	public void onClickIcon(string strName) {
		if (!chkTap(strName + "icon(Clone)")) {
			return;
		}
		bZmItemSelect = true;
		bItemSelect = !bPersonMenuActive;
		bCharaSelect = bPersonMenuActive;
		if (bPersonMenuActive) {
			strCharaSelectNum = strName;
			goCharaBoxSelect = GameObject.Find("CharaBoxSelect");
			goCharaBoxSelect.GetComponent<UISprite>().enabled = true;
		} else {
			strItemSelectNum = strName;
			goItemBoxSelect = GameObject.Find("ItemBoxSelect");
			goItemBoxSelect.GetComponent<UISprite>().enabled = true;
		}
		GameObject.Find(strName + "icon(Clone)").GetComponent<BoxCollider>().enabled = false;
		iClickCount = 2;
		GC_ItemManager.setZmItem(strName);
		GC_GameManager.goBatuButton.SetActive(true);
		goZmFileLabelTitle = GameObject.Find("ZmFileLabelTitle");
		if (bPersonMenuActive) {
			setCharaText(strName);
		} else {
			setItemText(strName);
			setPicDetail(strName);
		}
	}

	/// <summary>Presents what the open zoom shows; the zoom and the file close first, as the chapters clear the selection.</summary>
	public void onClickUse() {
		if (!chkTap("UseButton") || !bZmItemSelect) {
			return;
		}
		string strItem = strItemSelectNum;
		destroyZmItem();
		resetToFileMenu();
		if (bItemSelect) {
			setUseItemCharaAction(strItem, strCharaNumTmp);
		} else {
			setUseCharaItemAction(strCharaSelectNum, strCharaNumTmp);
		}
	}

	public void onClickBatu() {
		if (chkTap("BatuButton")) {
			destroyZmItem();
		}
	}

	public void onClickPicDetail() {
		if (chkTap("ZmPicDetailButton")) {
			showPicDetail();
		}
	}

	public void onClickPicDetailClose() {
		if (chkTap("Zm" + strItemSelectNum + "PicDetail(Clone)")) {
			resetPicDetail();
		}
	}

	public void onClickFileClose() {
		if (chkTap("FileCloseButton")) {
			resetToFileMenu();
		}
	}

	public void onClickAnswer(string strNum) {
		if (goQuestionMenu != null && chkTap("QuestionAns" + strNum)) {
			setQuestionAns(new string[] { strNum });
		}
	}

	public void onClickWrongPoint() {
		if (chkTap("WrongModePoint")) {
			setWrongModeTrue();
		}
	}

	public void onClickWrongBg() {
		if (chkTap("Bg01")) {
			setWrongModeAnsOpt();
		}
	}

	public void onClickWrongOk() {
		if (chkTap("WrongModeTap")) {
			setWrongModeAnsOpt();
		}
	}
}
