/*
 * Runs the courtroom stage of the story. It preloads the stage's music, then either seeds the
 * evidence and character lists on a fresh start or rebuilds progress from the saved talk number on
 * resume. After that it reacts to base-class callbacks as talks end, questions are answered and
 * evidence or people are presented. A chain of stage flags (bFirstTeiji to bSevenTeiji) records
 * which presentation the trial is waiting for, and the first flag still false picks the branch in
 * both presentation handlers. setEndTalkSpecialProcessing maps the number of a finished talk to a
 * coroutine that fades, swaps the background held in goBgSaiban and opens the next talk. The power
 * gauge's fillAmount is reduced for wrong choices and file-menu use; each reduction made here
 * stops at zero.
 */
using UnityEngine;
using System.Collections;

public class Stg7 : StgBase {

	//ステージ７専用
	protected GameObject goBgSaiban;

	private bool bItem3Get;
	private bool bItem4Get;
	private bool bItem5Get;
	private bool bItem6Get;


	/// <summary>
	/// Set when Chara5 is presented while the fifth stage is pending. chkItemSelected then greys
	/// out and disables the Chara5 icon, and setPowerFileMenu skips its charge for that stage.
	/// </summary>
	private bool bChara5Use;

	/// <summary>
	/// Stage flags, set in order. Each becomes true once its presentation succeeds, and the first
	/// one still false picks the switch that runs in the two presentation handlers. StartStg
	/// restores them from the saved talk number on resume.
	/// </summary>
	private bool bFirstTeiji;
	private bool bSecondTeiji;
	private bool bThirdTeiji;
	private bool bFourTeiji;
	private bool bFiveTeiji;
	private bool bSixTeiji;
	private bool bSevenTeiji;

	/// <summary>
	/// Set by choosing the second answer to the '―不可思议的事―' question. During the second stage it
	/// decides whether presenting Item5 or Chara10 advances the trial (talk 284 or 290) or falls
	/// back to talk 266.
	/// </summary>
	private bool bHakkenJikokuTrue;

	/// <summary>
	/// Set true by answer 1 and false by answer 2 to the '―红桃女王同学的证词―' question.
	/// </summary>
	private bool bHeartJyououMujyun;

	/// <summary>
	/// Set by a wrong presentation in the first stage. The next opening of the file menu charges
	/// the gauge once, and setPowerFileMenu then clears this flag.
	/// </summary>
	private bool bFirstFileMenuSaiban;
	private bool bFileMenuSecond;
	private bool bFileMenuThird;


	//資料見てる時の資料の説明Text
	private GameObject goZmItemTmp;
	/// <summary>
	/// Button that opens an enlarged picture of the zoomed item. setPicDetail looks it up by name
	/// once, and destroyZmItem hides its sprite when the zoom closes.
	/// </summary>
	private GameObject goZmItemPicDetail;

	/// <summary>
	/// Cached description label. setItemText and setCharaText fetch and enable it when this is
	/// null, and destroyZmItem nulls it so the next zoom enables the label again.
	/// </summary>
	private UILabel uilZmFileLabelDetail;


	//共通
	private int iItemCount;		//使用するアイテムの配列用 
	private int iCharaCount;	//使用するキャラの配列用 
	private string strFaceNumTemp;
	private string strFaceTemp;
	private string strBodyNumTemp;
	private string strBodyTemp;
	private string strHandNumTemp;
	private string strHandTemp;
	/// <summary>
	/// Title text of the open question menu, read back in setQuestionAns to tell which question the
	/// chosen answer belongs to.
	/// </summary>
	private string strQuestionName;
	//アクセス用数
	private string strItemNumReplace;
	/// <summary>
	/// Holds the digits of a character name while it is saved; ctrlGetChara nulls it right
	/// afterwards.
	/// </summary>
	private string strCharaNumReplace;

	//イベント
	private bool bItemDetailPic1;
	/// <summary>
	/// Set by setItemText when an item that has an enlarged picture is described. setPicDetail
	/// shows the picture button only when the flag for the selected item is set.
	/// </summary>
	private bool bItemDetailPic4;
	private bool bItemDetailPic7;
	private bool bItemDetailPic9;
	private bool bItemDetailPic10;
	private bool bItemDetailPic11;
	private bool bItemDetailPic12;
	private bool bItemDetailPic13;
	private bool bItemDetailPic17;
	private bool bItemDetailPic18;
	private bool bItemDetailPic19;


	/// <summary>
	/// Depth of the gray screen, saved by showPicDetail before it raises the screen to 6004 and
	/// restored by resetPicDetail.
	/// </summary>
	private int iGrayScreenDepth;
	/// <summary>
	/// Talk number to resume from, found by loadTalk. StartStg and setPlace compare it with fixed
	/// talk numbers to rebuild the stage flags and the background.
	/// </summary>
	private int iTalkSaveLastNum;


	//------------------------------------- Int系-------------------------------------------------
	int[] iMaxSavePoint = new int[] {
		1,	//選択肢
		54,	//選択肢
		71,	//おまけ
		94,	//一画面前から見る用
		111,//iZiritu推理パート追加場面
		135,//一画面前から見る用
		146,//選択肢

		172,//一画面前から見る用
		184,//資料追加
		224,//章変更　

		297,//ボブを見る場面
		314,//章変更　
		341,//一画面前から見る用
		359,//天井
		407,//イベント
		453,//選択肢
		469,//一画面前から見る用
		513,//素材追加
		560,//一画面前から見る用
		595,
		624,
		680,
		691,
		818,
		1022,
		1037
	};


	/// <summary>
	/// Entry point for the stage. It preloads every BGM clip the stage plays, marks the trial part
	/// active and hides the ad sprite. On resume (iFirstStartFlg 1) it restores the talk,
	/// background and ad state, then sets the stage flags from the saved talk. On a fresh start (0)
	/// it seeds the files, saves talk 1 and background 12 as the start point, and begins the
	/// opening talk through scTalkStart.
	/// </summary>
	protected override void StartStg() {
		iNowBg = 12;
		AudioManager.instance._SetData("saiban", enumSoundType.BGM, false, 0.3f, true);
		AudioManager.instance._SetData("mystery_harry", enumSoundType.BGM, false, 0.3f, true);
		AudioManager.instance._SetData("mystery_aku", enumSoundType.BGM, false, 0.3f, true);
		AudioManager.instance._SetData("kanasimi", enumSoundType.BGM, false, 0.3f, true);
		AudioManager.instance._SetData("kinpaku_think", enumSoundType.BGM, false, 0.3f, true);
		AudioManager.instance._SetData("mystery", enumSoundType.BGM, false, 0.3f, true);
		AudioManager.instance._SetData("mystery2", enumSoundType.BGM, false, 0.3f, true);
		AudioManager.instance._SetData("mystery_gouka", enumSoundType.BGM, false, 0.3f, true);
		AudioManager.instance._SetData("horror_huan", enumSoundType.BGM, false, 0.3f, true);
		AudioManager.instance._SetData("horror_inai", enumSoundType.BGM, false, 0.3f, true);
		AudioManager.instance._SetData("tansaku", enumSoundType.BGM, false, 0.3f, true);

		// bSaibanPart is set just before it is tested, so the ad sprite is always disabled at this
		// point.
		GC_GameManager.bSaibanPart = true;
		if (GC_GameManager.bSaibanPart) {
			GC_GameManager.goAdPanel.GetComponent<UISprite>().enabled = false;
		}

		if (iFirstStartFlg == 1) {
			loadTalk();
			// 1022 and 1037 are the two game-over talks that setGameOver opens, so resuming on
			// either one leaves the stage flagged dead.
			if (iTalkSaveLastNum == 1022 || iTalkSaveLastNum == 1037) {
				bDead = true;
			}
			loadBg();
			chkAdUnityVideo();

			// Flags come from the highest band the saved talk falls in. For example, a save at 469
			// is above 452, so the first four flags are set, and bFiveTeiji stays false because
			// 469 is below 513, the talk that presenting Item18 opens. The three upper bands
			// return, so the mask collider below is re-enabled on resume only at talk 260 or
			// lower.
			if (iTalkSaveLastNum > 602) {
				bFirstTeiji = true;
				bSecondTeiji = true;
				bThirdTeiji = true;
				bFourTeiji = true;
				bFiveTeiji = true;
				bSixTeiji = true;
				return;
			}
			if (iTalkSaveLastNum > 452) {
				bFirstTeiji = true;
				bSecondTeiji = true;
				bThirdTeiji = true;
				bFourTeiji = true;
				bFiveTeiji = iTalkSaveLastNum >= 513;
				return;
			}
			if (iTalkSaveLastNum > 260) {
				bFirstTeiji = true;
				bSecondTeiji = true;
				// 370 is the talk that presenting Item13 opens in the third stage.
				bThirdTeiji = iTalkSaveLastNum >= 370;
				return;
			}
			if (iTalkSaveLastNum > 158) {
				bFirstTeiji = true;
			}
		}

		GC_GameManager.goMask.GetComponent<BoxCollider>().enabled = true;

		// Fresh start: seeds the full evidence and character lists, saves the starting talk and
		// background, builds the courtroom, and plays the courtroom theme.
		if (iFirstStartFlg == 0) {
			setAddFile();
			PPManager.instance.setPPTalk(1);
			PPManager.instance.setPPBg(12);
			setPlace();
			strThinkStatus = "Step5";
			// The opening talk begins after the seven-second delay inside scTalkStart.
			StartCoroutine("scTalkStart");
			setButtonColorGray();
			AudioManager.instance._Play("saiban");
			strNowBGM = "saiban";
			return;
		}
	}

	private IEnumerator scTalkStart() {
		yield return new WaitForSeconds(7f);
		ctrlTalk(1, true, true);
	}

	/// <summary>
	/// bAddPlacePanel is forced false, so no down button is added to the place panel in this stage.
	/// </summary>
	protected override void chkAddPlacePanel() {
		bAddPlacePanel = false;
		if (bAddPlacePanel) {
			setDownButton();
		}
	}

	/// <summary>
	/// Opens the file menu. It masks input for one second through scFileMask and charges the power
	/// gauge according to the current stage. In search mode it hides the think controls; outside
	/// search mode it adds a gray screen. It then builds the file panel.
	/// </summary>
	protected override void setFileMenuOpt() {
		StartCoroutine("scFileMask", 1f);
		AudioManager.instance._Play("button");
		setPowerFileMenu();
		if (bSearchMode) {
			GC_GameManager.goThinkButton.GetComponent<UISprite>().enabled = false;
			GC_GameManager.goThinkTitleText.GetComponent<UILabel>().enabled = false;
			GameObject.Find("SearchText").GetComponent<UISprite>().enabled = false;
		}
		setBottomObj("File");
		bFirstFileMenu = true;
		setFirstItemBox();
		setButtonColorGray();
		if (!bSearchMode) {
			setGrayScreen();
			startGrayScreen();
		}
		bFileMenuActive = true;
	}

	/// <summary>
	/// Announces a newly obtained item: plays a sound and fills in its description. While fewer
	/// than 24 items are held, it also zooms the item, stores it once in listItem, saves its
	/// number, grays the screen and removes its in-scene object. At 24 or more items, only the
	/// sound and the text happen.
	/// </summary>
	protected override void ctrlGetItem(string strItemName) {
		AudioManager.instance._Play("get");
		setItemText(strItemName);
		if (listItem.Count < 24) {
			GC_ItemManager.setZmItem(strItemName);
			bZmItemSelect = true;
			GC_GameManager.goBatuButton.SetActive(true);
			if (!listItem.Contains(strItemName)) {
				listItem.Add(strItemName);
			}
			strItemNumReplace = strItemName.Replace("Item", string.Empty);
			// The digits after 'Item' become both the save key and the value, so 'Item10' is saved
			// as '10' and 10. int.Parse throws if anything other than digits follows 'Item'.
			PPManager.instance.setPPHaveItem(strItemNumReplace, int.Parse(strItemNumReplace));
			strItemNumReplace = null;
			setGrayScreen();
			startGrayScreen();
			destroyViewItem(strItemName);
		}
	}

	/// <summary>
	/// Adds a character once; a duplicate returns before anything is saved. The digits after
	/// 'Chara' become the key and value, so 'Chara9' saves '9' and 9.
	/// </summary>
	protected override void ctrlGetChara(string strArrArg) {
		bCharaListContains = listChara.Contains(strArrArg);
		if (!bCharaListContains) {
			listChara.Add(strArrArg);
		} else {
			return;
		}
		strCharaNumReplace = strArrArg.Replace("Chara", string.Empty);
		PPManager.instance.setPPHaveChara(strCharaNumReplace, int.Parse(strCharaNumReplace));
		strCharaNumReplace = null;
	}

	/// <summary>
	/// Removes the in-scene object for Item1 to Item5 and clears its reference. Any other name only
	/// triggers the asset unload.
	/// </summary>
	protected override void destroyViewItem(string strItemName) {
		switch (strItemName) {
		case "Item1":
			Destroy(goItemOne);
			goItemOne = null;
			break;
		case "Item2":
			Destroy(goItemTwo);
			goItemTwo = null;
			break;
		case "Item3":
			Destroy(goItemThree);
			goItemThree = null;
			break;
		case "Item4":
			Destroy(goItemFour);
			goItemFour = null;
			break;
		case "Item5":
			Destroy(goItemFive);
			goItemFive = null;
			break;
		}
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Closes the zoomed item or character view and restores what opening it disabled. That covers
	/// file button colors and the mask collider while the file menu is open, the selection
	/// highlights and icon colliders, and the gray screen when no file panel exists. It also resets
	/// the click count and the item selection so the next tap starts over.
	/// </summary>
	protected override void destroyZmItem() {
		AudioManager.instance._Play("cancel");
		if (bFileMenuActive) {
			resetFileButtonColor();
			GC_GameManager.goMask.GetComponent<BoxCollider>().enabled = true;
		}
		MyLib.MyMethod.setDestroyTag("ItemZm");
		GC_GameManager.goZmItemBg.SetActive(false);
		GC_GameManager.goBatuButton.SetActive(false);
		if (goZmItemPicDetail != null) {
			goZmItemPicDetail.GetComponent<UISprite>().enabled = false;
		}

		// While a file panel is still on screen the gray screen is left in place; only without one
		// are GrayScreen-tagged objects destroyed.
		GameObject goFile = GameObject.Find("File(Clone)");
		if (goFile == null) {
			MyLib.MyMethod.setDestroyTag("GrayScreen");
		}

		if (goItemBoxSelect != null) {
			goItemBoxSelect.GetComponent<UISprite>().enabled = false;
			// The icon is found by the selected name plus 'icon(Clone)', for example
			// 'Item4icon(Clone)'. This needs strItemSelectNum to still hold the selection, which
			// is why it is cleared only further down.
			GameObject goItemIcon = GameObject.Find(strItemSelectNum + "icon(Clone)");
			goItemIcon.GetComponent<BoxCollider>().enabled = true;
		}
		if (goCharaBoxSelect != null) {
			goCharaBoxSelect.GetComponent<UISprite>().enabled = false;
			GameObject goCharaIcon = GameObject.Find(strCharaSelectNum + "icon(Clone)");
			goCharaIcon.GetComponent<BoxCollider>().enabled = true;
		}

		iClickCount = 1;
		strItemSelectNum = null;
		bZmItemSelect = false;
		Resources.UnloadUnusedAssets();
		uilZmFileLabelDetail = null;
		GC_GameManager.goZmFileLabelDetail.GetComponent<UILabel>().enabled = false;
	}

	/// <summary>
	/// Builds the background for iNowBg. Only 12 has a case, and it shows the bg_saiban1 layer.
	/// When a character is on screen, the mask collider is turned off.
	/// </summary>
	protected override void setPlace() {
		switch (iNowBg) {
		case 12:
			setBottomObj("Bg_still/Bg12", ref goBgSaiban);
			goBgSaiban.transform.FindChild("bg_saiban1").GetComponent<UISprite>().enabled = true;
			break;
		}

		if (goChara != null) {
			GC_GameManager.goMask.GetComponent<BoxCollider>().enabled = false;
		}
	}

	/// <summary>
	/// Resume variant. The number is padded to two digits, so 12 gives 'Bg_still/Bg12' and 3 gives
	/// 'Bg_still/Bg03'. The parameter hides the iNowBg field, so that field is not changed here.
	/// For the courtroom, bg_saiban2 is shown only after talk 53, which means once talk 54 has been
	/// reached.
	/// </summary>
	protected override void setPlace(int iNowBg) {
		string strBgPath = "Bg_still/Bg" + iNowBg.ToString("00");
		setBottomObj(strBgPath, ref goBgSaiban);
		switch (iNowBg) {
		case 12:
			if (iTalkSaveLastNum > 53) {
				goBgSaiban.transform.FindChild("bg_saiban2").GetComponent<UISprite>().enabled = true;
			}
			break;
		}
	}

	/// <summary>
	/// After fTime it removes the fade-in overlay. Two seconds later, scFadeOut removes the
	/// fade-out overlay.
	/// </summary>
	protected override IEnumerator scFadeIn(float fTime) {
		yield return new WaitForSeconds(fTime);
		Destroy(goSceneFadeIn);
		goSceneFadeIn = null;
		Resources.UnloadUnusedAssets();
		StartCoroutine("scFadeOut", 2f);
	}

	protected override IEnumerator scFadeOut(float fTime) {
		yield return new WaitForSeconds(fTime);
		Destroy(goSceneFadeOut);
		goSceneFadeOut = null;
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Handles presenting an item. It hides the selection prompt and the mask collider, then the
	/// first stage flag still false picks the switch. The right item sets that flag and opens the
	/// follow-up talk; anything else opens that stage's retry talk. The fourth, sixth and seventh
	/// stages have no matching item, so items there always open the retry talk. When every flag is
	/// true, no talk starts.
	/// </summary>
	protected override void setUseItemCharaAction(string itemNum, string charaNum) {
		GameObject.Find("FileSelectMessage").GetComponent<UISprite>().enabled = false;
		GameObject.Find("FileSelectMessage").GetComponent<TweenAlpha>().enabled = false;
		GameObject.Find("Mask").GetComponent<BoxCollider>().enabled = false;

		if (!bFirstTeiji) {
			switch (itemNum) {
			case "Item19":
				bFirstTeiji = true;
				ctrlTalk(184, true, true);
				break;
			default:
				// A wrong first-stage presentation marks the next file-menu opening to be charged.
				bFirstFileMenuSaiban = true;
				ctrlTalk(164, true, true);
				break;
			}
		} else if (!bSecondTeiji) {
			switch (itemNum) {
			case "Item5":
				if (bHakkenJikokuTrue) {
					bSecondTeiji = true;
					ctrlTalk(284, true, true);
					// This return skips the selection reset at the end; so does the talk-335
					// branch.
					return;
				}
				ctrlTalk(266, true, true);
				break;
			default:
				ctrlTalk(266, true, true);
				break;
			}
		} else if (!bThirdTeiji) {
			// Checked before the switch, so even Item13 opens talk 335 while the flag is set.
			if (bHeartJyououMujyun) {
				ctrlTalk(335, true, true);
				return;
			}
			switch (itemNum) {
			case "Item13":
				bThirdTeiji = true;
				ctrlTalk(370, true, true);
				break;
			default:
				ctrlTalk(355, true, true);
				break;
			}
		} else if (!bFourTeiji) {
			switch (itemNum) {
			default:
				ctrlTalk(395, true, true);
				break;
			}
		} else if (!bFiveTeiji) {
			switch (itemNum) {
			case "Item18":
				bFiveTeiji = true;
				ctrlTalk(513, true, true);
				break;
			default:
				ctrlTalk(483, true, true);
				break;
			}
		} else if (!bSixTeiji) {
			switch (itemNum) {
			default:
				ctrlTalk(589, true, true);
				break;
			}
		} else if (!bSevenTeiji) {
			switch (itemNum) {
			default:
				ctrlTalk(804, true, true);
				break;
			}
		}

		iClickCount = 1;
		strItemSelectNum = null;
		bItemSelect = false;
	}

	/// <summary>
	/// Handles presenting a character. It marks the character as in use, hides the prompt, returns
	/// to the file menu, grays the buttons and closes search mode, then branches on the same stage
	/// flags. Chara10 advances the second stage (talk 290), and Chara9 advances the fourth (418)
	/// and the sixth (606). Chara5 in the fifth stage opens 502 and sets bChara5Use without
	/// advancing the stage.
	/// </summary>
	protected override void setUseCharaItemAction(string strSelectNum, string strCharaNum) {
		bUsingChara = true;
		GameObject.Find("FileSelectMessage").GetComponent<UISprite>().enabled = false;
		GameObject.Find("FileSelectMessage").GetComponent<TweenAlpha>().enabled = false;
		resetToFileMenu();
		setButtonColorGray();
		if (bSearchMode) {
			GC_GameManager.goSerchMode.SetActive(false);
		}

		if (!bFirstTeiji) {
			switch (strSelectNum) {
			default:
				bFirstFileMenuSaiban = true;
				ctrlTalk(164, true, true);
				break;
			}
		} else if (!bSecondTeiji) {
			switch (strSelectNum) {
			case "Chara10":
				if (bHakkenJikokuTrue) {
					bSecondTeiji = true;
					ctrlTalk(290, true, true);
					return;
				}
				ctrlTalk(266, true, true);
				break;
			default:
				ctrlTalk(266, true, true);
				break;
			}
		} else if (!bThirdTeiji) {
			if (bHeartJyououMujyun) {
				ctrlTalk(335, true, true);
				return;
			}
			switch (strSelectNum) {
			default:
				ctrlTalk(355, true, true);
				break;
			}
		} else if (!bFourTeiji) {
			switch (strSelectNum) {
			case "Chara9":
				bFourTeiji = true;
				ctrlTalk(418, true, true);
				break;
			default:
				ctrlTalk(395, true, true);
				break;
			}
		} else if (!bFiveTeiji) {
			switch (strSelectNum) {
			case "Chara5":
				bChara5Use = true;
				ctrlTalk(502, true, true);
				break;
			default:
				ctrlTalk(483, true, true);
				break;
			}
		} else if (!bSixTeiji) {
			switch (strSelectNum) {
			case "Chara9":
				bSixTeiji = true;
				ctrlTalk(606, true, true);
				break;
			default:
				ctrlTalk(589, true, true);
				break;
			}
		} else if (!bSevenTeiji) {
			switch (strSelectNum) {
			case "Chara10":
				ctrlTalk(818, true, true);
				break;
			default:
				ctrlTalk(804, true, true);
				break;
			}
		}

		iClickCount = 1;
		strCharaSelectNum = null;
		bCharaSelect = false;
	}

	/// <summary>
	/// Keeps any existing gray screen at depth 1201 whenever the next line of talk is shown.
	/// </summary>
	protected override void setNextTalkOption(int talkNum) {
		if (goGrayScreen != null) {
			goGrayScreen.GetComponent<UISprite>().depth = 1201;
		}
	}

	/// <summary>
	/// The order matters: a talk may first grant an item, then start a scene change, and finally
	/// the character sprite is matched to strCharaName.
	/// </summary>
	protected override void setEndTalkOption(string[] strArrArg) {
		setEndTalkGetItem(strArrArg);
		setEndTalkSpecialProcessing(strArrArg);
		setEndTalkAfterChara();
	}

	protected override void setEndCommonOption(int talkNum) {
		GC_GameManager.goMask.GetComponent<BoxCollider>().enabled = false;
	}

	/// <summary>
	/// Fills the question menu for talks that pose a question. The title set here is read back by
	/// setQuestionAns, so both methods must use identical strings. Some questions first charge the
	/// gauge by 0.2 or 0.15, capped at what is left: with 0.12 remaining, the 0.2 charge subtracts
	/// 0.12 and leaves 0. Two-choice questions hide answers 3 and 4.
	/// </summary>
	protected override void setQuestionMenuOption(int iTalkNum) {
		float fPower = GC_GameManager.goPowerGauge.GetComponent<UISprite>().fillAmount;

		if (iTalkNum == 72 || iTalkNum == 95 || iTalkNum == 118 || iTalkNum == 138) {
			if (0.2 >= fPower) {
				GC_GameManager.goPowerGauge.GetComponent<UISprite>().fillAmount -= fPower;
			} else {
				GC_GameManager.goPowerGauge.GetComponent<UISprite>().fillAmount -= 0.2f;
			}
			// Talks 72, 95, 118 and 138 all show this same four-choice question.
			goQuestionText.GetComponent<UILabel>().text = "-红桃女王被白兔-";
			goQuestionText1.GetComponent<UILabel>().text = "欺负了";
			goQuestionText2.GetComponent<UILabel>().text = "视为对手";
			goQuestionText3.GetComponent<UILabel>().text = "掌握到了把柄";
			goQuestionText4.GetComponent<UILabel>().text = "单相思了";
		} else if (iTalkNum == 232) {
			if (0.15 >= fPower) {
				GC_GameManager.goPowerGauge.GetComponent<UISprite>().fillAmount -= fPower;
			} else {
				GC_GameManager.goPowerGauge.GetComponent<UISprite>().fillAmount -= 0.15f;
			}
			goQuestionText.GetComponent<UILabel>().text = "―证词里有没有矛盾啊？―";
			goQuestionText1.GetComponent<UILabel>().text = "有";
			goQuestionText2.GetComponent<UILabel>().text = "无";
			goQuestionAns3.SetActive(false);
			goQuestionAns4.SetActive(false);
		} else if (iTalkNum == 255) {
			goQuestionText.GetComponent<UILabel>().text = "―不可思议的事―";
			goQuestionText1.GetComponent<UILabel>().text = "白兔的手机短信";
			goQuestionText2.GetComponent<UILabel>().text = "发现的时间点";
			goQuestionText3.GetComponent<UILabel>().text = "被害者的样子";
			goQuestionText4.GetComponent<UILabel>().text = "听力教室的门";
		} else if (iTalkNum == 324) {
			if (0.2 >= fPower) {
				GC_GameManager.goPowerGauge.GetComponent<UISprite>().fillAmount -= fPower;
			} else {
				GC_GameManager.goPowerGauge.GetComponent<UISprite>().fillAmount -= 0.2f;
			}
			goQuestionText.GetComponent<UILabel>().text = "―红桃女王同学的证词―";
			goQuestionText1.GetComponent<UILabel>().text = "有矛盾";
			goQuestionText2.GetComponent<UILabel>().text = "没有矛盾";
			goQuestionAns3.SetActive(false);
			goQuestionAns4.SetActive(false);
		} else if (iTalkNum == 529 || iTalkNum == 564) {
			goQuestionText.GetComponent<UILabel>().text = "―从校舍出来时戴着手套的理由？―";
			goQuestionText1.GetComponent<UILabel>().text = "因为戴着手套来握菜刀";
			goQuestionText2.GetComponent<UILabel>().text = "因为在寻找东西";
			goQuestionText3.GetComponent<UILabel>().text = "因为自己的手上沾到了血";
			goQuestionAns4.SetActive(false);
		} else if (iTalkNum == 682) {
			goQuestionText.GetComponent<UILabel>().text = "―红桃女王隐瞒的重要的事―";
			goQuestionText1.GetComponent<UILabel>().text = "预想不到";
			goQuestionText2.GetComponent<UILabel>().text = "能预想";
			goQuestionAns3.SetActive(false);
			goQuestionAns4.SetActive(false);
		}
	}

	/// <summary>
	/// Reads the title, destroys the menu, then maps the answer number and title to the next talk.
	/// Every matched branch sets fDownPower to -0.2. For example, answer '2' to '―不可思议的事―' opens
	/// talk 259 like the other answers, but it also sets bHakkenJikokuTrue, which later unlocks the
	/// second stage. An answer with no matching title starts no talk.
	/// </summary>
	protected override void setQuestionAns(string[] strArrArg) {
		strQuestionName = goQuestionText.GetComponent<UILabel>().text;
		Destroy(goQuestionMenu);
		goQuestionMenu = null;

		switch (strArrArg[0]) {
		case "1":
			if (strQuestionName == "-红桃女王被白兔-") {
				fDownPower = -0.2f;
				ctrlTalk(81, true, true);
			} else if (strQuestionName == "―证词里有没有矛盾啊？―") {
				fDownPower = -0.2f;
				ctrlTalk(252, true, true);
			} else if (strQuestionName == "―不可思议的事―") {
				fDownPower = -0.2f;
				ctrlTalk(259, true, true);
			} else if (strQuestionName == "―红桃女王同学的证词―") {
				fDownPower = -0.2f;
				bHeartJyououMujyun = true;
				ctrlTalk(331, true, true);
			} else if (strQuestionName == "―从校舍出来时戴着手套的理由？―") {
				fDownPower = -0.2f;
				ctrlTalk(537, true, true);
			} else if (strQuestionName == "―红桃女王隐瞒的重要的事―") {
				fDownPower = -0.2f;
				ctrlTalk(691, true, true);
			}
			break;
		case "2":
			if (strQuestionName == "-红桃女王被白兔-") {
				fDownPower = -0.2f;
				ctrlTalk(102, true, true);
			} else if (strQuestionName == "―证词里有没有矛盾啊？―") {
				fDownPower = -0.2f;
				ctrlTalk(239, true, true);
			} else if (strQuestionName == "―不可思议的事―") {
				fDownPower = -0.2f;
				ctrlTalk(259, true, true);
				bHakkenJikokuTrue = true;
			} else if (strQuestionName == "―红桃女王同学的证词―") {
				fDownPower = -0.2f;
				bHeartJyououMujyun = false;
				ctrlTalk(348, true, true);
			} else if (strQuestionName == "―从校舍出来时戴着手套的理由？―") {
				fDownPower = -0.2f;
				ctrlTalk(571, true, true);
			} else if (strQuestionName == "―红桃女王隐瞒的重要的事―") {
				fDownPower = -0.2f;
				ctrlTalk(796, true, true);
			}
			break;
		case "3":
			if (strQuestionName == "-红桃女王被白兔-") {
				fDownPower = -0.2f;
				ctrlTalk(146, true, true);
			} else if (strQuestionName == "―不可思议的事―") {
				fDownPower = -0.2f;
				ctrlTalk(259, true, true);
			} else if (strQuestionName == "―从校舍出来时戴着手套的理由？―") {
				fDownPower = -0.2f;
				// This answer also charges the gauge directly, by 0.2 capped at what remains.
				float fPower = GC_GameManager.goPowerGauge.GetComponent<UISprite>().fillAmount;
				if (0.2 >= fPower) {
					GC_GameManager.goPowerGauge.GetComponent<UISprite>().fillAmount -= fPower;
				} else {
					GC_GameManager.goPowerGauge.GetComponent<UISprite>().fillAmount -= 0.2f;
				}
				ctrlTalk(549, true, true);
			}
			break;
		case "4":
			if (strQuestionName == "-红桃女王被白兔-") {
				fDownPower = -0.2f;
				ctrlTalk(122, true, true);
			} else if (strQuestionName == "―不可思议的事―") {
				fDownPower = -0.2f;
				ctrlTalk(259, true, true);
			}
			break;
		}
	}

	/// <summary>
	/// Only flag '1' saves anything. It stores the talk number, the current background, and the
	/// hidden gauge's fill rounded to two decimals, so 0.6049 is stored as 0.6.
	/// </summary>
	protected override void setTalkSave(string strSaveFlg, int iTalkNum) {
		switch (strSaveFlg) {
		case "1":
			PPManager.instance.setPPTalk(iTalkNum);
			PPManager.instance.setPPBg(iNowBg);
			float fPower = GC_GameManager.goPowerGaugeHide.GetComponent<UISprite>().fillAmount;
			fPower = (float)System.Math.Round(fPower, 2);
			PPManager.instance.setPPPower(fPower);
			break;
		}
	}

	/// <summary>
	/// Hides the four Check marks, each found by name.
	/// </summary>
	protected override void resetTalkMenuOpt() {
		GameObject.Find("Check1").GetComponent<UISprite>().enabled = false;
		GameObject.Find("Check2").GetComponent<UISprite>().enabled = false;
		GameObject.Find("Check3").GetComponent<UISprite>().enabled = false;
		GameObject.Find("Check4").GetComponent<UISprite>().enabled = false;
	}

	/// <summary>
	/// Writes the item's description into the cached label, fetching and enabling the label on
	/// first use. Items that have an enlarged picture also set their bItemDetailPic flag, which
	/// setPicDetail checks. A name with no case leaves the previous text in place.
	/// </summary>
	protected override void setItemText(string itemName) {
		if (uilZmFileLabelDetail == null) {
			GC_GameManager.goZmFileLabelDetail.GetComponent<UILabel>().enabled = true;
			uilZmFileLabelDetail = GC_GameManager.goZmFileLabelDetail.GetComponent<UILabel>();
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
			uilZmFileLabelDetail.text = "东校区听力教室的备用钥匙，看指纹应该是双胞胎的东西";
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
		case "Item11":
			uilZmFileLabelDetail.text = "布满灰尘的地板，在新的大足迹下，好有着许许多多小足迹";
			bItemDetailPic11 = true;
			break;
		case "Item12":
			uilZmFileLabelDetail.text = "巨大的乌鸦集会的卡片";
			bItemDetailPic12 = true;
			break;
		case "Item13":
			uilZmFileLabelDetail.text = "这可能是双胞胎临摹的学校的图，虽然有点乱，但不会错的";
			bItemDetailPic13 = true;
			break;
		case "Item14":
			uilZmFileLabelDetail.text = "在里院的排水口处有副手套，上面粘有一点血迹…";
			break;
		case "Item15":
			uilZmFileLabelDetail.text = "在出口发现的扫帚，是谁打扫后忘带走了吧";
			break;
		case "Item16":
			uilZmFileLabelDetail.text = "在里院发现的手机，是谁的呢？";
			break;
		case "Item17":
			uilZmFileLabelDetail.text = "教室里列出了这个月没有生日的人的列表";
			bItemDetailPic17 = true;
			break;
		case "Item18":
			uilZmFileLabelDetail.text = "从伊卡洛检察官那得到的，东校区唯一出入口的资料";
			bItemDetailPic18 = true;
			break;
		case "Item19":
			uilZmFileLabelDetail.text = "从伊卡洛检察官那得到的，白兔的手机";
			bItemDetailPic19 = true;
			break;
		}
	}

	/// <summary>
	/// Same pattern for characters. From challenge stage 5 onward, the title label references are
	/// looked up under the ZmChara names. Chara13 and Chara66 reuse the texts of Chara2 and Chara3.
	/// </summary>
	protected override void setCharaText(string charaName) {
		if (uilZmFileLabelDetail == null) {
			GC_GameManager.goZmFileLabelDetail.GetComponent<UILabel>().enabled = true;
			uilZmFileLabelDetail = GC_GameManager.goZmFileLabelDetail.GetComponent<UILabel>();
		}

		if (AppManager.instance.iChallengeStgNum >= 5) {
			goZmFileLabelTitle = GameObject.Find("ZmCharaLabelTitle");
			goZmFileLabelTitle2 = GameObject.Find("ZmCharaLabelTitle2");
		}

		switch (charaName) {
		case "Chara1":
			uilZmFileLabelDetail.text = "虽然被当做是犯人但也要证明自己的清白。记忆还没有恢复";
			break;
		case "Chara2":
			uilZmFileLabelDetail.text = "在东校区听力教室发现了尸体";
			break;
		case "Chara3":
			uilZmFileLabelDetail.text = "神出鬼没的小孩，到底是谁啊…";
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
		case "Chara9":
			uilZmFileLabelDetail.text = "备用钥匙的主人，在案发的前两天把备用钥匙先放在了白兔这儿";
			break;
		case "Chara10":
			uilZmFileLabelDetail.text = "2年级3班的班主任，有点小严肃";
			break;
		case "Chara11":
			uilZmFileLabelDetail.text = "统治精神审判的王，好像谁都不敢忤逆她";
			break;
		case "Chara12":
			uilZmFileLabelDetail.text = "事发当时在图书馆里呆着呢。很老实的一个人";
			break;
		case "Chara13":
			uilZmFileLabelDetail.text = "在东校区听力教室发现了尸体";
			break;
		case "Chara66":
			uilZmFileLabelDetail.text = "神出鬼没的小孩，到底是谁啊…";
			break;
		}
	}

	/// <summary>
	/// Shows and enables the picture button only when the item has a picture and setItemText has
	/// set its flag. Otherwise it hides and disables the button, so a previous item's picture
	/// cannot be opened.
	/// </summary>
	protected override void setPicDetail(string itemName) {
		if (goZmItemPicDetail == null) {
			goZmItemPicDetail = GameObject.Find("ZmPicDetailButton");
		}

		if ((bItemDetailPic4 && itemName == "Item4")
			|| (bItemDetailPic7 && itemName == "Item7")
			|| (bItemDetailPic9 && itemName == "Item9")
			|| (bItemDetailPic10 && itemName == "Item10")
			|| (bItemDetailPic11 && itemName == "Item11")
			|| (bItemDetailPic12 && itemName == "Item12")
			|| (bItemDetailPic13 && itemName == "Item13")
			|| (bItemDetailPic17 && itemName == "Item17")
			|| (bItemDetailPic18 && itemName == "Item18")
			|| (bItemDetailPic19 && itemName == "Item19")) {
			goZmItemPicDetail.GetComponent<UISprite>().enabled = true;
			goZmItemPicDetail.GetComponent<BoxCollider>().enabled = true;
		} else {
			goZmItemPicDetail.GetComponent<UISprite>().enabled = false;
			goZmItemPicDetail.GetComponent<BoxCollider>().enabled = false;
		}
	}

	/// <summary>
	/// Saves the gray screen's depth and lifts it to 6004, then loads the enlarged picture for the
	/// selected item into goZmItemTmp. resetPicDetail undoes both steps.
	/// </summary>
	protected override void showPicDetail() {
		AudioManager.instance._Play("button");
		// The depth is read by name before the null check, so a 'GrayScreen(Clone)' object must
		// already exist.
		iGrayScreenDepth = GameObject.Find("GrayScreen(Clone)").GetComponent<UISprite>().depth;
		if (goGrayScreen == null) {
			goGrayScreen = GameObject.Find("GrayScreen(Clone)");
		}
		goGrayScreen.GetComponent<UISprite>().depth = 6004;

		switch (strItemSelectNum) {
		case "Item4":
			setMiddleObj("ZmItem4PicDetail", ref goZmItemTmp);
			break;
		case "Item7":
			setMiddleObj("ZmItem7PicDetail", ref goZmItemTmp);
			break;
		case "Item9":
			setMiddleObj("ZmItem9PicDetail", ref goZmItemTmp);
			break;
		case "Item10":
			setMiddleObj("ZmItem10PicDetail", ref goZmItemTmp);
			break;
		case "Item11":
			setMiddleObj("ZmItem11PicDetail", ref goZmItemTmp);
			break;
		case "Item12":
			setMiddleObj("ZmItem12PicDetail", ref goZmItemTmp);
			break;
		case "Item13":
			setMiddleObj("ZmItem13PicDetail", ref goZmItemTmp);
			break;
		case "Item17":
			setMiddleObj("ZmItem17PicDetail", ref goZmItemTmp);
			break;
		case "Item18":
			setMiddleObj("ZmItem18PicDetail", ref goZmItemTmp);
			break;
		case "Item19":
			setMiddleObj("ZmItem19PicDetail", ref goZmItemTmp);
			break;
		}
	}

	/// <summary>
	/// Closes the picture and restores the saved depth. showPicDetail must have run first for
	/// iGrayScreenDepth to hold that depth.
	/// </summary>
	protected override void resetPicDetail() {
		AudioManager.instance._Play("cancel");
		Destroy(goZmItemTmp);
		goZmItemTmp = null;
		GameObject.Find("GrayScreen(Clone)").GetComponent<UISprite>().depth = iGrayScreenDepth;
	}

	/// <summary>
	/// Fades to black over three seconds and waits fTime. It then fades back while turning on both
	/// courtroom layers, waits again, and opens talk 54. With fTime 2.8, talk 54 starts about 5.6
	/// seconds after talk 42 ends.
	/// </summary>
	protected override IEnumerator scFadePackToTalk(float fTime) {
		setFadeIn();
		startFadeIn();
		goSceneFadeIn.GetComponent<TweenAlpha>().duration = 3f;
		yield return new WaitForSeconds(fTime);
		setFadeOut();
		startFadeOut();
		goSceneFadeOut.GetComponent<TweenAlpha>().duration = 3f;
		goBgSaiban.transform.FindChild("bg_saiban1").GetComponent<UISprite>().enabled = true;
		goBgSaiban.transform.FindChild("bg_saiban2").GetComponent<UISprite>().enabled = true;
		yield return new WaitForSeconds(fTime);
		ctrlTalk(54, true, true);
	}

	/// <summary>
	/// Same fades with no background change, leading to talk 224. It starts after talks 214, 246 or
	/// 279.
	/// </summary>
	protected override IEnumerator scFadePackToTalk2(float fTime) {
		setFadeIn();
		startFadeIn();
		goSceneFadeIn.GetComponent<TweenAlpha>().duration = 3f;
		yield return new WaitForSeconds(fTime);
		setFadeOut();
		startFadeOut();
		goSceneFadeOut.GetComponent<TweenAlpha>().duration = 3f;
		yield return new WaitForSeconds(fTime);
		ctrlTalk(224, true, true);
	}

	/// <summary>
	/// No fade: after fTime (0.1 from talks 285 and 291) it opens talk 297.
	/// </summary>
	protected override IEnumerator scFadePackToTalk3(float fTime) {
		yield return new WaitForSeconds(fTime);
		ctrlTalk(297, true, true);
	}

	/// <summary>
	/// Two-second fades after talk 306, leading to talk 314.
	/// </summary>
	protected override IEnumerator scFadePackToTalk4(float fTime) {
		setFadeIn();
		startFadeIn();
		goSceneFadeIn.GetComponent<TweenAlpha>().duration = 2f;
		yield return new WaitForSeconds(fTime);
		setFadeOut();
		startFadeOut();
		goSceneFadeOut.GetComponent<TweenAlpha>().duration = 2f;
		yield return new WaitForSeconds(fTime);
		ctrlTalk(314, true, true);
	}

	/// <summary>
	/// Three-second fades after talks 342 or 363, also leading to talk 314.
	/// </summary>
	protected override IEnumerator scFadePackToTalk5(float fTime) {
		setFadeIn();
		startFadeIn();
		goSceneFadeIn.GetComponent<TweenAlpha>().duration = 3f;
		yield return new WaitForSeconds(fTime);
		setFadeOut();
		startFadeOut();
		goSceneFadeOut.GetComponent<TweenAlpha>().duration = 3f;
		yield return new WaitForSeconds(fTime);
		ctrlTalk(314, true, true);
	}

	/// <summary>
	/// Started after talk 444; fades and opens talk 453.
	/// </summary>
	protected override IEnumerator scFadePackToTalk6(float fTime) {
		setFadeIn();
		startFadeIn();
		goSceneFadeIn.GetComponent<TweenAlpha>().duration = 3f;
		yield return new WaitForSeconds(fTime);
		setFadeOut();
		startFadeOut();
		goSceneFadeOut.GetComponent<TweenAlpha>().duration = 3f;
		yield return new WaitForSeconds(fTime);
		ctrlTalk(453, true, true);
	}

	/// <summary>
	/// Started after talk 617; fades and opens talk 624.
	/// </summary>
	protected override IEnumerator scFadePackToTalk7(float fTime) {
		setFadeIn();
		startFadeIn();
		goSceneFadeIn.GetComponent<TweenAlpha>().duration = 3f;
		yield return new WaitForSeconds(fTime);
		setFadeOut();
		startFadeOut();
		goSceneFadeOut.GetComponent<TweenAlpha>().duration = 3f;
		yield return new WaitForSeconds(fTime);
		ctrlTalk(624, true, true);
	}

	/// <summary>
	/// Scene change after talk 700. Under the fade it removes the persistent black fade object,
	/// loads background 03 at depth 3 and records iNowBg as 3, then fades in and opens talk 707.
	/// scToTaikukan2 does the same after talk 852 and opens 859.
	/// </summary>
	protected IEnumerator scToTaikukan1(float fTime) {
		setFadeIn();
		startFadeIn();
		goSceneFadeIn.GetComponent<TweenAlpha>().duration = 3f;
		yield return new WaitForSeconds(fTime);
		Destroy(GameObject.Find("BlackFadeInNoDes(Clone)"));
		setBottomObj("Bg_still/Bg03", ref goBgSaiban);
		iNowBg = 3;
		goBgSaiban.GetComponent<UISprite>().depth = 3;
		setFadeOut();
		startFadeOut();
		goSceneFadeOut.GetComponent<TweenAlpha>().duration = 3f;
		yield return new WaitForSeconds(fTime);
		ctrlTalk(707, true, true);
	}

	protected IEnumerator scToTaikukan2(float fTime) {
		setFadeIn();
		startFadeIn();
		goSceneFadeIn.GetComponent<TweenAlpha>().duration = 3f;
		yield return new WaitForSeconds(fTime);
		Destroy(GameObject.Find("BlackFadeInNoDes(Clone)"));
		setBottomObj("Bg_still/Bg03", ref goBgSaiban);
		iNowBg = 3;
		goBgSaiban.GetComponent<UISprite>().depth = 3;
		setFadeOut();
		startFadeOut();
		goSceneFadeOut.GetComponent<TweenAlpha>().duration = 3f;
		yield return new WaitForSeconds(fTime);
		ctrlTalk(859, true, true);
	}

	/// <summary>
	/// Returns to the courtroom after talk 714. It destroys the current background, reloads Bg12
	/// with bg_saiban1 deactivated, sets iNowBg to 12 and opens talk 721.
	/// </summary>
	protected IEnumerator scToSaiban1(float fTime) {
		setFadeIn();
		startFadeIn();
		goSceneFadeIn.GetComponent<TweenAlpha>().duration = 3f;
		yield return new WaitForSeconds(fTime);
		Destroy(goBgSaiban);
		goBgSaiban = null;
		setBottomObj("Bg_still/Bg12", ref goBgSaiban);
		goBgSaiban.transform.FindChild("bg_saiban1").gameObject.SetActive(false);
		iNowBg = 12;
		goBgSaiban.GetComponent<UISprite>().depth = 3;
		setFadeOut();
		startFadeOut();
		goSceneFadeOut.GetComponent<TweenAlpha>().duration = 3f;
		yield return new WaitForSeconds(fTime);
		ctrlTalk(721, true, true);
	}

	/// <summary>
	/// Same as scToSaiban1 but leaves the background depth as loaded; started after talk 866, it
	/// opens talk 874.
	/// </summary>
	protected IEnumerator scToSaiban2(float fTime) {
		setFadeIn();
		startFadeIn();
		goSceneFadeIn.GetComponent<TweenAlpha>().duration = 3f;
		yield return new WaitForSeconds(fTime);
		Destroy(goBgSaiban);
		goBgSaiban = null;
		setBottomObj("Bg_still/Bg12", ref goBgSaiban);
		goBgSaiban.transform.FindChild("bg_saiban1").gameObject.SetActive(false);
		iNowBg = 12;
		setFadeOut();
		startFadeOut();
		goSceneFadeOut.GetComponent<TweenAlpha>().duration = 3f;
		yield return new WaitForSeconds(fTime);
		ctrlTalk(874, true, true);
	}

	/// <summary>
	/// Turns both sepia masks on before loading background 06, and scToKyousitu turns them off
	/// again. Started after talk 735, it opens talk 742; scToSyoukouguti2 does the same from talk
	/// 953 to 959.
	/// </summary>
	protected IEnumerator scToSyoukouguti1(float fTime) {
		setFadeIn();
		startFadeIn();
		goSceneFadeIn.GetComponent<TweenAlpha>().duration = 3f;
		yield return new WaitForSeconds(fTime);
		Destroy(goBgSaiban);
		goBgSaiban = null;
		GC_GameManager.goSepiaMask.SetActive(true);
		GC_GameManager.goSepiaMask2.SetActive(true);
		setBottomObj("Bg_still/Bg06", ref goBgSaiban);
		iNowBg = 6;
		goBgSaiban.GetComponent<UISprite>().depth = 3;
		setFadeOut();
		startFadeOut();
		goSceneFadeOut.GetComponent<TweenAlpha>().duration = 3f;
		yield return new WaitForSeconds(fTime);
		ctrlTalk(742, true, true);
	}

	protected IEnumerator scToSyoukouguti2(float fTime) {
		setFadeIn();
		startFadeIn();
		goSceneFadeIn.GetComponent<TweenAlpha>().duration = 3f;
		yield return new WaitForSeconds(fTime);
		Destroy(goBgSaiban);
		goBgSaiban = null;
		GC_GameManager.goSepiaMask.SetActive(true);
		GC_GameManager.goSepiaMask2.SetActive(true);
		setBottomObj("Bg_still/Bg06", ref goBgSaiban);
		iNowBg = 6;
		goBgSaiban.GetComponent<UISprite>().depth = 3;
		setFadeOut();
		startFadeOut();
		goSceneFadeOut.GetComponent<TweenAlpha>().duration = 3f;
		yield return new WaitForSeconds(fTime);
		ctrlTalk(959, true, true);
	}

	/// <summary>
	/// Only fades back in. It destroys the fade-in overlay, puts the fade-out overlay at depth 69,
	/// and opens talk 936 after fTime.
	/// </summary>
	protected IEnumerator scJyououKatariEnd(float fTime) {
		setFadeOut();
		startFadeOut();
		Destroy(goSceneFadeIn);
		goSceneFadeIn = null;
		goSceneFadeOut.GetComponent<TweenAlpha>().duration = 3f;
		goSceneFadeOut.GetComponent<UISprite>().depth = 69;
		yield return new WaitForSeconds(fTime);
		ctrlTalk(936, true, true);
	}

	/// <summary>
	/// Adds the MabutaWidget overlay, turns the sepia masks off and loads background 01, then opens
	/// talk 765. scToKyousitu2 does the same from talk 975 to 980.
	/// </summary>
	protected IEnumerator scToKyousitu1(float fTime) {
		setFadeIn();
		startFadeIn();
		goSceneFadeIn.GetComponent<TweenAlpha>().duration = 3f;
		yield return new WaitForSeconds(fTime);
		setMiddleObj("MabutaWidget");
		Destroy(goBgSaiban);
		goBgSaiban = null;
		GC_GameManager.goSepiaMask.SetActive(false);
		GC_GameManager.goSepiaMask2.SetActive(false);
		setBottomObj("Bg_still/Bg01", ref goBgSaiban);
		iNowBg = 1;
		goBgSaiban.GetComponent<UISprite>().depth = 3;
		setFadeOut();
		startFadeOut();
		goSceneFadeOut.GetComponent<TweenAlpha>().duration = 3f;
		yield return new WaitForSeconds(fTime);
		ctrlTalk(765, true, true);
	}

	protected IEnumerator scToKyousitu2(float fTime) {
		setFadeIn();
		startFadeIn();
		goSceneFadeIn.GetComponent<TweenAlpha>().duration = 3f;
		yield return new WaitForSeconds(fTime);
		setMiddleObj("MabutaWidget");
		Destroy(goBgSaiban);
		goBgSaiban = null;
		GC_GameManager.goSepiaMask.SetActive(false);
		GC_GameManager.goSepiaMask2.SetActive(false);
		setBottomObj("Bg_still/Bg01", ref goBgSaiban);
		iNowBg = 1;
		goBgSaiban.GetComponent<UISprite>().depth = 3;
		setFadeOut();
		startFadeOut();
		goSceneFadeOut.GetComponent<TweenAlpha>().duration = 3f;
		yield return new WaitForSeconds(fTime);
		ctrlTalk(980, true, true);
	}

	/// <summary>
	/// Destroys the background without loading another one, and opens talk 691 after the fades. It
	/// starts after talk 812.
	/// </summary>
	protected IEnumerator scToFirstStory(float fTime) {
		setFadeIn();
		startFadeIn();
		goSceneFadeIn.GetComponent<TweenAlpha>().duration = 3f;
		yield return new WaitForSeconds(fTime);
		Destroy(goBgSaiban);
		goBgSaiban = null;
		setFadeOut();
		startFadeOut();
		goSceneFadeOut.GetComponent<TweenAlpha>().duration = 3f;
		yield return new WaitForSeconds(fTime);
		ctrlTalk(691, true, true);
	}

	/// <summary>
	/// Scans every save point in order and keeps the last nonzero saved value, so later points win.
	/// If only 'Talk54' and 'Talk146' hold values, the one under 'Talk146' is used. If none is
	/// saved, the field keeps its value, which is 0 by default. The talk is resumed only when
	/// column 6 of its row in strStgLoadText is filled and is not 'StgEnd'.
	/// </summary>
	protected override void loadTalk() {
		for (int i = 0; i < iMaxSavePoint.Length; i++) {
			int iSavedTalk = PPManager.instance.getPPTalk("Talk" + iMaxSavePoint[i]);
			if (iSavedTalk != 0) {
				iTalkSaveLastNum = iSavedTalk;
			}
		}

		if (strStgLoadText[iTalkSaveLastNum, 6] == string.Empty || strStgLoadText[iTalkSaveLastNum, 6] == null || strStgLoadText[iTalkSaveLastNum, 6] == "StgEnd") {
			return;
		}
		ctrlTalk(iTalkSaveLastNum, true, true);
		setButtonColorGray();
		GC_GameManager.goMask.GetComponent<BoxCollider>().enabled = true;
	}

	/// <summary>
	/// Confirms the wrong-spot mode. It turns the OK sprite off and hides the tap button and title.
	/// If setWrongModeTrue set the trigger point, the charge becomes +0.05 and talk 132 follows;
	/// otherwise -0.05 applies and talk 207 follows. The mode background is destroyed either way.
	/// </summary>
	protected override void setWrongModeAnsOpt() {
		fDownPower = -0.05f;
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
			fDownPower = 0.05f;
			Destroy(goWrongModeBg);
			goWrongModeBg = null;
			ctrlTalk(132, true, true);
		} else {
			Destroy(goWrongModeBg);
			goWrongModeBg = null;
			ctrlTalk(207, true, true);
		}
	}

	/// <summary>
	/// Once Chara5 has been presented, its icon in the person menu is disabled and darkened to grey
	/// 70 so it cannot be chosen again.
	/// </summary>
	protected override void chkItemSelected() {
		if (bChara5Use && bPersonMenuActive) {
			GameObject.Find("Chara5icon(Clone)").GetComponent<BoxCollider>().enabled = false;
			GameObject.Find("Chara5icon(Clone)").GetComponent<UISprite>().color = new Color32(70, 70, 70, 255);
		}
	}

	private void resetItemUseflg() {
	}

	/// <summary>
	/// Charges 0.2, capped at what remains, when the file menu opens. This happens when the sixth
	/// stage is pending, when the fifth is pending and Chara5 has not been used, or when a wrong
	/// first-stage presentation is waiting. That last flag is cleared after its one charge. fPower
	/// is read once at the start, so each cap uses the fill from before any charge here.
	/// </summary>
	private void setPowerFileMenu() {
		// fDownPower is set to -0.2 on every opening, whether or not a charge applies.
		fDownPower = -0.2f;
		float fPower = GC_GameManager.goPowerGauge.GetComponent<UISprite>().fillAmount;

		if (bFourTeiji && bFiveTeiji && !bSixTeiji && !bSevenTeiji) {
			if (0.2f >= fPower) {
				GC_GameManager.goPowerGauge.GetComponent<UISprite>().fillAmount -= fPower;
			} else {
				GC_GameManager.goPowerGauge.GetComponent<UISprite>().fillAmount -= 0.2f;
			}
		}

		if (bFourTeiji && !bFiveTeiji && !bSixTeiji && !bSevenTeiji) {
			if (bChara5Use) {
				// This return also skips the first-stage check below.
				return;
			}
			if (0.2f >= fPower) {
				GC_GameManager.goPowerGauge.GetComponent<UISprite>().fillAmount -= fPower;
			} else {
				GC_GameManager.goPowerGauge.GetComponent<UISprite>().fillAmount -= 0.2f;
			}
		}

		if (!bFirstFileMenuSaiban) {
			return;
		}
		if (bFirstFileMenuSaiban) {
			if (0.2f >= fPower) {
				GC_GameManager.goPowerGauge.GetComponent<UISprite>().fillAmount -= fPower;
			} else {
				GC_GameManager.goPowerGauge.GetComponent<UISprite>().fillAmount -= 0.2f;
			}
			bFirstFileMenuSaiban = false;
			return;
		}
	}

	/// <summary>
	/// Game over '1' hides the hidden gauge and opens talk 1022, and '2' opens 1037; StartStg
	/// treats both talks as dead on resume. Any other value only sets bGameOverTextStart.
	/// </summary>
	protected override void setGameOver(string strGameOverNum) {
		bGameOverTextStart = true;
		if (strGameOverNum == "1") {
			GC_GameManager.goPowerGaugeHide.SetActive(false);
			ctrlTalk(1022, true, true);
		} else if (strGameOverNum == "2") {
			ctrlTalk(1037, true, true);
		}
	}

	/// <summary>
	/// Marks that the right spot was tapped. It sets the charge to +0.05, positions the mode
	/// objects, shows the Tap button and title, sets bTriggerPoint for setWrongModeAnsOpt, and
	/// disables Bg01's collider.
	/// </summary>
	protected override void setWrongModeTrue() {
		fDownPower = 0.05f;
		setWrongUseObj();
		setWrongModePos();
		uisWrongModeOkButton.spriteName = "Button_Tap";
		uisWrongModeOkButton.GetComponent<UISprite>().enabled = true;
		uisWrongModeOkButton.GetComponent<BoxCollider>().enabled = true;
		uilWrongModeTitle.GetComponent<UILabel>().enabled = true;
		bTriggerPoint = true;
		GameObject.Find("Bg01").GetComponent<BoxCollider>().enabled = false;
	}

	/// <summary>
	/// After fTime it opens talk 397; scClowTalkStart2 opens 407 instead.
	/// </summary>
	protected IEnumerator scClowTalkStart(float fTime) {
		yield return new WaitForSeconds(fTime);
		ctrlTalk(397, true, true);
	}

	protected IEnumerator scClowTalkStart2(float fTime) {
		yield return new WaitForSeconds(fTime);
		ctrlTalk(407, true, true);
	}

	/// <summary>
	/// Restores what setFileMenuOpt hid in search mode, then grays two buttons.
	/// </summary>
	protected override void resetToFileMenuOpt() {
		if (bSearchMode) {
			GC_GameManager.goThinkButton.GetComponent<UISprite>().enabled = true;
			GC_GameManager.goThinkTitleText.GetComponent<UILabel>().enabled = true;
			GameObject.Find("SearchText").GetComponent<UISprite>().enabled = true;
			setTwoButtonColorGray();
		}
	}

	/// <summary>
	/// The end of talk 268 grants Item10. strArrArg[0] must be an integer string, or int.Parse
	/// throws.
	/// </summary>
	protected override void setEndTalkGetItem(string[] strArrArg) {
		if (int.Parse(strArrArg[0]) == 268) {
			ctrlGetItem("Item10");
		}
	}

	/// <summary>
	/// Hides the talk window, then compares the finished talk number as text with fixed numbers and
	/// starts the matching scene coroutine by name. A talk with no match starts nothing. The
	/// coroutine names must match the method names exactly, since StartCoroutine looks them up as
	/// strings.
	/// </summary>
	protected override void setEndTalkSpecialProcessing(string[] strArrArg) {
		GC_GameManager.C_TalkObj.goParrent.SetActive(false);

		// Talk 42 restores the background and returns before the chain below.
		if (strArrArg[0] == "42") {
			// goBgSaiban is found again by name in case the reference was lost, because
			// scFadePackToTalk switches its layers on.
			if (goBgSaiban == null) {
				goBgSaiban = GameObject.Find("Bg12(Clone)");
			}
			resetBg();
			StartCoroutine("scFadePackToTalk", 2.8f);
			return;
		}

		if (strArrArg[0] == "214" || strArrArg[0] == "246" || strArrArg[0] == "279") {
			// These talks clear bSecondTeiji again before fading to talk 224, so the second stage
			// has to be passed again.
			bSecondTeiji = false;
			StartCoroutine("scFadePackToTalk2", 2.8f);
		} else if (strArrArg[0] == "285" || strArrArg[0] == "291") {
			StartCoroutine("scFadePackToTalk3", 0.1f);
		} else if (strArrArg[0] == "306") {
			StartCoroutine("scFadePackToTalk4", 1.8f);
		} else if (strArrArg[0] == "342" || strArrArg[0] == "363") {
			StartCoroutine("scFadePackToTalk5", 2.8f);
		} else if (strArrArg[0] == "444") {
			StartCoroutine("scFadePackToTalk6", 2.8f);
		} else if (strArrArg[0] == "617") {
			StartCoroutine("scFadePackToTalk7", 2.8f);
		} else if (strArrArg[0] == "700") {
			StartCoroutine("scToTaikukan1", 2.8f);
		} else if (strArrArg[0] == "714") {
			StartCoroutine("scToSaiban1", 2.8f);
		} else if (strArrArg[0] == "735") {
			StartCoroutine("scToSyoukouguti1", 2.8f);
		} else if (strArrArg[0] == "758") {
			StartCoroutine("scToKyousitu1", 2.8f);
		} else if (strArrArg[0] == "852") {
			StartCoroutine("scToTaikukan2", 2.8f);
		} else if (strArrArg[0] == "866") {
			StartCoroutine("scToSaiban2", 2.8f);
		} else if (strArrArg[0] == "928") {
			StartCoroutine("scJyououKatariEnd", 2.8f);
		} else if (strArrArg[0] == "953") {
			StartCoroutine("scToSyoukouguti2", 2.8f);
		} else if (strArrArg[0] == "975") {
			StartCoroutine("scToKyousitu2", 2.8f);
		} else if (strArrArg[0] == "812") {
			StartCoroutine("scToFirstStory", 2.8f);
		} else if (strArrArg[0] == "543") {
			StartCoroutine("scGameOver", 0.1f);
		}
	}

	/// <summary>
	/// After each talk, copies strFileNum into strCharaNumTmp when that is empty, then matches the
	/// on-screen character to strCharaName. The character is loaded when a name is set and none is
	/// shown, and destroyed when the name is null. When both are set, the existing character is
	/// kept.
	/// </summary>
	protected override void setEndTalkAfterChara() {
		if (strCharaNumTmp == null && strFileNum != null) {
			strCharaNumTmp = strFileNum;
		}
		// The mask goes back to depth 64 after each talk, under the character and file layers.
		GC_GameManager.goMask.GetComponent<UISprite>().depth = 64;

		if (goChara == null && strCharaName != null) {
			setBottomObj("Chara/" + strCharaName, ref goChara);
		} else if (goChara != null && strCharaName == null) {
			Destroy(goChara);
			goChara = null;
		}
	}

	/// <summary>
	/// Raises the mask to depth 1203 for fTime, then lowers it to 69.
	/// </summary>
	protected override IEnumerator scFileMask(float fTime) {
		GC_GameManager.goMask.GetComponent<UISprite>().depth = 1203;
		yield return new WaitForSeconds(fTime);
		GC_GameManager.goMask.GetComponent<UISprite>().depth = 69;
	}

	/// <summary>
	/// Fresh-start seeding. It adds items 1 to 19 except 16, and characters 1, 3 to 6 and 9 to 13,
	/// then saves each with its number as both key and value. The lists are filled without a
	/// Contains check, so this must run only once per start.
	/// </summary>
	protected void setAddFile() {
		listItem.Add("Item1");
		listItem.Add("Item2");
		listItem.Add("Item3");
		listItem.Add("Item4");
		listItem.Add("Item5");
		listItem.Add("Item6");
		listItem.Add("Item7");
		listItem.Add("Item8");
		listItem.Add("Item9");
		listItem.Add("Item10");
		listItem.Add("Item11");
		listItem.Add("Item12");
		listItem.Add("Item13");
		listItem.Add("Item14");
		listItem.Add("Item15");
		listItem.Add("Item17");
		listItem.Add("Item18");
		listItem.Add("Item19");

		listChara.Add("Chara1");
		listChara.Add("Chara3");
		listChara.Add("Chara4");
		listChara.Add("Chara5");
		listChara.Add("Chara6");
		listChara.Add("Chara9");
		listChara.Add("Chara10");
		listChara.Add("Chara11");
		listChara.Add("Chara12");
		listChara.Add("Chara13");

		PPManager.instance.setPPHaveItem("1", 1);
		PPManager.instance.setPPHaveItem("2", 2);
		PPManager.instance.setPPHaveItem("3", 3);
		PPManager.instance.setPPHaveItem("4", 4);
		PPManager.instance.setPPHaveItem("5", 5);
		PPManager.instance.setPPHaveItem("6", 6);
		PPManager.instance.setPPHaveItem("7", 7);
		PPManager.instance.setPPHaveItem("8", 8);
		PPManager.instance.setPPHaveItem("9", 9);
		PPManager.instance.setPPHaveItem("10", 10);
		PPManager.instance.setPPHaveItem("11", 11);
		PPManager.instance.setPPHaveItem("12", 12);
		PPManager.instance.setPPHaveItem("13", 13);
		PPManager.instance.setPPHaveItem("14", 14);
		PPManager.instance.setPPHaveItem("15", 15);
		PPManager.instance.setPPHaveItem("17", 17);
		PPManager.instance.setPPHaveItem("18", 18);
		PPManager.instance.setPPHaveItem("19", 19);

		PPManager.instance.setPPHaveChara("1", 1);
		PPManager.instance.setPPHaveChara("3", 3);
		PPManager.instance.setPPHaveChara("4", 4);
		PPManager.instance.setPPHaveChara("5", 5);
		PPManager.instance.setPPHaveChara("6", 6);
		PPManager.instance.setPPHaveChara("9", 9);
		PPManager.instance.setPPHaveChara("10", 10);
		PPManager.instance.setPPHaveChara("11", 11);
		PPManager.instance.setPPHaveChara("12", 12);
		PPManager.instance.setPPHaveChara("13", 13);
	}

	/// <summary>
	/// Returns 'Chara66', whose description setCharaText supplies.
	/// </summary>
	protected override string setForSangatuTaiou() {
		return "Chara66";
	}

	/// <summary>
	/// After fTime it opens game-over talk 1022.
	/// </summary>
	protected IEnumerator scGameOver(float fTime) {
		yield return new WaitForSeconds(fTime);
		ctrlTalk(1022, true, true);
	}

	/// <summary>
	/// Ends the stage. It deactivates everything and raises the saved cleared stage only when the
	/// challenge stage is higher. It then advances and saves the challenge stage, deletes the
	/// 'Start' key, and runs scEndStg after six seconds. For example, cleared 6 and challenge 7
	/// saves 7 as cleared and 8 as the challenge stage.
	/// </summary>
	protected override void setEndStg() {
		setAllNotActive(true);
		if (PPManager.instance.iClearStgNum < AppManager.instance.iChallengeStgNum) {
			PPManager.instance.setPP("ClearStgNum", AppManager.instance.iChallengeStgNum);
		}
		AppManager.instance.iChallengeStgNum++;
		PPManager.instance.setPP("ChallengeStgNum", AppManager.instance.iChallengeStgNum);
		PlayerPrefs.DeleteKey("Start");
		StartCoroutine("scEndStg", 6f);
	}
}
