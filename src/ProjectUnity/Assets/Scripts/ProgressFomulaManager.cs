/*
 * Stateless balance formulas: player HP and attack, monster stats, gold per kill, level-up cost,
 * generic cost curves, cube rewards and summon cost. Most are exponential in level with fixed
 * bases and multipliers.
 */
using UnityEngine;

public static class ProgressFomulaManager
{
	/// <summary>
	/// bonus_level uses integer division, capped at 20, so _additionalRatio runs 1 to 11. The
	/// passive term adds floor(level/100) * _passiveRatio only from level 100. For level 100, ratio
	/// 1 and passive 0.1, that is 1.042^99 * 250 * 3 * 1.1.
	/// </summary>
	public static double calculateBaseHP( int _level, double _ratio, double _passiveRatio )
	{
		int bonus_level = System.Math.Min( 20, _level / 25 );
		double _additionalRatio = 1 + ( bonus_level * 0.5 );

		double _curPass = 1.0f;

		if (_passiveRatio > 0) {
			if( _level >= 100 )
				_curPass += ( System.Math.Floor( (double) _level / 100) ) * _passiveRatio;
		}		

		return System.Math.Pow (1.042, (_level - 1)) * 250 * _ratio * _additionalRatio * _curPass;
	}
	
	/// <summary>
	/// Same bonus and passive rules as calculateBaseHP, with base 1.04 and scale 30.
	/// </summary>
	public static double calculateBaseAttack( int _level, double _ratio, double _passiveRatio )
	{
		int bonus_level = System.Math.Min( 20, _level / 25 );
		double _additionalRatio = 1 + ( bonus_level * 0.5 );

		double _curPass = 1.0f;

		if (_passiveRatio > 0) {
			if( _level >= 100 )
				_curPass += ( System.Math.Floor( (double) _level / 100) ) * _passiveRatio;
		}		


		return System.Math.Pow (1.04, (_level - 1)) * 30 * _ratio * _additionalRatio * _curPass;
	}
	
	/// <summary>
	/// Adds 0.05 per 50 levels; level 120 gives 1.1, and the cap of 3 is reached at level 2000.
	/// </summary>
	public static double GetMonsterAttackCooltime( int _level )
	{
		double calulatedCooltime = 1.0f;
		
		calulatedCooltime += (System.Math.Floor ((double)_level / 50)) * 0.05;

		if (calulatedCooltime >= 3.0f)
			calulatedCooltime = 3.0f;

		return calulatedCooltime;
	}

	/// 몬스터 체력 계산식
	public static double calculateBaseHP_Monster(int _level, bool _isBoss)
	{
		// 보스라면 10배 강화
		if( _isBoss == true )
		{
			// (_level - 1) / 1.6 is floating-point division, so the exponent grows smoothly; level
			// 1 gives 100, or 1000 for a boss.
			return System.Math.Pow (1.14, (_level - 1) / 1.6 ) * 100 * 10;
		}
		return System.Math.Pow (1.14, (_level - 1) / 1.6 ) * 100;
	}
	
	/// 몬스터 공격력 계산식
	public static double calculateBaseAttack_Monster(int _level, bool _isBoss)
	{
		// 보스라면 2.5배 강화
		if( _isBoss == true )
		{
			return System.Math.Pow (1.135, (_level - 1) / 1.6 ) * 7 * 2.5;
		}
		return System.Math.Pow (1.135, (_level - 1) / 1.6 ) * 7;
	}


	/// 몬스터 1마리 제압시 골드 보상
	public static double calculateGainGoldDestroyMonster(int _monsterLevel, bool _isBoss = false)
	{
		// 보스라면 12배 강화
		if( _isBoss == true )
		{
			return System.Math.Pow (1.085d, (_monsterLevel - 1) / 1.5 ) * 30 * 12;
		}
		return System.Math.Pow (1.085d, (_monsterLevel - 1) / 1.5 ) * 30;
	}
	
	
	
	
	/// 플레이어 레벨업 비용 계산식
	public static double calculatePlayerLevelCost(int _nextLevel, double _ratio )
	{
		// target레벨이 1이면 1레벨로 가는데 필요한 돈
		return System.Math.Ceiling (System.Math.Pow (1.08d, (_nextLevel - 2) / 1.65 ) * 20 * _ratio );
	}
	
	
	// ==================================================================================
	public static double calculateFomulaValue( double _baseCost, int _fomulaType, int _DestLevel, double _ratio = 1.4 )
	{
		// 0은 상수
		if( _fomulaType == 0 )
		{
			return _baseCost;
		}
		// 1은 1차식
		if( _fomulaType == 1 )
		{
			return _baseCost * (_DestLevel);
		}
		
		// 이외는 지수식
		double tmpResult = _baseCost;
		int tmpLevel = _DestLevel;
		while (tmpLevel > 1) {
			tmpResult *= _ratio;		
			tmpLevel--;
		}

		return tmpResult;
	}
	
	public static double calculateGainCube_ClearStage (int _curStage)
	{
		if (_curStage < 100)	{
			return 0;
		}
		
		if ((_curStage % 10) != 0)	{
			return 0;
		}

		if (_curStage == 100) {
			return 20;
		}

		// The exponent is integer division; stage 110 gives 1.11^2 + 5, about 6.23, and stage 115
		// gives the same value.
		return System.Math.Pow(1.11f, ( _curStage - 100 ) / 5 ) + 5;
	}

	/// <summary>
	/// 30 doubled once per count: 3 gives 240, and 0 or a negative count gives 30.
	/// </summary>
	public static double calculateCostSummonOoparts(int _curCount)
	{
		double returnValue = 30;

		while (_curCount > 0) {
			returnValue *= 2;
			_curCount--;
		}

		return returnValue;
	}
}
