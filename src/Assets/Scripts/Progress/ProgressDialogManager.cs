using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

// 스토리 대화창.
// 대사는 표 "progressStoryData" (xmlProgressStoryData) 에서 읽는다: 같은 script_id 의 줄들이 index 순서로 한 대화가 된다.
//  - 메인 스크립트: trigger_stage 스테이지의 전(is_after_stage 0)/후(1)에 한번씩 나온다. 읽은 것은 저장되어 스토리 다시보기에 쓰인다.
//  - 서브 스크립트: 이벤트 던전의 EventID_* 로 부른다.
//  - 튜토리얼 스크립트: dialog_type 이 "tutorial" 인 줄들, script_id = 튜토리얼 페이지.
// 말하는 사람(char_id)의 이름과 초상화는 ProgressGlobalData.dbDialogNameTable 의 keyword 로 찾는다.
// 대화창을 누르면(OnClickNext) 다음 줄, 마지막 줄 다음에 닫힌다.
public class ProgressDialogManager : MonoBehaviour
{
	public GameObject objDialogBox;			// 대화창 (이 오브젝트의 자식: 매니저 자신은 켜져 있어야 딜레이를 센다)
	public UILabel labelName;
	public UILabel labelDesc;
	public UISprite spritePortraitLeft;
	public UISprite spritePortraitRight;
	public ProgressEmotionController emotionLeft;	// 말하는 쪽 초상화 위의 감정 말풍선 (emotion 열: ProgressEmotion)
	public ProgressEmotionController emotionRight;

	const string STORY_TABLE = "progressStoryData";
	const string TUTORIAL_TYPE = "tutorial";
	const string READ_KEY = "read_main_script_ids";

	List<xmlProgressStoryData> dbStory;
	List<int> readScriptID;

	List<xmlProgressStoryData> curLines = new List<xmlProgressStoryData>();
	int curLine = -1;
	float remainDelay;
	bool bActive;

	void LoadData()
	{
		if (dbStory != null)
			return;

		dbStory = MonoXmlParser.Read<xmlProgressStoryData>(STORY_TABLE);
		dbStory.Sort((xmlProgressStoryData a, xmlProgressStoryData b) => a.index.CompareTo(b.index));

		readScriptID = new List<int>();
		string saved = ObscuredPrefs.GetString(READ_KEY, string.Empty);
		if (saved != string.Empty)
		{
			string[] ids = saved.Split(',');
			for (int i = 0; i < ids.Length; i++)
			{
				readScriptID.Add(System.Convert.ToInt32(ids[i]));
			}
		}
	}

	bool IsTutorial(xmlProgressStoryData _line)
	{
		return _line.dialog_type == TUTORIAL_TYPE;
	}

	List<xmlProgressStoryData> FindLines(int _scriptID, bool _tutorial)
	{
		return dbStory.FindAll((xmlProgressStoryData db) => db.script_id == _scriptID && IsTutorial(db) == _tutorial);
	}

	// 스테이지 시작 전/후의 읽지 않은 메인 스크립트를 튼다
	public bool RunMainScript(int _stage, bool _isAfterStage, float _delay)
	{
		LoadData();
		if (bActive)
			return false;

		int isAfter = _isAfterStage ? 1 : 0;
		xmlProgressStoryData first = dbStory.Find((xmlProgressStoryData db) => !IsTutorial(db) && db.trigger_stage == _stage && db.is_after_stage == isAfter && !readScriptID.Contains(db.script_id));
		if (first == null)
			return false;

		SetRead(first.script_id);
		return StartScript(FindLines(first.script_id, false), _delay);
	}

	// 스토리 다시보기: 이미 읽은 메인 스크립트만
	public bool RunMainScript(int _scriptID, float _delay)
	{
		LoadData();
		if (bActive || !readScriptID.Contains(_scriptID))
			return false;

		return StartScript(FindLines(_scriptID, false), _delay);
	}

	public bool RunSubScript(int _scriptID, float _delay)
	{
		LoadData();
		if (bActive)
			return false;

		return StartScript(FindLines(_scriptID, false), _delay);
	}

	public void RunTutorialScript(int _page, float _delay = 1f)
	{
		LoadData();
		StartScript(FindLines(_page, true), _delay);
	}

	public bool isActiveDialog()
	{
		return bActive;
	}

	public bool IsAlreadyRead_MainScript(int _scriptID)
	{
		LoadData();
		return readScriptID.Contains(_scriptID);
	}

	// 그 스테이지(시작 전)의 메인 스크립트: 1 = 있고 읽었음, 0 = 있고 아직 안 읽음, -1 = 없음
	public int CheckMainScript(int _stage)
	{
		LoadData();
		xmlProgressStoryData first = dbStory.Find((xmlProgressStoryData db) => !IsTutorial(db) && db.trigger_stage == _stage && db.is_after_stage == 0);
		if (first == null)
			return -1;

		return readScriptID.Contains(first.script_id) ? 1 : 0;
	}

	public List<int> GetReadScriptID()
	{
		LoadData();
		return readScriptID;
	}

	void SetRead(int _scriptID)
	{
		if (readScriptID.Contains(_scriptID))
			return;

		readScriptID.Add(_scriptID);

		string[] ids = new string[readScriptID.Count];
		for (int i = 0; i < readScriptID.Count; i++)
		{
			ids[i] = readScriptID[i].ToString();
		}
		ObscuredPrefs.SetString(READ_KEY, string.Join(",", ids));
		ObscuredPrefs.Save();
	}

	bool StartScript(List<xmlProgressStoryData> _lines, float _delay)
	{
		if (_lines.Count == 0)
			return false;

		curLines = _lines;
		curLine = -1;
		remainDelay = _delay;
		bActive = true;
		objDialogBox.SetActive(false);
		return true;
	}

	void Update()
	{
		if (bActive && curLine < 0)
		{
			remainDelay -= Time.unscaledDeltaTime;
			if (remainDelay <= 0)
			{
				ShowLine(0);
			}
		}
	}

	// 대화창 터치: 다음 줄
	public void OnClickNext()
	{
		if (!bActive || curLine < 0)
			return;

		ShowLine(curLine + 1);
	}

	// 건너뛰기
	public void OnClickSkip()
	{
		if (!bActive)
			return;

		EndDialog();
	}

	void ShowLine(int _line)
	{
		if (_line >= curLines.Count)
		{
			EndDialog();
			return;
		}

		curLine = _line;
		xmlProgressStoryData line = curLines[_line];
		xmlProgressDialogNameTable speaker = ProgressGlobalData.instance.dbDialogNameTable.Find((xmlProgressDialogNameTable db) => db.keyword == line.char_id);

		objDialogBox.SetActive(true);
		labelName.text = speaker != null ? speaker.name : string.Empty;
		labelDesc.text = line.desc;

		bool isRight = line.side != null && line.side.ToLower().StartsWith("r");
		UISprite speakerSprite = isRight ? spritePortraitRight : spritePortraitLeft;
		UISprite otherSprite = isRight ? spritePortraitLeft : spritePortraitRight;

		speakerSprite.gameObject.SetActive(speaker != null);
		if (speaker != null)
		{
			speakerSprite.spriteName = speaker.portrait_name;
		}
		speakerSprite.color = Color.white;
		otherSprite.color = Color.gray;

		(isRight ? emotionRight : emotionLeft).SetEmotion((ProgressEmotion)line.emotion);
		(isRight ? emotionLeft : emotionRight).HideEmotion();
	}

	void EndDialog()
	{
		bActive = false;
		curLine = -1;
		curLines = new List<xmlProgressStoryData>();
		objDialogBox.SetActive(false);
	}
}
