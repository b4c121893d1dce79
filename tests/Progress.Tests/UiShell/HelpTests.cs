using UnityEngine;
using Xunit;

// How to play: five pages, "Next" pages on and closes the help after the last; Japanese shows its own texts.
public class HelpTests : UiShellTest
{
	[Fact]
	public void NextPagesThroughFivePagesThenCloses()
	{
		StartGame();
		Tap("OptionButton");
		Tap("UI Root/Option/Grid/22");
		HelpPopup help = Popup<HelpPopup>();
		Assert.Equal(("How To Play", "Next"), (help.titleLabel.text, help.closeLabel.text));
		Assert.Equal(("1/5", "About Gold"), (help.pageLabel.text, help.smallTitleLabel.text));
		// Index 2 of locals is English here; 1 is Japanese and 0 Korean.
		Assert.True(help.locals[2].pages[0].activeSelf);
		Assert.Equal(new HelpLang().en[0], help.locals[2].pages[0].GetComponent<UILabel>().text);
		Assert.Equal(new HelpLang().en[1], help.locals[2].pages[0].transform.Find("Gold").GetComponent<UILabel>().text);
		// Four taps move from page 2 to page 5.
		for (int page = 2; page <= 5; page++) { Tap("Next"); Assert.NotEmpty(help.locals[2].pages[page - 1].GetComponent<UILabel>().text); }
		Assert.Equal(("5/5", "About the notation of numbers"), (help.pageLabel.text, help.smallTitleLabel.text));
		Assert.True(help.locals[2].pages[4].activeSelf);
		Assert.False(help.locals[2].pages[3].activeSelf);
		// Next on the last page closes the help.
		Tap("Next");
		Assert.False(ProgressPopupManager.instance.bOpenedPopup);

		help = OpenIn(GameLanguege.jp);
		Assert.Equal(("しくじり勇者の遊び方", "ゴールドについて"), (help.titleLabel.text, help.smallTitleLabel.text));
		Assert.Equal(new HelpLang().jp[1], help.locals[1].pages[0].transform.Find("Gold").GetComponent<UILabel>().text);
		for (int page = 2; page <= 5; page++) { Tap("Next"); Assert.NotEmpty(help.locals[1].pages[page - 1].GetComponent<UILabel>().text); }
		// The fifth Japanese page shows jp[2].
		Assert.Equal(new HelpLang().jp[2], help.locals[1].pages[4].GetComponent<UILabel>().text);   // the third Japanese text
		Tap("Next");

		help = OpenIn(GameLanguege.kr);   // Korean: five texts of its own
		for (int page = 1; page <= 5; page++) { Assert.NotEmpty(help.locals[0].pages[page - 1].GetComponent<UILabel>().text); Tap("Next"); }
		Assert.Empty(StandInHost.Exceptions);
	}

	// The help popup opened again after the language is changed.
	static HelpPopup OpenIn(GameLanguege lang)
	{
		ProgressGlobalData.instance.ChangeLang(lang);
		ProgressPopupManager.instance.OpenPopup("Progress Help Popup", string.Empty, string.Empty, null, string.Empty, string.Empty, true);
		StandInHost.RunFrames(2);
		return Popup<HelpPopup>();
	}
}
