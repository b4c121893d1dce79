using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The two libraries: MBlowfish (on the BlowFishCS replacement) and the MLib tab control.
public class LibraryTests : GameTest
{
	[Fact]
	public void MBlowfishEncryptsAndDecrypts()
	{
		byte[] secret = MBlowfish.Encrypt_ECB("Nemo Heroes", "progress-key");
		// 11 bytes plus 5 zero bytes make two blocks, 16 bytes.
		Assert.Equal(16, secret.Length);   // zero-padded to whole 8-byte blocks
		Assert.NotEqual("Nemo Heroes", System.Text.Encoding.UTF8.GetString(secret, 0, 11));
		// TrimEnd strips the padding, so trailing '\0' characters in a plaintext would be lost
		// too.
		Assert.Equal("Nemo Heroes", MBlowfish.Decrypt_ECB(secret, "progress-key").TrimEnd('\0'));
		// A wrong key gives other text, not an exception.
		Assert.NotEqual("Nemo Heroes", MBlowfish.Decrypt_ECB(secret, "other-key").TrimEnd('\0'));

		// Blowfish's published vector: an all-zero key and block give 4EF997456198DD78
		string zeros = new string('\0', 8);
		Assert.Equal("4EF997456198DD78", Convert.ToHexString(MBlowfish.Encrypt_ECB(zeros, zeros)));
	}

	[Fact]
	public void MTabMakesItemsAndCallsBackWithTheClickedNumber()
	{
		MTab tab = Tabs(new MTabOption(), true);   // both options in use, as the game's tabs have them
		var clicked = new List<int>();

		tab.Init(3, page => clicked.Add(page), new[] { "Heroes", "Items", "Shop" });   // items from "MLib/MTab Item Prefab"
		// One frame runs before the items are read.
		StandInHost.RunFrames(1);

		Assert.Equal(3, tab.grid.transform.childCount);
		// Items are named by their index in two digits, the same names OpenTab taps in the main
		// menu.
		Assert.Equal("01", tab.GetItem(1).name);
		Assert.Equal("Items", tab.GetItem(1).label.text);
		Assert.True(tab.GetItem(0).isSelected);   // option.selectTabNumber

		tab.GetItem(2).button.StandInClick();
		// The callback gets the zero-based index of the clicked tab.
		Assert.Equal(new[] { 2 }, clicked);
		Assert.Equal(2, tab.selectPage);
		Assert.False(tab.GetItem(0).isSelected);

		// a disabled tab turns gray and ignores clicks (the main menu's locked tabs)
		tab.SetEnabled(1, false);
		Assert.Equal(Color.gray, tab.GetItem(1).label.color);
		tab.GetItem(1).button.StandInClick();
		// The list is still just 2: the disabled tab did not call back.
		Assert.Equal(new[] { 2 }, clicked);

		// -1 selects no tab at all.
		tab.selectPage = -1;   // the main menu closes its page so
		Assert.False(tab.GetItem(2).isSelected);
		Assert.Empty(StandInHost.Exceptions);
	}

	[Fact]
	public void MTabTakesItsCallbackAfterInitAndFitsItsCells()
	{
		// options not in use, the callback set after Init as the comments advise
		MTab tab = Tabs(new MTabOption { screenW = 100, cellMarginX = 5 }, false);
		var clicked = new List<int>();
		// A null callback is accepted at Init; SetCallback supplies it later.
		tab.Init(3, null, new[] { "Heroes", "Items", "Shop" });
		tab.SetCallback(page => clicked.Add(page));
		tab.GetItem(2).button.StandInClick();
		Assert.Equal(new[] { 2 }, clicked);
		Assert.Equal(2, tab.selectPage);
		// (100 − 4 × 5) / 3 = 26.67, which becomes 26.
		Assert.Equal(26, tab.GetItem(0).width);   // (100 - 4 margins of 5) / 3 tabs

		tab = Tabs(new MTabOption { maxPerLine = 4 }, true);   // three tabs on one line of four: the line takes the height
		tab.Init(3, null, new[] { "Heroes", "Items", "Shop" });
		Assert.Equal(60, tab.GetItem(0).height);

		tab = Tabs(new MTabOption { arrangement = UIGrid.Arrangement.Vertical }, true);
		tab.Init(3, null, new[] { "Heroes", "Items", "Shop" });
		tab.gameObject.SetActive(false);
		tab.gameObject.SetActive(true);   // re-enabled: the items keep the cell width
		Assert.Equal(100, tab.GetItem(1).width);
		Assert.Empty(StandInHost.Exceptions);
	}

	static MTab Tabs(MTabOption option, bool useOptions)
	{
		var go = new GameObject("Tabs");
		go.AddComponent<UIPanel>();
		MTab tab = go.AddComponent<MTab>();
		// The grid sits on a child of the tab's object, under the UIPanel.
		tab.grid = NGUITools.AddChild(go).AddComponent<UIGrid>();
		tab.option = option;
		// isUse decides whether the select and deselect options are applied to the items at all.
		tab.selectOption = new MTabItemOption { isUse = useOptions };
		tab.deselectOption = new MTabItemOption { isUse = useOptions };
		return tab;
	}
}
