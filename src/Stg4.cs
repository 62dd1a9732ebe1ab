/*
 * Runs one trial stage on top of StgBase. It registers and starts background music, draws the
 * courtroom background, and either seeds a fresh file of items and characters or resumes the
 * scripted talk from the last saved checkpoint. It also answers base-class hooks for the file
 * menu, question menus, wrong-mode answers and fade transitions. Progress is steered by talk
 * numbers passed to ctrlTalk. iTalkSaveLastNum (filled by loadTalk) and bUseItem9 decide which
 * replies and background layers apply. Most choices drain the power gauge's fillAmount without
 * taking it below zero, and save points store the talk, background and rounded power through
 * PPManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MyLib;
using System;

public class Stg4 : StgBase
{
	/// <summary>
	/// Holds the instantiated Bg12 courtroom background. setPlace and the fade coroutines toggle
	/// its child sprites, and scFadePackToTalk4 reuses the field for Bg01.
	/// </summary>
	GameObject goBgSaiban;
	
	bool bItem3Get;
	bool bItem4Get;
	bool bItem5Get;
	bool bItem6Get;
	/// <summary>
	/// Restored from the saved "UseItem9" value in StartStg and set by setWrongModeTrue or
	/// setPowerFileMenu. Once true, item and character use switches to the later reply set, and
	/// opening the file menu skips the 0.2 charge.
	/// </summary>
	public bool bUseItem9;
	bool bStayKyousitu;
	bool bStayTosyositu;
	/// <summary>
	/// Set each time the file menu opens. Together with bFileMenuClear, it decides whether
	/// setPowerFileMenu takes the 0.2 charge.
	/// </summary>
	bool bFirstFileMenuSaiban;
	/// <summary>
	/// Set once the file menu has been opened while bUseItem9 is true. Every later opening then
	/// costs 0.25.
	/// </summary>
	bool bFileMenuSecond;
	
	string strFaceNumTemp;
	string strFaceTemp;
	string strBodyNumTemp;
	string strBodyTemp;
	string strHandNumTemp;
	string strHandTemp;
	/// <summary>
	/// Title text of the open question menu, captured in setQuestionAns. It tells which question an
	/// answer number belongs to.
	/// </summary>
	string strQuestionName;
	/// <summary>
	/// Scratch holder for the digits of an "ItemN" name. It is nulled right after use.
	/// </summary>
	string strItemNumReplace;
	string strCharaNumReplace;
	
	GameObject goZmItemTmp;
	/// <summary>
	/// Picture-detail button, looked up lazily by setPicDetail and hidden again by destroyZmItem.
	/// </summary>
	GameObject goZmItemPicDetail;
	
	/// <summary>
	/// Cached detail label. Null means the label still has to be enabled, so destroyZmItem clears
	/// it to make the next setItemText or setCharaText re-enable it.
	/// </summary>
	UILabel uilZmFileLabelDetail;
	
	int iItemCount;
	int iCharaCount;
	
	/// <summary>
	/// Set by setItemText when an item with a picture is shown, and read by setPicDetail. Nothing
	/// shown here resets them.
	/// </summary>
	bool bItemDetailPic1;
	bool bItemDetailPic4;
	bool bItemDetailPic7;
	bool bItemDetailPic9;
	bool bItemDetailPic10;
	
	/// <summary>
	/// Gray-screen depth saved by showPicDetail before it raises the screen to 6004, so
	/// resetPicDetail can put it back.
	/// </summary>
	int iGrayScreenDepth;
	/// <summary>
	/// Last nonzero saved talk number found by loadTalk. It stays 0 on a fresh start.
	/// </summary>
	int iTalkSaveLastNum;
	/// <summary>
	/// Talk numbers that act as save checkpoints. loadTalk reads "Talk" plus each entry in array
	/// order and keeps the last nonzero value; if "Talk89" and "Talk132" are both saved, the value
	/// from "Talk132" wins.
	/// </summary>
	int[] iMaxSavePoint = new int[]{
									1,16,72,89,132,141,143,161,182,189,
									201,245,253,271,281,348,371,379,407,425,
									444,499,514
	};
	
	protected override void StartStg ()
	{
		// 12 is the courtroom background number that setPlace handles and that setTalkSave stores.
		iNowBg = 12;
		
		// Registers every BGM clip the stage may switch to; only "saiban" is started here.
		AudioManager.instance._SetData ("saiban", enumSoundType.BGM, false, 0.3f, true);
		AudioManager.instance._SetData ("kanasimi", enumSoundType.BGM, false, 0.3f, true);
		AudioManager.instance._SetData ("horror_inai", enumSoundType.BGM, false, 0.3f, true);
		AudioManager.instance._SetData ("horror_huan", enumSoundType.BGM, false, 0.3f, true);
		AudioManager.instance._SetData ("youki", enumSoundType.BGM, false, 0.3f, true);
		AudioManager.instance._SetData ("mystery", enumSoundType.BGM, false, 0.3f, true);
		AudioManager.instance._SetData ("kinpaku_think", enumSoundType.BGM, false, 0.3f, true);
		AudioManager.instance._SetData ("mystery_aku", enumSoundType.BGM, false, 0.3f, true);
		AudioManager.instance._SetData ("mystery_harry", enumSoundType.BGM, false, 0.3f, true);
		
		AudioManager.instance._Play("saiban");
		strNowBGM = "saiban";
		
		GC_GameManager.bSaibanPart = true;
		
		if (GC_GameManager.bSaibanPart) {
			GC_GameManager.goAdPanel.GetComponent<UISprite> ().enabled = false;
		}
			
		bUseItem9 = PPManager.instance.getPPUseItem ("UseItem9");

		// Resume path: loadTalk replays from the checkpoint and loadBg rebuilds the background.
		if (iFirstStartFlg == 1) {
			loadTalk ();
			loadBg ();
			
			// 499 and 514 are the talk numbers setGameOver jumps to, so resuming at either of them
			// means the player already lost.
			if (iTalkSaveLastNum == 499 || iTalkSaveLastNum == 514) {
				bDead = true;
			}
			
			chkAdUnityVideo ();
		}
		
		GC_GameManager.goMask.GetComponent<BoxCollider> ().enabled = true;
		
		// Fresh-start path: seed the file, save talk 1 and background 12, draw the courtroom, and
		// open talk 1 after a delay.
		if (iFirstStartFlg == 0) {
			setAddFile ();
			
			PPManager.instance.setPPTalk(1);
			PPManager.instance.setPPBg(12);
			setPlace ();
			strThinkStatus = "Step"+5;
			StartCoroutine("scTalkStart");
			setButtonColorGray ();
		}
	}
	
	/// <summary>
	/// Started by name from StartStg. It waits 7 seconds, then opens talk 1.
	/// </summary>
	IEnumerator scTalkStart()
	{
		yield return new WaitForSeconds (7f);
		
		ctrlTalk (1,true,true);
	}
	
	protected override void chkAddPlacePanel ()
	{
		bAddPlacePanel = false;
		
		if (bAddPlacePanel) {
			setDownButton ();
		}
	}
	
	/// <summary>
	/// Opens the file menu. setPowerFileMenu runs first because it reads bFirstFileMenuSaiban
	/// before this method sets it true. In search mode the search UI is hidden; otherwise a gray
	/// screen dims the scene.
	/// </summary>
	protected override void setFileMenuOpt ()
	{
		AudioManager.instance._Play ("button");

		setPowerFileMenu ();
					
		if (bSearchMode) {
			GC_GameManager.goThinkButton.GetComponent<UISprite>().enabled = false;
			GC_GameManager.goThinkTitleText.GetComponent<UILabel>().enabled = false;
			GameObject.Find("SearchText").GetComponent<UISprite>().enabled = false;
		}
		
		setBottomObj ("File");
		bFirstFileMenu = true;
		bFirstFileMenuSaiban = true;
		setFirstItemBox ();
		setButtonColorGray ();
		
		if (!bSearchMode) {
			setGrayScreen();
			startGrayScreen();
		}
		
		bFileMenuActive = true;
	}
	
	/// <summary>
	/// Plays the pickup sound and shows the item text. Only while fewer than 24 items are held does
	/// it show the zoom view, record and save the item, and remove its scene object.
	/// </summary>
	protected override void ctrlGetItem (string strItemName)
	{
		AudioManager.instance._Play ("get");
		setItemText (strItemName);
		
		if (listItem.Count < 24) {
			GC_ItemManager.setZmItem (strItemName);
			
			bZmItemSelect = true;
			GC_GameManager.goBatuButton.SetActive (true);
			
			if (!listItem.Contains (strItemName)) {
				listItem.Add (strItemName);
			}
			
			// "Item7" becomes "7" and is saved under key "7" with value 7. int.Parse throws if
			// anything other than digits remains.
			strItemNumReplace = strItemName.Replace ("Item", string.Empty);
			PPManager.instance.setPPHaveItem (strItemNumReplace,int.Parse (strItemNumReplace));
			strItemNumReplace = null;
			
			setGrayScreen();
			startGrayScreen();
			
			// Only Item1 to Item5 have scene objects; other names fall through to the asset
			// unload.
			destroyViewItem (strItemName);
		}
	}

	protected override void ctrlGetChara (string strArrArg)
	{
		// A character already in the list returns early, so it is neither added twice nor saved
		// again. "Chara13" is saved under "13" with value 13.
		bCharaListContains = listChara.Contains(strArrArg);
		
		if (!bCharaListContains) {
			listChara.Add(strArrArg);
		} else {
			return;
		}
		
		strCharaNumReplace = strArrArg.Replace ("Chara", string.Empty);
		PPManager.instance.setPPHaveChara (strCharaNumReplace,int.Parse (strCharaNumReplace));
		strCharaNumReplace = null;
	}
	
	protected override void destroyViewItem (string strItemName)
	{
		switch (strItemName) {
		case "Item1":
			Destroy (goItemOne);
			goItemOne = null;
			break;
		case "Item2":
			Destroy (goItemTwo);
			goItemTwo = null;
			break;
		case "Item3":
			Destroy (goItemThree);
			goItemThree = null;
			break;
		case "Item4":
			Destroy (goItemFour);
			goItemFour = null;
			break;
		case "Item5":
			Destroy (goItemFive);
			goItemFive = null;
			break;
		}

		// Frees assets that the Destroy above left unreferenced.
		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// Closes the zoom view of an item or character. It restores the mask if the file menu is open,
	/// removes the gray screen only when no file menu exists, re-enables the collider of the
	/// selected icon, and resets the selection state.
	/// </summary>
	protected override void destroyZmItem ()
	{
		AudioManager.instance._Play ("cancel");

		if (bFileMenuActive) {
			resetFileButtonColor();
			GC_GameManager.goMask.GetComponent<BoxCollider>().enabled = true;
			// Back in the open file menu, the mask blocks input again at depth 79.
			GC_GameManager.goMask.GetComponent<UISprite>().depth = 79;
		}
		
		MyMethod.setDestroyTag ("ItemZm");
		GC_GameManager.goZmItemBg.SetActive (false);
		GC_GameManager.goBatuButton.SetActive (false);
		
		if (goZmItemPicDetail != null) {
			goZmItemPicDetail.GetComponent<UISprite> ().enabled = false;
		}
		
		// When File(Clone) is still present, the gray screen stays so the open file menu remains
		// dimmed.
		GameObject goFile = GameObject.Find ("File(Clone)");
		
		if (goFile == null) {
			MyMethod.setDestroyTag ("GrayScreen");
		}
		
		if (goItemBoxSelect != null) {
			goItemBoxSelect.GetComponent<UISprite> ().enabled = false;

			// The icon is named from the selection, for example "Item4icon(Clone)". This must run
			// before strItemSelectNum is nulled below.
			GameObject goItemIcon = GameObject.Find (strItemSelectNum + "icon(Clone)");
			goItemIcon.GetComponent<BoxCollider> ().enabled = true;
		}
		
		if (goCharaBoxSelect != null) {
			goCharaBoxSelect.GetComponent<UISprite> ().enabled = false;
			
			GameObject goCharaIcon = GameObject.Find (strCharaSelectNum + "icon(Clone)");
			goCharaIcon.GetComponent<BoxCollider> ().enabled = true;
		}
			
		iClickCount = 1;
		strItemSelectNum = null;
		bZmItemSelect = false;
		
		Resources.UnloadUnusedAssets();
		
		// Nulling the cache makes the next setItemText or setCharaText re-enable the label hidden
		// at the end of this method.
		uilZmFileLabelDetail = null;
			
		GC_GameManager.goZmFileLabelDetail.GetComponent<UILabel> ().enabled = false;
	}
	
	/// <summary>
	/// Only background 12 is handled: bg_saiban1 is hidden and bg_saiban3 shown. With a character
	/// on screen, the mask stops blocking clicks.
	/// </summary>
	protected override void setPlace ()
	{
        switch (iNowBg)
        {
        case 12:
        setBottomObj("Bg_still/Bg12", ref goBgSaiban);
        goBgSaiban.transform.FindChild("bg_saiban1").GetComponent<UISprite>().enabled = false;
        goBgSaiban.transform.FindChild("bg_saiban3").GetComponent<UISprite>().enabled = true;
        break;
        }
				
		if (goChara != null) {
			GC_GameManager.goMask.GetComponent<BoxCollider> ().enabled = false;
		}
	}
	
	/// <summary>
	/// Reload overload; the parameter shadows the field. From checkpoint 253 on, it also shows
	/// bg_saiban5, the layer scFadePackToTalk turns on just before talk 253.
	/// </summary>
	protected override void setPlace (int iNowBg)//used for reload
	{
        switch (iNowBg)
        {
        case 12:
            setBottomObj("Bg_still/Bg12", ref goBgSaiban);
            if (iTalkSaveLastNum >= 253)
            {
                goBgSaiban.transform.FindChild("bg_saiban1").GetComponent<UISprite>().enabled = false;
                goBgSaiban.transform.FindChild("bg_saiban3").GetComponent<UISprite>().enabled = true;
                goBgSaiban.transform.FindChild("bg_saiban5").GetComponent<UISprite>().enabled = true;
            }
            else
            {
                goBgSaiban.transform.FindChild("bg_saiban1").GetComponent<UISprite>().enabled = false;
                goBgSaiban.transform.FindChild("bg_saiban3").GetComponent<UISprite>().enabled = true;
            }
        break;
        }
	}
	
	/// <summary>
	/// Removes the fade-in object after fTime, then removes the fade-out object 2 seconds later
	/// through scFadeOut.
	/// </summary>
	protected override IEnumerator scFadeIn (float fTime)
	{
		yield return new WaitForSeconds (fTime);
		
		Destroy (goSceneFadeIn);
		
		goSceneFadeIn = null;
		
		Resources.UnloadUnusedAssets();
		
		StartCoroutine("scFadeOut", 2f);
	}
	
	protected override IEnumerator scFadeOut (float fTime)
	{
		yield return new WaitForSeconds (fTime);
		
		Destroy (goSceneFadeOut);
		
		goSceneFadeOut = null;
		
		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// Hides the selection prompt and unblocks the mask, then picks a reply. Past checkpoint 202,
	/// or once Item9 is used, Item8 gives talk 325 and everything else gives 310; before that,
	/// Item9 gives 120 and the rest give 98. Both paths clear the item selection.
	/// </summary>
	protected override void setUseItemCharaAction (string itemNum, string charaNum)
	{
		GameObject.Find ("FileSelectMessage").GetComponent<UISprite> ().enabled = false;
		GameObject.Find ("FileSelectMessage").GetComponent<TweenAlpha> ().enabled = false;
		GameObject.Find ("Mask").GetComponent<BoxCollider> ().enabled = false;
		
		// Example: with iTalkSaveLastNum at 245 and Item8 used, talk 325 runs and bFileMenuClear
		// is set.
		if (iTalkSaveLastNum > 202 || bUseItem9) {
			switch (itemNum) {
			
			case "Item7":
				ctrlTalk (310, true, true);
				bFileMenuClear = true;
				break;
			case "Item8":
				ctrlTalk (325, true, true);
				bFileMenuClear = true;
				break;
			case "Item9":
				ctrlTalk (310, true, true);
				bFileMenuClear = true;
				break;
			default:
				ctrlTalk (310, true, true);
				break;
		}
			
		iClickCount = 1;
		strItemSelectNum = null;
		bItemSelect = false;
		
		return;
	}
		switch (itemNum) {
		
		case "Item7":
			ctrlTalk (98, true, true);
			break;
		case "Item8":
			ctrlTalk (98, true, true);
			break;
		case "Item9":
			ctrlTalk (120, true, true);
			bFileMenuClear = true;
			break;
		default:
			ctrlTalk (98, true, true);
			break;
		}
			
		iClickCount = 1;
		strItemSelectNum = null;
		bItemSelect = false;
	}
	
	/// <summary>
	/// Every character gets talk 310 past checkpoint 202 or after Item9, and talk 98 otherwise,
	/// then the character selection is cleared.
	/// </summary>
	protected override void setUseCharaItemAction (string strSelectNum, string strNum)
	{
		GameObject.Find ("FileSelectMessage").GetComponent<UISprite> ().enabled = false;
		GameObject.Find ("FileSelectMessage").GetComponent<TweenAlpha> ().enabled = false;
		GameObject.Find ("Mask").GetComponent<BoxCollider> ().enabled = false;
		
		if (iTalkSaveLastNum > 202 || bUseItem9) {
			switch (strSelectNum) {
				
			default:
				ctrlTalk (310, true, true);
				break;
			}
			
			iClickCount = 1;
			strCharaSelectNum = null;
			bCharaSelect = false;
			
    		return;
    	}
		switch (strSelectNum) {
			
		default:
			ctrlTalk (98, true, true);
			break;
		}
			
		iClickCount = 1;
		strCharaSelectNum = null;
		bCharaSelect = false;
	}
	
	protected override void setNextTalkOption(int talkNum)
	{
		// Keeps the gray screen at depth 1201 on every talk step while it exists.
		if (goGrayScreen != null) {
			goGrayScreen.GetComponent<UISprite>().depth = 1201;
		}
	}
	
	/// <summary>
	/// Runs when a talk block ends. It syncs the character sprite with strCharaName, hides the talk
	/// window, and uses the block's first argument to pick a follow-up coroutine that continues the
	/// script.
	/// </summary>
	protected override void setEndTalkOption (string[] strArrArg)
	{
		// Falls back to the file number when no character number was kept.
		if (strCharaNumTmp == null && strFileNum != null) {
				strCharaNumTmp = strFileNum;
			}
						
		GC_GameManager.goMask.GetComponent<UISprite> ().depth = 64;
		
		// Creates the character when one is named but not shown, and destroys it when one is shown
		// but no longer named.
		if (goChara == null && strCharaName != null) {
			setBottomObj ("Chara/"+strCharaName, ref goChara);
			
		} else if (goChara != null && strCharaName == null) {
			
			Destroy(goChara);
			goChara = null;
		}
		
		strCharaNameTmp = null;
		
		GC_GameManager.C_TalkObj.goParrent.SetActive(false);
		
		// Block 246 leads into talk 253. The Bg12 clone is found again if the field was lost,
		// because scFadePackToTalk enables bg_saiban5 on it.
		if (strArrArg[0] == "246") {
			if (goBgSaiban == null) {
				goBgSaiban = GameObject.Find("Bg12(Clone)");
			}
			resetBg();
			StartCoroutine("scFadePackToTalk",2.8f);
			return;
		} else if (strArrArg[0] == "384" ||
		           strArrArg[0] == "388" ||
		           strArrArg[0] == "392") {
			StartCoroutine("scClowTalkStart",0.01f);
			return;
		} else if (strArrArg[0] == "403") {
			StartCoroutine("scClowTalkStart2",0.01f);
			return;
		} else if (strArrArg[0] == "432") {
			StartCoroutine("scFadePackToTalk2",2.8f);
			return;
		} else if (strArrArg[0] == "459") {
			StartCoroutine("scFadePackToTalk3",2.8f);
			return;
		} else if (strArrArg[0] == "461") {
			StartCoroutine("scFadePackToTalk4",2.8f);
			return;
		}				
	}
	
	protected override void setEndCommonOption (int talkNum)
	{
		GC_GameManager.goMask.GetComponent<BoxCollider> ().enabled = false;
	}
	
	/// <summary>
	/// Fills the question menu for the given talk number and charges the gauge first for most
	/// questions. The charge is clamped at the remaining fill: with a cost of 0.3, a fill of 0.2
	/// drops to 0 and a fill of 0.5 drops to 0.2. Questions 204 and 231 cost nothing and hide
	/// answers 3 and 4.
	/// </summary>
	protected override void setQuestionMenuOption (int iTalkNum)
	{
		float fRestPower = GC_GameManager.goPowerGauge.GetComponent<UISprite>().fillAmount;
		
		if (iTalkNum == 17 || iTalkNum == 38 || iTalkNum == 51 || iTalkNum == 66) {
			// The float fill is promoted to double for the comparison.
			if (0.3 >= fRestPower) {
				GC_GameManager.goPowerGauge.GetComponent<UISprite>().fillAmount -= fRestPower;
			} else {
				GC_GameManager.goPowerGauge.GetComponent<UISprite>().fillAmount -= 0.3f;
			}
			// setQuestionAns compares these title strings character for character, dash characters
			// included, so any edit here must be matched there.
			goQuestionText.GetComponent<UILabel>().text = "-案发当时，我-";
			goQuestionText1.GetComponent<UILabel>().text = "在教室里睡觉";
			goQuestionText2.GetComponent<UILabel>().text = "呆在图书馆";
			goQuestionText3.GetComponent<UILabel>().text = "带在听力教室";
			goQuestionText4.GetComponent<UILabel>().text = "在楼道里";
			
		} else if (iTalkNum == 204) {
			goQuestionText.GetComponent<UILabel>().text = "―我希望柴郡猫―";
			goQuestionText1.GetComponent<UILabel>().text = "帮我辩护";
			goQuestionText2.GetComponent<UILabel>().text = "不要帮我辩护";
			goQuestionAns3.SetActive(false);
			goQuestionAns4.SetActive(false);
		} else if (iTalkNum == 231) {
			goQuestionText.GetComponent<UILabel>().text = "―我真的想让柴郡猫―";
			goQuestionText1.GetComponent<UILabel>().text = "帮我辩护";
			goQuestionText2.GetComponent<UILabel>().text = "不要帮我辩护";
			goQuestionAns3.SetActive(false);
			goQuestionAns4.SetActive(false);
		} else if (iTalkNum == 283) {
			if (0.2 >= fRestPower) {
				GC_GameManager.goPowerGauge.GetComponent<UISprite>().fillAmount -= fRestPower;
			} else {
				GC_GameManager.goPowerGauge.GetComponent<UISprite>().fillAmount -= 0.2f;
			}
			goQuestionText.GetComponent<UILabel>().text = "―案发当时，有人恶作剧…―";
			goQuestionText1.GetComponent<UILabel>().text = "可以证明";
			goQuestionText2.GetComponent<UILabel>().text = "不可以证明";
            goQuestionAns3.SetActive(false);
			goQuestionAns4.SetActive(false);
		} else if (iTalkNum == 354 || iTalkNum == 367) {
			if (0.25 >= fRestPower) {
				GC_GameManager.goPowerGauge.GetComponent<UISprite>().fillAmount -= fRestPower;
			} else {
				GC_GameManager.goPowerGauge.GetComponent<UISprite>().fillAmount -= 0.25f;
			}
			goQuestionText.GetComponent<UILabel>().text = "―这个笔记的意思是―";
			goQuestionText1.GetComponent<UILabel>().text = "恶作剧者忘记的东西";
			goQuestionText2.GetComponent<UILabel>().text = "恶作剧者的作案计划";
			goQuestionText3.GetComponent<UILabel>().text = "恶作剧者的玩笑";
			goQuestionText4.GetComponent<UILabel>().text = "伊卡洛检察官的笔记";
		} else if (iTalkNum == 379) {
			if (0.25 >= fRestPower) {
				GC_GameManager.goPowerGauge.GetComponent<UISprite>().fillAmount -= fRestPower;
			} else {
				GC_GameManager.goPowerGauge.GetComponent<UISprite>().fillAmount -= 0.25f;
			}
			goQuestionText.GetComponent<UILabel>().text = "―乌鸦用英文来说的话？―";
			goQuestionText1.GetComponent<UILabel>().text = "Chicken";
			goQuestionText2.GetComponent<UILabel>().text = "Swan";
			goQuestionText3.GetComponent<UILabel>().text = "Eagle";
			goQuestionText4.GetComponent<UILabel>().text = "Crow";
		}	
	}
	
	protected override void setQuestionAns (string[] strArrArg)
	{
		// The title is read before the menu is destroyed, because it is the only record of which
		// question was asked.
		strQuestionName = goQuestionText.GetComponent<UILabel>().text;
		
		Destroy (goQuestionMenu);
		goQuestionMenu = null;
		
		// strArrArg[0] is the chosen answer number, "1" to "4". A title not listed under that
		// number does nothing.
		switch (strArrArg[0]) {
		
		case "1":
			if (strQuestionName == "-案发当时，我-") {
				fDownPower = -0.3f;
				ctrlTalk (24,true,true);
			} else if (strQuestionName == "―我希望柴郡猫―") {
				ctrlTalk(241,true,true);
			} else if (strQuestionName == "―我真的想让柴郡猫―") {
				ctrlTalk(241,true,true);
			} else if (strQuestionName == "―案发当时，有人恶作剧…―") {
				fDownPower = -0.25f;
				ctrlTalk(301,true,true);
			} else if (strQuestionName == "―这个笔记的意思是―") {
				fDownPower = -0.25f;
				ctrlTalk(365,true,true);
			} else if (strQuestionName == "―乌鸦用英文来说的话？―") {
				fDownPower = -0.25f;
				ctrlTalk(383,true,true);
			}
			break;
		case "2":
			if (strQuestionName == "-案发当时，我-") {
				// The only gain in this switch: the alibi question's answer 2 adds 0.3 and
				// continues at talk 72.
				fDownPower = 0.3f;
				ctrlTalk (72,true,true);
			} else if (strQuestionName == "―我希望柴郡猫―") {
				ctrlTalk(227,true,true);
			} else if (strQuestionName == "―我真的想让柴郡猫―") {
				// Declining the second defense offer leads to talk 499, a game-over talk number.
				ctrlTalk(499,true,true);
			} else if (strQuestionName == "―案发当时，有人恶作剧…―") {
				fDownPower = -0.25f;
				ctrlTalk(293,true,true);
			} else if (strQuestionName == "―这个笔记的意思是―") {
				fDownPower = -0.25f;
				ctrlTalk(365,true,true);
			} else if (strQuestionName == "―乌鸦用英文来说的话？―") {
				fDownPower = -0.25f;
				ctrlTalk(387,true,true);
			}
			break;
		case "3":
			if (strQuestionName == "-案发当时，我-") {
				fDownPower = -0.3f;
				ctrlTalk (46,true,true);
			} else if (strQuestionName == "―这个笔记的意思是―") {
				fDownPower = -0.25f;
				ctrlTalk(371,true,true);
			} else if (strQuestionName == "―乌鸦用英文来说的话？―") {
				fDownPower = -0.25f;
				ctrlTalk(391,true,true);
			}
			break;
		case "4":
			if (strQuestionName == "-案发当时，我-") {
				fDownPower = -0.3f;
				ctrlTalk (57,true,true);
			} else if (strQuestionName == "―这个笔记的意思是―") {
				fDownPower = -0.25f;
				ctrlTalk(365,true,true);
			} else if (strQuestionName == "―乌鸦用英文来说的话？―") {
				fDownPower = -0.25f;
				ctrlTalk(404,true,true);
			}
			break;
		}
	}
	
	protected override void setTalkSave(string strSaveFlg,int iTalkNum)
	{
        // Only flag "1" saves: the talk number, the current background, and the hidden gauge fill
        // rounded to two places, for example 0.4567 becomes 0.46.
        switch (strSaveFlg)
	    {
		case "1":
		PPManager.instance.setPPTalk(iTalkNum);
		PPManager.instance.setPPBg(iNowBg);

		float fRestPower = GC_GameManager.goPowerGaugeHide.GetComponent<UISprite>().fillAmount;
		fRestPower = (float)Math.Round(fRestPower,2);
		PPManager.instance.setPPPower(fRestPower);
			break;
		}
	}

	protected override void resetTalkMenuOpt()
	{
		// Hides all four answer check marks.
		GameObject.Find("Check1").GetComponent<UISprite>().enabled = false;
		GameObject.Find("Check2").GetComponent<UISprite>().enabled = false;
		GameObject.Find("Check3").GetComponent<UISprite>().enabled = false;
		GameObject.Find("Check4").GetComponent<UISprite>().enabled = false;
	}
	
	/// <summary>
	/// Sets the detail text for an item. Items 4, 7, 9 and 10 also raise their picture flag, which
	/// setPicDetail needs before it will show the picture button.
	/// </summary>
	protected override void setItemText (string itemName)
	{
		if (uilZmFileLabelDetail == null) {
			GC_GameManager.goZmFileLabelDetail.GetComponent<UILabel> ().enabled = true;
			uilZmFileLabelDetail = GC_GameManager.goZmFileLabelDetail.GetComponent<UILabel> ();
		}
		
		switch (itemName) {
		case "Item1":
			uilZmFileLabelDetail.text = "上学要用的书包，放着教科书还有词典";
			break;
		case "Item2":
			uilZmFileLabelDetail.text = "我的学习工具，有自动铅笔和橡皮檫和规尺";
			break;
		case "Item3":
			uilZmFileLabelDetail.text = "犯人行凶的武器，哪儿都能买得到的菜刀，但上面没发现指纹";
			break;
		case "Item4":
			uilZmFileLabelDetail.text = "东校区听力教室的照片";
			bItemDetailPic4 = true;
			break;
		case "Item5":
			uilZmFileLabelDetail.text = "推测的死亡时间是在16点10分到18点20分之间";
			break;
		case "Item6":
			uilZmFileLabelDetail.text = "这是东校区听力教室的备用钥匙，虽然有指纹但是我还是不知道是谁的";
			break;
        case "Item7":
			uilZmFileLabelDetail.text = "我和柴郡猫在事发当天的午休和放学后的上班时间都有签到";
			bItemDetailPic7 = true;
			break;
        case "Item8":
			uilZmFileLabelDetail.text = "笔记里面画了5只黑色的鸟。是乌鸦吗？";
			break;
        case "Item9":
			uilZmFileLabelDetail.text = "从电脑里打印出来的图书租赁记录表";
			bItemDetailPic9 = true;
			break;
        case "Item10":
			uilZmFileLabelDetail.text = "我的学生手册";
			bItemDetailPic10 = true;
			break;
		}
	}
	
	protected override void setCharaText (string charaName)
	{
		if (uilZmFileLabelDetail == null) {
			GC_GameManager.goZmFileLabelDetail.GetComponent<UILabel> ().enabled = true;
			uilZmFileLabelDetail = GC_GameManager.goZmFileLabelDetail.GetComponent<UILabel> ();
		}
		
		switch (charaName) {
		case "Chara1":
			uilZmFileLabelDetail.text = "由于失忆，自己被认定为是白兔事件的杀人凶手";
			break;
		case "Chara2":
			uilZmFileLabelDetail.text = "在东校区听力教室发现了尸体";
			break;
        case "Chara3":
			uilZmFileLabelDetail.text = "在教室里碰到的那个孩子 到底是谁";
			// Chara3 also has its title replaced.
			GameObject.Find ("ZmCharaLabelTitle").GetComponent<UILabel>().text = "???";
			break;
        case "Chara4":
			uilZmFileLabelDetail.text = "貌似知道我在案发时的活动。但好像不能说话，就用笔写下来了";
			break;
        case "Chara5":
			uilZmFileLabelDetail.text = "好像说是她是第一位目击者，还欺负过白兔";
			break;
        case "Chara6":
			uilZmFileLabelDetail.text = "精神审判的检察官 总喜欢用轻佻的语气说话";
			break;
        case "Chara10":
			uilZmFileLabelDetail.text = "2年级3班的班主任，有点小严肃";
			break;
        case "Chara11":
			uilZmFileLabelDetail.text = "统治精神审判的王，好像谁都不敢忤逆她";
			break;
        case "Chara12":
			uilZmFileLabelDetail.text = "在检察官身边的人，事发当时貌似待在图书馆";
			break;
        case "Chara13":
			uilZmFileLabelDetail.text = "在东校区听力教室发现了尸体";
			break;
		}
	}
	
	protected override void setPicDetail (string itemName)
	{
		if (goZmItemPicDetail == null) {
			goZmItemPicDetail = GameObject.Find ("ZmPicDetailButton");
		}
		
		// && binds tighter than ||, so each item name is paired with its own flag.
		if (bItemDetailPic4 && itemName == "Item4" || bItemDetailPic7 && itemName == "Item7" || bItemDetailPic9 && itemName == "Item9"
		    || bItemDetailPic10 && itemName == "Item10") {
			goZmItemPicDetail.GetComponent<UISprite> ().enabled = true;
			goZmItemPicDetail.GetComponent<BoxCollider> ().enabled = true;
		} else {
			goZmItemPicDetail.GetComponent<UISprite> ().enabled = false;
			goZmItemPicDetail.GetComponent<BoxCollider> ().enabled = false;
		}
	}
	
	/// <summary>
	/// Saves the gray-screen depth, opens the picture for the selected item, and raises the gray
	/// screen to 6004. Any other item only has the depth saved.
	/// </summary>
	protected override void showPicDetail ()
	{
		AudioManager.instance._Play ("button");
		
		iGrayScreenDepth = GameObject.Find ("GrayScreen(Clone)").GetComponent<UISprite> ().depth;
		
		switch (strItemSelectNum) {
		
		case "Item4":
			setMiddleObj ("ZmItem4PicDetail", ref goZmItemTmp);
			GameObject.Find ("GrayScreen(Clone)").GetComponent<UISprite> ().depth = 6004;
			break;
		case "Item7":
			setMiddleObj ("ZmItem7PicDetail", ref goZmItemTmp);
			GameObject.Find ("GrayScreen(Clone)").GetComponent<UISprite> ().depth = 6004;
			break;
		case "Item9":
			setMiddleObj ("ZmItem9PicDetail", ref goZmItemTmp);
			GameObject.Find ("GrayScreen(Clone)").GetComponent<UISprite> ().depth = 6004;
			break;
		case "Item10":
			setMiddleObj ("ZmItem10PicDetail", ref goZmItemTmp);
			GameObject.Find ("GrayScreen(Clone)").GetComponent<UISprite> ().depth = 6004;
			break;
		}
	}
	
	/// <summary>
	/// Destroys the open picture and restores the depth saved by showPicDetail.
	/// </summary>
	protected override void resetPicDetail ()
	{
		AudioManager.instance._Play ("cancel");
		
		Destroy (goZmItemTmp);
		goZmItemTmp = null;
		GameObject.Find ("GrayScreen(Clone)").GetComponent<UISprite> ().depth = iGrayScreenDepth;
	}
	
	/// <summary>
	/// Fades in with 3-second tweens and waits fTime (2.8 from the caller). It then fades out,
	/// shows bg_saiban5, waits again, and continues at talk 253.
	/// </summary>
	protected override IEnumerator scFadePackToTalk(float fTime)
	{
		setFadeIn();
		startFadeIn();
		goSceneFadeIn.GetComponent<TweenAlpha>().duration = 3f;
		yield return new WaitForSeconds (fTime);

		setFadeOut();
		startFadeOut();					
		goSceneFadeOut.GetComponent<TweenAlpha>().duration = 3f;

		goBgSaiban.transform.FindChild("bg_saiban5").GetComponent<UISprite>().enabled = true;
		yield return new WaitForSeconds (fTime);
		ctrlTalk(253,true,true);
	}
	
	/// <summary>
	/// Removes the courtroom background while the screen is covered, then continues at talk 444.
	/// </summary>
	protected override IEnumerator scFadePackToTalk2(float fTime)
	{
		setFadeIn();
		startFadeIn();
		goSceneFadeIn.GetComponent<TweenAlpha>().duration = 3f;
		yield return new WaitForSeconds (fTime);
		Destroy(goBgSaiban);
		goBgSaiban = null;
		setFadeOut();
		startFadeOut();					
		goSceneFadeOut.GetComponent<TweenAlpha>().duration = 3f;
		yield return new WaitForSeconds (fTime);
		ctrlTalk(444,true,true);
	}
	
	/// <summary>
	/// Removes the base-class background while the screen is covered, then continues at talk 460.
	/// </summary>
	protected override IEnumerator scFadePackToTalk3(float fTime)
	{
		setFadeIn();
		startFadeIn();
		goSceneFadeIn.GetComponent<TweenAlpha>().duration = 3f;
		yield return new WaitForSeconds (fTime);
		Destroy(goBg);
		goBg = null;
		setFadeOut();
		startFadeOut();					
		goSceneFadeOut.GetComponent<TweenAlpha>().duration = 3f;
		yield return new WaitForSeconds (fTime);
		ctrlTalk(460,true,true);
	}
	
	/// <summary>
	/// Removes the still image at once and loads Bg01 into goBgSaiban. iNowBg becomes 1 so later
	/// saves record that background; depth 3 is set before the fade-out, and the talk continues at
	/// 470.
	/// </summary>
	protected override IEnumerator scFadePackToTalk4(float fTime)
	{
		setFadeIn();
		startFadeIn();
		goSceneFadeIn.GetComponent<TweenAlpha>().duration = 3f;
		
		Destroy(goStill);
		goStill = null;
		
		yield return new WaitForSeconds (fTime);
		setBottomObj ("Bg_still/Bg01", ref goBgSaiban);
		iNowBg = 1;
		goBgSaiban.GetComponent<UISprite>().depth = 3;
		
		setFadeOut();
		startFadeOut();					
		goSceneFadeOut.GetComponent<TweenAlpha>().duration = 3f;
		yield return new WaitForSeconds (fTime);
		ctrlTalk(470,true,true);
	}
	
	protected override void loadTalk ()
	{
		for (int i = 0; i < iMaxSavePoint.Length; i++) {
			// Keys are "Talk" plus the checkpoint, for example "Talk132". A zero value counts as
			// not saved.
			int iTalkPP = PPManager.instance.getPPTalk ("Talk"+iMaxSavePoint[i]);
			if (iTalkPP != 0) {
				iTalkSaveLastNum = iTalkPP;
			}
		}
		
		// Column 6 of the load text for the found talk: empty, null or "StgEnd" means there is no
		// talk to resume. Otherwise the talk is replayed and the mask blocks input. With no
		// checkpoint saved, row 0 is checked.
		if (strStgLoadText[iTalkSaveLastNum,6] == string.Empty ||
            strStgLoadText[iTalkSaveLastNum, 6] == null ||
            strStgLoadText[iTalkSaveLastNum, 6] == "StgEnd") {
			return;
		} else {
			ctrlTalk (iTalkSaveLastNum,true,true);
			
			setButtonColorGray ();
			GC_GameManager.goMask.GetComponent<BoxCollider> ().enabled = true;
		}
	}
	
	/// <summary>
	/// Confirms the wrong-mode answer. If setWrongModeTrue has set bTriggerPoint, power rises by
	/// 0.3 and talk 131 runs; otherwise power drops by 0.2 and talk 207 runs.
	/// </summary>
	protected override void setWrongModeAnsOpt ()
	{
		fDownPower = -0.2f;
			
		if (uisWrongModeOkButton == null) {
			uisWrongModeOkButton = goWrongModeTap.GetComponent<UISprite>();
		}
		
		uisWrongModeOkButton.spriteName = "Button_OK_off";
		
		if (goWrongModeTap != null) {
			goWrongModeTap.GetComponent<UISprite>().enabled = false;
			goWrongModeTap.GetComponent<BoxCollider>().enabled = false;
		}
		
		uilWrongModeTitle.GetComponent<UILabel>().enabled = false;
		
		if (bTriggerPoint) {
			fDownPower = +0.3f;
			
			Destroy(goWrongModeBg);
			goWrongModeBg = null;
	
			ctrlTalk(131,true,true);
		} else {
			Destroy(goWrongModeBg);
			goWrongModeBg = null;

            ctrlTalk(207,true,true);
		}
	}
	
	/// <summary>
	/// Clears only the in-memory flag. The saved "UseItem9" value read in StartStg is left as it
	/// is.
	/// </summary>
	private void resetItemUseflg ()
	{
		bUseItem9 = false;
	}
	
	/// <summary>
	/// Charges for opening the file menu. Past checkpoint 201, the menu counts as cleared and Item9
	/// as used. A repeat opening with bFileMenuSecond costs 0.25. With bUseItem9 set, the method
	/// records a second opening and returns; otherwise it charges 0.2 unless both
	/// bFirstFileMenuSaiban and bFileMenuClear are set.
	/// </summary>
	private void setPowerFileMenu ()
	{
		if (iTalkSaveLastNum > 201) {
			bFirstFileMenuSaiban = true;
		    bFileMenuClear = true;
			bUseItem9 = true;
		}
		
		// Read once before any subtraction, so both clamps compare against the same starting fill.
		float fRestPower = GC_GameManager.goPowerGauge.GetComponent<UISprite>().fillAmount;
		
		if (bFileMenuSecond) {
			fDownPower = -0.25f;
			if (0.25 >= fRestPower) {
				GC_GameManager.goPowerGauge.GetComponent<UISprite>().fillAmount -= fRestPower;
			} else {
				GC_GameManager.goPowerGauge.GetComponent<UISprite>().fillAmount -= 0.25f;
			}
		}
		
		// Example: past checkpoint 245 the first opening costs nothing and sets bFileMenuSecond,
		// so the next opening costs 0.25.
		if (bUseItem9) {
			bFileMenuSecond = true;
			return;
		}
		
		if (!bFirstFileMenuSaiban || !bFileMenuClear) {
			fDownPower = -0.2f;
			if (0.2 >= fRestPower) {
				GC_GameManager.goPowerGauge.GetComponent<UISprite>().fillAmount -= fRestPower;
			} else {
				GC_GameManager.goPowerGauge.GetComponent<UISprite>().fillAmount -= 0.2f;
			}
		}
	}
	
	/// <summary>
	/// Game over "1" leads to talk 499 and "2" to talk 514, the same numbers StartStg treats as
	/// dead on resume.
	/// </summary>
	protected override void setGameOver (string strGameOverNum)
	{
		bGameOverTextStart = true;
		if (strGameOverNum == "1") {
			ctrlTalk (499, true, true);
		} else if (strGameOverNum == "2") {
			ctrlTalk (514, true, true);
		}
	}
	
	/// <summary>
	/// Saves Item9 as used and shows the OK button. It sets bTriggerPoint so setWrongModeAnsOpt
	/// takes the talk 131 branch, turns off the Bg01 collider, and lets the mask block other input.
	/// </summary>
	protected override void setWrongModeTrue()
	{
		fDownPower = 0.2f;
			
		PPManager.instance.setPPUseItem(9);
		bUseItem9 = true;						
			
		setWrongUseObj();
		setWrongModePos();
						
		uisWrongModeOkButton.spriteName = "Button_OK";
		uisWrongModeOkButton.GetComponent<UISprite>().enabled = true;
		uisWrongModeOkButton.GetComponent<BoxCollider>().enabled = true;
		uilWrongModeTitle.GetComponent<UILabel>().enabled = true;
		
		bTriggerPoint = true;
		
		GameObject.Find("Bg01").GetComponent<BoxCollider>().enabled = false;
		GC_GameManager.goMask.GetComponent<BoxCollider>().enabled = true;
	}
	
	/// <summary>
	/// Started by name from setEndTalkOption for blocks 384, 388 and 392.
	/// </summary>
	protected IEnumerator scClowTalkStart (float fTime)
	{
		yield return new WaitForSeconds (fTime);
		ctrlTalk(397,true,true);
	}
	
	/// <summary>
	/// Started by name from setEndTalkOption for block 403.
	/// </summary>
	protected IEnumerator scClowTalkStart2 (float fTime)
	{
		yield return new WaitForSeconds (fTime);
		ctrlTalk(407,true,true);
	}
	
	protected override void resetToFileMenuOpt()
	{
		// Restores the search UI that setFileMenuOpt hid.
		if (bSearchMode) {
			GC_GameManager.goThinkButton.GetComponent<UISprite>().enabled = true;
			GC_GameManager.goThinkTitleText.GetComponent<UILabel>().enabled = true;
			GameObject.Find("SearchText").GetComponent<UISprite>().enabled = true;
			setTwoButtonColorGray();
		}
	}
	
	/// <summary>
	/// Fresh-start only. It fills the item and character lists and saves each entry under its
	/// number, with the number as value, in the same format ctrlGetItem and ctrlGetChara use.
	/// Chara2 and Chara12 are not included.
	/// </summary>
	protected void setAddFile()
	{
		listItem.Add ("Item1");
		listItem.Add ("Item2");
		listItem.Add ("Item3");
		listItem.Add ("Item4");
		listItem.Add ("Item5");
		listItem.Add ("Item6");
		listItem.Add ("Item7");
		listItem.Add ("Item8");
		listItem.Add ("Item9");
		listItem.Add ("Item10");
		
		listChara.Add ("Chara1");
		listChara.Add ("Chara3");
		listChara.Add ("Chara4");
		listChara.Add ("Chara5");
		listChara.Add ("Chara6");
		listChara.Add ("Chara10");
		listChara.Add ("Chara11");
		listChara.Add ("Chara13");
		
		PPManager.instance.setPPHaveItem ("1",1);
		PPManager.instance.setPPHaveItem ("2",2);
		PPManager.instance.setPPHaveItem ("3",3);
		PPManager.instance.setPPHaveItem ("4",4);
		PPManager.instance.setPPHaveItem ("5",5);
		PPManager.instance.setPPHaveItem ("6",6);
		PPManager.instance.setPPHaveItem ("7",7);
		PPManager.instance.setPPHaveItem ("8",8);
		PPManager.instance.setPPHaveItem ("9",9);
		PPManager.instance.setPPHaveItem ("10",10);
		
		PPManager.instance.setPPHaveChara ("1",1);
		PPManager.instance.setPPHaveChara ("3",3);
		PPManager.instance.setPPHaveChara ("4",4);
		PPManager.instance.setPPHaveChara ("5",5);
		PPManager.instance.setPPHaveChara ("6",6);
		PPManager.instance.setPPHaveChara ("10",10);
		PPManager.instance.setPPHaveChara ("11",11);
		PPManager.instance.setPPHaveChara ("13",13);
	}
}
