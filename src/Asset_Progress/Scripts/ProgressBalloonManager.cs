using System;
using System.Collections.Generic;
using UnityEngine;
using MadCommons;
using MadCommons.MadUnity;
using MadCommons.MadDB;
using MadCommons.MadString;
using AssemblyCSharp;
using CodeStage.AntiCheat.ObscuredTypes;


/// <summary>
/// Drives the speech balloons over the four party members. It picks a random dialogue group from
/// six XML tables and feeds its lines, in order, to one balloon per unit.
/// </summary>
public class ProgressBalloonManager : MonoBehaviour
{
		#region singleton
		static ProgressBalloonManager Instance;
		/// <summary>
		/// Looked up lazily on first access. It stays null if no ProgressBalloonManager exists in
		/// the scene.
		/// </summary>
		public static ProgressBalloonManager instance {
				get {
						if (null == Instance) {
								Instance = GameObject.FindObjectOfType (typeof(ProgressBalloonManager)) as ProgressBalloonManager;
						}
	
						return Instance;
				}
		}
		#endregion
		// 대화중인지 칼감지중인지
		public enum balloonState {
				eNone,
				eWaitNext,
				eShow
		}
		public GameObject ui;
		public GameObject balloonPrefab;
		// 동료들
		public List<Transform> unitTransforms = new List<Transform> ();
		public List<ProgressBalloonController> balloonControllers = new List<ProgressBalloonController> ();
		/// <summary>
		/// Slots 0 and 5 hold party dialogue and slots 1 to 4 hold single-unit dialogue. ShowDrip
		/// depends on this layout.
		/// </summary>
		public List<xmlBalloonEvent>[] xmlBalloonLists = new List<xmlBalloonEvent>[6];

		public int curType; // 지금 검색하는 파일의 인덱스.
		public int curGroup; // 대화 내부에서 그룹. 
		public int curCursor;
		public int count;
		public float startDelay;
		public float endDelay;
		public float actionDelay; // 무한루프 방지
		public balloonState state;

		// 일단 기획서에서 정한 대로.
		public Color fontColor_Party = Color.blue;
		public Color fontColor_Single = Color.black;

		bool g_isPause = false;
		public bool bPause {
			get
			{
				return g_isPause;
			}
			private set
			{
				g_isPause = value;
			}
		}

		void Awake ()
		{
		}

		void Start ()
		{
				xmlBalloonLists [0] = MonoXmlParser.Read<xmlBalloonEvent> ("progress_drip_longtake", false, false);
				xmlBalloonLists [1] = MonoXmlParser.Read<xmlBalloonEvent> ("progress_drip_single_swordman", false, false);
				xmlBalloonLists [2] = MonoXmlParser.Read<xmlBalloonEvent> ("progress_drip_single_lancer", false, false);
				xmlBalloonLists [3] = MonoXmlParser.Read<xmlBalloonEvent> ("progress_drip_single_archer", false, false);
				xmlBalloonLists [4] = MonoXmlParser.Read<xmlBalloonEvent> ("progress_drip_single_magician", false, false);
				xmlBalloonLists [5] = MonoXmlParser.Read<xmlBalloonEvent> ("progress_drip_longtake_2", false, false);

				// Every line is initialised before any lookup. This loop requires all six tables
				// to be loaded.
				for (int i=0; i<6; i++) {
						for (int j=0; j<xmlBalloonLists[i].Count; j++) {
								xmlBalloonLists [i] [j].Init ();
						}
				}

				// Needs at least four entries in unitTransforms, one per balloon.
				MakeBalloons ();

				bPause = ObscuredPrefs.GetBool ("balloon_is_pause", false);
		}

		/// <summary>
		/// Unlike Off and Pause, this persists the choice, so On later restores it.
		/// </summary>
		public void OffOption(bool isPause, float delay = 1.0f)
		{
				bPause = isPause;
				ObscuredPrefs.SetBool ("balloon_is_pause", bPause);
				if (isPause) {
						for (int i=0; i<4; i++) {
								balloonControllers [i].SetShow (false);
						}
						state = balloonState.eNone;
				} else {
						ShowDrip(delay);
				}
		}

		public void Off()
		{
				bPause = true;
				for (int i=0; i<4; i++) {
						balloonControllers [i].SetShow (false);
				}
				state = balloonState.eNone;
		}

		public void On()
		{
				bPause = ObscuredPrefs.GetBool ("balloon_is_pause", false);
				if (bPause == false) {
						ShowDrip(1.0f);
				}
		}

		/// <summary>
		/// Leaves bPause untouched. If bPause is set, resuming does nothing, because ShowDrip
		/// returns early.
		/// </summary>
		public void Pause(bool isPause, float delay = 1.0f)
		{
				if (isPause) {
						for (int i=0; i<4; i++) {
								balloonControllers [i].SetShow (false);
						}
						state = balloonState.eNone;
				} else {
						ShowDrip(delay);
				}
		}

		void Update ()
		{
				if (balloonState.eNone == state)
						return;
				if (balloonState.eWaitNext == state) {
						// Delays run at half speed, so ShowDrip(4.5f) waits 9 real seconds.
						actionDelay -= Time.deltaTime*0.5f;
						if (actionDelay <= 0) {
								state = balloonState.eShow;
								actionDelay = 0;
						}
				} else if (balloonState.eShow == state) {
						if (xmlBalloonLists == null)
								return;
						if (xmlBalloonLists [curType] == null)
								return;
						// At most one line is shown per frame, once its start_time has passed on
						// the half-speed clock.
						if (curCursor < xmlBalloonLists [curType].Count && xmlBalloonLists [curType] [curCursor].start_time <= startDelay) {
								//대화 표시	
								if (curType == 0 || curType == 5) { //합체 풍선일 경우.
										// converted_Character must be 0 to 3, since it indexes the
										// four balloons.
										balloonControllers [xmlBalloonLists [curType] [curCursor].converted_Character].SetData (xmlBalloonLists [curType] [curCursor].desc, xmlBalloonLists [curType] [curCursor].show_time, fontColor_Party);
								} else { // 단독 풍선일 경우
										balloonControllers [xmlBalloonLists [curType] [curCursor].converted_Character].SetData (xmlBalloonLists [curType] [curCursor].desc, xmlBalloonLists [curType] [curCursor].show_time, fontColor_Single);
								}
								curCursor++;
								if (curCursor >= xmlBalloonLists [curType].Count) { // 만약 끝까지 읽었다면

										// ShowDrip picks a new random group and resets the cursor
										// and clock.
										ShowDrip (4.5f); // 모든 대화가 끝났다는 얘기다.
								} else {
										//다음 대화 그룹이랑 다르다면 기다리기.
										if (xmlBalloonLists [curType] [curCursor].group != curGroup) {
												// A group ends where the group number changes, so
												// groups must be stored contiguously.
												ShowDrip (4.5f);
										}
								}
						}
						startDelay += Time.deltaTime*0.5f;
				}
		}

		void MakeBalloons ()
		{
				for (int i=0; i<4; i++) {
						var balloon = NGUITools.AddChild (this.ui, this.balloonPrefab).GetComponent<ProgressBalloonController> ();
						balloon.ResetObject (unitTransforms [i], -1.8f);
						balloonControllers.Add (balloon);
				}
		}

		//드랍풍선 보여주기 delay 단위 초.
		public void ShowDrip (float _delay = 0.5f)
		{
				if (bPause == true)
						return;
		
				actionDelay = _delay;
				startDelay = 0.0f;
				// rand is 1 to 10. rand % 10 < 5 holds for 1 to 4 and for 10, which is 5 of 10
				// values, so party dialogue has a 50% chance.
				int rand = UnityEngine.Random.Range (1, 11);
				if (rand % 10 < 5) { // 합체풍선.
						// Range(0, 2) on ints yields 0 or 1, so curType is 0 or 5.
						curType = UnityEngine.Random.Range (0, 2) * 5; // 합체풍선은 0, 5 두 벌.
						// Groups are assumed numbered 1 up to the last line's group. If
						// getCountDrip returns 0, Range(1, 1) yields 1.
						curGroup = UnityEngine.Random.Range (1, getCountDrip (curType) + 1);
						curCursor = getGroupFirstCursor (curType, curGroup);
				} else {
						// Yields 1 to 4, the single-unit tables.
						curType = UnityEngine.Random.Range (0, 4) + 1; // 단독풍선	
						curGroup = UnityEngine.Random.Range (1, getCountDrip (curType) + 1);
						curCursor = getGroupFirstCursor (curType, curGroup);
				}

				state = balloonState.eWaitNext;
		}

		public int getCountDrip (int _db)
		{
				if (xmlBalloonLists == null)
						return 0;
				if (xmlBalloonLists [_db] == null)
						return 0;
				int lineCount = xmlBalloonLists [_db].Count;
				// The table must be non-empty and have its highest group on the last line.
				return xmlBalloonLists [_db] [lineCount - 1].group; // 마지막 배열이 몇번째 그룹인지 받아온다. 
		}

		public int getGroupFirstCursor (int _db, int _groupID)
		{
				if (xmlBalloonLists [_db] == null)
						return 0;
				for (int i=0; i<xmlBalloonLists[_db].Count; i++) {
						if (xmlBalloonLists [_db] [i].group == _groupID)
								return i;
				}

				// An unknown group falls back to the first line of the table.
				return 0;
		}
}
