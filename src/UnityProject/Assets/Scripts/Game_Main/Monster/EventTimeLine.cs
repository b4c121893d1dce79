using System;
using UnityEngine;

// 애니메이션에 맞춰 이벤트(데미지, 발사체, 이펙트...)를 보내는 타임라인.
// 컨트롤러가 매 프레임 (이전 비율, 현재 비율)로 UpdateTrack 을 부르면 그 사이의 프레임을 차례대로 보낸다.
[Serializable]
public class EventTimeLine
{
	public EventFrame[] eventTrack = new EventFrame[0];

	public EventTimeLine()
	{
	}

	public EventTimeLine(params EventFrame[] _frames)
	{
		eventTrack = _frames;
	}

	public bool isEmpty
	{
		get { return eventTrack == null || eventTrack.Length == 0; }
	}

	// [_prevTime, _nowTime) 안에 들어온 프레임을 보낸다. 처음 호출(_prevTime == 0)에서는 0 의 프레임도 나간다.
	public void UpdateTrack(GameObject _target, float _prevTime, float _nowTime)
	{
		for (int i = 0; i < eventTrack.Length; i++)
		{
			EventFrame frame = eventTrack[i];
			if (frame.time >= _prevTime && frame.time < _nowTime)
			{
				_target.SendMessage(frame.FunctionName, frame);
			}
		}
	}

	// 몬스터의 공격/스킬 타임라인: 프리팹에 지정되지 않은 몬스터는 공격 속성으로 정한다.
	//  Physical        : 근접 타격 (efAttackNormal, Param1 = 공격력 배율)
	//  PhysicalBlaster : 탄환 발사 (efStartBlast, Param1 = 발사체 이펙트, Param2 = 딜레이, Param3 = 속도, Param4 = 번호, Param5 = 추적)
	//  Magic           : 마법탄 발사
	public static EventTimeLine ForMonster(ProgressAttackAttribute _attribute, bool _isSkill)
	{
		switch (_attribute)
		{
		case ProgressAttackAttribute.PhysicalBlaster:
			if (_isSkill)
			{
				return new EventTimeLine(new EventFrame(0.35f, "efStartBlast", "VFX_MonsterBullet", "0", "14", "0", "true"),
				                         new EventFrame(0.6f, "efStartBlast", "VFX_MonsterBullet", "0", "14", "0", "true"));
			}
			return new EventTimeLine(new EventFrame(0.5f, "efStartBlast", "VFX_MonsterBullet", "0", "12", "0", "true"));

		case ProgressAttackAttribute.Magic:
			if (_isSkill)
			{
				return new EventTimeLine(new EventFrame(0.5f, "efStartBlast", "VFX_MonsterMagicBall", "0", "8", "0", "true"),
				                         new EventFrame(0.7f, "efStartBlast", "VFX_MonsterMagicBall", "0", "8", "0", "true"));
			}
			return new EventTimeLine(new EventFrame(0.5f, "efStartBlast", "VFX_MonsterMagicBall", "0", "8", "0", "true"));

		default:
			if (_isSkill)
			{
				return new EventTimeLine(new EventFrame(0.4f, "efAttackNormal", "1"),
				                         new EventFrame(0.7f, "efAttackNormal", "1.5"));
			}
			return new EventTimeLine(new EventFrame(0.5f, "efAttackNormal", "1"));
		}
	}
}
