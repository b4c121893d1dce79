using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

// The material screens: storage, crafting, material boxes, material gifts.
public class MaterialTests : GameTest
{
	// The game scene as the example builds it, its first frames run.
	static ProgressManager World()
	{
		// Scenes are registered before the game scene is loaded by name, and the two frames let
		// its start-up code run before ProgressManager.instance is read.
		Program.RegisterScenes();
		StandInHost.LoadScene(GameScene.Name);
		StandInHost.RunFrames(2);
		return ProgressManager.instance;
	}

	/// <summary>
	/// Reads the label of the last toast controller that FindObjectsOfType returns; when several
	/// toasts exist, which one that is depends on the search order.
	/// </summary>
	static string Toast() => Object.FindObjectsOfType<ProgressToastMessageController>().Last().labelDesc.text;
	static string Str(int i) => ProgressStringSet.instance.GetString(i);

	static MaterialPopup OpenStorage(ProgressManager pm)
	{
		// One frame is run after opening so the popup exists and has filled its grid before it is
		// searched for.
		pm.uiManager.OpenMaterialPopup();
		StandInHost.RunFrames(1);
		return Object.FindObjectOfType<MaterialPopup>();
	}

	/// <summary>
	/// Single throws unless exactly one slot has that index, so a missing or duplicated slot fails
	/// the test here.
	/// </summary>
	static ProgressMaterialSlot Slot(MaterialPopup popup, int index) =>
		popup.materialGrid.GetComponentsInChildren<ProgressMaterialSlot>().Single(s => s.thisIndex == index);

	[Fact]
	public void MaterialStorageShowsCountsAndRunsItsTutorialOnce()
	{
		StandInHost.SystemLanguage = SystemLanguage.Korean;   // tutorials run for kr and jp
		ObscuredPrefs.SetBool("is_tutorial", false);           // the opening tutorial is done
		ObscuredPrefs.SetInt("tutorial_page", 13);
		// Only material 3 is seeded, so slot 3 shows x7 while slot 1 stays at x0; no box is
		// seeded, so the box label reads X0, with an upper-case X unlike the slots.
		ObscuredPrefs.SetInt("material3_count", 7);
		var pm = World();

		MaterialPopup popup = OpenStorage(pm);
		Assert.Equal(13, popup.materialGrid.transform.childCount);
		Assert.Equal("x7", Slot(popup, 3).countLabel.text);
		Assert.Equal("x0", Slot(popup, 1).countLabel.text);
		Assert.Equal("X0", popup.labelRemainBox.text);
		Assert.False(popup.buttonMakeMaterial.activeSelf);   // material 1 cannot be crafted

		// Clicking slot 3 records index 3, shows the make button and turns on only that slot's
		// selector.
		Slot(popup, 3).GetComponent<UIButton>().StandInClick();
		Assert.Equal(3, popup.selectedIndex);
		Assert.True(popup.buttonMakeMaterial.activeSelf);
		Assert.True(Slot(popup, 3).objectSelector.activeSelf);
		Assert.False(Slot(popup, 1).objectSelector.activeSelf);

		// first open: the material tutorial (dialog 29); when its dialog ends the game goes on and it is done for good
		Assert.Equal(301, pm.tutorialManager.tutorialSubPage);
		Assert.Equal(ProgressGameState.eTutorialDialog, pm.gameState);
		// RunUntil returns false if the dialog box is not shown within 2 seconds, which fails the
		// test before Skip is looked for.
		Assert.True(StandInHost.RunUntil(() => pm.dialogManager.objDialogBox.activeSelf, 2f));
		Program.FindButton("Skip").StandInClick();
		StandInHost.RunFrames(2);
		// The defaults of true and -1 make these asserts pass only if false and 0 were actually
		// saved.
		Assert.False(ObscuredPrefs.GetBool("is_material_tutorial", true));
		Assert.Equal(0, ObscuredPrefs.GetInt("tutorial_sub_page", -1));
		Assert.NotEqual(ProgressGameState.eTutorialDialog, pm.gameState);

		popup.closeButton.StandInClick();
		StandInHost.RunFrames(1);
		// A second opening must neither restart the sub-page nor show a dialog.
		OpenStorage(pm);
		Assert.Equal(0, pm.tutorialManager.tutorialSubPage);
		Assert.False(pm.dialogManager.isActiveDialog());
		Assert.Empty(StandInHost.Exceptions);
	}

	[Fact]
	public void CraftingTakesTheTableCostAndRefusesTooFew()
	{
		// 30 of material 1 and 250 crystals cover exactly one craft at 30 and 100, leaving 0 and
		// 150.
		ObscuredPrefs.SetInt("material1_count", 30);
		ObscuredPrefs.SetDouble("cur_has_cash", 250);
		var pm = World();
		MaterialPopup storage = OpenStorage(pm);
		Slot(storage, 2).GetComponent<UIButton>().StandInClick();
		Assert.Equal("Copper Ore", storage.labelSelectedName.text);

		storage.buttonMakeMaterial.GetComponent<UIButton>().StandInClick();
		StandInHost.RunFrames(1);
		var make = Object.FindObjectOfType<MakeMaterialPopup>();
		Assert.Equal("X30", make.labelSrcMaterial_NeedCount.text);   // row 2: 30 of material 1 for 100 crystals
		Assert.Equal("100", make.labelNeedCash.text);
		Assert.Equal("Iron Ore needed", make.labelSrcMaterial_Title.text);

		UIButton makeButton = make.groupButton.GetComponentInChildren<UIButton>();
		makeButton.StandInClick();
		Assert.False(make.groupButton.activeSelf);
		// Checking at 1 second and again at 2.1 brackets the making time: the count must not rise
		// early and must have risen by then.
		StandInHost.RunSeconds(1f);
		Assert.Equal(0, ProgressGlobalData.instance.GetMaterialCount(2));   // 2 seconds of making
		StandInHost.RunSeconds(1.1f);
		Assert.Equal(1, ObscuredPrefs.GetInt("material2_count"));
		Assert.Equal(0, ObscuredPrefs.GetInt("material1_count"));
		Assert.Equal(150, ObscuredPrefs.GetDouble("cur_has_cash"));
		Assert.Equal("1", make.labelTargetMaterial_Count.text);
		Assert.True(make.groupButton.activeSelf);

		makeButton.StandInClick();   // 0 of 30 left: refused
		Assert.Equal(Str(493), Toast());
		// Running 2.5 seconds after the refusal shows that no making started: the count stays 1
		// and the crystals stay 150.
		StandInHost.RunSeconds(2.5f);
		Assert.Equal(1, ProgressGlobalData.instance.GetMaterialCount(2));
		Assert.Equal(150, ProgressGlobalData.instance.curHasCash);

		// closing the make popup refreshes the storage below
		make.closeButton.StandInClick();
		StandInHost.RunFrames(1);
		Assert.Equal("x1", Slot(storage, 2).countLabel.text);
		Assert.Equal("x0", Slot(storage, 1).countLabel.text);
		Assert.Empty(StandInHost.Exceptions);
	}

	[Fact]
	public void AMaterialBoxGivesFourRewardsByTheTable()
	{
		// One box is seeded, so the first Open Box click uses it and the later one finds none.
		ObscuredPrefs.SetInt("curHasMaterialBox", 1);
		var pm = World();
		MaterialPopup storage = OpenStorage(pm);
		double goldBefore = ProgressGlobalData.instance.curHasGold, cashBefore = ProgressGlobalData.instance.curHasCash;

		storage.transform.Find("Open Box").GetComponent<UIButton>().StandInClick();
		// The box is taken from the prefs and its label is updated at click time, before any frame
		// runs.
		Assert.Equal(0, ObscuredPrefs.GetInt("curHasMaterialBox"));
		Assert.Equal("X0", storage.labelRemainBox.text);
		StandInHost.RunFrames(1);
		var open = Object.FindObjectOfType<OpenMaterialBoxPopup>();
		var boxes = open.takenGrid.GetComponentsInChildren<ProgressTakenMaterialInfoBox>();
		Assert.Equal(4, boxes.Length);
		Assert.Equal(Str(437), open.descLabel.text);
		Assert.All(boxes, b => Assert.True(b.HiddenMark.gameObject.activeSelf));

		// each reward as shown is in the storage (everything started at 0)
		int materials = 0;
		var got = new System.Collections.Generic.Dictionary<string, double>();
		foreach (var b in boxes)
		{
			// A box with its title shown is a material keyed by name; any other is keyed by icon
			// sprite. Gold counts as 0 because its short notation can't be parsed, and its check
			// only needs gold to rise. Equal kinds are summed, so duplicates are compared as a
			// total.
			string kind = b.labelTitle.gameObject.activeSelf ? b.labelTitle.text : b.spriteIcon.spriteName;
			double n = kind == "Img_UI_Resource_Coin" ? 0 : double.Parse(b.labelCount.text.TrimStart('X', ' '));   // gold shows short notation
			got[kind] = (got.TryGetValue(kind, out var had) ? had : 0) + n;
			if (b.labelTitle.gameObject.activeSelf) { materials++; Assert.InRange(n, 2, 5); }
		}
		foreach (var (kind, n) in got)
		{
			if (kind == "Img_UI_Resource_Cash") Assert.Equal(cashBefore + n, ObscuredPrefs.GetDouble("cur_has_cash"));
			else if (kind == "Img_UI_Resource_NyangCo") Assert.Equal(n, ObscuredPrefs.GetDouble("cur_has_nyanco"));
			else if (kind == "Img_UI_Resource_Coin") Assert.True(ObscuredPrefs.GetDouble("cur_has_gold") > goldBefore);
			else
			{
				// Single needs each material name to be unique in the table; the row's index picks
				// the pref key.
				xmlMaterial row = ProgressGlobalData.instance.dbMaterial.Single(m => m.name == kind);
				Assert.InRange(row.index, 1, 13);
				Assert.Equal(n, ObscuredPrefs.GetInt($"material{row.index}_count"));
			}
		}

		StandInHost.RunSeconds(2.5f);   // revealed one by one
		Assert.All(boxes, b => Assert.False(b.HiddenMark.gameObject.activeSelf));
		Assert.True(open.GroupButtons.activeSelf);
		// The text follows how many of the four were materials: 3 or more give 433, 2 give 434, 1
		// gives 435 and none gives 436.
		Assert.Equal(Str(materials >= 3 ? 433 : materials == 2 ? 434 : materials == 1 ? 435 : 436), open.descLabel.text);

		open.transform.Find("Buttons/One More").GetComponent<UIButton>().StandInClick();   // no box left
		Assert.Equal(Str(438), Toast());
		open.transform.Find("Buttons/Close").GetComponent<UIButton>().StandInClick();
		StandInHost.RunFrames(1);
		Assert.Null(Object.FindObjectOfType<OpenMaterialBoxPopup>());
		// After the open popup closes, slot 1 must show the current count of material 1.
		Assert.Equal("x" + ProgressGlobalData.instance.GetMaterialCount(1), Slot(storage, 1).countLabel.text);

		storage.transform.Find("Open Box").GetComponent<UIButton>().StandInClick();   // none left: the shop's box page
		StandInHost.RunFrames(1);
		Assert.NotNull(Object.FindObjectOfType<MaterialBuyPopup>());
		Assert.Empty(StandInHost.Exceptions);
	}

	[Fact]
	public void MaterialGiftsReachTheStorage()
	{
		var pm = World();
		var gift = new GameObject("Gift").AddComponent<ProgressGiftBox>();
		// The gift is built outside any prefab, so its references are filled before Init writes
		// titleLabel.
		StandInHost.FillBlankReferences(gift.gameObject);
		// These arguments are expected to add 5 to material 3 and to put that material's name in
		// the title.
		gift.Init(1, "103", "for you", "5", "0", null, string.Empty);
		Assert.Equal("제작 재료: Silver Ore", gift.titleLabel.text);
		gift.Reward();
		Assert.Equal(5, ObscuredPrefs.GetInt("material3_count"));

		var box = new GameObject("Box Gift").AddComponent<ProgressGiftBox>();
		StandInHost.FillBlankReferences(box.gameObject);
		// The material-box prize type, passed as a string, makes Reward add 3 to
		// curHasMaterialBox, and the storage then shows X3.
		box.Init(2, ((int)ProgressPrizeType.MaterialBox).ToString(), "for you", "3", "0", null, string.Empty);
		box.Reward();
		Assert.Equal(3, ObscuredPrefs.GetInt("curHasMaterialBox"));
		Assert.Equal("X3", OpenStorage(pm).labelRemainBox.text);
		Assert.Empty(StandInHost.Exceptions);
	}
}
