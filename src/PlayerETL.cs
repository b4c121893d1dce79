/*
 * Builds, per hero job, the event timelines for the basic attack and two skills, and forwards
 * playback to them. The constructor sets the basic attack through ChangeAttack with no costume,
 * then fills both skill timelines; ChangeAttack can later swap only the basic attack, and the
 * UpdateTrack methods pass a time window to the matching skill timeline.
 */
using UnityEngine;

// 영웅 직업별 애니메이션 타임라인 (Attack_01, Skill_01, Skill_02).
// 프레임이 부르는 함수는 ProgressPlayerController 의 ef* 함수들이다:
//  efAttackNormal(Param1 = 배율, Param2 = "true" 면 모션 끊기, Param4 = "1"/"2" 스킬 1/2 의 위력, Param5 = 타격 이펙트)
//  efStartBlast(Param1 = 발사체, Param2 = 딜레이, Param3 = 속도, Param4 = 0 일반/1 스킬1/2 스킬2, Param5 = "true" 면 추적)
//  efSetAirBorne(Param1 = 몬스터 슬롯, Param2 = 띄우는 힘), efWideRangeSkill(Param5 = "PlayersHeal" 면 전체 회복)
//  efSetTrail(Param1 = "true"/"false"), efShakeCamera(Param1 = 세기, Param2 = 시간), efSetVFX(Param1 = 이펙트)
public class PlayerETL
{
	public EventTimeLine etlAttack;
	public EventTimeLine etlSkill01;
	public EventTimeLine etlSkill02;

	public bool isSkill01Null
	{
		get { return etlSkill01 == null; }
	}

	public bool isSkill02Null
	{
		get { return etlSkill02 == null; }
	}

	public PlayerETL(ProgressPlayerJob _job)
	{
		// Costume -1 matches none of the archer cases, so the plain arrow is used.
		ChangeAttack(_job, -1);

		// A job outside the four cases leaves both skill timelines null, which isSkill01Null and
		// isSkill02Null report.
		switch (_job)
		{
		case ProgressPlayerJob.Sword:
			// Sword skill 1 turns the trail on, lands one blow at 40% with Param2 "true" and
			// Param4 "1", shakes the camera lightly, then turns the trail off.
			etlSkill01 = new EventTimeLine(new EventFrame(0.1f, "efSetTrail", "true"),
			                               new EventFrame(0.4f, "efAttackNormal", "1", "true", "", "1"),
			                               new EventFrame(0.45f, "efShakeCamera", "0.3", "0.2"),
			                               new EventFrame(0.8f, "efSetTrail", "false"));
			etlSkill02 = new EventTimeLine(new EventFrame(0.1f, "efSetVFX", "VFX_GoldenSword"),
			                               new EventFrame(0.1f, "efSetTrail", "true"),
			                               new EventFrame(0.5f, "efAttackNormal", "1", "true", "", "2"),
			                               new EventFrame(0.55f, "efShakeCamera", "0.6", "0.3"),
			                               new EventFrame(0.85f, "efSetTrail", "false"));
			break;

		case ProgressPlayerJob.Lancer:
			etlSkill01 = new EventTimeLine(new EventFrame(0.35f, "efAttackNormal", "1", "true", "", "1"),
			                               new EventFrame(0.4f, "efShakeCamera", "0.3", "0.2"));
			// The three efSetAirBorne frames share one time, 0.4, each naming a different monster
			// slot 0 to 2 with force 3.
			etlSkill02 = new EventTimeLine(new EventFrame(0.4f, "efSetAirBorne", "0", "3"),
			                               new EventFrame(0.4f, "efSetAirBorne", "1", "3"),
			                               new EventFrame(0.4f, "efSetAirBorne", "2", "3"),
			                               new EventFrame(0.45f, "efShakeCamera", "0.6", "0.3"));
			break;

		case ProgressPlayerJob.Archer:
			// Archer skills reuse the arrow with speed 18 and homing, differing only in frame time
			// and the "1" or "2" id.
			etlSkill01 = new EventTimeLine(new EventFrame(0.4f, "efStartBlast", "VFX_Arrow", "0", "18", "1", "true"));
			etlSkill02 = new EventTimeLine(new EventFrame(0.45f, "efStartBlast", "VFX_Arrow", "0", "18", "2", "true"));
			break;

		case ProgressPlayerJob.Magician:
			etlSkill01 = new EventTimeLine(new EventFrame(0.4f, "efStartBlast", "VFX_MagicBall", "0", "10", "1", "true"));
			// Magician skill 2 fires no projectile; its PlayersHeal tag asks efWideRangeSkill for
			// the group heal.
			etlSkill02 = new EventTimeLine(new EventFrame(0.5f, "efWideRangeSkill", "VFX_Heal01", "", "", "", "PlayersHeal"));
			break;
		}
	}

	// 기본 공격: 코스튬에 따라 궁수의 발사체가 바뀐다 (4 물방울, 5 황금 대포알, 7 유령탄; 맞을 때의 이펙트는 BlasterHit 이 고른다)
	public void ChangeAttack(ProgressPlayerJob _job, int _costume)
	{
		switch (_job)
		{
		case ProgressPlayerJob.Sword:
			etlAttack = new EventTimeLine(new EventFrame(0.15f, "efSetTrail", "true"),
			                              new EventFrame(0.4f, "efAttackNormal", "1"),
			                              new EventFrame(0.7f, "efSetTrail", "false"));
			break;

		case ProgressPlayerJob.Lancer:
			etlAttack = new EventTimeLine(new EventFrame(0.15f, "efSetTrail", "true"),
			                              new EventFrame(0.45f, "efAttackNormal", "1"),
			                              new EventFrame(0.7f, "efSetTrail", "false"));
			break;

		case ProgressPlayerJob.Archer:
			string blaster = "VFX_Arrow";
			// Costume 5, for example, swaps the projectile to VFX_GoldenCannonBullet; any other
			// value keeps VFX_Arrow.
			if (_costume == 4)
				blaster = "VFX_WaterBall";
			else if (_costume == 5)
				blaster = "VFX_GoldenCannonBullet";
			else if (_costume == 7)
				blaster = "VFX_GhostShot";
			etlAttack = new EventTimeLine(new EventFrame(0.45f, "efStartBlast", blaster, "0", "18", "0", "true"));
			break;

		case ProgressPlayerJob.Magician:
			etlAttack = new EventTimeLine(new EventFrame(0.45f, "efStartBlast", "VFX_MagicBall", "0", "12", "0", "true"));
			break;
		}
	}

	/// <summary>
	/// The window from _prevTime to _nowTime is handed on unchanged to the skill timeline.
	/// </summary>
	public void UpdateTrackSkill01(GameObject _target, float _prevTime, float _nowTime)
	{
		etlSkill01.UpdateTrack(_target, _prevTime, _nowTime);
	}

	public void UpdateTrackSkill02(GameObject _target, float _prevTime, float _nowTime)
	{
		etlSkill02.UpdateTrack(_target, _prevTime, _nowTime);
	}
}
