// 게임 진행 상태 (ProgressManager.FixedUpdate 의 상태 머신)
public enum ProgressGameState
{
	eNone,
	eInitGame,
	eBattle,
	eGotoNextMonster,
	eEventAuto,
	eDialog,
	eTutorial,
	eTutorialDialog,
	eWining,
	eGameOver,
	eAcending,
	eWaitSelection
}
