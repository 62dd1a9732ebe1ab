/*
 * Checks the talk flow. Taps move through the rows and save only at flagged ones. The tests also
 * cover the fades into the next background, a character spawned and removed by a row, the
 * game-over path when the gauge runs out, and loading the next chapter after the last row.
 */
using UnityEngine;
using Xunit;

public class TalkTests {
	[Fact]
	public void tapsGoThroughTheRowsAndSaveAtFlaggedOnes() {
		Play.start("Stg4");
		Assert.Equal(1, Play.talk());
		// The hidden gauge is set to 0.456 so the save at talk 16 can be checked. The saved Power
		// is 0.46, so it is rounded to two places.
		GC_GameManager.goPowerGaugeHide.GetComponent<UISprite>().fillAmount = 0.456f;
		Play.tap("onClickTalk");
		Assert.Equal(16, Play.talk());
		Assert.Equal(16, PlayerPrefs.GetInt("Talk16"));
		Assert.Equal(12, PlayerPrefs.GetInt("Bg"));
		Assert.Equal(0.46f, PlayerPrefs.GetFloat("Power"));
		Play.tap("onClickTalk");
		Assert.Equal(17, Play.talk());
		// Row 17 is not flagged, so no talk key is written.
		Assert.False(PlayerPrefs.HasKey("Talk17"));
	}

	[Fact]
	public void talkEndsLeadThroughTheFadesToTheNextScene() {
		Play.start("Stg7", 691);
		Play.taps(2);
		Assert.True(Play.shown("Bg03(Clone)"));
		Assert.Equal(707, Play.talk());
		// After two taps, talk 707 is under Bg03 and both fade clones have been removed.
		Assert.False(Play.shown("SceneFadeIn(Clone)") || Play.shown("SceneFadeOut(Clone)"));

		Play.start("Stg4", 245);
		Play.taps(2);
		Assert.Equal(253, Play.talk());
		Assert.True(Play.on(GameObject.Find("Bg12(Clone)"), "bg_saiban5"));
	}

	[Fact]
	public void aCharacterNamedAtTheEndIsSpawnedAndRemoved() {
		Play.start("Stg4", 72);
		Play.taps(2);
		Assert.True(Play.shown("Chara6(Clone)"));
		Play.openFile();
		Play.tap("onClickIcon", "Item1");
		Play.tap("onClickUse");
		Assert.Equal(98, Play.talk());
		Play.tap("onClickTalk");
		Assert.False(Play.shown("Chara6(Clone)"));
	}

	[Fact]
	public void anEmptyGaugeEndsInTheGameOverTalkAndScreen() {
		// From 0.2, answer 1 sends the hidden gauge to 0 on the next tap, which jumps to talk 499
		// and saves it.
		Play.save(16);
		PlayerPrefs.SetFloat("Power", 0.2f);
		Play.boot("Stg4");
		Play.tap("onClickTalk");
		Play.tap("onClickAnswer", "1");
		Assert.Equal(24, Play.talk());
		Play.tap("onClickTalk");
		Assert.Equal(0f, Play.hidden());
		Assert.Equal(499, Play.talk());
		Assert.Equal(499, PlayerPrefs.GetInt("Talk499"));

		Play.boot("Stg4");
		Assert.Equal(499, Play.talk());
		Play.tap("onClickTalk");
		Assert.True(Play.shown("GameOver(Clone)"));
		Assert.False(GC_GameManager.C_TalkObj.goParrent.activeSelf);
		// On the game-over screen the file cannot be opened.
		Play.tap("onClickFile");
		Assert.False(Play.shown("File(Clone)"));

		Play.save(680);
		PlayerPrefs.SetFloat("Power", 0.2f);
		Play.boot("Stg7");
		Play.tap("onClickTalk");
		Play.tap("onClickAnswer", "1");
		Play.taps(2);
		Assert.Equal(1022, Play.talk());
		Play.tap("onClickTalk");
		Assert.True(Play.shown("GameOver(Clone)"));
	}

	[Fact]
	public void theLastRowEndsTheChapterAndAsksForTheNextScene() {
		Play.start("Stg7", 818);
		// Taps until a scene load is requested, with at most 20 taps.
		Play.tapUntilSceneLoad();
		Assert.Equal("Stg8", Engine.strLoadScene);
		Assert.Equal(7, PlayerPrefs.GetInt("ClearStgNum"));
		Assert.Equal(8, PlayerPrefs.GetInt("ChallengeStgNum"));
		// Clearing the chapter removes the Start key, so the next boot is a fresh start.
		Assert.False(PlayerPrefs.HasKey("Start"));

		Play.start("Stg4", 444);
		Play.tapUntilSceneLoad();
		Assert.Equal("Stg5", Engine.strLoadScene);
		Assert.Equal(4, PlayerPrefs.GetInt("ClearStgNum"));
		Assert.Equal(5, PlayerPrefs.GetInt("ChallengeStgNum"));
	}
}
