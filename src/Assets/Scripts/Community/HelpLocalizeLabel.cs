/*
 * Shows one localized help message on a UILabel. HelpLang holds matching Japanese and English
 * message arrays, and HelpLocalizeLabel picks the entry at its index once, in Start, based on the
 * global language setting.
 */
using UnityEngine;

[System.Serializable]
public class HelpLang
{
	public string[] jp = {"こんにちは！エイダーです。\n何かわからないことがあれば、いつでもここに来て下さいね♪",
		"それでは一番の基本となるゴールド         について\u0003\u0003\n説明をしますね。",
		"何も寂しかったわけじゃないぞ。\n私は基本的に大人の魅力で世の中の女性にはモテモテで\n困っているくらいであって、君たち全員がどっかにいったから\nといって寂しいとかそういう子どもっぽい・・・\n\nなぬ？スペースがもったいないとな！\nうぬぬ・・・いたしかなたし・・・\n\nでは、私からはこの世界で使われる\n数字の桁数の省略表記法を教えよう。"};
	
	public string[] en = {"Hello! It is Ada.\nIf there is something you do not understand something, please come here at any time♪",
		"Let's explain about the most basic gold.",
		"It's not like I was lonely or anything.\nThanks to my grown-up charm I am so popular with the ladies of this world\nthat it's a real bother, so just because all of you went off somewhere\ndoesn't mean I was lonely, that would be so childish...\n\nWhat? I'm wasting space?!\nUgh... it can't be helped...\n\nThen let me teach you how the digits of\nthe numbers used in this world are written in short."};
}

public class HelpLocalizeLabel : MonoBehaviour {
	public UILabel 				descs;
	/// <summary>
	/// Position in both arrays. With the three entries each array holds, valid values are 0 to 2;
	/// any other value throws when GetLang indexes the array.
	/// </summary>
	public int					index;
	private HelpLang			lang = new HelpLang();
	
	void Start () {
		// Falls back to a UILabel on the same GameObject when none was assigned.
		if(descs == null)
			descs = GetComponent<UILabel>();

		// The text is set only once, so a later language change has no effect until GetLang is
		// applied again.
		descs.text = GetLang();
	}
	
	void Update () {

	}

	public string GetLang()
	{
		// Any language other than jp gets the English array.
		return (ProgressGlobalData.instance.lang == GameLanguege.jp) ? lang.jp[index] : lang.en[index];
	}
}
