/*
 * Plays the game until a monster falls, then checks that the HUD labels mirror the global data and
 * the monster manager, each value formatted through NumberConverter. It then changes the
 * currencies directly, spawns a damage number and shows two toasts, checking their text, their
 * position and their fade-out.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The HUD follows the game: wallet labels, the stage, the monsters' HP, the gold floater, damage numbers, toasts.
public class HudTests : UiShellTest
{
	[Fact]
	public void LabelsAndToastsFollowTheGamesValues()
	{
		ProgressManager pm = StartGame();
		ProgressUIManager ui = pm.uiManager;
		ProgressGlobalData data = ProgressGlobalData.instance;
		Assert.Equal("1/10", ui.labelStageProgress.text);
		Assert.Equal(ProgressStringSet.instance.GetString(185), ui.labelStageName.text);
		Assert.Equal($"{NumberConverter.Convert(pm.monsterManager.totalHP_Max)}/{NumberConverter.Convert(pm.monsterManager.totalHP_Max)}", ui.labelMonsterHP.text);

		double gold = data.curHasGold;
		// PlayUntil stops as soon as the gold rises, so the floater checked below holds the gain
		// up to that point.
		Assert.True(PlayUntil(() => data.curHasGold > gold, 30f));   // the first monster falls
		StandInHost.RunFrames(1);
		Assert.Equal(NumberConverter.Convert(data.curHasGold), ui.labelGold.text);
		// The floater is taken as the last label, in hierarchy order, under the gold label.
		UILabel floater = ui.labelGold.GetComponentsInChildren<UILabel>().Last();
		Assert.Equal("+" + NumberConverter.Convert(data.curHasGold - gold), floater.text);
		Assert.Equal($"{NumberConverter.Convert(pm.monsterManager.totalHP_Cur)}/{NumberConverter.Convert(pm.monsterManager.totalHP_Max)}", ui.labelMonsterHP.text);
		// The HP gauge is the ratio of current to maximum HP, cast to float. For example, 750 of
		// 1000 gives 0.75.
		Assert.Equal((float)(pm.monsterManager.totalHP_Cur / pm.monsterManager.totalHP_Max), ui.sliderHPGauge.value);

		data.ChangeCash(1234);
		data.ChangeNyanco(56789);
		Assert.Equal((NumberConverter.Convert(data.curHasCash), NumberConverter.Convert(data.curHasNyanco)), (ui.labelCash.text, ui.labelNyanCo.text));

		ui.SetDamageText(4321, pm.playerCharacters[0].transform.position, true);
		ControlDamageText damage = Object.FindObjectsOfType<ControlDamageText>().Last();
		// The call made with true gives a damage label at scale 1.5.
		Assert.Equal((NumberConverter.Convert(4321), 1.5f), (damage.label.text, damage.transform.localScale.x));

		pm.ShowToastMessage("hello");
		// Without a position argument the toast sits at y -525. Passing 1 moves it up to 450.
		Assert.Equal(("hello", -525f), (LastToast().labelDesc.text, LastToast().transform.localPosition.y));
		pm.ShowToastMessage("up there", 1);
		Assert.Equal(("up there", 450f), (LastToast().labelDesc.text, LastToast().transform.localPosition.y));
		Assert.True(LastToast().GetComponent<TweenAlpha>().enabled);
		StandInHost.RunSeconds(3);
		Assert.Empty(Object.FindObjectsOfType<ProgressToastMessageController>());   // gone a few seconds later
		Assert.Empty(StandInHost.Exceptions);
	}
}
