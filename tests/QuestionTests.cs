/*
 * Checks the question menu. Asking lowers the gauge as soon as the menu opens, and the answer
 * chosen picks the next talk and whether that charge comes back. A hidden answer is ignored, and
 * an answer can decide whether later evidence counts. The tests also cover the wrong-point screen,
 * where the point must be tapped before OK moves on.
 */
using UnityEngine;
using Xunit;

public class QuestionTests {
	[Fact]
	public void aQuestionChargesUpFrontAndItsAnswerKeepsOrGivesItBack() {
		Play.start("Stg4", 16);
		Play.tap("onClickTalk");
		Assert.Equal("-案发当时，我-", Play.label("QuestionText"));
		Assert.Equal("在楼道里", Play.label("QuestionText4"));
		Assert.Equal(0.7f, Play.power(), 3);
		Play.tap("onClickAnswer", "2");
		Assert.False(Play.shown("QuestionMenu(Clone)"));
		Assert.Equal(72, Play.talk());
		Play.taps(2);
		// Two taps after answer 2, the gauge is back at exactly 1.
		Assert.Equal(1f, Play.power());

		Play.start("Stg4", 16);
		Play.tap("onClickTalk");
		Play.tap("onClickAnswer", "1");
		Assert.Equal(24, Play.talk());
		// Right after answer 1 the hidden gauge still reads 1. It drops to 0.7 on the next tap to
		// match the visible gauge.
		Assert.Equal(1f, Play.hidden());
		Play.tap("onClickTalk");
		Assert.Equal(0.7f, Play.hidden(), 3);
		Assert.Equal(0.7f, Play.power(), 3);

		Play.start("Stg7", 71);
		Play.tap("onClickTalk");
		Assert.Equal("-红桃女王被白兔-", Play.label("QuestionText"));
		Assert.Equal(0.8f, Play.power(), 3);
		Play.tap("onClickAnswer", "3");
		Assert.Equal(146, Play.talk());
	}

	[Fact]
	public void aHiddenAnswerDoesNothing() {
		Play.start("Stg4", 201);
		Play.tap("onClickTalk");
		Assert.Equal(204, Play.talk());
		// Answer 3 is hidden at this question, so the menu stays open and the talk stays at 204.
		Play.tap("onClickAnswer", "3");
		Assert.True(Play.shown("QuestionMenu(Clone)"));
		Assert.Equal(204, Play.talk());
		Play.tap("onClickAnswer", "2");
		Assert.Equal(227, Play.talk());
	}

	/// <summary>
	/// Answers the question shown after save 224 with the given choice, then presents Item5 and
	/// returns the talk reached.
	/// </summary>
	static int presentItem5AfterQuestion255(string strAnswer) {
		Play.start("Stg7", 224);
		Play.tap("onClickTalk");
		Play.tap("onClickAnswer", "1");
		Play.tap("onClickTalk");
		Assert.Equal("―不可思议的事―", Play.label("QuestionText"));
		Play.tap("onClickAnswer", strAnswer);
		Play.tap("onClickTalk");
		Play.openFile();
		Play.tap("onClickIcon", "Item5");
		Play.tap("onClickUse");
		return Play.talk();
	}

	[Fact]
	public void onlyTheRightAnswerToQuestion255LetsItem5Count() {
		// With answer 2, Item5 leads to 284. With answer 1 it falls to 266, the same talk that
		// Item1 reaches from this start.
		Assert.Equal(284, presentItem5AfterQuestion255("2"));
		Assert.Equal(266, presentItem5AfterQuestion255("1"));
	}

	[Fact]
	public void findingThePointGainsAndMissingItLoses() {
		Play.save(89);
		// Power is set after save and before boot so the resumed gauges start at 0.5.
		PlayerPrefs.SetFloat("Power", 0.5f);
		Play.boot("Stg4");
		Play.tap("onClickTalk");
		Play.openFile();
		Play.tap("onClickIcon", "Item9");
		Play.tap("onClickUse");
		Assert.Equal(120, Play.talk());
		Assert.True(Play.shown("WrongModeBg(Clone)"));
		UISprite uisOk = GameObject.Find("WrongModeTap").GetComponent<UISprite>();
		Assert.False(uisOk.enabled);
		Play.tap("onClickWrongPoint");
		Assert.True(uisOk.enabled);
		Play.tap("onClickWrongBg");
		// Tapping the background does not close the screen. Only onClickWrongOk does, after which
		// the talk moves to 131 and UseItem9 is saved.
		Assert.True(Play.shown("WrongModeBg(Clone)"));
		Play.tap("onClickWrongOk");
		Assert.False(Play.shown("WrongModeBg(Clone)"));
		Assert.Equal(131, Play.talk());
		Assert.True(PlayerPrefs.GetInt("UseItem9") == 1);
		Play.taps(8);
		Play.tap("onClickAnswer", "1");
		Play.taps(3);
		Assert.Equal(253, Play.talk());
		// From the 0.5 start, the hidden gauge ends at 0.8 by talk 253.
		Assert.Equal(0.8f, Play.hidden(), 3);

		Play.start("Stg7", 111);
		Assert.True(Play.shown("WrongModeBg(Clone)"));
		Play.tap("onClickWrongOk");
		// This resume opens straight into the wrong-point screen. Here OK is tapped before the
		// background, and the talk moves to 207.
		Play.tap("onClickWrongBg");
		Assert.Equal(207, Play.talk());
		Play.taps(2);
		Assert.Equal(0.95f, Play.hidden(), 3);
	}
}
