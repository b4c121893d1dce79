/*
 * Plays an event timeline for a fixed lifetime once setData has set a parent and activated it,
 * feeding the track its progress every frame. Camera-shake and range-damage event frames are
 * forwarded to the parent by message, and only when a parent is set.
 */
using UnityEngine;

public class RangeSkillController : MonoBehaviour {

	public EventTimeLine curTimeLine;

	public float totalLiveTime =3f;
	public float m_etlNowTime = 0.0f;
	public float m_etlPrevTime = 0.0f;
	
	public float DamageRangeRadius = 3.0f;

	public GameObject objParent;
	int index;
	bool bActive;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
		if(bActive)
		{
			updateETL_Track();
		}

	}

	bool updateETL_Track()
	{
		if(curTimeLine == null) return false;
		if(m_etlNowTime > totalLiveTime) return false;
		
		m_etlNowTime+= Time.deltaTime;
		
		// Progress is a fraction of totalLiveTime: with 3 seconds and 1.5 elapsed, ratio is 0.5.
		// The last step can go slightly past 1 before the guard above stops updates.
		float ratio = m_etlNowTime/totalLiveTime;
		
		curTimeLine.UpdateTrack(gameObject, m_etlPrevTime, ratio);		
		
		// The previous value is kept as a ratio, not seconds, so each track update spans the last
		// fraction to the current one.
		m_etlPrevTime = ratio;
		return true;
	}

	public void efSetShakeCamera(EventFrame _ef)
	{
		if(objParent != null)
		{
			objParent.SendMessage("efShakeCamera", _ef);			
		}
	}

	public void efSetRangeDamage(EventFrame _ef)
	{
		if(objParent != null)
		{	
			_ef.ParamVector1 = this.transform.position;
			objParent.SendMessage("SetRangeDamage", _ef);			
		}
	}

	public void setData(GameObject _parent,int _id)
	{
		objParent = _parent;
		bActive = true;

	}

}
