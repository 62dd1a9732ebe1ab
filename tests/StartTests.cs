/*
 * Checks the first boot of a chapter and a resume from a save. The tests cover when the first talk
 * appears, what a fresh start writes to PlayerPrefs, and which talk, background, file and gauges a
 * resume restores.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class StartTests {
	[Fact]
	public void freshStartGrantsTheFileSavesAndTalksAfterTheWait() {
		PlayerPrefs.DeleteAll();
		Play.goStg = Program.buildScene("Stg4");
		// At 6.9 seconds the talk window is still hidden, and the first talk shows at exactly 7.
		Engine.run(6.9f);
		Assert.False(GC_GameManager.C_TalkObj.goParrent.activeSelf);
		Engine.run();
		Assert.Equal(1, Play.talk());
		Assert.Equal(7f, Engine.fTime);

		Assert.True(PlayerPrefs.HasKey("Start"));
		Assert.Equal(1, PlayerPrefs.GetInt("Talk1"));
		Assert.Equal(12, PlayerPrefs.GetInt("Bg"));
		for (int i = 1; i <= 10; i++) {
			Assert.Equal(i, PlayerPrefs.GetInt("HaveItem" + i));
		}
		foreach (int i in new int[] { 1, 3, 4, 5, 6, 10, 11, 13 }) {
			Assert.Equal(i, PlayerPrefs.GetInt("HaveChara" + i));
		}
		// Chara2 is not part of the starting grant.
		Assert.False(PlayerPrefs.HasKey("HaveChara2"));
		GameObject goBg = GameObject.Find("Bg12(Clone)");
		Assert.True(Play.on(goBg, "bg_saiban3"));
		Assert.False(Play.on(goBg, "bg_saiban1"));
	}

	[Fact]
	public void resumeRestoresTalkBackgroundFileAndPower() {
		// Talks 1 and 253 are both saved, and the resume goes to 253.
		Play.save(1, 253);
		PlayerPrefs.SetFloat("Power", 0.45f);
		Play.boot("Stg4");
		Assert.Equal(253, Play.talk());
		Assert.True(Play.on(GameObject.Find("Bg12(Clone)"), "bg_saiban5"));
		List<string> listItem = Play.field<List<string>>("listItem");
		Assert.Equal(18, listItem.Count);
		// The 18 items hold no duplicates.
		Assert.Equal(18, new HashSet<string>(listItem).Count);
		Assert.Equal(new List<string> { "Chara1", "Chara3", "Chara5", "Chara9", "Chara10" }, Play.field<List<string>>("listChara"));
		Assert.Equal(0.45f, Play.power());
		Assert.Equal(0.45f, Play.hidden());

		Play.start("Stg7", 691);
		Play.taps(10);
		Play.openFile();
		Play.tap("onClickPerson");
		Play.tap("onClickIcon", "Chara10");
		// Presenting Chara10 here saves background 1, and a reboot shows Bg01.
		Play.tap("onClickUse");
		Assert.Equal(818, Play.talk());
		Assert.Equal(1, PlayerPrefs.GetInt("Bg"));
		Play.boot("Stg7");
		Assert.Equal(818, Play.talk());
		Assert.True(Play.shown("Bg01(Clone)"));
	}

	[Fact]
	public void resumeWithNoSavePointStartsNoTalk() {
		Play.save();
		Play.boot("Stg7");
		// With no talk keys saved, the talk window stays hidden.
		Assert.False(GC_GameManager.C_TalkObj.goParrent.activeSelf);
	}
}
