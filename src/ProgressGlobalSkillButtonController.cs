/*
 * Drives one global skill button with a cooldown. SetSkill sets the icon and timers, and Update
 * counts down while filling the slider and showing mm:ss. At zero, setReady shows FilledCircle and
 * sets bWaitAction, which stops the countdown until OnClickSkill succeeds and starts it again. A
 * reserved icon name is applied once in LateUpdate through changerMain.
 */
using UnityEngine;

public class ProgressGlobalSkillButtonController : MonoBehaviour
{

	public int index;
	public int petIndex;

	float curCooltime;
	float maxCooltime;

	string reserveIconName = string.Empty;

	bool bActiveTimer;

	public UISprite iconMain;
	public UISprite iconBackground;
	public ProgressButtonChanger changerMain;
	public UISlider slide;
	public UILabel label_RemainTime;
	public bool bWaitAction;
	public GameObject FilledCircle;

	// Use this for initialization
	void Start( )
	{
	
	}

	void LateUpdate()
	{
		if( reserveIconName != string.Empty )
		{
			changerMain.Change(reserveIconName, true);
			iconBackground.spriteName = reserveIconName;
			reserveIconName = string.Empty;
		}
	}
	
	// Update is called once per frame
	void Update( )
	{
		// While bWaitAction is true the timer is frozen even though bActiveTimer stays true.
		if( bActiveTimer && ( !bWaitAction ) )
		{
			curCooltime -=  Time.deltaTime;
			// Example: max 60 with 15 left gives a slider value of 0.75.
			slide.value = 1f - ( curCooltime / maxCooltime );
		
			if( curCooltime <= 0 )
			{
				setReady( );
			}
			else
			{
				if( !label_RemainTime.gameObject.activeSelf )
				{
					label_RemainTime.gameObject.SetActive( true );
				}
				
				// The cast runs before the division, e.g. 125.7 seconds becomes 125, shown as
				// 02:05.
				int minutes = ( int ) curCooltime / 60;
				int seconds = ( int ) curCooltime % 60;	
				
				label_RemainTime.text = string.Format( "{0:00}:{1:00}",  minutes,seconds );
			}
		}
	}
	
	public void OnClickSkill( )
	{
		// ProgressManager decides whether the skill fired; on false the button stays ready and
		// unchanged.
		if( curCooltime <= 0 ) 
		{
			if( ProgressManager.instance.OnClickGlobalSkill( index ) )
			{
				curCooltime = maxCooltime; 
				bActiveTimer = true;
				FilledCircle.SetActive( false );
				bWaitAction = false;
			}
		}
	}

	public float GetCooltime( )
	{
		return curCooltime;
	}

	public void SetCooltime( float _curCooltime )
	{
		curCooltime = _curCooltime;
	}

	public void SetReadySkill( )
	{
		curCooltime = 0;
	}

	public void SetSkill( int _mainIndex, float _maxCooltime, float _curCooltime )
	{
        index = _mainIndex;
        petIndex = -1;
		string iconName = string.Empty;
		// Indices 1 to 3 are fixed player skills; higher ones are pet skills with petIndex = index
		// - 3, e.g. 5 gives pet 2.
		switch( _mainIndex )
		{
		case 1:
			iconName = "Img_UI_PlayerSkill_Lightning";
			break;
		case 2:
			iconName = "Img_UI_PlayerSkill_ATKBuff";
			break;
		case 3:
			iconName = "Img_UI_PlayerSkill_Buff";
			break;
		default:
			iconName = ProgressGlobalData.instance.GetIconName_PetGlobalSkill( _mainIndex - 3 );
            petIndex = _mainIndex - 3;
			break;
		}
		bWaitAction = false;
		iconMain.spriteName = iconName;
		iconBackground.spriteName = iconName;
		reserveIconName = iconName;
		curCooltime = _curCooltime;
		maxCooltime = _maxCooltime;
		bActiveTimer = true;
		FilledCircle.SetActive(false);
	}
	
	public void SetMaxCooltime( float _maxCooltime )
	{
		maxCooltime = _maxCooltime;
		if( curCooltime > maxCooltime )
		{
			curCooltime = maxCooltime;
		}
	}

	void setReady( )
	{
		bWaitAction = true;
		curCooltime = 0;
		label_RemainTime.gameObject.SetActive( false );
		FilledCircle.SetActive(true);
    }

	/// <summary>
	/// Cuts by a fraction of the full cooldown: ratio 0.1 with max 60 removes 6 seconds.
	/// </summary>
	public void DecreaseCooltime( float _ratio )
	{
		float decCooltime = maxCooltime * _ratio;
		curCooltime -= decCooltime;
		if( curCooltime <= 0 )
			setReady();
	}

	public void SetPause( )
	{

	}

	public void SetResume( )
	{

	}
		
}
