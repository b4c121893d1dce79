/*
 * Plain data classes shaped like request and reply messages: most hold only public properties, a
 * parameterless constructor and a ToString that formats the fields into one bracketed log line.
 * Reply types mostly pair a string status with a nested object (data, rewardtable or a list), and
 * nested objects are printed through their own ToString. ProgressShopPacket adds two fixed
 * six-slot arrays that are changed by index. Progress3DResourceManager is a scene component found
 * lazily as a singleton. Its three getters build a prefab name, load each name from Resources once
 * into a per-category dictionary, and return a new instance on every call.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Reply wrapper: status plus a nested ProgressUserInfoDataPacket. The log text is tagged
/// UserInfoPacket, and data is printed through its own ToString, so a filled reply shows one
/// bracketed line inside another; a null data prints as empty text.
/// </summary>
public class ProgressUserInfoPacket
{
	public ProgressUserInfoPacket() {}

	#region packet data.
	public string status {get;set;} //returned status.

	public ProgressUserInfoDataPacket data {get;set;}
	#endregion

	public override string ToString()
	{
		return string.Format("[UserInfoPacket: status={0}, data={1}]", status, data);
	}
}
public class ProgressUserInfoDataPacket
{
	public ProgressUserInfoDataPacket() {}

	#region packet data.
	/// <summary>
	/// id and paycount are unsigned, so they cannot hold negative values; a negative number
	/// arriving for them cannot be stored in these properties as it is.
	/// </summary>
	public uint id {get;set;}
	public string userkey {get;set;}

	public uint paycount {get;set;}
	public string userid {get;set;}
	#endregion

	public override string ToString()
	{
		return string.Format("[UserInfoDataPacket: id={0}, userkey={1}, paycount={2}, userid={3}]", id, userkey, paycount, userid);
	}
}

#region 1.유저정보
#region 1-1 유저정보 신규로그인 정보전송
/// <summary>
/// User join packet.
/// </summary>
public class ProgressUserJoinPacket
{
	public ProgressUserJoinPacket() {}

	#region packet data.
	public string userkey {get;set;}
	public int platform {get;set;}
	public int version {get;set;}
	#endregion

	public override string ToString()
	{
		return string.Format("[ProgressUserJoinPacket: userkey={0}, platform={1}, version={2}]", userkey, platform, version);
	}
}
#endregion

#region 1-6 YTop 쿠폰확인하기
public class ProgressYTopCouponRecvPacket
{
	public ProgressYTopCouponRecvPacket() {}

	#region packet data.
	public string status {get;set;} //returned status.
	public string reason {get;set;} //returned message.
	#endregion

	public override string ToString()
	{
		// The log tag here reads ProgressMsgPacket, the same tag ProgressMsgPacket itself prints,
		// so log lines from the two classes can only be told apart by the reason field.
		return string.Format("[ProgressMsgPacket: status={0}, reason={1}]", status, reason);
	}
}
#endregion

#region 1-7 일반 메시지 출력 패킷
public class ProgressMsgPacket
{
	public ProgressMsgPacket() {}

	#region packet data.
	public string status {get;set;} //returned status.
	#endregion

	public override string ToString()
	{
		return string.Format("[ProgressMsgPacket: status={0}]", status);
	}
}
#endregion

#region 1-8 쿠폰 처리
public class ProgressCounponRecvPacket
{
	public ProgressCounponRecvPacket() {}

	#region packet data.
	public string status {get;set;} //returned status.
	public string res {get;set;} //returned message.
	#endregion

	public override string ToString()
	{
		return string.Format("[ProgressCounponRecvPacket: status={0}, res={1}]", status, res);
	}
}
#endregion

#region 1-12 어뷰저 체크
public class ProgressBlackUserRecvPacket
{
	public ProgressBlackUserRecvPacket() {}

	#region packet data.
	public string status {get;set;} //returned status.
	public int isblack {get;set;}
	#endregion

	public override string ToString()
	{
		return string.Format("[ProgressBlackUserRecvPacket: status={0}, isblack={1}]", status, isblack);
	}
}
#endregion

#region 1-13 공지사항 수신 패킷
public class ProgressCommonMsgPacket
{
	public ProgressCommonMsgPacket() {}

	#region packet data.
	public string status {get;set;} //returned status.
	public string data {get;set;} //returned message.
	#endregion

	public override string ToString()
	{
		return string.Format("[ProgressCommonMsgPacket: status={0}, data={1}]", status, data);
	}
}
#endregion

#region 1-15 로그인 체크 패킷
public class ProgressLoginPacket
{
	public ProgressLoginPacket() {}

	#region packet data.
	public string userid {get;set;}
	public int platformid{get;set;}
	#endregion

	public override string ToString()
	{
		return string.Format("[ProgressLoginPacket: userid={0}, platformid={1}]", userid, platformid);
	}
}
#endregion

#region 보상 테이블
/// <summary>
/// Seven numbered groups of three ints, one group per slot i from 1 to 7: string_ref_i,
/// reward_itemid_i and reward_itemcount_i. Nothing here ties a group to anything else; all 21
/// values are independent and default to 0.
/// </summary>
public class ProgressAttendTable
{
	public ProgressAttendTable() {}

	#region packet data.
	public int string_ref_1 {get;set;}
	public int reward_itemid_1 {get;set;}
	public int reward_itemcount_1 {get;set;}
	public int string_ref_2 {get;set;}
	public int reward_itemid_2 {get;set;}
	public int reward_itemcount_2 {get;set;}
	public int string_ref_3 {get;set;}
	public int reward_itemid_3 {get;set;}
	public int reward_itemcount_3 {get;set;}
	public int string_ref_4 {get;set;}
	public int reward_itemid_4 {get;set;}
	public int reward_itemcount_4 {get;set;}
	public int string_ref_5 {get;set;}
	public int reward_itemid_5 {get;set;}
	public int reward_itemcount_5 {get;set;}
	public int string_ref_6 {get;set;}
	public int reward_itemid_6 {get;set;}
	public int reward_itemcount_6 {get;set;}
	public int string_ref_7 {get;set;}
	public int reward_itemid_7 {get;set;}
	public int reward_itemcount_7 {get;set;}
	#endregion

	public override string ToString()
	{
		// Format index for a field is 3*(i-1) plus 0, 1 or 2 for string_ref, itemid and itemcount.
		// For example, slot 5 uses {12}, {13} and {14}, and slot 7 ends at {20}, matching the 21
		// arguments.
		return string.Format("[ProgressAttendTable: string_ref_1={0}, reward_itemid_1={1}, reward_itemcount_1={2}, string_ref_2={3}, reward_itemid_2={4}, reward_itemcount_2={5}, string_ref_3={6}, reward_itemid_3={7}, reward_itemcount_3={8}, string_ref_4={9}, reward_itemid_4={10}, reward_itemcount_4={11}, string_ref_5={12}, reward_itemid_5={13}, reward_itemcount_5={14}, string_ref_6={15}, reward_itemid_6={16}, reward_itemcount_6={17}, string_ref_7={18}, reward_itemid_7={19}, reward_itemcount_7={20}]", string_ref_1, reward_itemid_1, reward_itemcount_1, string_ref_2, reward_itemid_2, reward_itemcount_2, string_ref_3, reward_itemid_3, reward_itemcount_3, string_ref_4, reward_itemid_4, reward_itemcount_4, string_ref_5, reward_itemid_5, reward_itemcount_5, string_ref_6, reward_itemid_6, reward_itemcount_6, string_ref_7, reward_itemid_7, reward_itemcount_7);
	}
}
#endregion

public class ProgressLoginMsgPacket
{
	public ProgressLoginMsgPacket() {}

	#region packet data.
	public string status {get;set;} //returned status.
	public int nth {get;set;}
	public ProgressAttendTable rewardtable {get;set;} //reward table
	#endregion

	public override string ToString()
	{
		// rewardtable is printed through ProgressAttendTable.ToString; if it is null,
		// string.Format puts empty text in its place rather than throwing.
		return string.Format("[ProgressLoginMsgPacket: status={0}, nth={1}, rewardtable={2}]", status, nth, rewardtable);
	}
}


#endregion // 1.유저정보

#region 2.우편시스템
#region 2-1.메일 도착확인 요청 패킷
public class ProgressUserMailCheckPacket
{
	public ProgressUserMailCheckPacket() {}

	#region packet data.
	public string userid {get;set;}
	#endregion

	public override string ToString()
	{
		// The log label says userkey, but the value printed is the userid property.
		return string.Format("[ProgressUserMailCheckPacket: userkey={0}]", userid);
	}
}
#endregion

#region 2-2.메일 도착확인 수신 패킷
public class ProgressMail
{
	public ProgressMail() {}
	#region packet data.
	/// <summary>
	/// isread is a string, not a bool, and itemid, itemcount and commentid are typed object, so
	/// whatever value type the deserializer produces is kept as is and printed with that value's
	/// own ToString.
	/// </summary>
	public string isread {get;set;}
	public string comment {get;set;}
	public object itemid {get;set;}
	public object itemcount {get;set;}
	public object commentid {get;set;}
	#endregion

	public override string ToString()
	{
		return string.Format("[ProgressMail: isread={0}, comment={1}, itemid={2}, itemcount={3}, commentid={4}]", isread, comment, itemid, itemcount, commentid);
	}
}

public class ProgressMailBoxData
{
	public ProgressMailBoxData() {}

	#region packet data.
	public int count {get;set;}
	/// <summary>
	/// count is stored separately from mail; nothing in this class keeps count equal to mail.Count,
	/// so callers should not assume they match.
	/// </summary>
	public List<ProgressMail> mail {get;set;} //returned mail object.
	#endregion

	public override string ToString()
	{
		// List<T>.ToString returns the type name, not the items, so this log line shows the list
		// type rather than the mails themselves.
		return string.Format("[ProgressMailData: count={0}, mail={1}]", count, mail);
	}
}

public class ProgressMailBoxPacket
{
	public ProgressMailBoxPacket() {}

	#region packet data.
	public string status {get;set;} //returned status.
	public ProgressMailBoxData data {get;set;}
	#endregion

	public override string ToString()
	{
		return string.Format("[ProgressMailPacket: status={0}, data={1}]", status, data);
	}
}
#endregion // 2-2.메일 도착확인 수신 패킷

#region 2-3 메일 오픈 요청 패킷
public class ProgressUserMailOpenPacket
{
	public ProgressUserMailOpenPacket() {}

	#region packet data.
	public string userid {get;set;}
	public int nth {get;set;} //mail unique number. it is important to open mail.
	#endregion

	public override string ToString()
	{
		return string.Format("[ProgressUserMailOpenPacket: userkey={0}, nth={1}]", userid, nth);
	}
}
#endregion // 2-3.메일 오픈 요청 패킷

#region 2-3 메일 오픈 메시지
/// <summary>
/// Has no properties at all, so an instance carries no data; only the type itself tells a receiver
/// which reply arrived.
/// </summary>
public class ProgressOpenMailMsgPacket
{
	public ProgressOpenMailMsgPacket() {}
}
#endregion // 2-3.메일 오픈 메시지

#endregion // 2.우편시스템

#region 3.랭킹시스템

#region 3-3 자기 순위 확인
/// <summary>
/// Uses public fields with no explicit constructor and no properties, unlike most classes here, so
/// any reflection-based reading or writing of it has to look at fields.
/// </summary>
public class ProgressUpdateMyRank
{	
	public string status;
	public int rank;
	public override string ToString()
	{
		return string.Format("[ProgressUpdateMyRank: status={0}, rank={1}]", status, rank);
	}
}
#endregion

#region 3-4 상하위 랭커 정보로 수신
/// <summary>
/// No ToString override, so logging an instance prints only the type name.
/// </summary>
public class ProgressRankDataUpdownPacket
{
	public ProgressRankDataUpdownPacket() {}
	public string status { get; set; }
	public List<ProgressRankDataUpdownList> rankerlist { get; set; }
}

/// <summary>
/// The nickname field is called nickname here but nick in ProgressRankDataList, so the two ranker
/// list types are not interchangeable for name-based mapping.
/// </summary>
public class ProgressRankDataUpdownList
{
	public string userid;
	public string nickname;
	public int icon;
	public int score;
}

#endregion

#region 3-5 Best20 랭커 정보로 수신

/// <summary>
/// Same shape as ProgressRankDataUpdownPacket but with ProgressRankDataList entries; no ToString
/// override, so logging prints just the type name.
/// </summary>
public class ProgressRankDataPacket
{
	public ProgressRankDataPacket() {}
	public string status { get; set; }
	public List<ProgressRankDataList> rankerlist { get; set; }
}

public class ProgressRankDataList
{
	public string userid;
	public string nick;
	public int icon;
	public int score;
}
#endregion

#endregion


#region 4.이벤트 출석,쿠폰
#region 4-3.지급될 항목 메일에 담겨서 수신
public class ProgressGiftData
{
	public ProgressGiftData() {}

	#region packet data.
	/// <summary>
	/// itemid and itemcount are ints here, unlike the object-typed fields of ProgressMail.
	/// </summary>
	public int itemid {get;set;}
	public int itemcount {get;set;}
	#endregion

	public override string ToString()
	{
		return string.Format("[ProgressGiftData: itemid={0}, itemcount={1}]", itemid, itemcount);
	}
}

/// <summary>
/// Not the same type as ProgressMailBoxPacket, although both print the tag ProgressMailPacket in
/// their log text; here data is a single ProgressGiftData, not a mail list.
/// </summary>
public class ProgressMailPacket
{
	public ProgressMailPacket() {}

	#region packet data.
	public string status {get;set;} //returned status.
	public ProgressGiftData data {get;set;}
	#endregion

	public override string ToString()
	{
		return string.Format("[ProgressMailPacket: status={0}, data={1}]", status, data);
	}
}
#endregion // 4-3.지급될 항목 메일에 담겨서 수신

#region 4-5 이벤트 우편 확인
public class ProgressUserPresentCheckPacket
{
	public ProgressUserPresentCheckPacket() {}

	#region packet data.
	public string presentid {get;set;}
	#endregion

	public override string ToString()
	{
		return string.Format("[ProgressUserPresentCheckPacket: presentid={0}]", presentid);
	}
}
#endregion // 4-5 이벤트 우편 확인

#region 4-6 이벤트 메시지 수신
public class ProgressGiftMessage
{
	public ProgressGiftMessage() {}

	#region packet data.
	public string title {get;set;}
	public string comment {get;set;}
	public string date {get;set;}
	#endregion

	public override string ToString()
	{
		return string.Format("[ProgressGiftMessage: title={0}, comment={1}, date={2}]", title, comment, date);
	}
}
public class ProgressPresentDataPacket
{
	public ProgressPresentDataPacket() {}

	#region packet data.
	public string status {get;set;} //returned status.
	public ProgressGiftMessage data {get;set;}
	#endregion

	public override string ToString()
	{
		return string.Format("[ProgressPresentDataPacket: status={0}, data={1}]", status, data);
	}
}
#endregion // 4-6 이벤트 메시지 수신
#endregion // 4.이벤트 출석,쿠폰

#region 5.스테이지보상
#region 5-1. 클리어 스테이지 확인 요청 패킷
public class ProgressStageListPacket
{
	public ProgressStageListPacket() {}

	#region packet data.
	public string userkey {get;set;}
	#endregion

	public override string ToString()
	{
		return string.Format("[ProgressStageListPacket: userkey={0}]", userkey);
	}
}
#endregion

#region 5-3. 클리어 시간 확인 요청 패킷
public class ProgressGetTimePacket
{
	public ProgressGetTimePacket() {}

	#region packet data.
	public string userkey {get;set;}
	#endregion

	public override string ToString()
	{
		return string.Format("[ProgressGetTimePacket: userkey={0}]", userkey);
	}
}
#endregion

#region 5-5. 서버 시간 수신 패킷
public class ProgressServerTimePacket
{
	public ProgressServerTimePacket() {}

	#region packet data.
	public string userkey {get;set;}
	public string date {get;set;}
	public int weeknum {get;set;}
	public int phase {get;set;}
	#endregion

	public override string ToString()
	{
		// weeknum is not included in this log text; only userkey, date and phase are printed.
		return string.Format("[ProgressServerTimePacket: userkey={0}, date={1}, phase={2}]", userkey, date, phase);
	}
}
#endregion // 5-5.서버 시간 수신 패킷
#endregion // 5.스테이지보상

#region 6. 쿠폰
#region 6-1. Y store에 게임캐시 pg_id를 요청
public class ProgressYTopCouponPacket
{
	public ProgressYTopCouponPacket() {}

	#region packet data.
	public string userid {get;set;}
	public string couponcode {get;set;}
	public string eventname {get;set;}
	#endregion

	public override string ToString()
	{
		// Logs under the tag ProgressCouponPacket, the same tag as the general coupon class below,
		// and prints eventname before couponcode, unlike the property order.
		return string.Format("[ProgressCouponPacket: userid={0}, eventname={1}, coupon={2}]", userid, eventname, couponcode);
	}
}
#endregion

#region 6-2.일반 쿠폰
public class ProgressCouponPacket
{
	public ProgressCouponPacket() {}

	#region packet data.
	public string userid {get;set;}
	public string coupon {get;set;}
	#endregion

	public override string ToString()
	{
		return string.Format("[ProgressCouponPacket: userkey={0}, coupon={1}]", userid, coupon);
	}
}
#endregion // 6-2.일반 쿠폰
#endregion // 6.쿠폰

#region 7.VERSION 불러오기
#region 7-1.VERSION 정보 요청
public class ProgressGetInfoPatet
{
	public ProgressGetInfoPatet() {}

	#region packet data.
	public string userkey {get;set;}
	#endregion

	public override string ToString()
	{
		return string.Format("[ProgressGetInfoPatet: userkey={0}]", userkey);
	}
}
#endregion // 7-1.VERSION 정보
#region 6-4.버전정보 수신 패킷
public class VersionData
{
	public VersionData() {}

	#region packet data.
	/// <summary>
	/// Two plain ints; no comparison between playable_version and latest_version is made in this
	/// class.
	/// </summary>
	public int playable_version {get;set;}
	public int latest_version {get;set;}
	#endregion

	public override string ToString()
	{
		return string.Format("[VersionData: playable_version={0}, latest_version={1}]", playable_version, latest_version);
	}
}

public class ProgressVersionPacket
{
	public ProgressVersionPacket() {}

	#region packet data.
	public string status {get;set;} //returned status.
	public VersionData data {get;set;}
	#endregion

	public override string ToString()
	{
		return string.Format("[ProgressVersionPacket: status={0}, data={1}]", status, data);
	}
}

#endregion // 6-4 버전정보 수신 패킷
#endregion // 7.VERSION 불러오기

#region 9.세이브 로드
#region 9-1 데이터 세이브 요청 패킷
public class ProgressSavePacket
{
	public ProgressSavePacket() {}

	#region packet data.
	public string userid {get;set;}
	public string save {get;set;}
	#endregion

	public override string ToString()
	{
		// The whole save string is embedded in the log line, so the output is as long as the saved
		// data.
		return string.Format("[ProgressSavePacket: userid={0}, savedata ={1}]", userid, save);
	}
}
#endregion

#region 9-2 데이터 세이브 수신 패킷
public class ProgressRecvSavePacket
{
	public ProgressRecvSavePacket() {}

	#region packet data.
	public string status {get;set;} //returned status.
	#endregion

	public override string ToString()
	{
		return string.Format("[ProgressRecvSavePacket: status={0}]", status);
	}
}
#endregion

#region 9-3 데이터 로드 요청 패킷
public class ProgressSendLoadPacket
{
	public ProgressSendLoadPacket() {}

	#region packet data.
	public string userid {get;set;}
	#endregion

	public override string ToString()
	{
		return string.Format("[ProgressSendLoadPacket: userid={0}]", userid);
	}
}
#endregion

#region 9-4 데이터 로드 수신 패킷
public class ProgressSendMySingleScore
{
	public ProgressSendMySingleScore() {}

	#region packet data.
	public string userid {get;set;}
	public int score {get;set;}
	public string nick {get;set;}
	public int icon {get;set;}
	#endregion

	public override string ToString()
	{
		return string.Format("[ProgressSendMySingleScore: userid={0}, score={1}, nick={2}, icon={3}]", userid, score, nick, icon);
	}
}

public class ProgressLoadPacket
{
	public ProgressLoadPacket() {}

	#region packet data.
	public string status {get;set;} //returned status.
	/// <summary>
	/// The loaded data stays a raw string here; nothing in this class parses it.
	/// </summary>
	public string data {get;set;}
	#endregion

	public override string ToString()
	{
		return string.Format("[ProgressLoadPacket: status={0}, data={1}]", status, data);
	}
}
#endregion // 9-4 데이터 로드 수신 패킷
#endregion // 9.세이브 로드

#region 11.인앱 결제 확인
public class ProgressUserMoneyCheckPacket
{
	public ProgressUserMoneyCheckPacket() {}

	#region packet data.
	public string userid {get;set;}
	/// <summary>
	/// Amounts are doubles while clearstage is an int. In ToString, usedskillcube is argument {9}
	/// and clearstage {10}, the reverse of their declaration order.
	/// </summary>
	public double cash {get;set;}
	public double nyanco {get;set;}
	public double cube {get;set;}
	public double redcube {get;set;}
	public double usedcube {get;set;}
	public double usedredcube {get;set;}
	public double pullback {get;set;}
	public double gaincube {get;set;}
	public int clearstage {get;set;}
	public double usedskillcube {get;set;}
	#endregion

	public override string ToString()
	{
		return string.Format("[ProgressUserMoneyCheckPacket: userid={0}, cash={1}, nyanco={2}, cube={3}, redcube={4}, usedcube={5}, usedredcube={6}, pullback={7}, gaincube={8}, usedskillcube={9}, clearstage={10}]", userid, cash, nyanco, cube, redcube, usedcube, usedredcube, pullback, gaincube, usedskillcube, clearstage);
	}
}
#endregion // 11.인앱 결제 확인



#region 12.스킬업그레이드 버튼 사용
public class ProgressPassivePacket
{
	public ProgressPassivePacket() {}

	#region packet data.
	public int index {get;set;}
	public int level {get;set;}
	#endregion

	public override string ToString()
	{
		return string.Format("[ProgressPassivePacket: index={0}, level={1}]", index, level);
	}
}

/// <summary>
/// Same two fields as ProgressPassivePacket but with no ToString override, so logging prints only
/// the type name.
/// </summary>
public class ProgressPetPacket
{
	public ProgressPetPacket() {}

	#region packet data.
	public int index {get;set;}
	public int level {get;set;}
	#endregion	

}
#endregion //12.스킬업그레이드 버튼 사용

#region 13. 인게임 장비 구입

/// <summary>
/// Holds per-tool counts and one-purchase flags for six tool slots; both arrays are created with
/// length 6 when the object is built, so valid indexes are 0 to 5.
/// </summary>
public class ProgressShopPacket
{
	//도구상점 인게임 구입 패킷
	public ProgressShopPacket ()
	{		
	}
	
	/// <summary>
	/// Auto-property; it is false until set and no method in this class reads or changes it.
	/// </summary>
	public bool is_remove_ads
	{
		get;
		set;
	}
	
	/// 지금 도구가 몇개가 있는지
	public int[] curHasItem = new int[6];
	
	/// 중복구매를 막음
	public bool[] onlyOne = new bool[6]; //중복 아이템 방지
	
	/// 도구 개수를 변경
	/// <returns>
	/// 도구 갯수 반환
	/// </returns>
	/// <param name='_index'>
	/// 도구 종류 인덱스
	/// </param>
	/// <param name='_count'>
	/// 도구 개수
	/// </param>
	public int ChangeItem (int _index, int _count)
	{
		// Adds _count in place, so a negative value subtracts: a slot holding 2 with _count -3
		// becomes -1, since nothing clamps at zero. An index outside 0 to 5 throws
		// IndexOutOfRangeException before any change.
		curHasItem[_index] += _count;
		return curHasItem[_index];
	}
	
	/// 중복 구매를 막음
	/// <param name='index'>
	/// Index.
	/// </param>
	public void ChangePackage (int index)
	{
		// Only ever sets the flag to true; this class has no way to clear it, and ChangeItem does
		// not consult it, so any check must happen in the caller. Index range is 0 to 5 as above.
		onlyOne[index] = true;
	}
}

#endregion //13. 인게임 장비 구입

#region 18.스킬 버튼 매니저
/// <summary>
/// Every method body is empty, so calling InsertSkill, DeleteSkill or OnClickButton has no effect.
/// </summary>
public class ProgresSkillButtonManager : UnityEngine.MonoBehaviour
{
	void Start ()
	{
	}
	
	void Update ()
	{
	}
	
	public void InsertSkill (int _index)
	{
	}
	
	public void DeleteSkill (int _index)
	{
	}
	
	public void OnClickButton ()
	{
	}
}

#endregion //18. 스킬버튼 매니저

#region 19.3D 리소스 매니저
public class Progress3DResourceManager : UnityEngine.MonoBehaviour
{
	private static Progress3DResourceManager Instance;
	/// <summary>
	/// Lazy lookup: the first access searches the loaded scene for an instance and caches it. If
	/// none exists the result is null, and the search runs again on each later access until one is
	/// found.
	/// </summary>
	public static Progress3DResourceManager instance {
		get {
			if(null == Instance)
			{
				Instance = UnityEngine.Object.FindObjectOfType(typeof(Progress3DResourceManager)) as Progress3DResourceManager;
			}
			return Instance;
		}
	}

	/// <summary>
	/// Three separate caches from resource name to loaded prefab, one per getter, so the same name
	/// can appear in each without clashing; entries live as long as this component.
	/// </summary>
	private Dictionary<string, UnityEngine.GameObject> m_prefabDictionary = new Dictionary<string, UnityEngine.GameObject>();
	private Dictionary<string, UnityEngine.GameObject> m_prefabDictionary_Armor = new Dictionary<string, UnityEngine.GameObject>();
	private Dictionary<string, UnityEngine.GameObject> m_prefabDictionary_Helmet = new Dictionary<string, UnityEngine.GameObject>();

	//플레이어 머리
	public UnityEngine.GameObject[] CostumeObjectSwordman;
	public UnityEngine.GameObject[] CostumeObjectSpearman;
	public UnityEngine.GameObject[] CostumeObjectArcher;
	public UnityEngine.GameObject[] CostumeObjectMagician;

	//플레이어 애니메이션
	public UnityEngine.RuntimeAnimatorController animationController_Sword;
	/// <summary>
	/// Public fields that Unity serializes, so they are filled on the component in the editor; one
	/// controller per weapon type plus two swim variants.
	/// </summary>
	public UnityEngine.RuntimeAnimatorController animationController_Spear;
	public UnityEngine.RuntimeAnimatorController animationController_Magician;
	public UnityEngine.RuntimeAnimatorController animationController_Bow;
	public UnityEngine.RuntimeAnimatorController animationController_Sword_Swim;
	public UnityEngine.RuntimeAnimatorController animationController_Bow_Swim;

	//3d공용 리소드 매니저. 3d오브젝트의 종류는 다양해도 해당 클래스 하나면 끝남
	public void InitDictionary()
	{
	}

	void Awake()
	{
		InitDictionary();
	}

	void Update ()
	{
	}

	//3d 공용 리소드 매니저
	// 이름을 가지고 갑옷, 무기 전부다 긁어올 필요는 없고 애니메이터 포함 직업별 프리팹 각각 긁어옴. 
	//사양이 떨어지는 노트북이나 일부 이상현상이있어서 이렇게 고침
	public UnityEngine.GameObject getEquipDataArmor_Prefab(ProgressPlayerJob _job,string _name,UnityEngine.Vector3 _position,UnityEngine.Quaternion _rotation)
	{
		// Enum value shifted to be 1-based, so an enum value whose integer is 0 becomes 1.
		int job_num = (int)_job + 1;		
		// {0:00} pads to at least two digits: with _name "Plate" and job_num 1 the key is
		// "Prefab_Plate01"; job_num 10 gives "Prefab_Plate10". Armor has no underscore before the
		// number.
		string resource_name = "Prefab_" + _name + string.Format("{0:00}", job_num);
		
		UnityEngine.GameObject returnObject = null;
		
		// On a miss, TryGetValue sets returnObject to null, which sends control into the load
		// branch below.
		m_prefabDictionary_Armor.TryGetValue(resource_name, out returnObject);
		
		if(returnObject == null)
		{
			// The path is relative to a Resources folder; the as cast yields null if the asset is
			// not a GameObject.
			returnObject = UnityEngine.Resources.Load("ProgressArmor/" + resource_name) as UnityEngine.GameObject;			
			m_prefabDictionary_Armor.Add(resource_name, returnObject);
		}
		
		// The cached prefab itself is never placed in the scene; each call returns a new copy at
		// the given position and rotation.
		return UnityEngine.Object.Instantiate(returnObject, _position, _rotation);
	}

	public UnityEngine.GameObject getEquipDataHelmet_Prefab(ProgressPlayerJob _job,string _name,UnityEngine.Vector3 _position,UnityEngine.Quaternion _rotation)
	{
		int job_num = (int)_job + 1;		
		// Unlike armor, helmets put an underscore before the number: _name "Hat" with job_num 2
		// gives "Prefab_Hat_02", loaded from ProgressHead.
		string resource_name = "Prefab_" + _name + string.Format("_{0:00}", job_num);
		
		UnityEngine.GameObject returnObject = null;
		
		m_prefabDictionary_Helmet.TryGetValue(resource_name, out returnObject);
		
		if(returnObject == null)
		{			
			returnObject = UnityEngine.Resources.Load("ProgressHead/" + resource_name) as UnityEngine.GameObject;		
			m_prefabDictionary_Helmet.Add(resource_name, returnObject);
		}
		
		return UnityEngine.Object.Instantiate(returnObject, _position, _rotation);
	}

	/// <summary>
	/// No job suffix here: the key is "Prefab_" plus _name, loaded from EquipPrefabs with the
	/// generic Load, and cached in the shared m_prefabDictionary.
	/// </summary>
	public UnityEngine.GameObject getEquipData_Prefab(string _name,UnityEngine.Vector3 _position,UnityEngine.Quaternion _rotation)
	{	
		string resourceName = "Prefab_" + _name;	

		UnityEngine.GameObject returnObject = null;
		
		m_prefabDictionary.TryGetValue(resourceName, out returnObject);
		
		if(returnObject == null)
		{
			returnObject = UnityEngine.Resources.Load<UnityEngine.GameObject>("EquipPrefabs/" + resourceName);
			m_prefabDictionary.Add(resourceName, returnObject);
		}
		
		return UnityEngine.Object.Instantiate(returnObject, _position, _rotation);
	}
}

#endregion
