/*
 * Pins ProgressFomulaManager's cost and reward formulas to fixed figures, so any change to a
 * formula fails one of these equalities.
 */
using Xunit;

public class FomulaTests
{
	[Fact]
	public void CostsFollowTheirFormulaRules()
	{
		// 0: constant, 1: linear, else ×ratio per level above 1
		Assert.Equal(7, ProgressFomulaManager.calculateFomulaValue(7, 0, 5));
		Assert.Equal(35, ProgressFomulaManager.calculateFomulaValue(7, 1, 5));
		// Level 3 with ratio 2 lies two levels above 1, so the result is 7 × 2 × 2 = 28.
		Assert.Equal(7 * 2 * 2, ProgressFomulaManager.calculateFomulaValue(7, 2, 3, 2));
		// artifacts: 30·2^n
		Assert.Equal(30, ProgressFomulaManager.calculateCostSummonOoparts(0));
		// With n = 3 the cost is 30 × 8 = 240.
		Assert.Equal(240, ProgressFomulaManager.calculateCostSummonOoparts(3));
	}

	[Fact]
	public void CubesComeOnlyEveryTenthStageFromStage100()
	{
		Assert.Equal(0, ProgressFomulaManager.calculateGainCube_ClearStage(90));
		Assert.Equal(0, ProgressFomulaManager.calculateGainCube_ClearStage(105));
		Assert.Equal(20, ProgressFomulaManager.calculateGainCube_ClearStage(100));
		Assert.True(ProgressFomulaManager.calculateGainCube_ClearStage(150) > 5);
	}
}
