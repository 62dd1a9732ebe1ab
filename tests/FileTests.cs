/*
 * Plays chapters Stg4 and Stg7 from saved points through the Play helper and checks the evidence
 * file. The tests cover how opening the file spends the power gauge, how item and person icons
 * show their detail, how presenting an icon moves the talk on, and how items and people are
 * granted. Each test taps handlers by name and reads results from the scene, PlayerPrefs and the
 * chapter's private lists. All of them share one static scene, so Play.cs turns off parallel test
 * runs.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class FileTests {
	/// <summary>
	/// Asserts the file's clone is gone before opening again, so the second opening is a new one
	/// whose cost can be measured.
	/// </summary>
	static void reopenFile() {
		Play.tap("onClickFileClose");
		Assert.False(Play.shown("File(Clone)"));
		Play.openFile();
	}

	[Fact]
	public void openingTheFileCostsWhatTheChapterSays() {
		Play.start("Stg4", 89);
		Play.tap("onClickTalk");
		Play.openFile();
		// Gauge values are compared to three decimal places because fillAmount is a float. Here
		// the reopen takes another 0.2, from 0.8 to 0.6.
		Assert.Equal(0.8f, Play.power(), 3);
		reopenFile();
		Assert.Equal(0.6f, Play.power(), 3);

		Play.start("Stg4", 281);
		Play.tap("onClickTalk");
		Play.tap("onClickAnswer", "1");
		Play.tap("onClickTalk");
		Assert.Equal(0.75f, Play.power(), 3);
		Play.openFile();
		// At this point the first opening leaves the gauge at 0.75, and only the reopen lowers it,
		// by 0.25.
		Assert.Equal(0.75f, Play.power(), 3);
		reopenFile();
		Assert.Equal(0.5f, Play.power(), 3);

		Play.start("Stg7", 469);
		Play.tap("onClickTalk");
		Play.openFile();
		Assert.Equal(0.8f, Play.power(), 3);
		Play.tap("onClickPerson");
		// The save grants Chara3, yet the Stg7 person list shows Chara66 and leaves Chara3 out.
		Assert.Contains("Chara66icon(Clone)", Play.icons());
		Assert.DoesNotContain("Chara3icon(Clone)", Play.icons());
		Play.tap("onClickIcon", "Chara5");
		Play.tap("onClickUse");
		Assert.Equal(502, Play.talk());
		Assert.False(Play.shown("File(Clone)"));
		Play.tap("onClickTalk");
		Play.openFile();
		Assert.Equal(0.8f, Play.power(), 3);
		Play.tap("onClickPerson");
		// Once presented, Chara5's icon has its collider off and a red channel of 70, and tapping
		// it selects nothing.
		GameObject goIcon = GameObject.Find("Chara5icon(Clone)");
		Assert.False(goIcon.GetComponent<BoxCollider>().enabled);
		Assert.Equal(70, goIcon.GetComponent<UISprite>().color.r);
		Play.tap("onClickIcon", "Chara5");
		Assert.Null(Play.field<string>("strCharaSelectNum"));
	}

	[Fact]
	public void lookingAtEvidenceShowsItsTextAndPicture() {
		Play.start("Stg7", 146);
		Play.tap("onClickTalk");
		Play.openFile();
		// Play.save grants items 1 to 19 except 16, which is 18 icons.
		Assert.Equal(18, Play.icons().Length);
		Play.tap("onClickIcon", "Item19");
		Assert.Equal("从伊卡洛检察官那得到的，白兔的手机", Play.label("ZmFileLabelDetail"));
		Assert.Equal("Item19", GameObject.FindGameObjectsWithTag("ItemZm").Single().GetComponent<UISprite>().spriteName);
		Assert.False(GameObject.Find("Item19icon(Clone)").GetComponent<BoxCollider>().enabled);
		GameObject goGray = GameObject.Find("GrayScreen(Clone)");
		// The depth is kept so the test can check that closing the picture returns the gray screen
		// from 6004 to it.
		int iDepth = goGray.GetComponent<UISprite>().depth;
		Play.tap("onClickPicDetail");
		Assert.True(Play.shown("ZmItem19PicDetail(Clone)"));
		Assert.Equal(6004, goGray.GetComponent<UISprite>().depth);
		Play.tap("onClickPicDetailClose");
		Assert.False(Play.shown("ZmItem19PicDetail(Clone)"));
		Assert.Equal(iDepth, goGray.GetComponent<UISprite>().depth);
		Play.tap("onClickBatu");
		Assert.False(Play.shown("ZmItemBg"));
		Assert.True(GameObject.Find("Item19icon(Clone)").GetComponent<BoxCollider>().enabled);

		Play.tap("onClickIcon", "Item14");
		// Item14 has no picture: its button sprite is off and tapping it opens nothing.
		Assert.False(GameObject.Find("ZmPicDetailButton").GetComponent<UISprite>().enabled);
		Play.tap("onClickPicDetail");
		Assert.False(Play.shown("ZmItem14PicDetail(Clone)"));

		Play.start("Stg4", 89);
		Play.tap("onClickTalk");
		Play.openFile();
		Play.tap("onClickPerson");
		Play.tap("onClickIcon", "Chara3");
		Assert.Equal("在教室里碰到的那个孩子 到底是谁", Play.label("ZmFileLabelDetail"));
		Assert.Equal("???", Play.label("ZmCharaLabelTitle"));
	}

	/// <summary>
	/// Starts from the save, taps once to show that talk, then presents.
	/// </summary>
	static int present(string strStg, int iSave, string strItem) {
		Play.start(strStg, iSave);
		Play.tap("onClickTalk");
		return present(strItem);
	}

	/// <summary>
	/// Opens the file, picks the icon and uses it. It asserts that both the file and the gray
	/// screen have closed, then returns the talk number shown.
	/// </summary>
	static int present(string strItem) {
		Play.openFile();
		Play.tap("onClickIcon", strItem);
		Play.tap("onClickUse");
		Assert.False(Play.shown("File(Clone)") || Play.shown("GrayScreen(Clone)"));
		return Play.talk();
	}

	[Fact]
	public void presentingMovesStg7ThroughItsStages() {
		Assert.Equal(184, present("Stg7", 146, "Item19"));
		Assert.Equal(513, present("Stg7", 469, "Item18"));
		// A resume after the third or fifth stage is solved goes on to the next stage.
		Play.start("Stg7", 407);
		// Five taps reach the point where Item13 is asked for.
		Play.taps(5);
		Assert.Equal(395, present("Item13"));
		Play.start("Stg7", 513);
		Play.tap("onClickTalk");
		Play.tap("onClickAnswer", "2");
		Play.tap("onClickTalk");
		Assert.Equal(589, present("Item18"));
		Assert.Equal(164, present("Stg7", 146, "Item1"));
		// After talk 164 the gauge reads 0.8 and opening the file costs 0.2. Using with no icon
		// tapped in this opening leaves the talk at 164.
		Play.tap("onClickTalk");
		Assert.Equal(0.8f, Play.power(), 3);
		Play.openFile();
		Assert.Equal(0.6f, Play.power(), 3);
		Play.tap("onClickUse");
		Assert.Equal(164, Play.talk());
	}

	[Fact]
	public void gettingItemsAndPeople() {
		Play.start("Stg7", 224);
		// The key is deleted so the grant at talk 266 can be seen being written.
		PlayerPrefs.DeleteKey("HaveItem10");
		Play.tap("onClickTalk");
		Play.tap("onClickAnswer", "1");
		Play.tap("onClickTalk");
		Play.tap("onClickAnswer", "1");
		Play.tap("onClickTalk");
		Play.openFile();
		Play.tap("onClickIcon", "Item1");
		Play.tap("onClickUse");
		Assert.Equal(266, Play.talk());
		Play.taps(2);
		Assert.Equal(10, PlayerPrefs.GetInt("HaveItem10"));
		Assert.Equal("Item10", GameObject.FindGameObjectsWithTag("ItemZm").Single().GetComponent<UISprite>().spriteName);
		Assert.True(GC_GameManager.goBatuButton.activeSelf);
		Assert.Equal("Item10", Play.label("ZmFileLabelTitle"));
		// Assert.Single with a value checks that Item10 appears in the list exactly once.
		Assert.Single(Play.field<List<string>>("listItem"), "Item10");
		Play.tap("onClickBatu");
		Assert.False(Play.shown("ZmItemBg"));

		Play.start("Stg4", 132);
		Play.tap("onClickTalk");
		Assert.Equal(2, PlayerPrefs.GetInt("HaveChara2"));
		Assert.Contains("Chara2", Play.field<List<string>>("listChara"));
		// After rebooting and deleting the key, the next tap does not grant Chara2 again.
		Play.boot("Stg4");
		PlayerPrefs.DeleteKey("HaveChara2");
		Play.tap("onClickTalk");
		Assert.False(PlayerPrefs.HasKey("HaveChara2"));
	}
}
