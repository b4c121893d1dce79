/*
 * Runs one battle scene of an idle game as a singleton MonoBehaviour. It loads the stage scenery
 * and the four heroes, queues monster waves, and drives a state machine in FixedUpdate through
 * startup, dialog, battle, advance, win, game over and ascension. Purchases and level-ups open
 * confirmation popups; their yes buttons call private result methods by name, and those methods
 * check the balance again before spending. Hero HP, skill cooldowns and stage progress are written
 * through ObscuredPrefs and the global data singleton whenever a stage changes. Update runs the
 * per-frame timers: idle mode, the gold gift, time scale, deferred level-up effects and the Escape
 * key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.Detectors;
using CodeStage.AntiCheat.ObscuredTypes;

//게임 매니져
public class ProgressManager : MonoBehaviour
{
    //싱글턴
    private static ProgressManager Instance;

    //유저가 인식할 수 없게 강제로 빨리감기하는 코드
    public bool testMode_SkipStory;

    //싱글턴
    public static ProgressManager instance
    {
        // Finds the scene instance with FindObjectOfType on first access and caches it. If the
        // scene has no ProgressManager the lookup returns null, the cache stays empty, and every
        // later access searches again.
        get
        {
            //비었으면 한번불러줌
            if (null == Instance) Instance = FindObjectOfType(typeof(ProgressManager)) as ProgressManager;

            return Instance;
        }
    }

    //리뷰모드->스토리 다시보기 
    public ProgressDialogManager dialogManager_Review;
    //일반 <- 사용
    public ProgressDialogManager dialogManager;
    
    //라이트들
    public Light lightCharacters;
    public Light lightEnvironmentMain;
    public Light lightEnvironmentBack;
    
    /// <summary>
    /// Reads the tutorial manager's flag. FixedUpdate, UpdateUFO, OpenRetry, ClickLevelUP,
    /// EquipmentLevelUp and OpenEquipUI all branch on it, so while it is true many ordinary flows
    /// run tutorial scripts instead.
    /// </summary>
    public bool isTutorial
    {
        get
        {
            if(true == tutorialManager.isTutorial)
            {
                return true;
            }

            return false;
        }

    }

    /// <summary>
    /// Reads and writes go straight to the tutorial manager. When FixedUpdate rewinds a page here,
    /// for example from 4 back to 3, the tutorial manager sees the new page at once.
    /// </summary>
    public int tutorialPage
    {
        get
        {
            return tutorialManager.tutorialPage;
        }
        set
        {
            tutorialManager.tutorialPage = value;
        }
    }

    //플레이어들
    public ProgressPlayerController[] playerCharacters;

    //모든 스테이지를 배열화함(인스턴스화 된 부분만)
    public GameObject[] AllStagesLoaded;

    //모든 스테이지 이름들
    public string[] AllStagesNames;

    /// <summary>
    /// Maps each block of ten waves to an index into AllStagesLoaded. SetNewField takes entry (wave
    /// / 10) modulo the array length, so with five entries wave 57 uses entry 0 again and the
    /// scenery cycles.
    /// </summary>
    public int[] listStage_Rotation;

    /// <summary>
    /// Six slots, one per pet ID 1–6, stored at ID − 1. A slot stays null until LoadAllPet finds
    /// that pet's level above zero and instantiates its prefab, which is why the loops over this
    /// array test for null.
    /// </summary>
    private ProgressPetController[] petsController = new ProgressPetController[6];
    private ProgressPetController petController;


    public void OnClickSpeedUP()
    {
    }

    //게임의 상태
    public ProgressGameState gameState;

    //스테이지 씬의 관리
    public ProgressStageController stageController;

    //게임시작 이후의 게임 누적시간
    public double durationGameTime;

    //몬스터의 관리
    public ProgressMonsterManager monsterManager;

    //UI의 관리
    public ProgressUIManager uiManager;

    //다음 몬스터가 소환되기 전의 딜레이시간
    public float delayNextMonster;

    //현재 던전의 인덱스
    public int curDungeonIndex;

    //현재 던전의 웨이브
    public int curWave = 1;

    //현재 주제가 무엇인지
    public int curTheme;

    /// <summary>
    /// Recommended level of the current event dungeon. EnterDungeon copies it from the dungeon
    /// data, and the return-to-main paths set it back to zero.
    /// </summary>
    private int curDungeonLevelAdded;

    //메인 카메라
    public Transform pivotCamera;

    //카메라 타겟
    public Vector3 targetNextCamera;

    /// <summary>
    /// Dialog script IDs for the current event dungeon, copied in EnterDungeon. checkDialog treats
    /// −1 as "no script", so an event dungeon without a start script goes straight to battle.
    /// </summary>
    private int subScript_start = -1;
    private int subScript_BeforeBoss = -1;
    private int subScript_AfterBoss = -1;

    //현재 몬스터의 위치를 계산
    private Vector3 vCurrentMonsterPosition;

    //몬스터들이 바라보는 방향
    private Vector3 vCurrentMonsterDirection;

    //한발 걷는 거리만큼 카메라가 움직인다.
    private float distancePerOneStage = 19f;

    //소환된 펫들의 오브젝트들
    public GameObject[] prefabPets;

    //모든 이펙트 오브젝트들
    public GameObject[] prefabAll_VFX;

    /// <summary>
    /// Unscaled seconds left before Update sets localTimeScale back to 1. SetTimeScale writes it
    /// together with the new scale.
    /// </summary>
    private float remainTimeScale;

    //배틀이 벌어지는 곳의 중심위치
    public Vector3 PlayerCenter;

    //현재 몬스터 라인이 보스인지 체크
    private bool isThisBossStage;

    /// <summary>
    /// Cleared whenever a field or event dungeon is loaded and whenever a wave is cleared, so no
    /// blaster carries over into the next wave.
    /// </summary>
    public ProgressBlasterGroupManager blasterManager;


    /// <summary>
    /// State to resume once a dialog ends. Story replay saves the state it interrupted here. The
    /// value eWining makes the after-boss dialog lead into SetWining instead of a new battle.
    /// </summary>
    private ProgressGameState reserveNextAction;

    /// <summary>
    /// Scratch list shared by all four target-finding methods. Each one clears it first, so its
    /// contents are only valid until the next such call.
    /// </summary>
    private List<int> listQue = new List<int>();

    /// <summary>
    /// Four reusable index/level pairs. The level-up passes sort them with Array.Sort and then
    /// spend gold on heroes in that order. Initialize creates them; AllLevelUP_Auto returns false
    /// while any is still null.
    /// </summary>
    private CharacterLevel[] compareArray = new CharacterLevel[4];

    /// <summary>
    /// Timer for the timed states: event pause, ascension, game over and winning. Each path that
    /// enters one of these states sets it to zero first.
    /// </summary>
    private float dtState;
    private GameObject PetObject;

    //데미지의 흔들거림 관리
    public float CommonTween_CurrentScale = 1f;
    public float CommonTween_MaxScale = 1.05f;
    public float CommonTween_MinScale = 1f;
    public float CommonTween_Duration = 0.5f;
    /// <summary>
    /// 0 while CommonTween_CurrentScale rises toward the max, 1 while it falls toward the min.
    /// UpdateCommonTween flips it at each end, so the scale swings back and forth between 1.0 and
    /// 1.05.
    /// </summary>
    public int commonTween_Direction;

    /// <summary>
    /// Clip table indexed by SFXType values. PlaySound and PlayBGM both read it, so the inspector
    /// order must match the enum.
    /// </summary>
    public AudioClip[] Audios;
    public AudioSource audioPlayer;
    public AudioSource bgmPlayer;

    /// <summary>
    /// Atlases handed out by GetAtlas. Any AtlasType that GetAtlas does not handle gets uiAtlas.
    /// </summary>
    public UIAtlas uiAtlas;
    public UIAtlas itemAltas;
    public UIAtlas uiAtlas24;
    public UIAtlas portraitAtlas;
    public UIAtlas skillAtlas;

    /// <summary>
    /// Short-lived buffs added by SetInstantBuff. CheckInstantBuff returns the rate of the first
    /// match. updateInstantBuff ticks them only while a battle is running and drops the ones that
    /// have expired.
    /// </summary>
    private List<ProgressInstantBuffActions> listInstantBuff = new List<ProgressInstantBuffActions>();

    private bool test_bHide;
    private float test_tickHide = 3f;

    public float testFadeTime = 1f;

    //한번의 탭 공격의 데미지양
    public double tapAttack_PerOne = 1;

    //영웅들의 총 공격양(DPS)
    public double totalHeroAttack = 1;

    //서버에서 체크한 시간
    private float remainCheckDungeonTimeServer = 2;

    /// <summary>
    /// Popup prefab that SetWining opens when an event dungeon is cleared; its button returns to
    /// the main dungeon.
    /// </summary>
    public GameObject objClearDungeon;

    /// <summary>
    /// Set by SetCurrentBossName and passed to the large boss warning that SetWarning shows.
    /// </summary>
    public string bossName;
    public string bossNickName;

    /// <summary>
    /// Update multiplies this by localTimeScale to get Time.timeScale. It is 1.5 while the
    /// time-scale buff is on and has time left, otherwise 1, so a local scale of 0.5 under the buff
    /// gives 0.75.
    /// </summary>
    public float systemTimeSpeed = 1f;
    public float localTimeScale = 1f;

    //글로벌 버튼 생성
    public GameObject prefab_GlobalSkillButton;
    /// <summary>
    /// Grid parent of the global-skill and pet-skill buttons. Saving, loading and cutting cooldowns
    /// all find buttons by scanning its children, and each button's index is the key used.
    /// </summary>
    public GameObject parentGlobalSkillButtons;

    //어센딩 이후로 돌아가서 풀파워를 줘야할 스테이지
    private int acendingStage;

    //자동 레벨업은 시간 타이머 사용
    private float remainCheckAutoLevelUP;

    //부활인지 체크
    public bool isResurrection;

    //캐릭터 별 연출시작을 위함
    private bool[] reserveVFXLevelUP_Character = new bool[4];

    //중간자 몬스터 인덱스
    public int curMonstersLevel  = 1;

    //총 체력 / 총 공격력
    public UILabel labelTotalAttack;
    public UILabel labelTotalHP;
    public UILabel labelTextTotalAttack;
    public UILabel labelTextTotalHP;
    /// <summary>
    /// Countdown in FixedUpdate. When it reaches zero, tap attack is recalculated, the attack and
    /// HP labels are refreshed, and it restarts at one second.
    /// </summary>
    public float remainUpdateDPS = 1f;

    /// <summary>
    /// LateUpdate counts this down once and then applies the screen resolution.
    /// bChangeScreenResolution stops it from running again.
    /// </summary>
    public float delayScreenChange = 1f;
    public bool bChangeScreenResolution;

    /// <summary>
    /// Cache that GetVFX fills, keyed by lower-case resource name, so each effect prefab is loaded
    /// from Resources only once.
    /// </summary>
    private Dictionary<string, GameObject> m_prefabDictionary_NewVFX = new Dictionary<string, GameObject>();
    private Dictionary<string, int> m_prefabVFXDictionary = new Dictionary<string, int>();

    //예약된 몬스터 처리
    private bool bReservMonster;
    /// <summary>
    /// Arguments saved by ReserveSummonNextMonster and used by LoadReservedMonsterNext on the next
    /// FixedUpdate. bReservMonster says whether they hold a pending request.
    /// </summary>
    private int reserveMonsterIndex;
    private int reserveMonsterWave;
    private Vector3 reserveMonsterPosition = Vector3.zero;
    private Vector3 reserveMonsterDir = Vector3.zero;

    //무입력 시간 체크
    public float remainNoTouchMode = 300f;
    /// <summary>
    /// Unscaled seconds spent in idle mode since SetNoTouchMode or releaseNotouchMode last set it
    /// to zero.
    /// </summary>
    public double durationNoTouchModeTime;
    public bool isNoTouchMode;

    /// <summary>
    /// Idle-mode multipliers. They are 1 outside idle mode. SetNoTouchMode raises attack and HP to
    /// the ooparts values, or to at least 1.05, and hero packets read them when RefreshRealtime
    /// runs.
    /// </summary>
    public double curAtkUP_NoTouchMode = 1f;
    public double curHPUP_NoTouchMode = 1f;
    public double curGainGold_NoTouchMode = 1;

    //오파츠를 초기화해줘야 할 상황
    public bool bWaitResetooparts;

    //보상
    private int rewardCategory;
    /// <summary>
    /// Index and amount of the boss reward chosen in LoadReservedMonsterNext.
    /// SetClearMainDungeonInfo pays it out and then sets it back to zero.
    /// </summary>
    private int rewardIndex;
    private double rewardCount;

    //업적체크
    public float remainCheckAchievement = 3f;
    //몬스터박스체크
    public float remainCheckMonster = 3f;

    //게임 강제 멈춤처리(리뷰모드)
    public bool StopAllGame;
    /// <summary>
    /// True only while a story chosen from the collection is replaying. The eDialog branch then
    /// returns to the saved state, reopens the option menu and clears the flag.
    /// </summary>
    public bool isReviewMode;

    //자동 스킬 On / OFF
    public bool isToggleAutoSkill;

    //최초 출석 체크
    public bool openAttendFirst;

    //최초 공지사항
    public bool openNoticeFirst;

    //카메라 움직임 명령
    private bool isCameraMoved;

    //어센딩결과 스페셜 패키지 체크
    private bool isAcedingUsedCrystal;

    //골드 UFO
    public ProgressUFOGiftController giftControllerGold;
    /// <summary>
    /// Unscaled seconds until the gold gift may appear. It starts at 90, and after each appearance
    /// UpdateUFO draws a new wait from 60 to 89 seconds (the integer Random.Range excludes its
    /// upper bound).
    /// </summary>
    private float tickGiftAppearGold = 90;

    //튜토리얼 매니져
    public TutorialManager tutorialManager;

    //타임스케일 버프 매니져
    public ProgressTimeScaleBuff timeScaleBuff;

    ///////////////////////////////////////

    //인스턴스 초기화
    void Awake()
    {
        // Takes the AudioSource on this GameObject, replacing any value set in the inspector, so
        // PlaySound always uses the manager's own source.
        audioPlayer = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Returns an effect prefab from the cache, loading it from the VFXPrefabs resource folder on
    /// first use. Names are lower-cased first, so "VFX_Levelup_01" and "vfx_levelup_01" share one
    /// entry.
    /// </summary>
    public GameObject GetVFX(string name)
    {
        //소문자로 체크
        string _name = name.ToLower();
        
        GameObject _prefab = null;
        m_prefabDictionary_NewVFX.TryGetValue(_name, out _prefab);
        // A cache miss and a stored null look the same here; both lead to Resources.Load and an
        // Add under the lower-case key.
        if (_prefab == null)
        {
            _prefab = Resources.Load("VFXPrefabs/" + _name) as GameObject;
            m_prefabDictionary_NewVFX.Add(_name, _prefab);
        }
        return _prefab;
    }


    /// <summary>
    /// Initialize runs first so the stage, heroes, pet and UI exist before speed-hack detection
    /// starts. Detection callbacks end in QuitGame, which saves the current time before exiting.
    /// </summary>
    void Start()
    {
        // Builds the whole scene from saved progress; the calls below it rely on the UI it sets
        // up.
        Initialize();

        //핵우회 체크 스타트
        SpeedHackDetector.StartDetection(OnSpeedHackDetected);

        //캐쉬 차감 체크
        ProgressGlobalData.instance.SendMoneyCheck();

        // Starts the server-side balance and blacklist checks. SetWining later reads isBlackUser,
        // the value the blacklist check feeds.
        ProgressGlobalData.instance.SendBlackListCheck();

        labelTextTotalAttack.text = ProgressStringSet.instance.GetString(222);
        labelTextTotalHP.text = ProgressStringSet.instance.GetString(223);
    }

    /// <summary>
    /// Shows a toast and quits. QuitGame saves the current time before calling Application.Quit.
    /// </summary>
    private void OnSpeedHackDetected()
    {
        AndroidToast.ShowToastNotification("시간을 조작하지 말라냥!");
        QuitGame();
    }

    private void OnObscuredCheatingDetected()
    {
    }

    /// <summary>
    /// _index is a hero slot from 0 to 3; no range check is made.
    /// </summary>
    public void RefreshPlayerHelmet(int _index, bool _bOn)
    {
        playerCharacters[_index].ToggleHelmet(_bOn);
    }

    //super컴포넌트 초기화
    public void Initialize()
    {
        // Clears the deferred level-up effect flags so no effect from an earlier session fires in
        // the first Update.
        for (int i = 0; i < 4; i++)
        {
            reserveVFXLevelUP_Character[i] = false;
        }

        // The target scratch list starts empty.
        listQue.Clear();

        //몬스터 메니저 초기화
        monsterManager = GetComponent<ProgressMonsterManager>();

        //UI를 기록에 기반해서 보여줌
        SetUI_Gold(ProgressGlobalData.instance.curHasGold);
        // Currency labels are drawn from saved values before the field loads, so they are right on
        // the first frame.
        SetUI_Cash(ProgressGlobalData.instance.curHasCash);
        SetUI_Nyanco(ProgressGlobalData.instance.curHasNyanco);

        // Dungeon index 0 is the main dungeon; any other value is an event dungeon that resumes
        // through EnterDungeon.
        curDungeonIndex = ProgressGlobalData.instance.playInfo_CoreDungeon.currentDungeonIndex;
        curWave = ProgressGlobalData.instance.playInfo_CoreDungeon.currentDungeonStage;

        // A saved wave that is a multiple of ten is a boss wave. Stepping back one, for example 30
        // → 29, resumes on the wave before it, and SetNewField never gets a step of −1.
        if (curWave%10 == 0)
        {
            curWave--;
        }

        // Buff timers are loaded before the field is built, so multipliers that depend on buffs
        // are in place for the first battle.
        ProgressBuffManager.instance.LoadGameState();
        ProgressUserAccountManager.instance.isSavedInClient = true;

        // Main dungeon: SetNewField with first load and status reset both true. Event dungeon:
        // EnterDungeon with _bStartScene true, which also loads the heroes as a first load.
        if (curDungeonIndex == 0)
        {
            //픽스된 월드로 설정
            SetNewField(curWave, true, true, false);
        }
        else
        {
            // EnterDungeon sets curWave back to 1 in this case, so the wave read above only
            // matters for the main dungeon.
            EnterDungeon(curDungeonIndex, curWave, true);
        }

        //카메라가 좀 뒤로 물러선다
        Camera.main.GetComponent<ProgressMainCamera>().SetNormalCamera(1);

        // Adds the buttons for the company skills that are already unlocked. LoadSkillCooltime
        // below can only restore cooldowns for buttons that exist by then.
        InitGlobalSkillButton();

        // Creates the four sort pairs before any level-up pass. AllLevelUP and the mastery passes
        // index them without a null check.
        for (int ix = 0; ix < 4; ix++)
        {
            compareArray[ix] = new CharacterLevel(ix, 1);
        }
        // Tap damage is computed before ChangePet, and ChangePet computes it again after the pet
        // button and pet objects exist.
        CalculateTapAttack();
        // Re-summons the saved pet. This also adds its skill button through
        // InsertGlobalSkillButton(index + 3). An index of 0 or less returns early, so no pet is
        // loaded.
        ChangePet(ProgressGlobalData.instance.summonPetIndex, ProgressGlobalData.instance.FindPetLevel(ProgressGlobalData.instance.summonPetIndex), true);

        // Runs after both kinds of skill button exist, so the pet button's saved cooldown is
        // restored as well.
        LoadSkillCooltime();

        for (int ix = 0; ix < 4; ix++)
        {
            // Restores each hero's HP. A hero with no saved entry starts at full finalHP.
            ProgressGlobalData.instance.FindHeroPacket(ix).curHP = ObscuredPrefs.GetDouble("cur_player_hp_" + ix, ProgressGlobalData.instance.FindHeroPacket(ix).finalHP);
            playerCharacters[ix].RefreshHPBar();
            // A saved HP of zero or less puts the hero in its dead state at once, instead of
            // letting it enter the battle.
            if (ProgressGlobalData.instance.FindHeroPacket(ix).curHP <= 0)
            {
                playerCharacters[ix].SetDead_AtFirst();
            }
        }

        // openAttendFirst set to true stops Update from opening attendance on its own. For
        // Japanese players it is blocked only during the tutorial; for everyone else it stays
        // blocked until tutorial page 12 sets the flag back to false.
        if (ProgressGlobalData.instance.lang == GameLanguege.jp)
        {
            if (isTutorial == true)
            {
                openAttendFirst = true;
            }
        }
        else
        {
            openAttendFirst = true;
        }
        

    }

    void CheckUserInfo()
    {
        ProgressUserAccountManager.instance.SendUserInfo();
    }

    /// <summary>
    /// Recalculates every hero's live stats, such as attack with buff multipliers, from the buffs
    /// held now.
    /// </summary>
    public void RefreshStatus_ByBuff()
    {
        //가지고 있는 버프들의 상태에 따라서 실시간으로 계산된 파라미터를 변경해준다(예: 공격력 2배)
        for (int i = 0; i < 4; i++)
        {
            ProgressGlobalData.instance.FindHeroPacket(i).RefreshRealtime();
        }
    }

    /// <summary>
    /// Company skills use button indices 1–3, and their levels sit at levelGlobalSkills[index − 1].
    /// A skill at level 0 is skipped inside InsertGlobalSkillButton.
    /// </summary>
    public void InitGlobalSkillButton()
    {
        for (int i=1; i<4; i++)
        {
            InsertGlobalSkillButton(i, ProgressGlobalData.instance.levelGlobalSkills[i - 1]);
        }
    }
    
    /// <summary>
    /// Saves two skill-icon cooldowns per hero, then one per skill button. Button keys use the
    /// button's own index, so company and pet buttons do not overwrite each other.
    /// </summary>
    public void SaveSkillCooltime()
    {
        for (int i = 0; i < 4; i++)
        {
            ObscuredPrefs.SetFloat(string.Format("hero_skill_cooltime_1_{0}", i), playerCharacters[i].skillIcons[0].GetCooltime());
            ObscuredPrefs.SetFloat(string.Format("hero_skill_cooltime_2_{0}", i), playerCharacters[i].skillIcons[1].GetCooltime());
        }

        // Buttons are found by scanning the grid's children, so only buttons that exist are saved.
        ProgressGlobalSkillButtonController[] globalSkillButtons = parentGlobalSkillButtons.GetComponentsInChildren<ProgressGlobalSkillButtonController>();
        for (int i=0; i < globalSkillButtons.Length; i++)
        {
            int _index = globalSkillButtons[i].index;
            ObscuredPrefs.SetFloat(string.Format("global_skill_cooltime_{0}", _index), globalSkillButtons[i].GetCooltime());
        }
    }

    /// <summary>
    /// Only company-skill buttons (index 1–3) are shortened; pet-skill buttons keep their cooldown.
    /// The ratio is passed as a float to each button's DecreaseCooltime.
    /// </summary>
    public void DecreaseGlobalSkill_Cooltime_AtRatio(double _Ratio)
    {
        ProgressGlobalSkillButtonController[] globalSkillButtons = parentGlobalSkillButtons.GetComponentsInChildren<ProgressGlobalSkillButtonController>();
        for (int i = 0; i < globalSkillButtons.Length; i++)
        {
            int _index = globalSkillButtons[i].index;
            if (_index <= 3)
            {
                globalSkillButtons[i].DecreaseCooltime((float)_Ratio);
            }
        }
    }

    /// <summary>
    /// Mirror of SaveSkillCooltime with the same keys. A key that is not found gives 0, which means
    /// the skill is ready.
    /// </summary>
    public void LoadSkillCooltime()
    {
        for (int i = 0; i < 4; i++)
        {
            playerCharacters[i].skillIcons[0].SetCooltime(ObscuredPrefs.GetFloat(string.Format("hero_skill_cooltime_1_{0}", i), 0f));
            playerCharacters[i].skillIcons[1].SetCooltime(ObscuredPrefs.GetFloat(string.Format("hero_skill_cooltime_2_{0}", i), 0f));
        }
        // Pet buttons are restored by their current index, so a different pet summoned since the
        // save gets that button index's stored cooldown.
        ProgressGlobalSkillButtonController[] globalSkillButtons = parentGlobalSkillButtons.GetComponentsInChildren<ProgressGlobalSkillButtonController>();
        for (int i = 0; i < globalSkillButtons.Length; i++)
        {
            int _index = globalSkillButtons[i].index;
            globalSkillButtons[i].SetCooltime(ObscuredPrefs.GetFloat(string.Format("global_skill_cooltime_{0}", _index), 0f));
        }
    }

    /// <summary>
    /// Adds or updates one skill button. Indices 1–3 are company skills and higher indices are the
    /// summoned pet, at pet ID + 3. Only one pet button is kept: a new pet reuses the existing one.
    /// </summary>
    public void InsertGlobalSkillButton(int _index, int _level)
    {
        float _maxCooltime = 100;

        //_index == 0 마법사(잘못)
        if (_index == 0)
        {
            // Index 0 never gets a button.
            return;
        }

        //아직 해금 안됨
        if (_level <= 0)
        {
            // Locked skills (level 0 or less) get no button; LevelUPSkill and
            // CalculateGlobalSkillOpen call again when a skill reaches level 1.
            return;
        }

        // The company-skill table stores cooldown in minutes, so 5 becomes 300 seconds.
        if (_index <= 3)
        {
            xmlProgressGlobalSkills skillData = ProgressGlobalData.instance.FindGlobalSkills(_index);
            _maxCooltime = skillData.cooltime * 60;
        }
        else
        {
            // Pet skill rows are picked as (index − 3) × 2: pet 2 (button index 5) reads skill row
            // 4. These rows are taken to be in seconds already.
            _maxCooltime = ProgressGlobalData.instance.FindPetSkill((_index - 3) * 2).cooltime;
        }

        // If any child already has an index above 3, that button becomes the new pet's button and
        // no second pet button is made.
        if (_index > 3)
        {
            ProgressGlobalSkillButtonController[] globalSkillButtons = parentGlobalSkillButtons.GetComponentsInChildren<ProgressGlobalSkillButtonController>();
            for (int j = 0; j < globalSkillButtons.Length; j++)
            {
                if (globalSkillButtons[j].index > 3)
                {
                    globalSkillButtons[j].SetSkill(_index, _maxCooltime, _maxCooltime);
                    return;
                }
            }
        }

        // Each new button is parented under the grid and reset to unit scale and zero position;
        // the grid then lays it out.
        GameObject newButton = GameObject.Instantiate(prefab_GlobalSkillButton);
        newButton.transform.parent = parentGlobalSkillButtons.transform;
        newButton.transform.localScale = Vector3.one;
        newButton.transform.localPosition = Vector3.zero;

        // Both the maximum and the current cooldown are set to the full length, so a newly added
        // button starts on cooldown.
        newButton.GetComponent<ProgressGlobalSkillButtonController>().SetSkill(_index, _maxCooltime, _maxCooltime);

        //테이블 리포지션
        parentGlobalSkillButtons.GetComponent<UIGrid>().Reposition();

        
    }

    //티켓 UI 셋
    public void SetUI_Ticket()
    {
        uiManager.mainMenu.dungeonMenu.RefreshTicket();
    }

    public void SetUI_Gold(double _gold)
    {
        uiManager.SetGold(_gold);
    }

    public void SetUI_Cube(double _cube)
    {
        uiManager.SetCube(_cube);
    }

    public void SetUI_Cash(double _cash)
    {        
        uiManager.SetCash(_cash);
    }

    public void SetUI_Nyanco(double _nyanco)
    {
        uiManager.SetNyanCo(_nyanco);
    }


    /// <summary>
    /// Raises a company skill by one level and saves. The button is created only on the step from 0
    /// to 1, because later levels only change values read from the table.
    /// </summary>
    private void LevelUPSkill(int index)
    {
        ProgressGlobalData.instance.levelGlobalSkills[index - 1]++;
        ProgressGlobalData.instance.SaveGlobalSkillInfo();
        if (ProgressGlobalData.instance.levelGlobalSkills[index - 1] == 1)
        {
            InsertGlobalSkillButton(index, ProgressGlobalData.instance.levelGlobalSkills[index - 1]);
        }
        uiManager.RefreshCompanySkill(index);
    }

    //구매한번 확인후 구매
    public void OpenBuyPopup(ProgressPrizeType type, int index, double values)
    {
        // Cash is checked before building the message. With too little cash the method only offers
        // the shop.
        if (ProgressGlobalData.instance.curHasCash >= values)
        {
            string _title = string.Empty;
            string _msg = string.Empty;

            if (type == ProgressPrizeType.Gold)
            {
                // The gold pack is worth 500 times the gold one monster gives at the current main
                // stage; BuyCashItem grants it with the same formula.
                double _nowReward = ProgressFomulaManager.calculateGainGoldDestroyMonster(ProgressGlobalData.instance.playInfo_CoreDungeon.curMainStage, false) * 500;
                _msg = string.Format("{0}\n\n{1}", string.Format(ProgressStringSet.instance.GetString(177), NumberConverter.Convert(_nowReward)), string.Format(ProgressStringSet.instance.GetString(173), values));

            }
            
            // Every message below joins a localized title line and a localized price line with
            // blank lines between. A type with no branch keeps an empty message but still gets the
            // popup.
            if (type == ProgressPrizeType.Pet)
            {
                xmlProgressPetData _info = ProgressGlobalData.instance.FindPetData(index);
                if (_info != null)
                {
                    _msg = string.Format("{0}\n\n{1}", string.Format(ProgressStringSet.instance.GetString(178), _info.name), string.Format(ProgressStringSet.instance.GetString(173), _info.buy_price));
                }
            }
            else if (type == ProgressPrizeType.Costume)
            {
                xmlProgressCostumeItems _info = ProgressGlobalData.instance.FindCostume(index);
                if (_info != null)
                {
                    _msg = string.Format("{0}\n\n{1}", string.Format(ProgressStringSet.instance.GetString(178), _info.name), string.Format(ProgressStringSet.instance.GetString(173), _info.price));
                }
            }
            else if (type == ProgressPrizeType.Ooparts)
            {
                xmlProgressOpartsData _info = ProgressGlobalData.instance.oopartsManager.FindOpartsDB(index);
                if (_info != null)
                {
                    _msg = string.Format("{0}\n\n{1}", string.Format(ProgressStringSet.instance.GetString(178), _info.name), string.Format(ProgressStringSet.instance.GetString(173), _info.price));
                }
            }
            else if (type == ProgressPrizeType.Consume)
            {
                // Consumable shop rows are offset by 15 from the index passed in. BuyCashItem
                // stores the unshifted index.
                xmlProgressShopData _info = ProgressGlobalData.instance.FindShopItem(index + 15);
                if (_info != null)
                {
                    _msg = string.Format("{0}\n\n{1}", string.Format(ProgressStringSet.instance.GetString(178), _info.name), string.Format(ProgressStringSet.instance.GetString(173), _info.count_cash));
                }
            }
            else if (type == ProgressPrizeType.CompanySkill)
            {
                xmlProgressGlobalSkills _data = ProgressGlobalData.instance.FindGlobalSkills(index);
                if (_data != null)
                {
                    _msg = string.Format("{0}\n\n{1}", string.Format(ProgressStringSet.instance.GetString(178), _data.title), string.Format(ProgressStringSet.instance.GetString(173), _data.buy_cost));
                }
            }
            else if (type == ProgressPrizeType.PassiveSkill)
            {
                xmlProgressHeroPassiveSkills _data = ProgressGlobalData.instance.FindPassiveSKill(index);
                if (_data != null)
                {
                    // Passive effect shown = first_value + current level × upgrade_value; first 5,
                    // step 2, level 3 gives 11, formatted into the skill's description.
                    double _finalValue = _data.first_value + ProgressGlobalData.instance.FindHeroPacket(_data.character).FindPassive(index).level * _data.upgrade_value;
                    string _desc = string.Format(_data.desc, _finalValue);
                    _msg = string.Format("{0}\n\n{1}\n\n{2}", string.Format(ProgressStringSet.instance.GetString(178), _data.name), string.Format(ProgressStringSet.instance.GetString(173), _data.buy_cost), string.Format(ProgressStringSet.instance.GetString(174), _desc));
                }
            }

            // The popup is opened with no listener of its own; the next line wires its yes button.
            ProgressTwoButtonPopup _pop = ProgressPopupManager.instance.OpenPopup(_title, _msg, null, ProgressStringSet.instance.GetString(235), string.Empty, null, ProgressStringSet.instance.GetString(236), string.Empty, true);
            // The yes button calls BuyCashItem by name with the same three arguments, so renaming
            // that method breaks the purchase.
            _pop.MakeYesButtonEvent(this, "BuyCashItem", type, index, values);
        }
        else
        {
            // With too little cash the popup's yes button calls GoShop by name.
            ProgressPopupManager.instance.OpenPopup(ProgressStringSet.instance.GetString(175), ProgressStringSet.instance.GetString(176), this, ProgressStringSet.instance.GetString(235), "GoShop", null, ProgressStringSet.instance.GetString(236), string.Empty, true);
        }
    }

    //팝업 만들기
    public void OpenLevelUpPopup(ProgressPrizeType type, int index, double values)
    {
        // Same flow as OpenBuyPopup, but the message shows level-up wording and the price passed
        // in, and yes calls LevelUpCashItem.
        if (ProgressGlobalData.instance.curHasCash >= values)
        {
            string _title = string.Empty;
            string _msg = string.Empty;

            if (type == ProgressPrizeType.Pet)
            {
                xmlProgressPetData _info = ProgressGlobalData.instance.FindPetData(index);
                if (_info != null)
                {
                    _msg = string.Format("{0}\n\n{1}", string.Format(ProgressStringSet.instance.GetString(179), _info.name), string.Format(ProgressStringSet.instance.GetString(173), values));
                }
            }
            else if (type == ProgressPrizeType.Ooparts)
            {
                xmlProgressOpartsData _info = ProgressGlobalData.instance.oopartsManager.FindOpartsDB(index);
                if (_info != null)
                {
                    _msg = string.Format("{0}\n\n{1}", string.Format(ProgressStringSet.instance.GetString(179), _info.name), string.Format(ProgressStringSet.instance.GetString(173), values));
                }
            }
            else if (type == ProgressPrizeType.CompanySkill)
            {
                xmlProgressGlobalSkills _data = ProgressGlobalData.instance.FindGlobalSkills(index);
                if(_data != null)
                {
                    _msg = string.Format("{0}\n\n{1}", string.Format(ProgressStringSet.instance.GetString(179), _data.title), string.Format(ProgressStringSet.instance.GetString(173), values));
                }
            }
            else if (type == ProgressPrizeType.PassiveSkill)
            {
                xmlProgressHeroPassiveSkills _data = ProgressGlobalData.instance.FindPassiveSKill(index);
                if (_data != null)
                {
                    double _finalValue = _data.first_value + ProgressGlobalData.instance.FindHeroPacket(_data.character).FindPassive(index).level * _data.upgrade_value;
                    string _desc = string.Format(_data.desc, _finalValue);
                    _msg = string.Format("{0}\n\n{1}\n\n{2}", string.Format(ProgressStringSet.instance.GetString(179), _data.name), string.Format(ProgressStringSet.instance.GetString(173), values), string.Format(ProgressStringSet.instance.GetString(174), _desc));
                }
            }

            ProgressTwoButtonPopup _pop = ProgressPopupManager.instance.OpenPopup(_title, _msg, null, ProgressStringSet.instance.GetString(235), string.Empty, null, ProgressStringSet.instance.GetString(236), string.Empty, true);
            _pop.MakeYesButtonEvent(this, "LevelUpCashItem", type, index, values);
        }
        else
        {
            ProgressPopupManager.instance.OpenPopup(ProgressStringSet.instance.GetString(175), ProgressStringSet.instance.GetString(176), this, ProgressStringSet.instance.GetString(235), "GoShop", null, ProgressStringSet.instance.GetString(236), string.Empty, true);
        }
    }

    /// <summary>
    /// Runs from the popup's yes button. Cash is checked again because the balance can change while
    /// the popup is open.
    /// </summary>
    private void BuyCashItem(ProgressPrizeType prizeType, int index, double values)
    {//여기서 한번더 체크
        // Failing the check opens the shop popup and spends nothing.
        if (ProgressGlobalData.instance.curHasCash < values)
        {
            ProgressPopupManager.instance.OpenPopup(ProgressStringSet.instance.GetString(175), ProgressStringSet.instance.GetString(176), this, ProgressStringSet.instance.GetString(235), "GoShop", null, ProgressStringSet.instance.GetString(236), string.Empty, true);    
            return;
        }

        // Cash is taken before the prize is granted. A branch that grants nothing, such as a null
        // costume lookup, still keeps the cash.
        ProgressGlobalData.instance.ChangeCash(-values);

        switch (prizeType)
        {
            case ProgressPrizeType.Gold://골드지급
                // Same 500× formula as the popup text, worked out again in case the main stage
                // changed while the popup was open.
                double _nowReward = ProgressFomulaManager.calculateGainGoldDestroyMonster(ProgressGlobalData.instance.playInfo_CoreDungeon.curMainStage, false) * 500;
                ProgressGlobalData.instance.ChangeGold(_nowReward);
                uiManager.AddedGold(ProgressGlobalData.instance.curHasGold, _nowReward);

                // Records the gold charge in today's info.
                ProgressGlobalData.instance.todayInfo.SetChargeGold();

                ShowToastMessage(string.Format(ProgressStringSet.instance.GetString(180), NumberConverter.Convert(_nowReward)), ProgressToastMessageType.Green);
                uiManager.RefreshAll();
                break;
            case ProgressPrizeType.Pet:
                // After buying a pet, the currently summoned pet is summoned again. This adds or
                // refreshes its skill button and recalculates tap damage.
                ProgressGlobalData.instance.BuyPet(index);
                ChangePet(ProgressGlobalData.instance.summonPetIndex, ProgressGlobalData.instance.FindPetLevel(ProgressGlobalData.instance.summonPetIndex), true);
                uiManager.RefreshPet(index);
                CalculateTapAttack();
                break;
            case ProgressPrizeType.Costume:
                // The bought costume is also equipped on the hero for its job type right away.
                xmlProgressCostumeItems info = ProgressGlobalData.instance.FindCostume(index);
                if (info != null)
                {
                    ProgressGlobalData.instance.BuyCostume(info.job_type, index);
                    uiManager.RefreshCostume(index);
                    //장착은 보너스
                    ChangePlayerCostume(info.job_type, index, info.prefab_index);
                }
                break;
            case ProgressPrizeType.Ooparts:
                // The ooparts UI refreshes only when the level-up reports success.
                if (ProgressGlobalData.instance.oopartsManager.LevelUP_Ooparts(index) == true)
                {
                    uiManager.RefreshOoparts(index, ProgressGlobalData.instance.oopartsManager.FindOpartsPacket(index).level, 0);
                }
                break;
            case ProgressPrizeType.Consume:
                // Adds one unit of consumable `index` to the shop packet and saves the shop items.
                ProgressGlobalData.instance.packetShop.ChangeItem(index, 1);
                ProgressGlobalData.instance.SaveShopItem();
                uiManager.RefreshAll();
                break;
            case ProgressPrizeType.CompanySkill:
                LevelUPSkill(index);
                break;
            case ProgressPrizeType.PassiveSkill:
                ProgressGlobalData.instance.LevelUpPassive(index, 1);
                break;
        }
    }

    /// <summary>
    /// Same re-check and up-front charge as BuyCashItem, limited to the four types the level-up
    /// popup can confirm.
    /// </summary>
    public void LevelUpCashItem(ProgressPrizeType prizeType, int index, double values)
    {//여기서 한번더 체크
        if (ProgressGlobalData.instance.curHasCash < values)
        {
            ProgressPopupManager.instance.OpenPopup(ProgressStringSet.instance.GetString(175), ProgressStringSet.instance.GetString(176), this, ProgressStringSet.instance.GetString(235), "GoShop", null, ProgressStringSet.instance.GetString(236), string.Empty, true);
            return;
        }

        ProgressGlobalData.instance.ChangeCash(-values);

        switch (prizeType)
        {
            case ProgressPrizeType.Pet:
                // Pet level goes up by exactly one per purchase.
                ProgressGlobalData.instance.LevelUpPet(index, 1);
                uiManager.RefreshPet(index);
                break;
            case ProgressPrizeType.Ooparts:
                if (ProgressGlobalData.instance.oopartsManager.LevelUP_Ooparts(index) == true)
                {
                    uiManager.RefreshOoparts(index, ProgressGlobalData.instance.oopartsManager.FindOpartsPacket(index).level, 0);
                }
                break;
            case ProgressPrizeType.CompanySkill:
                LevelUPSkill(index);
                break;
            case ProgressPrizeType.PassiveSkill:
                ProgressGlobalData.instance.LevelUpPassive(index, 1);
                break;
        }
    }


    //다양한 재화중 하나로 아이템 구매
    public void BuyItem(ProgressPrizeType prizeType, int index, int priceType, double values)
    {
        // Gold prices: only passive skills get a confirmation popup. Every other type goes
        // straight to BuyItemResult, which checks and charges the balance itself.
        if (priceType == (int)ProgressPrizeType.PriceByGold)
        {
            // With too little gold for a passive skill nothing happens, not even the shop popup.
            if (prizeType == ProgressPrizeType.PassiveSkill)
            {
                if (ProgressGlobalData.instance.curHasGold >= values)
                {
                    string _title = string.Empty;
                    string _msg = string.Empty;

                    xmlProgressHeroPassiveSkills _data = ProgressGlobalData.instance.FindPassiveSKill(index);
                    if (_data != null)
                    {
                        double _finalValue = _data.first_value + ProgressGlobalData.instance.FindHeroPacket(_data.character).FindPassive(index).level * _data.upgrade_value;
                        string _desc = string.Format(_data.desc, _finalValue);
                        _msg = string.Format("{0}\n\n{1}\n\n{2}", string.Format(ProgressStringSet.instance.GetString(178), _data.name), string.Format(ProgressStringSet.instance.GetString(170), NumberConverter.Convert(values)), string.Format(ProgressStringSet.instance.GetString(174), _desc));
                    }

                    ProgressTwoButtonPopup _pop = ProgressPopupManager.instance.OpenPopup(_title, _msg, null, ProgressStringSet.instance.GetString(235), string.Empty, null, ProgressStringSet.instance.GetString(236), string.Empty, true);
                    // yes calls BuyItemResult by name with all four arguments.
                    _pop.MakeYesButtonEvent(this, "BuyItemResult", prizeType, index, priceType, values);
                }
            }
            else
            {
                // No confirmation here, so the purchase happens on the click.
                BuyItemResult(prizeType, index, priceType, values);
            }
                
                
        }
        else if (priceType == (int)ProgressPrizeType.PriceByCube)
        {
            if (prizeType == ProgressPrizeType.PassiveSkill)
            {
                if (ProgressGlobalData.instance.curHasCube >= values)
                {
                    string _title = string.Empty;
                    string _msg = string.Empty;

                    xmlProgressHeroPassiveSkills _data = ProgressGlobalData.instance.FindPassiveSKill(index);
                    if (_data != null)
                    {
                        double _finalValue = _data.first_value + ProgressGlobalData.instance.FindHeroPacket(_data.character).FindPassive(index).level * _data.upgrade_value;
                        string _desc = string.Format(_data.desc, _finalValue);
                        _msg = string.Format("{0}\n\n{1}\n\n{2}", string.Format(ProgressStringSet.instance.GetString(178), _data.name), string.Format(ProgressStringSet.instance.GetString(171), NumberConverter.Convert(values)), string.Format(ProgressStringSet.instance.GetString(174), _desc));
                    }

                    ProgressTwoButtonPopup _pop = ProgressPopupManager.instance.OpenPopup(_title, _msg, null, ProgressStringSet.instance.GetString(235), string.Empty, null, ProgressStringSet.instance.GetString(236), string.Empty, true);
                    _pop.MakeYesButtonEvent(this, "BuyItemResult", prizeType, index, priceType, values);
                }
            }
            else
            {
                BuyItemResult(prizeType, index, priceType, values);
            }
        }
        else if (priceType == (int)ProgressPrizeType.PriceByNyanco && ProgressGlobalData.instance.curHasNyanco >= values)
        {
            // Nyanco prices reach this branch only if the balance covers the price, and every type
            // gets a confirmation popup. Only passive skills get a message body.
            string _title = string.Empty;
            string _msg = string.Empty;

            if (prizeType == ProgressPrizeType.PassiveSkill)
            {
                xmlProgressHeroPassiveSkills _data = ProgressGlobalData.instance.FindPassiveSKill(index);
                if (_data != null)
                {
                    double _finalValue = _data.first_value + ProgressGlobalData.instance.FindHeroPacket(_data.character).FindPassive(index).level * _data.upgrade_value;
                    string _desc = string.Format(_data.desc, _finalValue);
                    _msg = string.Format("{0}\n\n{1}\n\n{2}", string.Format(ProgressStringSet.instance.GetString(178), _data.name), string.Format(ProgressStringSet.instance.GetString(172), NumberConverter.Convert(values)), string.Format(ProgressStringSet.instance.GetString(174), _desc));
                }
            }

            ProgressTwoButtonPopup _pop = ProgressPopupManager.instance.OpenPopup(_title, _msg, null, ProgressStringSet.instance.GetString(235), string.Empty, null, ProgressStringSet.instance.GetString(236), string.Empty, true);
            // yes calls BuyItemResult, which checks the nyanco balance again before charging.
            _pop.MakeYesButtonEvent(this, "BuyItemResult", prizeType, index, priceType, values);
        }     
    }
       
    /// <summary>
    /// Charges the currency named by priceType, then grants the prize only if the charge went
    /// through. An unrecognized priceType leaves _bSuccessPaid false, so nothing is charged or
    /// granted.
    /// </summary>
    private void BuyItemResult(ProgressPrizeType prizeType, int index, int priceType, double values)
    {
        // Set only by a branch that both found enough balance and charged it.
        bool _bSuccessPaid = false;

        if (priceType == (int)ProgressPrizeType.PriceByCube)
        {
            if (ProgressGlobalData.instance.curHasCube >= values)
            {
                ProgressGlobalData.instance.ChangeCube(-values);
                _bSuccessPaid = true;
            }
        }
        else if (priceType == (int)ProgressPrizeType.PriceByGold)
        {
            if (ProgressGlobalData.instance.curHasGold >= values)
            {
                ProgressGlobalData.instance.ChangeGold(-values);
                _bSuccessPaid = true;
            }
        }
        else if (priceType == (int)ProgressPrizeType.PriceByNyanco)
        {
            if (ProgressGlobalData.instance.curHasNyanco >= values)
            {
                ProgressGlobalData.instance.ChangeNyanco(-values);
                _bSuccessPaid = true;
            }
        }

        // The prize cases run only after payment.
        if (_bSuccessPaid)
        {
            // Pet and costume purchases go through the same steps as in BuyCashItem: re-summon the
            // current pet or equip the new costume. A passive skill goes up one level.
            switch (prizeType)
            {
                case ProgressPrizeType.Consume:
                    break;
                case ProgressPrizeType.CompanySkill:
                    break;
                case ProgressPrizeType.Pet:
                    ProgressGlobalData.instance.BuyPet(index);
                    ChangePet(ProgressGlobalData.instance.summonPetIndex, ProgressGlobalData.instance.FindPetLevel(ProgressGlobalData.instance.summonPetIndex), true);
                    uiManager.RefreshPet(index);
                    break;
                case ProgressPrizeType.Costume:
                    xmlProgressCostumeItems info = ProgressGlobalData.instance.FindCostume(index);
                    if (info != null)
                    {
                        ProgressGlobalData.instance.BuyCostume(info.job_type, index);
                        uiManager.RefreshCostume(index);

                        //장착은 보너스
                        ChangePlayerCostume(info.job_type, index, info.prefab_index);
                    }
                    break;
                case ProgressPrizeType.Ooparts:
                    break;
                case ProgressPrizeType.PassiveSkill:
                    ProgressGlobalData.instance.LevelUpPassive(index, 1);
                    break;
            }
        }
    }

    /////////////////////////////////////

    public void LevelUpItem(ProgressPrizeType prizeType, int index, int priceType, double values)
    {
        // Cube prices: passive skills get a confirmation popup, other types level up at once
        // through LevelUpItemResult.
        if (priceType == (int)ProgressPrizeType.PriceByCube)
        {//재화기준이 큐브에서
            if (prizeType == ProgressPrizeType.PassiveSkill)
            {
                if (ProgressGlobalData.instance.curHasCube >= values)
                {//잔고가 있는지
                    string _title = string.Empty;
                    string _msg = string.Empty;

                    xmlProgressHeroPassiveSkills _data = ProgressGlobalData.instance.FindPassiveSKill(index);
                    if (_data != null)
                    {
                        double _finalValue = _data.first_value + ProgressGlobalData.instance.FindHeroPacket(_data.character).FindPassive(index).level * _data.upgrade_value;
                        string _desc = string.Format(_data.desc, _finalValue);
                        _msg = string.Format("{0}\n\n{1}\n\n{2}", string.Format(ProgressStringSet.instance.GetString(179), _data.name), string.Format(ProgressStringSet.instance.GetString(171), NumberConverter.Convert(values)), string.Format(ProgressStringSet.instance.GetString(174), _desc));
                    }

                    ProgressTwoButtonPopup _pop = ProgressPopupManager.instance.OpenPopup(_title, _msg, null, ProgressStringSet.instance.GetString(235), string.Empty, null, ProgressStringSet.instance.GetString(236), string.Empty, true);
                    // The passive popup names BuyItemResult, not LevelUpItemResult; its
                    // PassiveSkill case runs the same LevelUpPassive(index, 1), so the result is
                    // identical.
                    _pop.MakeYesButtonEvent(this, "BuyItemResult", prizeType, index, priceType, values);
                }
            }
            else
            {
                LevelUpItemResult(prizeType, index, priceType, values);
            }
        }
        else if (priceType == (int)ProgressPrizeType.PriceByGold)
        {//재화기준이 골드에서
            if (prizeType == ProgressPrizeType.PassiveSkill)
            {
                if (ProgressGlobalData.instance.curHasGold >= values)
                {
                    string _title = string.Empty;
                    string _msg = string.Empty;

                    xmlProgressHeroPassiveSkills _data = ProgressGlobalData.instance.FindPassiveSKill(index);
                    if (_data != null)
                    {
                        double _finalValue = _data.first_value + ProgressGlobalData.instance.FindHeroPacket(_data.character).FindPassive(index).level * _data.upgrade_value;
                        string _desc = string.Format(_data.desc, _finalValue);
                        _msg = string.Format("{0}\n\n{1}\n\n{2}", string.Format(ProgressStringSet.instance.GetString(179), _data.name), string.Format(ProgressStringSet.instance.GetString(170), NumberConverter.Convert(values)), string.Format(ProgressStringSet.instance.GetString(174), _desc));
                    }

                    ProgressTwoButtonPopup _pop = ProgressPopupManager.instance.OpenPopup(_title, _msg, null, ProgressStringSet.instance.GetString(235), string.Empty, null, ProgressStringSet.instance.GetString(236), string.Empty, true);
                    _pop.MakeYesButtonEvent(this, "BuyItemResult", prizeType, index, priceType, values);
                }
            }
            else
            {
                LevelUpItemResult(prizeType, index, priceType, values);
            }
        }
        else if (priceType == (int)ProgressPrizeType.PriceByNyanco && ProgressGlobalData.instance.curHasNyanco >= values)
        {
            // Nyanco branch: entered only with enough balance. Ooparts, company skills, pets and
            // passives each get a level-up message; other types get an empty one.
            string _title = string.Empty;
            string _msg = string.Empty;

            if (prizeType == ProgressPrizeType.Ooparts)
            {
                xmlProgressOpartsData _data = ProgressGlobalData.instance.oopartsManager.FindOpartsDB(index);
                if (_data != null)
                {
                    _msg = string.Format("{0}\n\n{1}", string.Format(ProgressStringSet.instance.GetString(179), _data.name), string.Format(ProgressStringSet.instance.GetString(172), NumberConverter.Convert(values)));
                }
            }
            else if (prizeType == ProgressPrizeType.CompanySkill)
            {
                xmlProgressGlobalSkills _data = ProgressGlobalData.instance.FindGlobalSkills(index);
                if (_data != null)
                {
                    _msg = string.Format("{0}\n\n{1}", string.Format(ProgressStringSet.instance.GetString(179), _data.title), string.Format(ProgressStringSet.instance.GetString(172), NumberConverter.Convert(values)));
                }
            }
            else if (prizeType == ProgressPrizeType.Pet)
            {
                xmlProgressPetData _data = ProgressGlobalData.instance.FindPetData(index);
                if (_data != null)
                {
                    _msg = string.Format("{0}\n\n{1}", string.Format(ProgressStringSet.instance.GetString(179), _data.name), string.Format(ProgressStringSet.instance.GetString(172), NumberConverter.Convert(values)));
                }
            }
            else if (prizeType == ProgressPrizeType.PassiveSkill)
            {
                xmlProgressHeroPassiveSkills _data = ProgressGlobalData.instance.FindPassiveSKill(index);
                if (_data != null)
                {
                    double _finalValue = _data.first_value + ProgressGlobalData.instance.FindHeroPacket(_data.character).FindPassive(index).level * _data.upgrade_value;
                    string _desc = string.Format(_data.desc, _finalValue);
                    _msg = string.Format("{0}\n\n{1}\n\n{2}", string.Format(ProgressStringSet.instance.GetString(179), _data.name), string.Format(ProgressStringSet.instance.GetString(172), NumberConverter.Convert(values)), string.Format(ProgressStringSet.instance.GetString(174), _desc));
                }
            }

            ProgressTwoButtonPopup _pop = ProgressPopupManager.instance.OpenPopup(_title, _msg, null, ProgressStringSet.instance.GetString(235), string.Empty, null, ProgressStringSet.instance.GetString(236), string.Empty, true);
            // yes calls LevelUpItemResult by name, which checks the nyanco balance again.
            _pop.MakeYesButtonEvent(this, "LevelUpItemResult", prizeType, index, priceType, values);
        }
    }

    /// <summary>
    /// Same pay-then-grant pattern as BuyItemResult, with level-up effects: pet +1, company skill
    /// +1 (adding its button at level 1), ooparts level-up, passive +1.
    /// </summary>
    private void LevelUpItemResult(ProgressPrizeType prizeType, int index, int priceType, double values)
    {
        bool _bSuccessPaid = false;

        if (priceType == (int)ProgressPrizeType.PriceByCube)
        {
            if (ProgressGlobalData.instance.curHasCube >= values)
            {
                ProgressGlobalData.instance.ChangeCube(-values);
                _bSuccessPaid = true;
            }
        }
        else if (priceType == (int)ProgressPrizeType.PriceByGold)
        {
            if (ProgressGlobalData.instance.curHasGold >= values)
            {
                ProgressGlobalData.instance.ChangeGold(-values);
                _bSuccessPaid = true;
            }
        }
        else if (priceType == (int)ProgressPrizeType.PriceByNyanco)
        {
            if (ProgressGlobalData.instance.curHasNyanco >= values)
            {
                ProgressGlobalData.instance.ChangeNyanco(-values);
                _bSuccessPaid = true;
            }
        }

        // Nothing is granted unless a currency branch charged successfully.
        if (_bSuccessPaid)
        {
            switch (prizeType)
            {
                case ProgressPrizeType.Helmet:
                    break;
                case ProgressPrizeType.Acce:
                    break;
                case ProgressPrizeType.Pet:
                    ProgressGlobalData.instance.LevelUpPet(index, 1);
                    uiManager.RefreshPet(index);
                    break;
                case ProgressPrizeType.Costume:
                    break;
                case ProgressPrizeType.CompanySkill:
                    LevelUPSkill(index);
                    break;
                case ProgressPrizeType.Ooparts:
                    if (ProgressGlobalData.instance.oopartsManager.LevelUP_Ooparts(index) == true)
                    {
                        uiManager.RefreshOoparts(index, ProgressGlobalData.instance.oopartsManager.FindOpartsPacket(index).level, 0);
                    }
                    break;
                case ProgressPrizeType.PassiveSkill:
                    ProgressGlobalData.instance.LevelUpPassive(index, 1);
                    break;
            }
        }       
    }

    //상점 바로가기
    public void GoShop()
    {
        // Called by name from the not-enough-cash popups.
        uiManager.OpenShop();
    }

    //화면에 토스트 메세지
    public void ShowToastMessage(string _desc, int _noticeType = 0)
    {
        // _noticeType picks the toast style; callers pass ProgressToastMessageType values such as
        // Green.
        uiManager.ShowToastMessage(_desc, _noticeType);
    }

    /// <summary>
    /// Shows (true) or hides (false) the stage's left wall. Stages without that wall are skipped,
    /// and the same holds for the right wall and roof below.
    /// </summary>
    public void HideStage_Left(bool _bOn)
    {
        if (stageController.LeftWall != null)
        {
            stageController.LeftWall.SetActive(_bOn);
        }       
    }

    public void HideStage_Right(bool _bOn)
    {
        if (stageController.RightWall != null)
        {
            stageController.RightWall.SetActive(_bOn);
        }
    }

    public void HideStage_Top(bool _bOn)
    {
        if (stageController.Proof != null)
        {
            stageController.Proof.SetActive(_bOn);
        }
    }

    /// <summary>
    /// Makes _themeID the only loaded stage and applies its lighting, fog, sky and weather.
    /// SetPositioning then places the camera, players and monsters _step stages in, and the walls
    /// are set for the current camera.
    /// </summary>
    private void LoadDungeon(int _themeID, int _step = 1)
    {//받은 인덱스 몇번째 그라운드 인지(0~3)
        // Every loaded stage is deactivated first, so only the chosen one is active afterwards.
        for (int i = 0; i < AllStagesLoaded.Length; i++)
        {//AllStagesLoaded 를 돌림
            if (AllStagesLoaded[i] != null)
            {//있으면 안보이게
                AllStagesLoaded[i].SetActive(false);
            }
         }


        // A stage already in memory is reused. Otherwise it is instantiated from Resources under
        // its name in AllStagesNames.
        if (AllStagesLoaded[_themeID] != null)
        {
            AllStagesLoaded[_themeID].SetActive(true);
            stageController = AllStagesLoaded[_themeID].GetComponent<ProgressStageController>();
        }
        else
        {
            // Index and name arrays must line up; AllStagesNames[_themeID] is the resource path
            // for slot _themeID.
            AllStagesLoaded[_themeID] = Instantiate(Resources.Load(AllStagesNames[_themeID])) as GameObject;
            stageController = AllStagesLoaded[_themeID].GetComponent<ProgressStageController>();
        }

        // Every other stage is destroyed and its slot set to null, so only one stage is kept in
        // memory and a later theme change loads again from Resources.
        for (int i = 0; i < AllStagesLoaded.Length; i++)
        {
            if (i != _themeID)
            {
                DestroyImmediate(AllStagesLoaded[i]);
                AllStagesLoaded[i] = null;
            }
        }

        // Render settings come from the stage controller, so each theme brings its own fog, skybox
        // and ambient light.
        RenderSettings.fogColor = stageController.fogColor;
        
        RenderSettings.skybox = stageController.skyBox;
        RenderSettings.ambientSkyColor = stageController.skyBoxColor;
        RenderSettings.ambientIntensity = stageController.intensitySkybox;

        RenderSettings.fogStartDistance = stageController.fogStart;
        RenderSettings.fogEndDistance = stageController.fogEnd;

        // The three scene lights (characters, main environment, back environment) take their color
        // and intensity from the stage.
        lightCharacters.color = stageController.characterColor;
        lightCharacters.intensity = stageController.intensityCharacter;

        lightEnvironmentMain.color = stageController.environmentColor;
        lightEnvironmentMain.intensity = stageController.intensityEnvironmentMain;

        lightEnvironmentBack.color = stageController.environmentBackColor;
        lightEnvironmentBack.intensity = stageController.intensityEnvironmentBack;

        // Snow takes priority over rain; a stage with neither flag gets sunny weather.
        if(true == stageController.isSnow)
        {
            Camera.main.GetComponent<ProgressMainCamera>().SetWeather((int)progressWeatherType.Snow);
        }
        else if(true == stageController.isRainy)
        {
            Camera.main.GetComponent<ProgressMainCamera>().SetWeather((int)progressWeatherType.Rainy);
        }
        else
        {
            Camera.main.GetComponent<ProgressMainCamera>().SetWeather((int)progressWeatherType.Sunny);
        }        

        //지형에 맞게 몬스터 및 카메라의 시점 재조정
        SetPositioning(_step);

        // Camera number 1 or lower shows the right wall and hides the left; higher numbers do the
        // reverse. The roof is always hidden.
        if (Camera.main.GetComponent<ProgressMainCamera>().curCameraNum <= 1)
        {
            HideStage_Left(false);
            HideStage_Right(true);
            HideStage_Top(false);
        }
        else
        {
            HideStage_Left(true);
            HideStage_Right(false);
            HideStage_Top(false);
        }
    }

    /// <summary>
    /// Both lookups pass straight through to the global data tables.
    /// </summary>
    public xmlProgressMonsterGroups GetMonsterGroupInfo(int _index)
    {
        return ProgressGlobalData.instance.GetMonsterGroupInfo(_index);
    }

    public xmlProgressMonsterGroups GetMonsterGroupInfo_Boss(int _index)
    {
        return ProgressGlobalData.instance.GetMonsterGroupInfoBoss(_index);
    }

    /// <summary>
    /// Places the camera pivot, player center and monster spawn point _step stages (19 units each)
    /// along the stage's start-point forward. Step 3, for example, puts the players 57 units and
    /// the monsters 60.2 units from the start point.
    /// </summary>
    private void SetPositioning(int _step)
    {
        //메인카메라 초기설정값
        pivotCamera.localRotation = stageController.objStartPoint.transform.localRotation;
        // The pivot starts as a copy of the start point's rotation and position; the monster
        // facing below is taken right after, from this rotation.
        pivotCamera.position = stageController.objStartPoint.transform.position;

        //몬스터의 진행방향을 계산
        vCurrentMonsterDirection = -pivotCamera.forward;

        //카메라의 동체 보정
        pivotCamera.position += -pivotCamera.up * 4.23f;
        // Fixed camera offset: 4.23 units down and 1 unit forward from the start point.
        pivotCamera.position += pivotCamera.forward * 1f;

        // Moves the camera to the current step; SetNextStage later pulls it back one stage to
        // animate the advance.
        pivotCamera.position += pivotCamera.forward * distancePerOneStage * _step;
        // Battle center for heroes and pets. SetNextStage moves each one to this point.
        PlayerCenter = stageController.objStartPoint.transform.position + stageController.objStartPoint.transform.forward * distancePerOneStage * _step;

        // Monsters spawn 3.2 units beyond the player center along the same forward.
        vCurrentMonsterPosition = stageController.objStartPoint.transform.position + stageController.objStartPoint.transform.forward * distancePerOneStage * _step;
        // This is the position saved in each monster reservation.
        vCurrentMonsterPosition += stageController.objStartPoint.transform.forward * 3.2f;
    }

    /// <summary>
    /// Resets all four heroes and every pet already created. bFirst and _bResetStatus go through to
    /// InitCharacter. Pets are never reset in status (they get false).
    /// </summary>
    private void LoadPlayerCharacter(bool bFirst, bool _bResetStatus, bool _bClearAcceBuff = false)
    {
        //플레이어 케릭터 배치
        for (int i = 0; i < 4; i++)
        {
            // playerCharacters must hold four entries; the loop indexes 0–3 directly.
            playerCharacters[i].InitCharacter(bFirst, _bResetStatus);
        }

        // Pet slots that have not been created are skipped.
        for (int i = 0; i<6; i++)
        {
            if(petsController[i] != null)
            {
                petsController[i].InitCharacter(bFirst, false);
            }
        }

        // Only the ascension, game-over and return paths pass true. They reset each hero's
        // accessory power step to 1.
        if (_bClearAcceBuff)
        {
            for (int i = 0; i < 4; i++)
            {
                playerCharacters[i].AcceEquipPowerStep = 1;
            }
        }
    }

    /// <summary>
    /// Saves a monster-group request. LoadReservedMonsterNext carries it out on the next
    /// FixedUpdate, and a second request made before then overwrites the first.
    /// </summary>
    public void ReserveSummonNextMonster(int _dungeonIndex, int _wave, Vector3 _curPos, Vector3 _curDirection)
    {
        bReservMonster = true;
        reserveMonsterIndex = _dungeonIndex;
        reserveMonsterWave = _wave;
        reserveMonsterPosition = _curPos;
        reserveMonsterDir = _curDirection;
    }

    //보상 결과
    public void ResetRewards()
    {
        // Clears the pending boss reward, so the next boss warning rolls a new reward.
        rewardCategory = 0;
        rewardIndex = 0;
        rewardCount = 0;
    }

    //몬스터 예약 로드
    public void LoadReservedMonsterNext()
    {
        // Runs every FixedUpdate and does nothing unless a reservation is waiting.
        if (bReservMonster)
        {
            // Dungeon index 0 loads a main-dungeon group by wave; any other index loads an event
            // group for that dungeon.
            if (reserveMonsterIndex == 0)
            {
                monsterManager.LoadMonsterGroup_NormalDungeon(reserveMonsterWave, reserveMonsterPosition, reserveMonsterDir);
            }
            else
            {
                monsterManager.LoadMonsterGroup_EventDungeon(reserveMonsterIndex, reserveMonsterWave, reserveMonsterPosition, reserveMonsterDir);
            }

            //레벨 동기화
            curMonstersLevel = monsterManager.currentMonsterControllers[0].curLevel;

            // Cleared after loading, so the group loads once and FixedUpdate's HP-bar refresh
            // resumes.
            bReservMonster = false;

            // Uses the flag computed when the wave was set up. A boss wave chooses its reward
            // here, then shows the warning.
            if (isThisBossStage)
            {
                // Main dungeon only; event dungeons show the warning with reward category 0.
                if (curDungeonIndex == 0)
                {
                    // With dungeon version 2 or higher, a boss on a wave past the best clear
                    // always gives one box. A boss that has been beaten before falls to the roll
                    // below.
                    if (ProgressGlobalData.instance.playInfo_CoreDungeon.DungeonVersion >= 2 && ProgressGlobalData.instance.playInfo_CoreDungeon.lastestClearMainStage < curWave)
                    {
                        rewardCategory = (int)CategoryRewardType.Box;
                        rewardCount = 1;
                    }
                    else if (rewardCategory == 0)
                    {
                        // The roll runs only if no reward is pending yet. The split is ≤ 0.5 gold
                        // (about 50%), ≤ 0.51 nyanco (about 1%), and material otherwise (about
                        // 49%).
                        float _rand = UnityEngine.Random.Range(0f, 1.0f);
                        if (_rand <= 0.5f)
                        {
                            //골드
                            rewardCategory = (int)CategoryRewardType.Gold;
                            // Gold reward is the boss-kill gold at this wave.
                            rewardCount = ProgressFomulaManager.calculateGainGoldDestroyMonster(curWave, true);
                        }
                        else if (_rand <= 0.51f)
                        {
                            //냥
                            rewardCategory = (int)CategoryRewardType.Nyanco;
                            // Nyanco is wave / 40 clamped to 2–50: wave 200 gives 5, wave 40 gives
                            // 1 and is raised to 2, wave 3000 gives 75 and is capped at 50.
                            int _count = curWave / 40;
                            if(_count <= 2)
                            {
                                _count = 2;
                            }
                            else if(_count > 50)
                            {
                                _count = 50;
                            }


                            rewardCount = _count;
                        }
                        else
                        {
                            //재료
                            rewardCategory = (int)CategoryRewardType.Material;
                            // The integer Random.Range excludes its upper bound, so this gives 1
                            // or 2 materials.
                            rewardCount = UnityEngine.Random.Range(1, 3);
                            // Which material depends on the wave.
                            rewardIndex = ProgressGlobalData.instance.GetMaterialReward_BossBattle(curWave);
                        }
                    }
                }
                else
                {
                    //이벤트 던전에서는 보상 계산 방식이 다르다
                    rewardCategory = 0;
                }

                //보상계산은 이미 했다
                SetWarning(true, rewardCategory, rewardIndex, rewardCount);
                //보스 경고시 특별한 말풍선으로 변경
                ProgressBalloonManager.instance.Pause(true, 1f);
            }
        }
    }

    //다음 스테이지
    public void SetNextStage()
    {
        
        // Works out the step of the wave just cleared within its block of ten, before curWave
        // moves on: wave 13 gives 3, and wave 20 gives 10 instead of 0.
        int _step = curWave % 10;
        if (_step == 0)
        {
            _step = 10;
        }

        // curWave moves to the next wave only after its step is known, so the camera below starts
        // one stage behind the new wave.
        curWave++;
        // Clearing wave 13 positions at step 3 (57 units), which is where SetNewField would put
        // wave 14.
        SetPositioning(_step);

        // The camera moves back one stage (to 38 units) and targets 57; the eGotoNextMonster state
        // then moves it forward until it reaches the target.
        pivotCamera.position -= pivotCamera.forward * distancePerOneStage;
        // Target is exactly one stage (19 units) ahead of the pulled-back camera.
        targetNextCamera = pivotCamera.position + pivotCamera.forward * distancePerOneStage;

        //진행해 나아가는 곳의 중심으로 플레이어들 이동
        for (int i = 0; i < playerCharacters.Length; i++)
        {
            // Heroes are sent to the new player center.
            playerCharacters[i].SetNextPosition(PlayerCenter, 0f);
        }

        //펫들도
        for (int i = 0; i < petsController.Length; i++)
        {
            // Pets that have been created follow the heroes; empty slots are skipped.
            if (petsController[i] != null)
            {
                petsController[i].SetNextPosition(PlayerCenter, 0f);
            }
        }

        //다음 몬스터 생성, 다음 몬스터들이 준비되기까지는 텀을 둔다
        gameState = ProgressGameState.eGotoNextMonster;

        // Uses the main-dungeon rule (dungeon index 0): any wave that is a multiple of ten counts
        // as a boss wave.
        isThisBossStage = IsBossStage(0, curWave);
        // The new wave's monsters load on the next FixedUpdate from the spawn point SetPositioning
        // just computed.
        ReserveSummonNextMonster(curDungeonIndex, curWave, vCurrentMonsterPosition, vCurrentMonsterDirection);

        // Event dungeons get goal 0 from GetGoal.
        uiManager.SetStageName(curWave, GetGoal(), string.Empty);

        //던전일 경우 UI 리포지션
        if (curDungeonIndex > 0)
        {
            // Only event dungeons show a progress bar.
            uiManager.UpdateDungeonProgress(curWave);
        }

        //여기서 기록DB는 현재 스테이지를 Update중
        ProgressGlobalData.instance.SaveMovieTime();
        // Saves progress, hero HP and buffs at the new wave, then the skill cooldowns, so a
        // restart resumes here.
        SaveGamePlayInstant(curDungeonIndex, curWave);
        SaveSkillCooltime();


        uiManager.RefreshAll();
    }

    /// <summary>
    /// Stored for the large boss warning that SetWarning shows next.
    /// </summary>
    public void SetCurrentBossName(string _name, string _nickname)
    {
        bossName = _name;
        bossNickName = _nickname;
    }

    public string GetClassSpriteName(int playerID)
    {
        return string.Empty;
    }

    public Transform GetEntryPoint()
    {
        return stageController.objStartPoint.transform;
    }

    /// <summary>
    /// The time scale is pushed through Update: SetTimeScale(0.5f, 3f) halves game speed for three
    /// unscaled seconds, after which localTimeScale goes back to 1.
    /// </summary>
    public void SetTimeScale(float _ratio, float _duration)
    {
        localTimeScale = _ratio;
        remainTimeScale = _duration;
    }

    /// <summary>
    /// Applies the resolution once, after delayScreenChange seconds of scaled time.
    /// </summary>
    void LateUpdate()
    {
        // bChangeScreenResolution set to true ends the countdown for good.
        if (bChangeScreenResolution == false)
        {
            delayScreenChange -= Time.deltaTime;

            if (delayScreenChange <= 0f)
            {
                ProgressGlobalData.instance.resolutionManager.SetScreen(false);
                bChangeScreenResolution = true;
            }
        }
    }  

    public void testEnter_Survival()
    {
    }

    /// <summary>
    /// Polls achievements every three unscaled seconds and shows the menu's reward marker when one
    /// can be claimed.
    /// </summary>
    private void updateAchievementClear()
    {
        remainCheckAchievement -= Time.unscaledDeltaTime;
        if (remainCheckAchievement <= 0f)
        {
            bool bHasReward = ProgressGlobalData.instance.playingInfomation.CheckClearAchievement();
            uiManager.mainMenu.rewardSprite.SetActive(bHasReward);
            remainCheckAchievement = 3f;
        }
    }

    /// <summary>
    /// Same three-second unscaled poll for monster-kill rewards.
    /// </summary>
    private void UpdateMonsterReward()
    {
        remainCheckMonster -= Time.unscaledDeltaTime;
        if (remainCheckMonster <= 0f)
        {
            bool bHasReward = ProgressGlobalData.instance.destroyMonsterManager.CheckReward();
            uiManager.rewardMonsterSprite.SetActive(bHasReward);
            remainCheckMonster = 3f;
        }
    }

    /// <summary>
    /// Runs per-frame work in unscaled time where it should ignore Time.timeScale. It also computes
    /// Time.timeScale for the next frame and handles the Escape key.
    /// </summary>
    void Update()
    {
        // Unscaled delta, so play time counts real seconds whatever the time scale.
        ProgressGlobalData.instance.playingInfomation.thisAcendingPlayTime += Time.unscaledDeltaTime;
        ProgressGlobalData.instance.playingInfomation.totalPlayTime += Time.unscaledDeltaTime;

        //최초 출석하기 체크
        if (openAttendFirst == false)
        {
            // Attendance opens once, on the first frame after login is confirmed, then
            // openAttendFirst blocks it.
            if (ProgressUserAccountManager.instance.isAuntificated == true)
            {
                uiManager.optionMenu.GetComponent<ProgressOption>().OnOpenAttendPopup();
                openAttendFirst = true;
            }
        }

        //최초 공지사항 체크
        if (openNoticeFirst == false)
        {
            // The notice opens once, after its popup resources report success.
            if (IgaworksManager.instance.isRequestPopupResourceSuccess == true)
            {
                IgaworksManager.instance.OpenNotice();
                openNoticeFirst = true;
            }
        }

        // The gift timer, reward polls and touch check run every frame, whatever the game state.
        UpdateUFO();
        updateAchievementClear();
        UpdateMonsterReward();
        updateNoTouchInto();

        //무입력 시간 체크
        if (isNoTouchMode == true)
        {
            // While idle mode is on, the countdown stops and only the time spent idle grows.
            durationNoTouchModeTime += Time.unscaledDeltaTime;
        }
        else
        {
            // The idle countdown pauses during story and tutorial dialogs, so reading does not
            // count as idle time.
            if(gameState != ProgressGameState.eDialog && gameState != ProgressGameState.eTutorialDialog)
                remainNoTouchMode -= Time.unscaledDeltaTime;

            // At zero, idle mode starts. SetNoTouchMode also sets the countdown back to 90, but it
            // is not decremented while the mode lasts.
            if (remainNoTouchMode <= 0)
            {
                SetNoTouchMode();
                isNoTouchMode = true;
            }
        }


        // Auto level-up and tap attacks work only during battle.
        if (gameState == ProgressGameState.eBattle)
        {
            UpdateAutoLevelUP();
            updateTapAttack();        
        }

        //데미지 텍스트, 공격 흔들림 업데이트
        UpdateCommonTween();

        // A local time scale other than 1 runs out after remainTimeScale unscaled seconds.
        if (localTimeScale != 1)
        {
            remainTimeScale -= Time.unscaledDeltaTime;
            if (remainTimeScale <= 0)
            {
                localTimeScale = 1;
            }
        }

        // The buff must be on and have time left for the 1.5× system speed.
        if (timeScaleBuff.isTimeScaleBuffOn == true &&  timeScaleBuff.timeScaleBuffTime > 0)
        {
            systemTimeSpeed = 1.5f;
        }
        else
        {
            systemTimeSpeed = 1f;
        }


        // Final game speed is the product of the two scales, recomputed every frame.
        Time.timeScale = localTimeScale * systemTimeSpeed;

        //캐릭터 클래스에서 해도 되는 연출이지만 대사가 업으로 사라지는 연출과 겹쳐서(메뉴 띄워놓고 2스테이지 깼을 때 등)
        //중앙에서 한정시간까지 펑! 하고 이펙트가 터지도록 처리 함
        for (int i = 0; i < 4; i++)
        {
            // Level-ups from the batch passes only set a flag; the effect is spawned here once per
            // flagged hero and parented to it so it follows the hero.
            if (reserveVFXLevelUP_Character[i] == true)
            {
                GameObject newVFX = GameObject.Instantiate(GetVFX("VFX_Levelup_01"), playerCharacters[i].gameObject.transform.position, Quaternion.identity);
                newVFX.transform.parent = playerCharacters[i].transform;
                reserveVFXLevelUP_Character[i] = false;
            }
        }

        //esc 키
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape closes the top layer first: open popup, then option menu, then main-menu
            // page. With none open it asks whether to quit.
            if (ProgressPopupManager.instance.bOpenedPopup == true)
            {
                ProgressPopupManager.instance.ClosePopup(false);
            }
            else if (uiManager.optionMenu.activeSelf == true)
            {
                uiManager.optionMenu.SetActive(false);
            }
            else if (uiManager.mainMenu.activePage > -1)
            {
                uiManager.mainMenu.ClosePage(true);
            }
            else
            {
                OpenQuitPopup();
            }
        }
    }

    //데미지 흔들림 스케일 왕복
    public void UpdateCommonTween()
    {
        // Moves the shared scale linearly between min and max. With a range of 0.05 and a duration
        // of 0.5, it changes by 0.1 per scaled second, so each leg takes 0.5 s.
        float _range = CommonTween_MaxScale - CommonTween_MinScale;
        // Clamped at each end before the direction flips, so the scale never leaves [min, max].
        if (commonTween_Direction == 0)
        {
            CommonTween_CurrentScale += _range * (Time.deltaTime / CommonTween_Duration);
            if (CommonTween_CurrentScale >= CommonTween_MaxScale)
            {
                CommonTween_CurrentScale = CommonTween_MaxScale;
                commonTween_Direction = 1;
            }
        }
        else
        {
            CommonTween_CurrentScale -= _range * (Time.deltaTime / CommonTween_Duration);
            if (CommonTween_CurrentScale <= CommonTween_MinScale)
            {
                CommonTween_CurrentScale = CommonTween_MinScale;
                commonTween_Direction = 0;
            }
        }
    }

    /// <summary>
    /// Counts down to the gold gift and shows it. The timer freezes during the tutorial and on boss
    /// waves.
    /// </summary>
    private void UpdateUFO()
    {
        // The return comes before the decrement, so tutorial time does not count toward the first
        // gift.
        if (isTutorial == true)
        {
            return;
        }

        if (isThisBossStage == true)
        {
            return;
        }

        // Unscaled, so the gift's timing does not follow the game's time scale.
        tickGiftAppearGold -= Time.unscaledDeltaTime;

        // While the previous gift is still visible the timer keeps going below zero, so a new gift
        // appears as soon as the old one is gone.
        if(tickGiftAppearGold <= 0 && isThisBossStage == false && giftControllerGold.gameObject.activeSelf == false)
        {
            int _minTime = 60;
            int _maxTime = 90;

            // The integer Range gives 60–89 seconds, stored as a float.
            float _nextAppearTime = UnityEngine.Random.Range(_minTime, _maxTime);

            giftControllerGold.AppearNow();

            tickGiftAppearGold = _nextAppearTime;
        }
    }

    /// <summary>
    /// Left button quits through QuitGame by name; the right button only closes.
    /// </summary>
    private void OpenQuitPopup()
    {
        string _title = ProgressStringSet.instance.GetString(159);
        string _msg = ProgressStringSet.instance.GetString(358);
        string _left = ProgressStringSet.instance.GetString(181);

        // This overload takes a popup prefab name first.
        ProgressPopupManager.instance.OpenPopup("Progress Application Quit Popup", _title, _msg, this, _left, "QuitGame", null, ProgressStringSet.instance.GetString(149), string.Empty, true);
    }

    /// <summary>
    /// Saves the current time before quitting; shared by the quit popup and the speed-hack
    /// callback.
    /// </summary>
    private void QuitGame()
    {
        ProgressGlobalData.instance.SaveCurrentTime();
        Application.Quit();
    }

    /// <summary>
    /// Pausing stops background running and mutes all audio. Resuming undoes both.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            // On iPhone the current time is also saved on pause; other platforms rely on QuitGame
            // for that.
            Application.runInBackground = false;
            AudioListener.pause = true;
            // Platform check uses Application.platform.
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                ProgressGlobalData.instance.SaveCurrentTime();
            }
        }
        else
        {
            Application.runInBackground = true;
            AudioListener.pause = false;
            ObscuredPrefs.SetBool("is_safetyExit", false);     // 돌아왔다: 멈출 때 저장한 시각으로 오프라인 보상을 주지 않는다
        }
    }

    /// <summary>
    /// Ends the session of the mobile analytics plugin on quit.
    /// </summary>
    private void OnApplicationQuit()
    {
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.endSession();
    }


    /// <summary>
    /// Grants offline gold for the time away. _timeDistance is in .NET ticks (10,000,000 per
    /// second). Absences of 300 seconds or less give nothing, and time is capped at 600 minutes.
    /// </summary>
    public void GetOfflineFarming(long _timeDistance)
    {
        // One hour away is 36,000,000,000 ticks, or 3,600 seconds.
        long farmingSec = _timeDistance / 10000000L;

        // Only absences over five minutes pay out.
        if (farmingSec > 300)
        {
            long farmingMin = farmingSec / 60;
            // Any absence over 10 hours counts as 10 hours.
            if (farmingMin > 600)
            {
                farmingMin = 600;
            }

            // Two monsters' gold per minute: at 100 gold per kill, 60 minutes gives 100 × 60 × 2 =
            // 12,000.
            double _value = ProgressFomulaManager.calculateGainGoldDestroyMonster(ProgressGlobalData.instance.playInfo_CoreDungeon.curMainStage, false)  * farmingMin * 2;
            double _oldvalue = _value;
            // The ooparts multiplier is applied after saving the base amount, so the toast below
            // can show the bonus separately.
            _value *= ProgressGlobalData.instance.oopartsManager.GetIncreaseOfflineFarming();

            ProgressGlobalData.instance.ChangeGold(_value);

            // A multiplier above 1 uses the bonus toast with the total and the extra (value −
            // base); otherwise the plain toast.
            if (_oldvalue < _value)
            {//오파츠보유 보너스 적용되었음
                ShowToastMessage(string.Format("{0}\n{1}", ProgressStringSet.instance.GetString(182), string.Format(ProgressStringSet.instance.GetString(183), NumberConverter.Convert(_value), NumberConverter.Convert(_value - _oldvalue))), ProgressToastMessageType.Green);
            }
            else
            {//일반수령
                ShowToastMessage(string.Format("{0}\n{1}", ProgressStringSet.instance.GetString(182), string.Format(ProgressStringSet.instance.GetString(184), NumberConverter.Convert(_value))), ProgressToastMessageType.Green);                
            }
        }
    }


    public void LoadGame()
    {
    }

    /// <summary>
    /// Opening a menu lifts the camera to height 0; closing it lowers the camera to −3.
    /// </summary>
    public void SetUIOpen(bool _bOpen)
    {
        if (_bOpen == true)
        {
            Camera.main.GetComponent<ProgressMainCamera>().SetCameraHeight(0f);
        }
        else
        {
            Camera.main.GetComponent<ProgressMainCamera>().SetCameraHeight(-3f);
        }
    }

    //게임 데이터 저장
    public void SaveGame()
    {
    }    

    /// <summary>
    /// Gold for one kill is the base formula for the monster's level, multiplied by each bonus that
    /// applies. The order does not matter because every bonus is a multiplier: base 100 with the
    /// premium buff and buff 8 becomes 400 before the percentage bonuses.
    /// </summary>
    public void AddGold_DestroyMonster(int level, bool isBossMonster)
    {
        //몬스터 깰때마다 습득하는 골드
        double _addGold = ProgressFomulaManager.calculateGainGoldDestroyMonster(level, isBossMonster);

        // Premium buff doubles kill gold.
        if (ProgressBuffManager.instance.GetRemainTime(ProgressBuffManager.BUFF_PREMIUM) > 0)
        {
            _addGold *= 2;
        }

        // Buff 8 doubles it again on top.
        if (ProgressBuffManager.instance.GetRemainTime(8) > 0)
        {
            _addGold *= 2;
        }

        // Sword hero's costume option 5 is a percentage: 10 gives ×1.10.
        double _skillValue = 1 + (ProgressGlobalData.instance.FindHeroPacket((int)ProgressPlayerJob.Sword).GetCostumeOption(5) * 0.01);
        _addGold *= _skillValue;

        //펫 버프
        if (ProgressGlobalData.instance.FindPetLevel(5) > 0)
        {
            // Owning pet 5 applies its passive (skill row 9): (main + curve × (level − 1))%. Main
            // 10, curve 2, level 4 gives 16%, so ×1.16.
            xmlProgressPetSkillData _data = ProgressGlobalData.instance.FindPetSkill(9);
            int _petLevel = ProgressGlobalData.instance.FindPetLevel(5);
            double _petSkillValue = 1 + ((_data.main_value + _data.value_curve_main * (_petLevel - 1)) * 0.01);
            _addGold *= _petSkillValue;
        }

        // Buff 14 is pet 5's active skill (pet ID + 9 in UsePetSkill). It uses skill row 10 and
        // the same level formula.
        if (ProgressBuffManager.instance.GetRemainTime(14) > 0)
        {
            xmlProgressPetSkillData _data = ProgressGlobalData.instance.FindPetSkill(10);
            int _petLevel = ProgressGlobalData.instance.FindPetLevel(5);
            double _petSkillValue = 1 + ((_data.main_value + _data.value_curve_main * (_petLevel - 1)) * 0.01);
            _addGold *= _petSkillValue;
        }

        //히어로 스킬 업데이트를 고려하여 게임계산을 한번에 처리하도록 계산식 변경
        double _equipSkill = ProgressGlobalData.instance.FindHeroPacket((int)ProgressPlayerJob.Sword).ProcessPassive_IncreaseGold();
        // Ooparts gold ratio and the sword hero's gold passive apply last.
        _addGold *= ProgressGlobalData.instance.oopartsManager.GetIncreaseGoldGain_Ratio();
        _addGold *= _equipSkill;

        // UI gets the new total and the amount gained so it can show the rise.
        ProgressGlobalData.instance.ChangeGold(_addGold);
        uiManager.AddedGold(ProgressGlobalData.instance.curHasGold, _addGold);

        //처치 골드 효과음
        PlaySound((int)SFXType.MonsterDie_gold);
    }

    /// <summary>
    /// Like AddGold_DestroyMonster, but the caller's ratio scales the base first. The costume
    /// option and the sword hero's gold passive are not applied.
    /// </summary>
    public void AddGold_DestroyMonster_Ratio(int level, bool isBossMonster, float _ratio)
    {
        //몬스터 깰때마다 습득하는 골드
        double _addGold = ProgressFomulaManager.calculateGainGoldDestroyMonster(level, isBossMonster);
        // A ratio of 0.5 halves the base before the buff multipliers.
        _addGold *= _ratio;

        if (ProgressBuffManager.instance.GetRemainTime(ProgressBuffManager.BUFF_PREMIUM) > 0)
        {
            _addGold *= 2;
        }

        if (ProgressBuffManager.instance.GetRemainTime(8) > 0)
        {
            _addGold *= 2;
        }

        //펫 버프
        if (ProgressGlobalData.instance.FindPetLevel(5) > 0)
        {
            xmlProgressPetSkillData _data = ProgressGlobalData.instance.FindPetSkill(9);
            int _petLevel = ProgressGlobalData.instance.FindPetLevel(5);
            double _skillValue = 1 + ((_data.main_value + _data.value_curve_main * (_petLevel - 1))*0.01);
            _addGold *= _skillValue;
        }

        if (ProgressBuffManager.instance.GetRemainTime(14) > 0)
        {
            xmlProgressPetSkillData _data = ProgressGlobalData.instance.FindPetSkill(10);
            int _petLevel = ProgressGlobalData.instance.FindPetLevel(5);
            double _skillValue = 1 + ((_data.main_value + _data.value_curve_main * (_petLevel - 1)) * 0.01);
            _addGold *= _skillValue;
        }

        //오파츠
        _addGold *= ProgressGlobalData.instance.oopartsManager.GetIncreaseGoldGain_Ratio();
        // Same pickup sound and UI update as the full version.
        ProgressGlobalData.instance.ChangeGold(_addGold);
        uiManager.AddedGold(ProgressGlobalData.instance.curHasGold, _addGold);

        //처치 골드 효과음
        PlaySound((int)SFXType.MonsterDie_gold);
    }

    //카메라 계산
    public void SetNewField(int stageNum, bool _isFirstLoad, bool _resetStatus, bool _resetBuff = false)
    {
        // Theme rotation: wave 37 with five entries gives (37 / 10) % 5 = 3, then
        // listStage_Rotation[3] is the stage index.
        int _listSize = listStage_Rotation.Length;
        curWave = stageNum;
        curTheme = (curWave / 10);
        curTheme = curTheme % _listSize;
        curTheme = listStage_Rotation[curTheme];

        //짜투리 코드, 어떤 주제에 들어있는지 알려줌 10까지는 0이 아니라 "0"으로 체크 되어야 함 
        if (stageNum >= 990 && stageNum <= 1000)
        {
            // Waves 990–1000 always use stage 9, whatever the rotation says.
            curTheme = 9;
        }

        // Position within the block: wave 37 → 6, wave 31 → 0. A multiple of ten would give −1;
        // the callers shown avoid that (Initialize steps back one, game over and winning move to a
        // wave ending in 1).
        int _step = curWave % 10 - 1; //스텝은 0~9만 있음 => curWave가 1000단위로 가면 나머지 계산해줘야 하다가 다시 1000까지돌아가므로 빼줘야 함
        
        // Decides the boss flag before the monsters are reserved, because LoadReservedMonsterNext
        // reads it.
        isThisBossStage = IsBossStage(0, curWave);

        // Loads the scenery and recomputes player center and spawn point through SetPositioning.
        LoadDungeon(curTheme, _step);

        // eInitGame makes FixedUpdate wait delayNextMonster, reserve monsters, then start dialog
        // or battle.
        gameState = ProgressGameState.eInitGame;

        // Blasters from the previous field are destroyed.
        blasterManager.DestroyAllBlasters();

        // _resetBuff set to true also resets accessory power steps; game over, ascension,
        // winning-to-next and leaving an event dungeon without return pass different values.
        LoadPlayerCharacter(_isFirstLoad, _resetStatus, _resetBuff);




        // Stage label and goal are drawn before the fade-in reveals the field.
        uiManager.SetStageName(curWave, GetGoal(), string.Empty);
        uiManager.fadeoutBattleScreen.SetFadeIn(0.2f);

        // Battle music restarts on every new field.
        PlayBGM((int)SFXType.BGM_DefaultBattle, true);

        uiManager.RefreshClassIcon(0, false);
        uiManager.RefreshClassIcon(1, false);
        uiManager.RefreshClassIcon(2, false);
        uiManager.RefreshClassIcon(3, false);

        // A save is being loaded: refresh every UI panel.
        if (_resetStatus)
        {//세이브를 불러온 경우    
            uiManager.RefreshAll();
        }

        //입장할 때 카메라 멀리서 서서히 레벨업 할 수 있도록
        if (Camera.main.GetComponent<ProgressMainCamera>().cameraMode == CameraMode.boss)
        {
            // A boss-mode camera from the last field is set back to the normal camera.
            Camera.main.GetComponent<ProgressMainCamera>().SetNormalCamera();
        }
    }

    /// <summary>
    /// Heroes whose equipped accessory has the full-charge-at-start option get their skills fully
    /// charged. Called after each field reload in ascension, game over and winning.
    /// </summary>
    public void CheckAcce_FullChargeSkill_AtGameOver()
    {
        for (int i = 0; i < 4; i++)
        {
            int _equipID = ProgressGlobalData.instance.FindHeroPacket(i).equipAcc;
            // equipAcc 0 means no accessory.
            if (_equipID > 0)
            {
                xmlProgressEquipItems _equipedItem = ProgressGlobalData.instance.FindEquipItemInfo_Acce(_equipID);
                if (_equipedItem.convertedOption == EquipEnchantOptions.FullChargeSkill_AtFirst)
                {
                    playerCharacters[i].SetSkillFullCharge();
                }
            }
        }
    }

    /// <summary>
    /// Switches between main and event dungeons. Index 0 reloads the main field at curWave. Other
    /// indices load the event dungeon's theme at wave 1 and copy its dialog scripts, then save
    /// progress as stage 1.
    /// </summary>
    public void EnterDungeon(int _dungeonIndex, int _startStage, bool _bStartScene = false)
    {
        curDungeonIndex = _dungeonIndex;

        // Returning to the main dungeon keeps curWave as it is.
        if (_dungeonIndex == 0)
        {
            uiManager.SetStageName(1, GetGoal(), ProgressStringSet.instance.GetString(185));

            // Not a first load, but status is reset.
            SetNewField(curWave, false, true, false);

            curDungeonLevelAdded = 0;

            uiManager.ReOpenDungeon(null);
        }
        else
        {
            // Event dungeons always start at wave 1 with no boss flag and no pending action.
            curWave = 1;

            gameState = ProgressGameState.eInitGame;

            blasterManager.DestroyAllBlasters();

            xmlProgressDungeonData _dungeonData = ProgressGlobalData.instance.FindDungeonData(_dungeonIndex);
            // Recommended level of the event dungeon, stored in curDungeonLevelAdded.
            curDungeonLevelAdded = _dungeonData.recommend_level;

            // bg_theme is 1-based in the dungeon data, so it is shifted to the 0-based stage
            // array. Step 0 is the first position.
            LoadDungeon(_dungeonData.bg_theme - 1, 0);

            // _bStartScene is true only from Initialize, where the heroes are being placed for the
            // first time.
            LoadPlayerCharacter(_bStartScene, true, false);

            uiManager.SetStageName(1, GetGoal(), _dungeonData.dungeon_name);
            uiManager.fadeoutBattleScreen.SetFadeIn(0.2f);

            // −1 in these fields means the dungeon has no dialog at that point (see checkDialog).
            subScript_start = _dungeonData.EventID_start;
            subScript_BeforeBoss = _dungeonData.EventID_beforeBoss;
            subScript_AfterBoss = _dungeonData.EventID_endStage;

            // Event waves start without the boss flag.
            isThisBossStage = false;
            reserveNextAction = ProgressGameState.eNone;

            PlayBGM((int)SFXType.BGM_DefaultBattle, true);

            //게임 기록 저장
            SaveGamePlayInstant(curDungeonIndex, 1);
            // The UI switches to the event dungeon's info.
            uiManager.ReOpenDungeon(_dungeonData);
        }
    }

    /// <summary>
    /// Boss waves switch to build-up music. The first contact shows the big warning with the chosen
    /// reward and the boss camera; later calls show only the small effect.
    /// </summary>
    private void SetWarning(bool _bFirstContact, int _rewardCategory, int _rewardIndex, double _rewardCount)
    {
        if (isThisBossStage)
        {
            PlayBGM((int)SFXType.BGM_BuildUpBattle, true);
        }

        

        // false means a repeat warning: small effect only.
        if (_bFirstContact == false)
        {
            uiManager.showBossTFX();
        }
        else
        {
            uiManager.showBossTFXBig(bossName, bossNickName, 1, _rewardCategory, _rewardIndex, _rewardCount);
            Camera.main.GetComponent<ProgressMainCamera>().SetBossWarningCamera();
        }
    }

    //어센즈
    public void SetAcending(bool usedCrystal)
    {
        // Keeps the wave reached so that AcendingData, called after the 4-second ascension
        // animation in FixedUpdate, can work from it.
        acendingStage = curWave;

        // The next run starts from wave 1.
        curWave = 1;

        uiManager.fadeoutBattleScreen.SetFadeOut(2f, 2f, Color.white);
        gameState = ProgressGameState.eAcending;

        dtState = 0f;

        // Also passed to AcendingData later.
        isAcedingUsedCrystal = usedCrystal;

        // The crystal option costs 500 cash, taken here without a balance check.
        if (usedCrystal == true)
        {
            ProgressGlobalData.instance.ChangeCash(-500);
        }

        GameObject _oriVFX = null;
        // Super rebirth uses the golden teleport effect, otherwise the normal one.
        if (ProgressGlobalData.instance.superRebirth.isSuperRebirth)
        {
            _oriVFX = Resources.Load("VFXTeleport_Golden") as GameObject;
        }
        else
        {
            _oriVFX = Resources.Load("VFXTeleport_Normal") as GameObject;
        }

        for (int i = 0; i<4;i++)
        {
            GameObject _vfx = GameObject.Instantiate(_oriVFX, playerCharacters[i].transform.position, Quaternion.identity);
            _vfx.GetComponent<teleportController>().SetLauch(playerCharacters[i].transform.position);
            playerCharacters[i].SetAcending();
        }

        // The camera follows one random hero (the integer Range gives 0–3) during the ascension
        // animation.
        int _rand = UnityEngine.Random.Range(0, 4);
        Camera.main.GetComponent<ProgressMainCamera>().SetCharacterCameraAcending(playerCharacters[_rand].transform, 0);
    }

    /// <summary>
    /// Opens the retry confirmation. In the main dungeon it states which wave the run restarts
    /// from. In an event dungeon it names the dungeon. Tutorial, dialog, ascension and winning
    /// states block it.
    /// </summary>
    public void OpenRetry()
    {
        if (curDungeonIndex == 0)
        {
            if(isTutorial == true)
            {
                return;
            }

            // States where a retry would break an ongoing sequence are ignored.
            if (gameState == ProgressGameState.eDialog || gameState == ProgressGameState.eAcending || gameState == ProgressGameState.eWining)
            {
                return;
            }


            
            // Restart wave is the first wave of the current block of ten. Wave 37 → 31. Wave 30 →
            // 29 → 21, so the boss's own block counts as the one before it.
            int _goal = curWave - 1;
            // Integer division drops the last digit before adding 1.
            _goal = _goal / 10 * 10 + 1;

            string _msg = string.Format(ProgressStringSet.instance.GetString(186), _goal);

            ProgressPopupManager.instance.OpenPopup(uiManager.retryPopupPrefab, ProgressStringSet.instance.GetString(151), _msg, this, ProgressStringSet.instance.GetString(187), "OnClickRetry", null, ProgressStringSet.instance.GetString(149), string.Empty, true);
        }
        else
        {
            // Event retry leaves the dungeon (see SetGameOver with _bSelf).
            xmlProgressDungeonData _dungeonData = ProgressGlobalData.instance.FindDungeonData(curDungeonIndex);

            string _msg = string.Format(ProgressStringSet.instance.GetString(188), _dungeonData.dungeon_name);

            ProgressPopupManager.instance.OpenPopup(uiManager.retryPopupPrefab, ProgressStringSet.instance.GetString(189), _msg, this, ProgressStringSet.instance.GetString(190), "OnClickRetry", null, ProgressStringSet.instance.GetString(149), string.Empty, true);
        }
    }

    //다시도전하기 클릭 버틀
    public void OnClickRetry()
    {
        // _bSelf is true, so it only takes effect during battle.
        SetGameOver(true);
    }

    /// <summary>
    /// Ends the current attempt. In the main dungeon it moves curWave to its block start and waits
    /// 4 seconds in eGameOver. In an event dungeon it leaves at once when the player chose it, or
    /// offers continue or leave when the heroes died.
    /// </summary>
    private void SetGameOver(bool _bSelf = false)
    {
        // A player-chosen retry outside battle is ignored.
        if (_bSelf)
        {
            if (gameState != ProgressGameState.eBattle)
            {//배틀중이 아니면 씹히도록
                return; 
            }
        }

        // Main dungeon: marks the next load as a resurrection.
        if (curDungeonIndex == 0)
        {
            isResurrection = true;
            curWave--;
            // Same block start as OpenRetry: 37 → 36 → 31.
            int _goal = curWave / 10 * 10 + 1;
            curWave = _goal;

            // Four-second black fade, matching the four seconds the eGameOver branch waits before
            // reloading.
            uiManager.fadeoutBattleScreen.SetFadeOut(4f, 0f, Color.black);
            uiManager.showGameOver(_goal, _bSelf);

            dtState = 0f;
            // FixedUpdate reloads the field at curWave after dtState passes 4.
            gameState = ProgressGameState.eGameOver;
        }
        else
        {
            // A player-chosen retry in an event dungeon goes straight back to the main dungeon.
            if (_bSelf)
            {
                onGoingMainDungeon();
                return;
            }

            // Heroes died in an event dungeon: the state waits while the popup asks. Continue
            // calls onContinueEventDungeon; leave calls onGoingMainDungeon.
            gameState = ProgressGameState.eWaitSelection;
            // The popup cannot be dismissed; a choice is required.
            ProgressPopupManager.instance.OpenPopup(ProgressStringSet.instance.GetString(191), ProgressStringSet.instance.GetString(192), this, ProgressStringSet.instance.GetString(235), "onContinueEventDungeon", this, ProgressStringSet.instance.GetString(236), "onGoingMainDungeon", false);
        }
    }

    /// <summary>
    /// Continues an event dungeon for 30 cash. With less than 30 it shows a toast and leaves for
    /// the main dungeon instead.
    /// </summary>
    public void onContinueEventDungeon()
    {
        // Cash is checked before any change is made.
        if (ProgressGlobalData.instance.curHasCash < 30)
        {
            ShowToastMessage(ProgressStringSet.instance.GetString(193), ProgressToastMessageType.Green);
            onGoingMainDungeon();
            return;
        }

        // Heroes are reset in status (revived) and given full skill charge, then battle resumes on
        // the same wave.
        LoadPlayerCharacter(false, true, false);

        for (int i = 0; i<4; i++)
        {
            playerCharacters[i].SetSkillFullCharge();
        }
        gameState = ProgressGameState.eBattle;

        // Cash is taken after the revival.
        ProgressGlobalData.instance.ChangeCash(-30f);
        ProgressPopupManager.instance.ClosePopup(true);

        uiManager.RefreshClassIcon(0, false);
        uiManager.RefreshClassIcon(1, false);
        uiManager.RefreshClassIcon(2, false);
        uiManager.RefreshClassIcon(3, false);
        uiManager.RefreshAll();
    }

    /// <summary>
    /// Leaves an event dungeon after defeat or a player-chosen retry. It returns to the start of
    /// the main-dungeon block before the saved stage, resets accessory buffs, and saves.
    /// </summary>
    public void onGoingMainDungeon()
    {
        curDungeonIndex = 0;
        curDungeonLevelAdded = 0;
        // curMainStage 57 → 56 → goal 51.
        curWave = ProgressGlobalData.instance.playInfo_CoreDungeon.curMainStage - 1;

        // Block start: the wave that ends in 1.
        int _goal = curWave / 10 * 10 + 1;

        uiManager.SetStageName(1, GetGoal(), ProgressStringSet.instance.GetString(185));
        // _resetBuff true also resets accessory power steps.
        SetNewField(_goal, false, true, true);

        uiManager.ReOpenDungeon(null);

        ProgressPopupManager.instance.ClosePopup(true);

        // Saved as main dungeon (index 0) at the restart wave.
        SaveGamePlayInstant(curDungeonIndex, _goal);
    }

    /// <summary>
    /// Leaves an event dungeon after clearing it. Same target wave as onGoingMainDungeon, but
    /// accessory buffs are kept and the dungeon list is refreshed.
    /// </summary>
    public void onReturnMainDungeon()
    {
        curDungeonIndex = 0;
        curDungeonLevelAdded = 0;
        curWave = ProgressGlobalData.instance.playInfo_CoreDungeon.curMainStage - 1;

        int _goal = curWave / 10 * 10 + 1;

        uiManager.SetStageName(1, GetGoal(), ProgressStringSet.instance.GetString(185));
        // _resetBuff false keeps accessory power steps.
        SetNewField(_goal, false, true, false);

        uiManager.ReOpenDungeon(null);

        ProgressPopupManager.instance.ClosePopup(true);

        SaveGamePlayInstant(0, _goal);

        // Refreshes the dungeon list; 0 is passed as the clear stage.
        CalculateDungeonOpen(0);
    }

    /// <summary>
    /// Next progress threshold above the best main-dungeon clear: cleared 55 → 60, cleared 60 →
    /// 100, cleared 2000 or more → 2000. Event dungeons return 0.
    /// </summary>
    public int GetGoal()
    {
        // Event dungeons have no goal.
        if (curDungeonIndex != 0)
        {
            return 0;
        }

        int currentClearStage = ProgressGlobalData.instance.playInfo_CoreDungeon.lastestClearMainStage;
        // Thresholds must stay in ascending order; the first one above the clear wins.
        int[] openStages = { 10, 30, 50, 60, 100, 140, 150, 200, 250, 300, 350, 400, 450, 500, 600, 650, 700, 750, 1000, 1500, 2000 };

        // The loop stops before the last entry, which is returned as the fallback below.
        for (int i = 0; i < openStages.Length-1; i++)
        {
            if (currentClearStage < openStages[i])
                return (openStages[i]);
        }
        // Cleared 1999 returns 2000 from this line; so does any higher clear.
        return openStages[openStages.Length-1];
    }

    /// <summary>
    /// Passes the clear stage to the UI, which decides which dungeons are open.
    /// </summary>
    public void CalculateDungeonOpen(int _curClearStage)
    {
        uiManager.RefreshDungeonList(_curClearStage);
    }

    /// <summary>
    /// Unlocks company skills 1–3 whose open_stage the clear reached: level goes to 1, a toast
    /// shows, and the button is added. Skill info is saved even when nothing changes.
    /// </summary>
    private void CalculateGlobalSkillOpen(int _curClearStage)
    {
        for (int i = 0; i < 3; i++)
        {
            // Only locked skills (level 0) are checked, so a skill unlocks once.
            if (ProgressGlobalData.instance.levelGlobalSkills[i] == 0)
            {
                // Table row is i + 1 because the level array is zero-based and skills are numbered
                // from 1.
                if (_curClearStage >= ProgressGlobalData.instance.FindGlobalSkills(i + 1).open_stage)
                {
                    ProgressGlobalData.instance.levelGlobalSkills[i] = 1;
                    ShowToastMessage(string.Format(ProgressStringSet.instance.GetString(194), ProgressGlobalData.instance.FindGlobalSkills(i + 1).title), 0);

                    //버튼 해금
                    InsertGlobalSkillButton(i + 1, 1);
                }
            }
        }
        // Runs on every call.
        ProgressGlobalData.instance.SaveGlobalSkillInfo();
    }

    /// <summary>
    /// Finishes a boss win. In the main dungeon it starts a 7-second win sequence, grants cubes for
    /// the block of ten, and updates unlocks. In an event dungeon it counts the clear and opens the
    /// clear popup.
    /// </summary>
    private void SetWining()
    {
        // isBlackUser 2 opens the blacklist popup; the win continues.
        if(ProgressGlobalData.instance.isBlackUser == 2)
        {
            ProgressGlobalData.instance.OpenBlackListPopup();
        }

        // All heroes play their win animation, alive or not.
        for (int i=0; i<4; i++)
        {
            playerCharacters[i].SetWining();
        }

        // Main dungeon: eWining waits 7 seconds in FixedUpdate before loading the next wave.
        if (curDungeonIndex == 0)
        {
            // dtState starts at zero for the 7-second wait.
            gameState = ProgressGameState.eWining;
            dtState = 0f;

            uiManager.fadeoutBattleScreen.SetFadeOut(2f, 3f, Color.white);
            uiManager.ShowClearBoss();


            //일반 클리어 보상
            //10스테이지가 끝날때 마다의 보상
            double _gain = ProgressFomulaManager.calculateGainCube_ClearStage(ProgressGlobalData.instance.playInfo_CoreDungeon.curMainStage / 10 * 10);
            // Cube reward uses the stage rounded down to ten (57 → 50). Bonuses apply only if the
            // reward is positive.
            if (_gain > 0)
            {
                double _gainBonus = 1;
                // Each hero whose helmet has the cube option adds option_value2 percent once
                // curMainStage reaches option_value1. Two helmets at 10 give ×1.2.
                for (int i = 0; i < 4; i++)
                {
                    int _helmetIndex = ProgressGlobalData.instance.FindHeroPacket(i).equipHelmet;

                    if (_helmetIndex > 0)
                    {
                        if (FindEquipItemInfo_Helmet(_helmetIndex).convertedOption == EquipEnchantOptions.IncreaseGainCube_SetStage)
                        {
                            // option_value1 is the stage needed, option_value2 the percent bonus.
                            if (ProgressGlobalData.instance.playInfo_CoreDungeon.curMainStage >= FindEquipItemInfo_Helmet(_helmetIndex).option_value1)
                            {
                                _gainBonus += FindEquipItemInfo_Helmet(_helmetIndex).option_value2 * 0.01;
                            }
                        }
                    }
                }

                // Toast only when at least one helmet bonus applied.
                if (_gainBonus > 1f)
                {
                    ShowToastMessage(ProgressStringSet.instance.GetString(195), ProgressToastMessageType.Green);
                    _gain *= _gainBonus;
                }
            }

            // Credited even when the amount is 0.
            ProgressGlobalData.instance.ChangeGainedCube(_gain);

            PlayBGM((int)SFXType.BGM_Victory, false);

            // Dungeon list and skill unlocks use the best clear, which SetClearMainDungeonInfo has
            // already recorded.
            CalculateDungeonOpen(ProgressGlobalData.instance.playInfo_CoreDungeon.lastestClearMainStage);

            CalculateGlobalSkillOpen(ProgressGlobalData.instance.playInfo_CoreDungeon.lastestClearMainStage);
        }
        else
        {
            // Event dungeon: the state waits while the clear popup is open; its button calls
            // onReturnMainDungeon.
            gameState = ProgressGameState.eWaitSelection;
            ProgressGlobalData.instance.dailyQuestManager.AddCountClearDungeon();
            // The popup cannot be dismissed, so returning is the only way forward.
            ProgressNonButtonPopup _pop = ProgressPopupManager.instance.OpenPopup(objClearDungeon, string.Empty, string.Empty, this, ProgressStringSet.instance.GetString(148), "onReturnMainDungeon", false);
            _pop.GetComponent<ProgressDungeonClearPopup>().Set(curDungeonIndex);

            ProgressPlayerModelInfoManager.instance.OpenAllPlayer("Win");
        }
    }
    
    /// <summary>
    /// Main dungeon: any positive multiple of ten is a boss wave. Event dungeon: the boss is at or
    /// beyond its stage_count, and if no dungeon data is found the answer is no boss.
    /// </summary>
    public bool IsBossStage(int _dungeonIndex, int _curStage)
    {
        // Wave 0 is excluded even though 0 % 10 == 0.
        if (_dungeonIndex == 0)
        {//메인던전일 경우
            if (_curStage % 10 == 0 && _curStage > 0)
                return true;
        }
        else
        {//이벤트던전일 경우
            // Event dungeon data lookup.
            xmlProgressDungeonData _dungeon = ProgressGlobalData.instance.FindDungeonData(_dungeonIndex);
            if (_dungeon == null)
            {
                return false;
            }
            // With stage_count 10, waves 10 and above count as boss waves.
            if (_dungeon.stage_count <= _curStage)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Replays a story from the collection. It refuses while a dialog is running or when the dialog
    /// manager rejects the script. Otherwise it freezes tap attacks, hides the UI and remembers the
    /// current state, and the eDialog branch restores it when the story ends.
    /// </summary>
    public bool RunMainScript(int scriptID)
    {//도감에서실행
        if (gameState == ProgressGameState.eDialog)//대화창 진행 여부 체크
        {
            return false;
        }

        // false means the script's unlock conditions are not met.
        bool isDialogSuccess = dialogManager.RunMainScript(scriptID, 1f);
        if (isDialogSuccess == false)
        {//해금조건이 부족
            return false;
        }

        //대화창 재생 전제할 때
        StopAllGame = true;
        uiManager.optionMenu.SetActive(false);

        uiManager.ShowUI_Under(false);

        // Marks this dialog as a replay, so the eDialog branch returns to reserveNextAction
        // instead of moving the stage on.
        isReviewMode = true;
        // The state from before the replay, restored when the dialog closes.
        reserveNextAction = gameState;
        gameState = ProgressGameState.eDialog;
        // Popups are hidden behind the dialog; OpenFrontAll brings them back afterwards.
        ProgressPopupManager.instance.CloseBackAll();

        return true;
    }

    /// <summary>
    /// Starts the dialog for a wave if one exists and returns whether it started. The main dungeon
    /// defers to the dialog manager. Event dungeons have scripts only at wave 1 (start) and wave 10
    /// (before or after the boss).
    /// </summary>
    public bool checkDialog(int _curStage, int _dungeonID, bool _isAfterStage)//보스전체크
    {
        if (_dungeonID == 0)
        {//메인던전
            return dialogManager.RunMainScript(_curStage, _isAfterStage, 2f);
        }

        //던전일 경우에는
        int scriptID = -1;
        // Wave 10 is the only boss wave with scripts; other waves get −1.
        if (_curStage == 1) scriptID = subScript_start;
        else if (_curStage == 10)
        {
            if (!_isAfterStage) scriptID = subScript_BeforeBoss;
            else scriptID = subScript_AfterBoss;
        }

        // −1 means no script, so the caller goes to battle.
        if (scriptID == -1)
        {//던전에는 관련 스크립트가 없음
            return false;
        }

        return dialogManager.RunSubScript(scriptID, 1f);
    }

    /// <summary>
    /// Adds a timed buff. Buffs of the same type stack as separate entries, and CheckInstantBuff
    /// returns the rate of the one added earliest.
    /// </summary>
    public void SetInstantBuff(ProgressInstantBuffType _type, float _time, float _Rate = 0f)
    {
        ProgressInstantBuffActions newBuff = new ProgressInstantBuffActions(_type, _Rate, _time);
        listInstantBuff.Add(newBuff);
    }

    /// <summary>
    /// _rate is 0 when no buff of that type is active.
    /// </summary>
    public bool CheckInstantBuff(ProgressInstantBuffType _type, out float _rate)
    {
        _rate = 0f;
        // The first match wins; later duplicates are not read.
        for (int i = 0; i<listInstantBuff.Count; i++)
        {
            if(listInstantBuff[i].type == _type)
            {
                _rate = listInstantBuff[i].rate;
                return true;
            }
        }
        return false;
    }


    /// <summary>
    /// Ticks every instant buff, then removes the first inactive one. With several expiring
    /// together, one is removed per call, so removal takes one battle frame each.
    /// </summary>
    private void updateInstantBuff()
    {
        for (int i = 0; i < listInstantBuff.Count; i++)
        {
            listInstantBuff[i].Update();
        }

        // The early return is what limits removal to one per call.
        for (int i = 0; i < listInstantBuff.Count; i++)
        {
            if (listInstantBuff[i].bActive == false)
            {
                listInstantBuff.RemoveAt(i);
                return;
            }
        }
    }

    /// <summary>
    /// Attack speed multiplier. Buff 4 adds 1 (×2). Buff 12, pet 3's active skill (ID + 9), then
    /// multiplies by its level-scaled percent: main 20, curve 5, level 3 gives ×1.3, so 2 × 1.3 =
    /// 2.6.
    /// </summary>
    public float GetPlayerAttackSpeed_ByBuff(int job)
    {
        float ratio = 1f;
        // Base ratio 1 becomes 2 under buff 4.
        if (ProgressBuffManager.instance.GetRemainTime(4) > 0)
        {
            ratio += 1f;
        }

        // Pet 3's skill row 6 with pet 3's level.
        if (ProgressBuffManager.instance.GetRemainTime(12) > 0)
        {
            xmlProgressPetSkillData _data = ProgressGlobalData.instance.FindPetSkill(6);
            int _petLevel = ProgressGlobalData.instance.FindPetLevel(3);
            double _skillValue = 1 + ((_data.main_value + _data.value_curve_main * (_petLevel - 1)) * 0.01);
            ratio *= (float)_skillValue;
        }

        return ratio;
    }

    public void StartAcending()
    {
    }

    /// <summary>
    /// Leaves idle mode: the three multipliers go back to 1, hero stats are recalculated, and the
    /// countdown restarts at 60 s.
    /// </summary>
    public void releaseNotouchMode()
    {
        uiManager.HideNoTouchUI();
        curAtkUP_NoTouchMode = 1;
        curHPUP_NoTouchMode = 1;
        curGainGold_NoTouchMode = 1;
        for (int i = 0; i<4; i++)
        {
            ProgressGlobalData.instance.FindHeroPacket(i).RefreshRealtime();
        }
        durationNoTouchModeTime = 0f;
        // updateNoTouchInto writes 90 just before calling this, so after a touch the next idle
        // mode starts in 60 s.
        remainNoTouchMode = 60f;
    }

    /// <summary>
    /// Enters idle mode. Attack and HP take the ooparts multipliers; if ooparts give exactly 1, the
    /// game uses 1.05. Gold stays at 1.
    /// </summary>
    public void SetNoTouchMode()
    {
        curAtkUP_NoTouchMode = ProgressGlobalData.instance.oopartsManager.GetIncreaseNotouchAtk();
        // A multiplier of exactly 1 means no ooparts bonus, so idle mode still gives 5%.
        if (curAtkUP_NoTouchMode == 1f)
        {
            curAtkUP_NoTouchMode = 1.05;
        }

        curHPUP_NoTouchMode = ProgressGlobalData.instance.oopartsManager.GetIncreaseNotouchHP();
        if(curHPUP_NoTouchMode == 1f)
        {
            curHPUP_NoTouchMode = 1.05;
        }

        // Idle mode never changes gold gain here.
        curGainGold_NoTouchMode = 1f;

        for (int i = 0; i < 4; i++)
        {
            ProgressGlobalData.instance.FindHeroPacket(i).RefreshRealtime();
        }
        durationNoTouchModeTime = 0f;
        // The countdown is not read while idle mode is on; it only matters after release.
        remainNoTouchMode = 90f;

        uiManager.SetNoTouchUIMode();
    }

    /// <summary>
    /// Detects a new touch or click. A touch that begins, or a left click when no fingers are down,
    /// restarts the idle countdown at 90 s and ends idle mode if it is on.
    /// </summary>
    private void updateNoTouchInto()
    {
        bool bTouched = false;

        // Only the first touch's Began phase counts, so a held finger does not keep resetting the
        // timer.
        if(Input.touchCount > 0)
        {
            if(Input.touches[0].phase == TouchPhase.Began)
            {
                bTouched = true;
            }
        }
        else if(Input.GetMouseButtonDown(0))
        {
            bTouched = true;
        }

        // Any input resets the countdown, even outside idle mode.
        if(bTouched == true)
        {
            remainNoTouchMode = 90f;
            if(isNoTouchMode == true)
            {
                releaseNotouchMode();
                isNoTouchMode = false;
            }
        }
    }


    /// <summary>
    /// Tap attack. While no pet has been created, pet 1 is not owned, the touch lands on UI, or the
    /// game is frozen, taps do nothing. Otherwise one tap hits the first living monster in slot
    /// order for tapAttack_PerOne, with a 5% chance of double damage.
    /// </summary>
    private void updateTapAttack()
    {
        //게임이 멈춤
        if (StopAllGame == true)
            return;

        // Any created pet enables taps; pet 1's level is checked separately below.
        bool bHasPet = false;
        for (int i=0; i<6; i++)
        {
            if (petsController[i] != null)
            {
                bHasPet = true;
            }
        }

        if (bHasPet == false)
        {
            return;
        }

        //클릭조건
        bool isClickWork = false;

        // Only touches count; a mouse click does not trigger a tap attack.
        if (Input.touchCount > 0)
        {
            Touch touchUpdate = Input.touches[0];
            if (touchUpdate.phase == TouchPhase.Began)
            {
                // A touch that hits a UI element is not an attack.
                if (UICamera.Raycast(Input.touches[0].position) == false)
                {
                    isClickWork = true;
                }
            }
        }

        if (isClickWork)
        {
            // Without pet 1 there is no tap damage source.
            if (ProgressGlobalData.instance.FindPetLevel(1) == 0)
                return;

            // Slot order decides the target; dead monsters are skipped.
            for (int i = 0; i < monsterManager.countMonster; i++)//타격대상이 될 몬스터 정리
            {
                if (monsterManager.currentMonsterControllers[i].isAlive())
                {
                    //치명타(5%), 마우스포인터로 쌓여있는 몬스터 중 가장 앞 부분 몬스터 한마리에게 순간DPS 대미지

                    //치명타 확률 계산
                    float _rand = UnityEngine.Random.Range(0, 1.0f);
                    bool _isCritical = false;

                    double _tap = tapAttack_PerOne;

                    // Critical about 5% of taps: 1000 damage becomes 2000.
                    if (_rand <= 0.05f)
                    {
                        _tap = tapAttack_PerOne * 2;
                        _isCritical = true;
                    }

                    // Rebirth buff adds 20%: 2000 becomes 2400.
                    if (ProgressBuffManager.instance.GetRemainTime(ProgressBuffManager.BUFF_REBIRTH) > 0)
                    {
                        _tap *= 1.2;
                    }

                    // −2 is the ID this hit reports as its source; the values are passed to the
                    // monster's HitMe.
                    monsterManager.currentMonsterControllers[i].HitMe(-2, ProgressAttackType.NearOne, ProgressAttackAttribute.Physical, _tap, false, _isCritical);
                    uiManager.SetDamageVFX_PetAttack(monsterManager.currentMonsterControllers[i].gameObject.transform.position);

                    PlaySound((int)SFXType.Click);
                    ProgressGlobalData.instance.dailyQuestManager.AddCountTapAttack(1);

                    if (petsController[0] != null)
                    {
                        petsController[0].setAttack();
                    }

                    ProgressGlobalData.instance.playingInfomation.totalTabCount = ProgressGlobalData.instance.playingInfomation.totalTabCount + 1;

                    // Only one monster is hit per tap.
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Paused while any popup is open or a story dialog is running.
    /// </summary>
    public bool isPauseGame()
    {
        if (ProgressPopupManager.instance.bOpenedPopup)
        {
            return true;
        }
        if (gameState == ProgressGameState.eDialog)
        {
            return true;
        }
        return false;
    }

    public void HideUnderUI()
    {
        uiManager.ShowUI_Under(false);
    }

    /// <summary>
    /// Enters battle: shows the whole UI, optionally shows a speech balloon, renews the premium DPS
    /// visuals, and clears the battle-screen fade.
    /// </summary>
    private void startBattle(bool _refreshBalloon = true)
    {//배틀 시작
        gameState = ProgressGameState.eBattle;

        uiManager.showUI_All(true);

        if (_refreshBalloon == true)
        {
            ProgressBalloonManager.instance.ShowDrip(2f);
        }

        //DPS 버프 특수처리
        if (ProgressBuffManager.instance.GetRemainTime(ProgressBuffManager.BUFF_PREMIUM) > 0)
        {
            // Premium buff active: each hero renews its DPS ×2 effect at every battle start.
            for (int i = 0; i < 4; i++)
            {
                playerCharacters[i].UseGlobalSkill_Refresh((int)progressGlobalSkillType.DPS_2x);
            }
        }

        // Clears any fade still on screen from a dialog or transition.
        uiManager.fadeoutBattleScreen.ResetAll();
    }
    
    /// <summary>
    /// Pays the boss reward chosen in LoadReservedMonsterNext, clears it, records the clear, and
    /// saves the next wave. Does nothing in event dungeons.
    /// </summary>
    public void SetClearMainDungeonInfo()
    {
        if (curDungeonIndex == 0)
        {
            // Box reward: one badge to a random hero.
            if (rewardCategory == (int)CategoryRewardType.Box)
            {
                // The integer Range gives 0–3, a hero slot.
                int _rand = UnityEngine.Random.Range(0, 4);
                ProgressGlobalData.instance.FindHeroPacket(_rand).hasCountBadge += 1;

                // The toast names the hero who got the badge, using its own string.
                if (_rand == 0)
                {
                    ShowToastMessage(string.Format("{0} {1}\n{2}", ProgressStringSet.instance.GetString(196), ProgressStringSet.instance.GetString(197), ProgressStringSet.instance.GetString(201)), ProgressToastMessageType.Green);
                }
                else if (_rand == 1)
                {
                    ShowToastMessage(string.Format("{0} {1}\n{2}", ProgressStringSet.instance.GetString(196), ProgressStringSet.instance.GetString(198), ProgressStringSet.instance.GetString(201)), ProgressToastMessageType.Green);
                }
                else if (_rand == 2)
                {
                    ShowToastMessage(string.Format("{0} {1}\n{2}", ProgressStringSet.instance.GetString(196), ProgressStringSet.instance.GetString(199), ProgressStringSet.instance.GetString(201)), ProgressToastMessageType.Green);
                }
                else
                {
                    ShowToastMessage(string.Format("{0} {1}\n{2}", ProgressStringSet.instance.GetString(196), ProgressStringSet.instance.GetString(200), ProgressStringSet.instance.GetString(201)), ProgressToastMessageType.Green);
                }
                uiManager.RefreshBadge();
            }
            else if (rewardCategory == (int)CategoryRewardType.Gold)
            {
                ProgressGlobalData.instance.ChangeGold(rewardCount);
            }
            else if (rewardCategory == (int)CategoryRewardType.Nyanco)
            {
                ProgressGlobalData.instance.ChangeNyanco(rewardCount);
            }
            else if (rewardCategory == (int)CategoryRewardType.Material)
            {
                ProgressGlobalData.instance.ChangeMaterial(rewardIndex, (int)rewardCount);
            }

            // Cleared so the next boss rolls a new reward.
            rewardCategory = 0;
            rewardCount = 0;
            rewardIndex = 0;

            //메인던전 정보를 가져옴
            ProgressGlobalData.instance.SetClearDungeon(0, curWave);
            // Saved at the next wave so a restart after a boss win does not repeat the boss.
            SaveGamePlayInstant(0, (curWave + 1));
        }
    }

    /// <summary>
    /// Saves progress and the state that goes with it: hero data, buffs, each hero's current HP,
    /// the time-scale buff and play info. ObscuredPrefs.Save at the end writes them all.
    /// </summary>
    public void SaveGamePlayInstant(int _dungeonIndex, int _stage)
    {
        // A negative dungeon index skips the progress record but still saves everything else.
        if (_dungeonIndex >= 0)
        {
            ProgressGlobalData.instance.SetPlayInfo_Dungeon(_dungeonIndex, _stage);
        }

        // Hero and buff data are saved before the HP keys that Initialize reads back.
        ProgressGlobalData.instance.SaveHero();
        ProgressBuffManager.instance.SaveGameState();

        for (int i = 0; i < 4; i++)
        {
            ObscuredPrefs.SetDouble("cur_player_hp_" + i, ProgressGlobalData.instance.FindHeroPacket(i).curHP);
        }

        timeScaleBuff.Save();

        ProgressGlobalData.instance.playingInfomation.SaveData();
        // One write at the end covers every key set above.
        ObscuredPrefs.Save();
    }



    /// <summary>
    /// Runs by name from the ooparts reset popup; marks the ooparts data as version 2 and clears
    /// the waiting flag.
    /// </summary>
    public void SuccessReset()
    {
        ProgressGlobalData.instance.oopartsManager.oopartsVersion = 2;
        bWaitResetooparts = false;
    }

    /// <summary>
    /// Resets all old-version ooparts, shows the amount returned, and calls SuccessReset when
    /// confirmed.
    /// </summary>
    public void GoResetOoparts()
    {
        double _value = ProgressGlobalData.instance.oopartsManager.ResetAllSummonedOOparts_OldVersion();
        ProgressPopupManager.instance.OpenPopup(ProgressStringSet.instance.GetString(202), string.Format(ProgressStringSet.instance.GetString(203), NumberConverter.Convert(_value)), this, ProgressStringSet.instance.GetString(148), "SuccessReset", false);
    }

    /// <summary>
    /// Fixed-step driver. It refreshes the totals labels once per second and runs a one-time
    /// dungeon-entry check after 2 s. It loads any reserved monsters, advances the game state, and
    /// finally updates the monster HP bar.
    /// </summary>
    void FixedUpdate()
    {
        //데미지 표시창
        if (remainUpdateDPS > 0f)
        {
            // Scaled delta, so the refresh slows when the game slows.
            remainUpdateDPS -= Time.deltaTime;

            if (remainUpdateDPS <= 0f)
            {
                // Tap damage is recalculated first, so the attack label shows fresh totals.
                CalculateTapAttack();
                labelTotalAttack.text = NumberConverter.Convert(totalHeroAttack);

                double _finalHP = 0;
                double _curHP = 0;
                for (int i = 0; i < 4; i++)
                {
                    _finalHP += ProgressGlobalData.instance.FindHeroPacket(i).finalHP;
                    _curHP += ProgressGlobalData.instance.FindHeroPacket(i).curHP;
                }

                labelTotalHP.text = string.Format("{0}/{1}", NumberConverter.Convert(_curHP), NumberConverter.Convert(_finalHP));
                remainUpdateDPS = 1f;
            }
        }

        // After this reaches zero it stays at zero, so the check runs once per scene.
        if (remainCheckDungeonTimeServer > 0)
        {
            remainCheckDungeonTimeServer -= Time.deltaTime;
            if (remainCheckDungeonTimeServer <= 0)
            {
                remainCheckDungeonTimeServer = 0;
                // Asks the global data for today's dungeon entries.
                ProgressGlobalData.instance.CheckTodayDungeonEnterInfo();
            }
        }

        //예약된 몬스터를 로드 시킴
        LoadReservedMonsterNext();       

        // Each case either waits on dtState, waits on a dialog, or checks battle results;
        // transitions happen by setting gameState.
        switch (gameState)
        {
            case ProgressGameState.eWaitSelection:
                break;
            // Boss waves arrive here after the camera stops, then pause 1.5 s before the
            // before-boss dialog or the battle.
            case ProgressGameState.eEventAuto://이벤트부분 자동진행모드
                dtState += Time.deltaTime;
                // dtState is reset here and in eGotoNextMonster.
                if (dtState > 1.5f)
                {
                    dtState = 0;
                    if (checkDialog(curWave, curDungeonIndex, false))
                    {
                        uiManager.ShowUI_Under(false);
                        gameState = ProgressGameState.eDialog;
                        Camera.main.GetComponent<ProgressMainCamera>().SetDialogEventCamera();
                    }
                    else
                    {
                        Camera.main.GetComponent<ProgressMainCamera>().SetNormalCamera();
                        startBattle(true);
                    }
                }
                break;
            // Ascension waits 4 s for its fade and effects, then rebuilds from wave 1 in the main
            // dungeon.
            case ProgressGameState.eAcending:
                dtState += Time.deltaTime;
                // SetNewField sets the state to eInitGame, so this block runs once.
                if (dtState > 4f)
                {
                    uiManager.showUI_All(true);

                    // Uses the wave stored by SetAcending and the crystal flag, then clears the
                    // stored wave.
                    ProgressGlobalData.instance.AcendingData(acendingStage, isAcedingUsedCrystal);
                    acendingStage = 0;
                    curDungeonIndex = 0;
                    // Resets accessory buffs along with the field.
                    SetNewField(curWave, false, true, true);
                    CheckAcce_FullChargeSkill_AtGameOver();

                    //어센드후 퀵 레벨업 비활성화로 노출하도록 체크
                    if (tutorialManager.isAfterReturnTutorial == true)
                    {
                        uiManager.mainMenu.mainTab.SetEnabled(ProgressMainMenu.OOPARTS, "Img_UI_TabmenuIcon_Oparts01", true);
                        tutorialManager.tutorialSubPage = 201;
                    }
                    // −1 for both times: the rebirth buff has no set duration.
                    ProgressBuffManager.instance.InsertBuff(ProgressBuffManager.BUFF_REBIRTH, -1, -1);
                }
                break;
            // After a 4-second fade, reloads the block start that SetGameOver chose and saves it.
            case ProgressGameState.eGameOver:
                dtState += Time.deltaTime;
                if (dtState > 4f)
                {
                    // SetNewField sets eInitGame, which ends this branch.
                    SetNewField(curWave, false, true, true);
                    CheckAcce_FullChargeSkill_AtGameOver();

                    SaveGamePlayInstant(0, curWave);
                }
                break;
            // After 7 s, loads the wave after the boss and saves it.
            case ProgressGameState.eWining:
                dtState += Time.deltaTime;
                if (dtState > 7f)
                {
                    // SetNewField sets curWave to stageNum, so the save below stores the new wave.
                    SetNewField(curWave + 1, false, true, false);
                    CheckAcce_FullChargeSkill_AtGameOver();

                    SaveGamePlayInstant(0, curWave);
                }
                break;
            // Field start: waits out delayNextMonster once, then reserves monsters and picks
            // dialog or battle. Once the delay has run down, later fields continue at once unless
            // something sets it again.
            case ProgressGameState.eInitGame:
                // Scaled time, so the delay follows the time scale.
                if (delayNextMonster > 0f)
                {
                    delayNextMonster -= Time.deltaTime;
                }
                else
                {
                    // Monsters load on the next FixedUpdate.
                    ReserveSummonNextMonster(curDungeonIndex, curWave, vCurrentMonsterPosition, vCurrentMonsterDirection);

                    // Tutorial routing by page. Several pages rewind to a checkpoint page and
                    // replay its script, so a restart mid-tutorial resumes at a known step.
                    if (isTutorial == true)
                    {
                        // Page 1 waits until main script 1 has been read.
                        if (dialogManager.IsAlreadyRead_MainScript(1) == true && tutorialPage == 1)
                        {//스토리 보셨겠지
                            dialogManager.RunTutorialScript(1, 1f);
                            gameState = ProgressGameState.eTutorialDialog;
                        }
                        else if (tutorialPage == 2)
                        {
                            dialogManager.RunTutorialScript(2, 1f);
                            gameState = ProgressGameState.eTutorialDialog;
                        }
                        else if (tutorialPage == 4)
                        {
                            // Page 4 rewinds to 3 without changing state, so the next step passes
                            // through eInitGame again, reserves monsters again, and takes the
                            // final branch.
                            tutorialPage = 3;
                        }
                        else if (tutorialPage > 7 && tutorialPage < 11)
                        {
                            // Pages 8–10 rewind to 7 and replay its script.
                            tutorialPage = 7;
                            dialogManager.RunTutorialScript(7, 1f);
                            gameState = ProgressGameState.eTutorialDialog;
                        }
                        else if (tutorialPage > 11 && tutorialPage < 13)
                        {
                            // Page 12 rewinds to 11 and replays its script.
                            tutorialPage = 11;
                            dialogManager.RunTutorialScript(11, 1f);
                            gameState = ProgressGameState.eTutorialDialog;
                        }
                        else
                        {
                            // Page 6 rewinds to 5, then continues like a normal field.
                            if (tutorialPage == 6)
                            {
                                tutorialPage = 5;
                            }

                            // During the tutorial the normal camera is set before battle; outside
                            // it ChangeCamera is used.
                            if (checkDialog(curWave, curDungeonIndex, false))
                            {
                                gameState = ProgressGameState.eDialog;
                                reserveNextAction = ProgressGameState.eNone;
                                Camera.main.GetComponent<ProgressMainCamera>().SetDialogEventCamera();
                            }
                            else
                            {
                                Camera.main.GetComponent<ProgressMainCamera>().SetNormalCamera();
                                startBattle(true);
                            }
                        }
                    }
                    else
                    {//일반모드
                        // Normal play: a wave dialog if one exists, otherwise change camera and
                        // fight.
                        if (checkDialog(curWave, curDungeonIndex, false))
                        {
                            gameState = ProgressGameState.eDialog;
                            reserveNextAction = ProgressGameState.eNone;
                            Camera.main.GetComponent<ProgressMainCamera>().SetDialogEventCamera();
                        }
                        else
                        {
                            // The camera changes here only outside the tutorial.
                            Camera.main.GetComponent<ProgressMainCamera>().ChangeCamera();
                            startBattle(true);
                        }
                    }
                }
                break;
            // Waits for the dialog to close, then decides what comes next: a story replay returns
            // to the saved state, tutorial page 1 chains its script, a post-boss dialog leads to
            // the win, and anything else starts battle.
            case ProgressGameState.eDialog:
                // The dialog manager says whether a dialog is still open.
                if (dialogManager.isActiveDialog() == false)
                {//대화창 -> 보상창으로 넘어가는 부분
                    Camera.main.GetComponent<ProgressMainCamera>().SetNormalCamera();
                    ProgressBalloonManager.instance.On();
                    // Replay end: the saved state comes back, the game unfreezes, and the options
                    // and popups reopen.
                    if (isReviewMode)
                    {
                        gameState = reserveNextAction;
                        StopAllGame = false;
                        uiManager.OpenOption();
                        uiManager.showUI_All(true);
                        ProgressPopupManager.instance.OpenFrontAll();
                        isReviewMode = false;
                        return;
                    }
                    else
                    {
                        // Tutorial page 1 after its main script: the tutorial script follows with
                        // the UI hidden.
                        if (isTutorial && tutorialPage == 1 && dialogManager.CheckMainScript(curWave) == 1)
                        {//다음대화버전
                            uiManager.showUI_All(false);
                            dialogManager.RunTutorialScript(1, 1f);
                            gameState = ProgressGameState.eTutorialDialog;
                            return;
                        }
                        else
                        {
                            uiManager.showUI_All(true);
                            // eWining comes from the after-boss dialog set up in the eBattle
                            // branch.
                            if (reserveNextAction == ProgressGameState.eWining)
                            {
                                reserveNextAction = ProgressGameState.eNone;
                                SetWining();//방금수정 어센브시엔 아이콘 보상이 떠야함
                            }
                            else
                            {
                                startBattle(true);
                            }
                        }
                    }
                }
                break;
            // Each battle step checks, in this order: monsters cleared, heroes wiped, then
            // tutorial triggers and instant buffs.
            case ProgressGameState.eBattle:
                // The boss flag goes to the monster manager, which decides what counts as cleared
                // on a boss wave.
                if (monsterManager.isDestroyAllMonster(isThisBossStage))
                {//몬스터 클리어

                    // Blasters are cleared on every wave clear.
                    monsterManager.SetClearInfo();
                    blasterManager.DestroyAllBlasters();

                    // Boss wave: pays the reward, then plays the after-boss dialog if one exists
                    // (with eWining reserved), otherwise wins at once.
                    if (isThisBossStage == true)//보스처치
                    {//보스의 스테이지에서 클리어함

                        // The reward is paid before any dialog, so it is kept even if the game
                        // closes during the story.
                        SetClearMainDungeonInfo();
                        ProgressBalloonManager.instance.Pause(true, 1f);                

                        // true asks for the after-boss script.
                        if (checkDialog(curWave, curDungeonIndex, true))
                        {//보스스토리
                            Camera.main.GetComponent<ProgressMainCamera>().SetDialogEventCamera();
                            uiManager.ShowUI_Under(false);
                            gameState = ProgressGameState.eDialog;
                            reserveNextAction = ProgressGameState.eWining;
                        }
                        else
                        {
                            SetWining();
                        }
                    }
                    else if (isTutorial == true)
                    {
                        // Tutorial pages 2 and 3 (on wave 2) play their scripts instead of moving
                        // on; other pages record the clear and move on.
                        if (tutorialPage == 2)
                        {
                            dialogManager.RunTutorialScript(2, 1f);
                            gameState = ProgressGameState.eTutorialDialog;
                        }
                        else if (tutorialPage == 3 && curWave == 2)
                        {
                            dialogManager.RunTutorialScript(3, 1f);
                            gameState = ProgressGameState.eTutorialDialog;
                        }
                        else
                        {
                            // Only main-dungeon clears are recorded.
                            if (curDungeonIndex == 0)
                            {
                                ProgressGlobalData.instance.SetClearDungeon(0, curWave);
                            }
                            SetNextStage();
                        }
                    }
                    else
                    {
                        if (curDungeonIndex == 0)
                        {
                            ProgressGlobalData.instance.SetClearDungeon(0, curWave);
                        }
                        SetNextStage();                        
                    }
                }
                else if (isDestroyAllPlayer())
                {//캐릭터 전멸 GameOver
                    // Player-caused defeat uses _bSelf false, so there is no battle check and
                    // event dungeons get the continue popup.
                    SetGameOver();
                }
                else
                {
                    // Tutorial content unlocks fire mid-battle at set waves: page 5 at wave 4,
                    // page 7 at wave 5, page 11 from wave 11.
                    if (isTutorial && tutorialPage == 5 && curWave == 4)
                    {//장비컨텐츠 개방 스토리 후 진행
                        dialogManager.RunTutorialScript(5, 1f);
                        gameState = ProgressGameState.eTutorialDialog;

                    }
                    else if (isTutorial && tutorialPage == 7 && curWave == 5)
                    {//레벨컨텐츠 개방 스토리 후 진행
                        uiManager.mainMenu.ClosePage(true);
                        dialogManager.RunTutorialScript(7, 1f);
                        uiManager.mainMenu.mainTab.SetEnabled(ProgressMainMenu.EQUIPMENT, "Img_UI_TabmenuIcon_Inventory01", true);
                        gameState = ProgressGameState.eTutorialDialog;
                    }
                    else if (isTutorial && tutorialPage == 11 && curWave >= 11)
                    {//담마던전컨텐츠 개방 스토리 후 진행
                        uiManager.mainMenu.ClosePage(true);
                        dialogManager.RunTutorialScript(11, 1f);
                        uiManager.mainMenu.mainTab.SetEnabled(ProgressMainMenu.OMAMORI, "Img_UI_TabmenuIcon_Omamori01", true);
                        gameState = ProgressGameState.eTutorialDialog;
                    }
                    else
                    {//배틀 중
                        // Sub-tutorials that start mid-battle. Each one sets and saves its
                        // sub-page before running its script, so the eTutorialDialog branch knows
                        // where to continue.
                        if (tutorialManager.isFirstDungeon == true && (tutorialManager.tutorialSubPage == 11 || tutorialManager.tutorialSubPage == 12))
                        {
                            tutorialManager.tutorialSubPage = 11;
                            ProgressManager.instance.dialogManager.RunTutorialScript(20, 1f);
                            ProgressManager.instance.gameState = ProgressGameState.eTutorialDialog;
                        }
                        else if (tutorialManager.isReturnTutorial == true && (tutorialManager.tutorialSubPage == 0 || tutorialManager.tutorialSubPage == 101 || tutorialManager.tutorialSubPage == 102) && curWave >= 101)
                        {
                            tutorialManager.StartArrowPage(uiManager.mainMenu.mainTab.GetItem(ProgressMainMenu.REBIRTH).frame.transform.position, new Vector3(50f, -30f));
                            uiManager.mainMenu.ClosePage(true);
                            uiManager.mainMenu.mainTab.SetEnabled(ProgressMainMenu.REBIRTH, "Img_UI_TabmenuIcon_Rebirth01", true);
                            tutorialManager.tutorialSubPage = 101;
                            tutorialManager.SaveSubPage();
                            dialogManager.RunTutorialScript(13, 1f);
                            gameState = ProgressGameState.eTutorialDialog;
                        }
                        else if (tutorialManager.isAfterReturnTutorial == true && (tutorialManager.tutorialSubPage == 201 || tutorialManager.tutorialSubPage == 202) && ProgressGlobalData.instance.playingInfomation.countAcending >= 1 && curWave >= 1)
                        {
                            tutorialManager.tutorialSubPage = 201;
                            tutorialManager.SaveSubPage();
                            dialogManager.RunTutorialScript(15, 1f);
                            gameState = ProgressGameState.eTutorialDialog;
                        }
                        else if (tutorialManager.isMakeEquipmentTutorial == true && (tutorialManager.tutorialSubPage == 0 || tutorialManager.tutorialSubPage == 203 || tutorialManager.tutorialSubPage == 204 || tutorialManager.tutorialSubPage == 205) && ProgressGlobalData.instance.playingInfomation.countAcending >= 1 && curWave >= 11)
                        {
                            tutorialManager.tutorialSubPage = 203;
                            tutorialManager.SaveSubPage();
                            uiManager.mainMenu.ClosePage(true);
                            dialogManager.RunTutorialScript(17, 1f);
                            gameState = ProgressGameState.eTutorialDialog;
                        }
                    }

                    // Instant buffs tick only on battle steps where nothing above ended the
                    // battle.
                    updateInstantBuff();
                }
                break;
            // Camera advance: moves 8 units per scaled second along its forward until it passes
            // the target set in SetNextStage.
            case ProgressGameState.eGotoNextMonster:
                // At 8 units/s the 19-unit advance takes about 2.4 scaled seconds.
                pivotCamera.position += pivotCamera.forward * Time.deltaTime * 8f;
                // The check compares x only, so it assumes the stage's forward decreases x.
                if (pivotCamera.position.x <= targetNextCamera.x)
                {
                    pivotCamera.position = targetNextCamera;

                    // Snapped exactly to the target and the timer reset; boss waves then pause in
                    // eEventAuto, other waves fight at once.
                    dtState = 0f;
                    //보스 스테이지인지 체크 하여 텀을 더 둠
                    if (isThisBossStage)
                    {
                        //대화창 체크
                        gameState = ProgressGameState.eEventAuto;
                    }
                    else
                    {//일반처리
                        // No speech balloon for ordinary waves.
                        startBattle(false);
                    }
                }
                break;
            case ProgressGameState.eTutorial://튜토리얼 진행
                break;
            // When a tutorial dialog closes, moves the tutorial on. The main page decides whether
            // battle resumes or an arrow points at a menu tab (state eTutorial). Each sub-tutorial
            // check is a separate if, so several can act in the same step.
            case ProgressGameState.eTutorialDialog:
                if (dialogManager.isActiveDialog() == false)
                {//마침
                    if (isTutorial == true)
                    {
                        // Pages listed together share the same follow-up.
                        switch (tutorialPage)
                        {
                            // These pages simply move to the next page and resume battle.
                            case 1:
                            case 2:
                            case 4:
                            case 6:
                            case 10:
                                tutorialManager.Next();
                                startBattle(true);
                                break;
                            // Page 3 unlocks the character tab and points an arrow at it; battle
                            // stays paused in eTutorial.
                            case 3:
                                tutorialManager.Next();
                                uiManager.mainMenu.mainTab.SetEnabled(ProgressMainMenu.CHARACTER, "Img_UI_TabmenuIcon_Character01", true);
                                tutorialManager.StartArrowPage(uiManager.mainMenu.mainTab.GetItem(ProgressMainMenu.CHARACTER).frame.transform.position, new Vector3(50f, -30f));
                                gameState = ProgressGameState.eTutorial;
                                break;
                            case 5:
                                tutorialManager.Next();
                                uiManager.mainMenu.ClosePage(true);
                                tutorialManager.StartArrowPage(Vector3.zero, new Vector3(-250f, -275f));
                                startBattle(true);
                                break;
                            case 7:
                                tutorialManager.Next();
                                tutorialManager.StartArrowPage(uiManager.mainMenu.mainTab.GetItem(ProgressMainMenu.EQUIPMENT).frame.transform.position, new Vector3(50f, -30f));
                                gameState = ProgressGameState.eTutorial;
                                break;
                            case 8:
                                tutorialManager.Next();
                                tutorialManager.StartArrowPage(Vector3.zero, new Vector3(-70f, -100f));
                                gameState = ProgressGameState.eTutorial;
                                break;
                            case 9:
                                tutorialManager.Next();
                                tutorialManager.StartArrowPage(Vector3.zero, new Vector3(300f, -100f));
                                gameState = ProgressGameState.eTutorial;
                                break;
                            case 11:
                                tutorialManager.Next();
                                tutorialManager.StartArrowPage(uiManager.mainMenu.mainTab.GetItem(ProgressMainMenu.OMAMORI).frame.transform.position, new Vector3(50f, -30f));
                                gameState = ProgressGameState.eTutorial;
                                break;
                            // Page 12 ends the main tutorial: it unlocks the remaining tabs,
                            // allows the attendance popup again, saves, and marks level-up boxes
                            // for refresh.
                            case 12:
                                tutorialManager.Next();
                                startBattle(true);

                                uiManager.mainMenu.mainTab.SetEnabled(ProgressMainMenu.MAGIC, "Img_UI_TabmenuIcon_Magic01", true);
                                uiManager.mainMenu.mainTab.SetEnabled(ProgressMainMenu.QUEST, "Img_UI_TabmenuIcon_Quest01", true);
                                uiManager.mainMenu.mainTab.SetEnabled(ProgressMainMenu.AD, "Img_UI_TabmenuIcon_FreeDia01", true);
                                uiManager.mainMenu.mainTab.SetEnabled(ProgressMainMenu.ITEM, "Img_UI_TabmenuIcon_Item01", true);
                                uiManager.mainMenu.mainTab.SetEnabled(ProgressMainMenu.SHOP, "Img_UI_TabmenuIcon_Shop01", true);
                                uiManager.mainMenu.mainTab.SetEnabled(ProgressMainMenu.NAKAMA, "Img_UI_TabmenuIcon_Nakama01", true);

                                // false lets Update open attendance once login is confirmed.
                                openAttendFirst = false;
                                tutorialManager.isTutorial = false;
                                tutorialManager.SaveTutorial();

                                // The level-up boxes in the scene are told to update again.
                                ProgressUnitLevelUpBox[] levelUpBoxes = FindObjectsOfType<ProgressUnitLevelUpBox>();
                                if (levelUpBoxes != null)
                                {
                                    for (int i = 0; i < levelUpBoxes.Length; i++)
                                    {
                                        levelUpBoxes[i].isUpdated = false;
                                    }
                                }
                                break;
                        }
                    }

                    // First-dungeon sub-tutorial: sub-page 11 points at the dungeon tab, and 12
                    // ends the sub-tutorial and resumes battle.
                    if (tutorialManager.isFirstDungeon == true)
                    {
                        if (tutorialManager.tutorialSubPage == 11)
                        {
                            tutorialManager.tutorialSubPage = tutorialManager.tutorialSubPage + 1;
                            tutorialManager.SaveSubPage();

                            uiManager.mainMenu.ClosePage(true);
                            uiManager.mainMenu.mainTab.SetEnabled(ProgressMainMenu.DUNGEON, "Img_UI_TabmenuIcon_Dungeon01", true);
                            tutorialManager.StartArrowPage(uiManager.mainMenu.mainTab.GetItem(ProgressMainMenu.DUNGEON).frame.transform.position, new Vector3(50, -30));
                            gameState = ProgressGameState.eTutorial;
                        }
                        else if (tutorialManager.tutorialSubPage == 12)
                        {
                            tutorialManager.tutorialSubPage = 0;
                            tutorialManager.SaveSubPage();
                            tutorialManager.isFirstDungeon = false;
                            tutorialManager.SaveTutorialBoolean();

                            startBattle(true);
                        }
                    }

                    // Shop, item, ad, helmet/accessory, costume and material sub-tutorials each
                    // end at one fixed sub-page: reset it to 0, clear the flag, save, resume
                    // battle.
                    if (tutorialManager.isShopTutorial == true && tutorialManager.tutorialSubPage == 22)
                    {
                        tutorialManager.tutorialSubPage = 0;
                        tutorialManager.SaveSubPage();
                        tutorialManager.isShopTutorial = false;
                        tutorialManager.SaveTutorialBoolean();

                        startBattle(true);
                    }

                    if (tutorialManager.isItemTutorial == true && tutorialManager.tutorialSubPage == 24)
                    {
                        tutorialManager.tutorialSubPage = 0;
                        tutorialManager.SaveSubPage();
                        tutorialManager.isItemTutorial = false;
                        tutorialManager.SaveTutorialBoolean();

                        startBattle(true);
                    }

                    if (tutorialManager.isAdTutorial == true && tutorialManager.tutorialSubPage == 25)
                    {
                        tutorialManager.tutorialSubPage = 0;
                        ProgressManager.instance.tutorialManager.SaveSubPage();
                        tutorialManager.isAdTutorial = false;
                        tutorialManager.SaveTutorialBoolean();

                        startBattle(true);
                    }

                    if (tutorialManager.isHeadOrAccTutorial == true && tutorialManager.tutorialSubPage == 401)
                    {
                        tutorialManager.tutorialSubPage = 0;
                        tutorialManager.SaveSubPage();
                        tutorialManager.isHeadOrAccTutorial = false;
                        tutorialManager.SaveTutorialBoolean();

                        startBattle(true);
                    }

                    if (tutorialManager.isCostumeTutorial == true && tutorialManager.tutorialSubPage == 501)
                    {
                        tutorialManager.tutorialSubPage = 0;
                        tutorialManager.SaveSubPage();
                        tutorialManager.isCostumeTutorial = false;
                        tutorialManager.SaveTutorialBoolean();

                        startBattle(true);
                    }

                    // Return sub-tutorial: 101 moves to 102 and waits in eTutorial; 102 ends it.
                    if (tutorialManager.isReturnTutorial == true)
                    {
                        if (tutorialManager.tutorialSubPage == 101)
                        {
                            tutorialManager.tutorialSubPage = tutorialManager.tutorialSubPage + 1;
                            tutorialManager.SaveSubPage();

                            gameState = ProgressGameState.eTutorial;
                        }
                        else if (tutorialManager.tutorialSubPage == 102)
                        {
                            tutorialManager.tutorialSubPage = 0;
                            tutorialManager.SaveSubPage();
                            tutorialManager.isReturnTutorial = false;
                            tutorialManager.SaveTutorialBoolean();

                            startBattle(true);
                        }
                    }

                    if (tutorialManager.isMaterialTutorial == true && tutorialManager.tutorialSubPage == 301)
                    {
                        tutorialManager.tutorialSubPage = 0;
                        tutorialManager.SaveSubPage();
                        tutorialManager.isMaterialTutorial = false;
                        tutorialManager.SaveTutorialBoolean();

                        startBattle(true);
                    }

                    // After-return sub-tutorial: 201 points at the ooparts tab, and 202 ends it.
                    if (tutorialManager.isAfterReturnTutorial == true)
                    {
                        if (tutorialManager.tutorialSubPage == 201)
                        {
                            tutorialManager.tutorialSubPage = tutorialManager.tutorialSubPage + 1;
                            tutorialManager.SaveSubPage();

                            tutorialManager.StartArrowPage(uiManager.mainMenu.mainTab.GetItem(ProgressMainMenu.OOPARTS).frame.transform.position, new Vector3(50 ,-30));
                            gameState = ProgressGameState.eTutorial;
                        }
                        else if (tutorialManager.tutorialSubPage == 202)
                        {
                            tutorialManager.tutorialSubPage = 0;
                            tutorialManager.SaveSubPage();
                            tutorialManager.isAfterReturnTutorial = false;
                            tutorialManager.SaveTutorialBoolean();

                            startBattle(true);
                        }
                    }

                    // Equipment-making sub-tutorial steps 203 → 204 → 205, pointing at the
                    // equipment tab, then a fixed spot; 205 ends it.
                    if (tutorialManager.isMakeEquipmentTutorial == true)
                    {
                        if (tutorialManager.tutorialSubPage == 203)
                        {
                            tutorialManager.tutorialSubPage = tutorialManager.tutorialSubPage + 1;
                            tutorialManager.SaveSubPage();

                            tutorialManager.StartArrowPage(uiManager.mainMenu.mainTab.GetItem(ProgressMainMenu.EQUIPMENT).frame.transform.position, new Vector3(50, -30));
                            gameState = ProgressGameState.eTutorial;
                        }
                        else if (tutorialManager.tutorialSubPage == 204)
                        {
                            tutorialManager.tutorialSubPage = tutorialManager.tutorialSubPage + 1;
                            tutorialManager.SaveSubPage();
                            
                            tutorialManager.StartArrowPage(Vector3.zero, new Vector3(300, -300));
                            gameState = ProgressGameState.eTutorial;
                        }
                        else if (tutorialManager.tutorialSubPage == 205)
                        {
                            tutorialManager.tutorialSubPage = 0;
                            tutorialManager.SaveSubPage();
                            tutorialManager.isMakeEquipmentTutorial = false;
                            tutorialManager.SaveTutorialBoolean();

                            startBattle(true);
                        }
                    }

                    // Speech balloons come back on after every tutorial dialog.
                    ProgressBalloonManager.instance.On();
                }
                break;
        }

        // HP bar is refreshed only when no monster load is waiting, so the bar never mixes old and
        // new groups.
        if (bReservMonster == false)
        {
            monsterManager.CalculateGroupHPInfo();
            uiManager.SetMonsterHP(monsterManager.totalHP_Max, monsterManager.totalHP_Cur);
        }
    }

    /// <summary>
    /// Indices of living monsters for a group attack in a three-slot array, with unused slots −1.
    /// Near or far line first; if that line has no one alive, every living monster counts.
    /// </summary>
    public int[] FindTargetMonsterMultiple(ProgressAttackType _atkType)
    {
        listQue.Clear();
        // Slots default to −1, meaning no target.
        int[] resultValue = new int[3];
        for (int i = 0; i < 3; i++)
        {
            resultValue[i] = -1;
        }

        // NearAll: living near-line monsters, or all living monsters if the near line is empty.
        if (_atkType == ProgressAttackType.NearAll)
        {
            for (int i = 0; i < monsterManager.countMonster; i++)
            {
                if (monsterManager.currentMonsterControllers[i].FomationLine == ProgressFomationLine.fomationNear)
                {
                    if (monsterManager.currentMonsterControllers[i].isAlive())
                    {
                        listQue.Add(i);
                    }
                }
            }

            // Fallback: with no one alive in the near line, the whole group is eligible.
            if (listQue.Count == 0)
            {
                for (int i = 0; i < monsterManager.countMonster; i++)
                {
                    if (monsterManager.currentMonsterControllers[i].isAlive())
                    {
                        listQue.Add(i);
                    }
                }
            }
        }
        else if (_atkType == ProgressAttackType.FarAll)
        {
            for (int i = 0; i < monsterManager.countMonster; i++)
            {
                if (monsterManager.currentMonsterControllers[i].FomationLine == ProgressFomationLine.fomationFar)
                {
                    if (monsterManager.currentMonsterControllers[i].isAlive())
                    {
                        listQue.Add(i);
                    }
                }
            }

            if (listQue.Count == 0)
            {
                for (int i = 0; i < monsterManager.countMonster; i++)
                {
                    if (monsterManager.currentMonsterControllers[i].isAlive())
                    {
                        listQue.Add(i);
                    }
                }
            }
        }
        else if (_atkType == ProgressAttackType.AllRangeAll)
        {
            for (int i = 0; i < monsterManager.countMonster; i++)
            {
                if (monsterManager.currentMonsterControllers[i].isAlive())
                {
                    listQue.Add(i);
                }
            }
        }

        // Results are copied in slot order.
        for (int i = 0; i<listQue.Count; i++)
        {
            resultValue[i] = listQue[i];
        }

        return resultValue;
    }

    /// <summary>
    /// Single target. −1 means none alive. −10, −11 and −12 stand for all-range, far-line and
    /// near-line group attacks. Otherwise a random living monster from the preferred line, falling
    /// back to the other line.
    /// </summary>
    public int FindTargetMonster(ProgressAttackType _atkType)
    {
        // Checked before any scan; false means no boss rule.
        if (monsterManager.isDestroyAllMonster(false))
        {
            return -1;
        }

        listQue.Clear();
        int _mainLine = (int)ProgressFomationLine.fomationNear;
        int _subLine = (int)ProgressFomationLine.fomationFar;

        // NearOne prefers the near line and FarOne the far line; unlisted types keep the
        // near-first default.
        if (_atkType == ProgressAttackType.NearOne)
        {
            _mainLine = (int)ProgressFomationLine.fomationNear;
            _subLine = (int)ProgressFomationLine.fomationFar;
        }
        else if (_atkType == ProgressAttackType.FarOne)
        {
            _mainLine = (int)ProgressFomationLine.fomationFar;
            _subLine = (int)ProgressFomationLine.fomationNear;
        }
        else if (_atkType == ProgressAttackType.AllRangeOne)
        {
            // AllRangeOne picks uniformly among all living monsters.
            for (int i = 0; i < monsterManager.countMonster; i++)
            {
                if (monsterManager.currentMonsterControllers[i].isAlive())
                {
                    listQue.Add(i);
                }
            }

            if (listQue.Count == 0)
            {
                return -1;
            }

            int _random = UnityEngine.Random.Range(0, listQue.Count);
            return listQue[_random];
        }
        else if (_atkType == ProgressAttackType.AllRangeAll)
        {
            // Group types return sentinels instead of a slot; the caller handles the whole line.
            return -10;
        }
        else if (_atkType == ProgressAttackType.FarAll)
        {
            return -11;
        }
        else if (_atkType == ProgressAttackType.NearAll)
        {
            return -12;
        }

        // Preferred line first.
        for (int i = 0; i < monsterManager.countMonster; i++)
        {
            if (monsterManager.currentMonsterControllers[i].isAlive())
            {
                if ((int)monsterManager.currentMonsterControllers[i].FomationLine == _mainLine)
                {
                    listQue.Add(i);
                }
            }
        }

        // Empty preferred line: try the other one.
        if (listQue.Count == 0)
        {
            for (int i = 0; i < monsterManager.countMonster; i++)
            {
                if (monsterManager.currentMonsterControllers[i].isAlive())
                {
                    if ((int)monsterManager.currentMonsterControllers[i].FomationLine == _subLine)
                    {
                        listQue.Add(i);
                    }
                }
            }
        }

        if (listQue.Count == 0)
        {
            return -1;
        }

        // Uniform among the chosen line: with living slots [1, 3], slot 1 or 3.
        int _randomSlot = UnityEngine.Random.Range(0, listQue.Count);
        return listQue[_randomSlot];
    }

    //_hitType == 0 : 서로이웃한 기본공격
    //_hitType == 1 : 후열 기본공격
    public GameObject HitMonsterAtTarget(int _attackerID, ProgressAttackType atkType, ProgressAttackAttribute _atkAttribute, int _destCharacterSlot, double damage, bool _isBreakingMotion, bool _isCritical, bool _breakAttackReady = false, float _stunTime = 0f)
    {
        // Out-of-range slots, including the −10/−11/−12 sentinels, return null without hitting.
        if (_destCharacterSlot < 0)
            return null;

        if (_destCharacterSlot >= monsterManager.countMonster)
            return null;

        // Criticals shake the camera briefly.
        if (_isCritical)
        {
            Camera.main.GetComponent<ProgressMainCamera>().setShakeCamera(0.1f, 0.1f, 20f);
        }

        monsterManager.currentMonsterControllers[_destCharacterSlot].HitMe(_attackerID, atkType, _atkAttribute, damage, _isBreakingMotion, _isCritical, _breakAttackReady, _stunTime);

        // Returns the hit monster's object so the caller can place effects.
        return monsterManager.currentMonsterControllers[_destCharacterSlot].gameObject;
    }

    /// <summary>
    /// Slot must be 0–3; anything else returns null.
    /// </summary>
    public GameObject GetPlayerObject(int slot)
    {
        if (slot < 0)
        {
            return null;
        }

        if (slot >= 4)
        {
            return null;
        }

        return playerCharacters[slot].gameObject;
    }

    /// <summary>
    /// Valid slots are 0 to countMonster − 1.
    /// </summary>
    public GameObject GetMonster(int slot)
    {
        if (monsterManager.countMonster <= slot)
        {
            return null;
        }

        if (slot < 0)
        {
            return null;
        }

        return monsterManager.currentMonsterControllers[slot].gameObject;
    }

    /// <summary>
    /// True when no hero is alive, and also when the array is empty.
    /// </summary>
    public bool isDestroyAllPlayer()
    {
        for (int i = 0; i < playerCharacters.Length; i++)
        {
            if (playerCharacters[i].isAlive())
            {
                return false;
            }
        }
        
        // Reached only if every hero is dead.
        return true;
    }

    /// <summary>
    /// Same selection as FindTargetMonsterMultiple, but over the four heroes and their formation
    /// lines, returning a four-slot array.
    /// </summary>
    public int[] FindTargetPlayerMultiple(ProgressAttackType _atkType)
    {
        listQue.Clear();
        // Four slots, one per hero, so every hero can be listed.
        int[] resultValue = new int[4];
        for (int i = 0; i < 4; i++)
        {
            resultValue[i] = -1;
        }

        if (_atkType == ProgressAttackType.NearAll)
        {
            for (int i = 0; i < 4; i++)
            {
                if (playerCharacters[i].fomationLine == ProgressFomationLine.fomationNear)
                {
                    if (playerCharacters[i].isAlive())
                    {
                        listQue.Add(i);
                    }
                }
            }

            if (listQue.Count == 0)
            {
                for (int i = 0; i < 4; i++)
                {
                    if (playerCharacters[i].isAlive())
                    {
                        listQue.Add(i);
                    }
                }
            }
        }
        else if (_atkType == ProgressAttackType.FarAll)
        {
            for (int i = 0; i < 4; i++)
            {
                if (playerCharacters[i].fomationLine == ProgressFomationLine.fomationFar)
                {
                    if (playerCharacters[i].isAlive())
                    {
                        listQue.Add(i);
                    }
                }
            }

            if (listQue.Count == 0)
            {
                for (int i = 0; i < 4; i++)
                {
                    if (playerCharacters[i].isAlive())
                    {
                        listQue.Add(i);
                    }
                }
            }
        }
        else if (_atkType == ProgressAttackType.AllRangeAll)
        {
            for (int i = 0; i < 4; i++)
            {
                if (playerCharacters[i].isAlive())
                {
                    listQue.Add(i);
                }
            }
        }

        for (int i = 0; i < listQue.Count; i++)
        {
            resultValue[i] = listQue[i];
        }

        return resultValue;
    }

    /// <summary>
    /// Same rules and sentinels as FindTargetMonster, applied to the four heroes.
    /// </summary>
    public int FindTargetPlayer(ProgressAttackType _atkType)
    {
        // Checking first means at least one hero is alive below.
        if (isDestroyAllPlayer())
        {
            return -1;
        }

        listQue.Clear();
        int _mainLine = (int)ProgressFomationLine.fomationNear;
        int _subLine = (int)ProgressFomationLine.fomationFar;

        if (_atkType == ProgressAttackType.NearOne)
        {
            _mainLine = (int)ProgressFomationLine.fomationNear;
            _subLine = (int)ProgressFomationLine.fomationFar;
        }
        else if (_atkType == ProgressAttackType.FarOne)
        {
            _mainLine = (int)ProgressFomationLine.fomationFar;
            _subLine = (int)ProgressFomationLine.fomationNear;
        }
        else if (_atkType == ProgressAttackType.AllRangeOne)
        {
            // AllRangeOne: random among living heroes; the check above keeps the list non-empty.
            for (int i = 0; i < playerCharacters.Length; i++)
            {
                if (playerCharacters[i].isAlive())
                {
                    listQue.Add(i);
                }
            }

            int _random = UnityEngine.Random.Range(0, listQue.Count);
            return listQue[_random];
        }
        else if (_atkType == ProgressAttackType.AllRangeAll)
        {
            return -10;
        }
        else if (_atkType == ProgressAttackType.FarAll)
        {
            return -11;
        }
        else if (_atkType == ProgressAttackType.NearAll)
        {
            return -12;
        }

        // Preferred line, then the other line.
        for (int i = 0; i < playerCharacters.Length; i++)
        {
            if (playerCharacters[i].isAlive())
            {
                if ((int)playerCharacters[i].fomationLine == _mainLine)
                {
                    listQue.Add(i);
                }
            }
        }

        if (listQue.Count == 0)
        {
            for (int i = 0; i < playerCharacters.Length; i++)
            {
                if (playerCharacters[i].isAlive())
                {
                    if ((int)playerCharacters[i].fomationLine == _subLine)
                    {
                        listQue.Add(i);
                    }
                }
            }
        }

        // Uniform choice among the collected heroes.
        int _randomSlot = UnityEngine.Random.Range(0, listQue.Count);
        return listQue[_randomSlot];
    }

    //전열부터
    public void HitPlayerAtTarget(GameObject _attackCharacter, GameObject _targetObject, ProgressAttackAttribute _atkAttribute, double damage)
    {
        // Finds the hero by object and hits it, whether alive or dead; only the first match is
        // hit.
        for (int i = 0; i < 4; i++)
        {
            if (playerCharacters[i].gameObject == _targetObject)
            {
                playerCharacters[i].HitMe(_attackCharacter, _atkAttribute, damage);
                return;
            }
        }
    }

    //전열부터
    public void HitPlayerAtTarget(GameObject _attackCharacter, ProgressAttackAttribute _atkAttribute, int _destCharacterSlot, double damage)
    {
        // Negative slots, including the group sentinels, do nothing here.
        if (_destCharacterSlot < 0)
        {
            return;
        }

        // Dead heroes ignore slot hits.
        if (playerCharacters[_destCharacterSlot].isAlive())
        {
            playerCharacters[_destCharacterSlot].HitMe(_attackCharacter, _atkAttribute, damage);
        }
    }

    //전열위주로 데미지
    public void HitPlayer(GameObject _attackCharacter, ProgressAttackType _atkType, ProgressAttackAttribute _attribute, double damage)
    {
        // Picks a target by attack type, using FindTargetPlayer's rules.
        int findSlot = FindTargetPlayer(_atkType);

        // Any negative result, including every group sentinel, hits every living hero for the full
        // damage, whichever line they stand in.
        if(findSlot < 0)
        {
            for (int i = 0; i < playerCharacters.Length; i++)
            {
                if (playerCharacters[i].isAlive())
                {
                    playerCharacters[i].HitMe(_attackCharacter, _attribute, damage);
                }
            }
        }
        else
        {
            HitPlayerAtTarget(_attackCharacter, _attribute, findSlot, damage);
        }       
    }

    //글로벌 스킬 처리
    public bool OnClickGlobalSkill(int _index)
    {
        // Buttons 1–3 are company skills, each run for its table's active_time. Higher indices are
        // pets: button 5 is pet 2.
        switch (_index)
        {
            case 1:
                //화력업
                UseGlobalSkill(_index, ProgressGlobalData.instance.FindGlobalSkills(1).active_time);
                break;
            case 2:
                //크리티컬업
                UseGlobalSkill(_index, ProgressGlobalData.instance.FindGlobalSkills(2).active_time);
                break;
            case 3:
                //스킬쿨타임
                UseGlobalSkill(_index, ProgressGlobalData.instance.FindGlobalSkills(3).active_time);
                break;
            // Pet button index minus 3 gives the pet ID.
            default:
                UsePetSkill(_index - 3);
                //펫스킬
                break;
        }

        // Buff and play info are saved right after use, so a restart keeps the active skill.
        ProgressBuffManager.instance.SaveGameState();
        ProgressGlobalData.instance.playingInfomation.SaveData();

        // Always reports success.
        return true;
    }

    /// <summary>
    /// Skill 1 deals one instant group hit of total hero attack × its power. Skills 2 and 3 become
    /// timed buffs and each hero plays its effect.
    /// </summary>
    public void UseGlobalSkill(int _index, float _cooltime = 0f)
    {
        // Skill 1 is not a buff and never enters the buff manager.
        if (_index == 1)
        {
            monsterManager.SetGlobalSkill(1, totalHeroAttack * GetPowerCompanySkill_1());
        }
        else
        {//인터페이스용
            // Duration is passed as both max time and cooldown.
            InsertBuffState(_index, _cooltime, _cooltime);

            for (int i = 0; i < 4; i++)
            {
                playerCharacters[i].UseGlobalSkill(_index);
            }
        }
    }

    /// <summary>
    /// Turns the premium buff effect off on all four heroes.
    /// </summary>
    public void OffPremiumBuffVFX()
    {
        for(int i =0; i< 4; i++)
        {
            playerCharacters[i].OffPremiumBuffVFX();
        }
    }

    //화력 업 본품
    public double GetPowerCompanySkill_1()
    {
        // Skill 1 power = (value1 + (level − 1) × curve) / 100: value1 500, curve 50, level 3
        // gives 6, so six times total hero attack.
        int level = ProgressGlobalData.instance.levelGlobalSkills[0];
        return (ProgressGlobalData.instance.FindGlobalSkills(1).value1 + (level - 1) * ProgressGlobalData.instance.FindGlobalSkills(1).levelup_curve_value1) / 100;
    }

    //치확 + 보너스 배율
    public double GetCompanySkill_CriticalPower()
    {
        // Buff 2 active: critical power from value2 as a fraction (150 gives 1.5). Otherwise 1.
        if (ProgressBuffManager.instance.GetRemainTime(2) > 0)
        {
            int level = ProgressGlobalData.instance.levelGlobalSkills[1];
            double _value = ProgressGlobalData.instance.FindGlobalSkills(2).value2 + (level - 1) * ProgressGlobalData.instance.FindGlobalSkills(2).levelup_curve_value2;
            return _value * 0.01;
        }

        // 1 when the buff is off.
        return 1;
    }

    //치명타 확률
    public double GetCompanySkill_CriticalRate()
    {
        // Buff 2 active: critical rate = (value1 + (level − 1) × curve) × 0.01, so 20 gives 0.2.
        // Also 1 when the buff is off.
        if (ProgressBuffManager.instance.GetRemainTime(2) > 0)
        {
            int level = ProgressGlobalData.instance.levelGlobalSkills[1];
            double _value = ProgressGlobalData.instance.FindGlobalSkills(2).value1 + (level - 1) * ProgressGlobalData.instance.FindGlobalSkills(2).levelup_curve_value1;
            return _value * 0.01;
        }

        // Returned whenever buff 2 has no time left.
        return 1;
    }

    /// <summary>
    /// Buff 3 active: 1 + percent from value1; 25 gives 1.25. Otherwise 1.
    /// </summary>
    public double GetCompanySkill_SkillCooltimeDescrease()
    {
        if (ProgressBuffManager.instance.GetRemainTime(3) > 0)
        {
            int level = ProgressGlobalData.instance.levelGlobalSkills[2];
            double _value = ProgressGlobalData.instance.FindGlobalSkills(3).value1 + (level - 1) * ProgressGlobalData.instance.FindGlobalSkills(3).levelup_curve_value1;
            return 1 + (_value*0.01);
        }
        return 1;
    }

    /// <summary>
    /// Buff 3 active: 1 + percent from value2. Otherwise 1.
    /// </summary>
    public double GetCompanySkill_SkillPowerIncrease()
    {
        if (ProgressBuffManager.instance.GetRemainTime(3) > 0)
        {
            int level = ProgressGlobalData.instance.levelGlobalSkills[2];
            double _value = ProgressGlobalData.instance.FindGlobalSkills(3).value2 + (level - 1) * ProgressGlobalData.instance.FindGlobalSkills(3).levelup_curve_value2;
            return 1 + (_value * 0.01);
        }
        return 1;
    }

    //펫의 수치
    public double GetPetPower_IncreaseTapDamage()
    {
        // Pet 1 drives tap damage; not owned gives 0.
        int level = ProgressGlobalData.instance.FindPetLevel(1);

        // A return of 0 makes CalculateTapAttack fall back to 1 damage per tap.
        if (level == 0)
        {
            return 0;
        }

        xmlProgressPetData _dataPet = ProgressGlobalData.instance.FindPetData(1);
        xmlProgressPetSkillData _data = ProgressGlobalData.instance.FindPetSkill(_dataPet.passive_type);
        
        double _value = _data.main_value;

        if (level > 1)
        {
            _value += (level - 1) * _data.value_curve_main;
        }

        // Fraction of total hero attack per tap: main 10, curve 1, level 5 gives 14% → 0.14.
        return _value * 0.01;
    }

    //버프 인터페이스
    public void InsertBuffState(int _index, float _maxtime, float _cooltime)
    {
        // The buff manager takes index, cooldown, then max time, in that order.
        ProgressBuffManager.instance.InsertBuff(_index, _cooltime, _maxtime);
        
        //도미네이트부스트 슬롯은 실시간 증가하는 퍼센트 UI 제어를 수행
        if (_index == (int)progressGlobalSkillType.Dominate_Boost)
        {
            // Dominate Boost also notifies each hero so its live percent display starts.
            for (int i = 0; i < 4; i++)
            {
                playerCharacters[i].UseGlobalSkill(_index);
            }
        }
    }

    /// <summary>
    /// Totals the four heroes' final attack, then sets tap damage to that total times pet 1's
    /// fraction, with a minimum of 1.
    /// </summary>
    public void CalculateTapAttack()
    {
        totalHeroAttack = 0f;
        tapAttack_PerOne = 0f;

        for (int i = 0; i < 4; i++)
        {
            // GetHeroInfo for all four slots.
            totalHeroAttack += ProgressGlobalData.instance.GetHeroInfo(i).finalAttackPower;
        }

        // Total 10,000 × 0.14 gives 1,400 per tap.
        tapAttack_PerOne = totalHeroAttack * GetPetPower_IncreaseTapDamage();

        // Without pet 1 the product is 0, so taps deal 1.
        if (tapAttack_PerOne <= 0)
        {
            tapAttack_PerOne = 1;
        }
    }

    /// <summary>
    /// Activates the summoned pet's active skill as buff slot pet ID + 9 (pet 3 → 12, pet 5 → 14,
    /// matching the buff checks in attack speed and gold), lasting its activated time.
    /// </summary>
    public void UsePetSkill(int _petID)
    {
        xmlProgressPetData _data = ProgressGlobalData.instance.FindPetData(_petID);
        xmlProgressPetSkillData _skillData = ProgressGlobalData.instance.FindPetSkill(_data.active_type);

        // Duration is passed as both max time and cooldown.
        InsertBuffState(_petID + 9, _skillData.activatedtime, _skillData.activatedtime);

        // Each hero plays its pet-skill effect.
        for (int i = 0; i < 4; i++)
        {
            playerCharacters[i].UseGlobalSkill_Pet(_petID);
        }
    }

    /// <summary>
    /// Effects play only while sound is on; PlayOneShot lets them overlap.
    /// </summary>
    public void PlaySound(int _index)
    {
        if (ProgressGlobalData.instance.bSoundOn == true)
        {
            audioPlayer.PlayOneShot(Audios[_index]);
        }
    }

    /// <summary>
    /// The clip and loop flag are set even while muted, so ResumeBGM can start the right track once
    /// sound is on.
    /// </summary>
    public void PlayBGM(int _index, bool _bRepeat = true)
    {
        // Index into the same clip table as PlaySound.
        bgmPlayer.clip = Audios[_index];
        bgmPlayer.loop = _bRepeat;
        
        if(ProgressGlobalData.instance.bSoundOn == true)
        {
            bgmPlayer.Play();
        }
    }

    /// <summary>
    /// Pause keeps the playback position.
    /// </summary>
    public void StopBGM()
    {
        bgmPlayer.Pause();
    }

    /// <summary>
    /// Plays whatever clip was last set; before any BGM call there is nothing to play.
    /// </summary>
    public void ResumeBGM()
    {
        if (bgmPlayer.clip != null)
        {
            bgmPlayer.Play();
        }
    }

    //자동레벨업
    public void UpdateAutoLevelUP()
    {
        // Auto level-up runs only while buff 5 is active, at most once per scaled second.
        if (ProgressBuffManager.instance.GetRemainTime(5) > 0)
        {
            // Waits out the one-second gap between passes.
            if (remainCheckAutoLevelUP > 0)
            {
                remainCheckAutoLevelUP -= Time.deltaTime;
                return;
            }

            bool bSoundFlag = false;
            int _count = 0;
            // Keeps running passes until one spends no gold or 51 passes have spent some, then
            // plays one sound and recalculates tap damage.
            while (true)
            {
                // The count rises only on passes that spent gold, so this cap stops long chains
                // within a single frame.
                if (_count > 50)
                {
                    PlaySound((int)SFXType.LevelUP);
                    CalculateTapAttack();
                    break;
                }

                if (AllLevelUP_Auto())
                {
                    bSoundFlag = true;
                    _count++;
                }
                else
                {
                    if (bSoundFlag)
                    {
                        PlaySound((int)SFXType.LevelUP);
                        CalculateTapAttack();
                    }
                    break;
                }
            }

            // Next attempt in one second.
            remainCheckAutoLevelUP = 1f;
        }
    }

    /// <summary>
    /// Ten level-up passes in a row. Sound and tap damage update once, only if gold changed.
    /// </summary>
    public void ClickLevelUP_Party10()
    {
        double firstValue = ProgressGlobalData.instance.curHasGold;
        for (int i = 0; i < 10; i++)
        {
            AllLevelUP(false);
        }

        // Any change in gold means at least one level was bought.
        if (firstValue != ProgressGlobalData.instance.curHasGold)
        {
            if (firstValue != ProgressGlobalData.instance.curHasGold)
            {
                PlaySound((int)SFXType.LevelUP);
            }
            CalculateTapAttack();
        }
    }

    //빠른 레벨업
    public bool AllLevelUP_Auto()
    {
        // Fills the sort pairs with current levels; null pairs (before Initialize) stop the pass.
        for (int i = 0; i < 4; i++)
        {
            if(compareArray[i] == null)
            {
                return false;
            }
            compareArray[i].index = i;
            compareArray[i].level = ProgressGlobalData.instance.GetHeroInfo(i).level;
        }
        // Sorted with CharacterLevel's own comparison, which sets the order heroes are paid for.
        Array.Sort(compareArray);

        double oldValue = ProgressGlobalData.instance.curHasGold;
        for (int i = 0; i < 4; i++)
        {
            ClickLevelUP(compareArray[i].index, false);
        }

        // Reports whether any hero levelled, judged by a change in gold.
        if(oldValue != ProgressGlobalData.instance.curHasGold)
        {
            return true;
        }

        return false;
    }

    //원터치 레벨업!?
    public void AllLevelUP(bool bOnce = true)
    {
        // Sets the flag and its three-second timer.
        test_bHide = true;
        test_tickHide = 3f;
        for (int i = 0; i < 4; i++)
        {
            compareArray[i].index = i;
            compareArray[i].level = ProgressGlobalData.instance.GetHeroInfo(i).level;
        }
        // Same sorted order as AllLevelUP_Auto. Each hero tries one level, with its effect
        // deferred to Update.
        Array.Sort(compareArray);

        double oldValue = ProgressGlobalData.instance.curHasGold;
        for (int i = 0; i < 4; i++)
        {
            ClickLevelUP(compareArray[i].index, false);
        }

        // Single use plays the sound and recalculates; batch callers do that once themselves.
        if (bOnce == true)
        {
            if (oldValue != ProgressGlobalData.instance.curHasGold)
            {
                PlaySound((int)SFXType.LevelUP);
            }
            CalculateTapAttack();
        }
    }
    
    /// <summary>
    /// Button handler; also refreshes item slots and plays the sound.
    /// </summary>
    public void OnClickWeaponMastery()
    {
        AllLevelUp_WeaponMastery(true);
    }

    /// <summary>
    /// Raises each hero's weapon mastery by one step, ordered by total weapon level. Heroes at a
    /// total of 140 or more are skipped. The current weapon is the last list entry with a level
    /// above 0, and level 7 moves on to the next weapon.
    /// </summary>
    public void AllLevelUp_WeaponMastery(bool once = true)
    {
        bool bOnlyMaster = false;
        int totalLevel = 0;
        int[] c_weaponIndex = new int[4];
        int[] c_weaponLv = new int[4];

        //종합레벨
        for (int i = 0; i < 4; i++)
        {
            totalLevel = 0;
            compareArray[i].index = i;
            // Sums all weapon levels and notes the last owned weapon's index and level.
            for (int j = 0; j < ProgressGlobalData.instance.GetHeroInfo(i).weaponList.Count; j++)
            {
                // A later owned weapon overwrites the earlier one, so the highest list position
                // wins.
                if (ProgressGlobalData.instance.GetHeroInfo(i).weaponList[j].level > 0)
                {
                    c_weaponIndex[i] = ProgressGlobalData.instance.GetHeroInfo(i).weaponList[j].index;
                    c_weaponLv[i] = ProgressGlobalData.instance.GetHeroInfo(i).weaponList[j].level;
                }
                totalLevel += ProgressGlobalData.instance.GetHeroInfo(i).weaponList[j].level;
            }
            compareArray[i].level = totalLevel;
        }
        // Sorted with CharacterLevel's comparison by total weapon level.
        Array.Sort(compareArray);

        ProgressEquipType _type = ProgressEquipType.Sword;
        double oldValue = ProgressGlobalData.instance.curHasGold;
        for (int i = 0; i < 4; i++)
        {
            // Total level 140 is the cap; those heroes get nothing.
            if (compareArray[i].level >= 140)//최대한계
            {
                continue;
            }

            // Slot decides weapon type: 0 sword, 1 spear, 2 bow, 3 wand.
            if (compareArray[i].index == 0)
            {
                _type = ProgressEquipType.Sword;
            }
            else if (compareArray[i].index == 1)
            {
                _type = ProgressEquipType.Spear;
            }
            else if (compareArray[i].index == 2)
            {
                _type = ProgressEquipType.Bow;
            }
            else if (compareArray[i].index == 3)
            {
                _type = ProgressEquipType.Wands;
            }

            // Price follows GetEquipPrice's rule: level 7 prices the next weapon at level 0.
            double _cost = GetEquipPrice(compareArray[i].index, c_weaponIndex[compareArray[i].index], c_weaponLv[compareArray[i].index], _type);
            
            // Weapon 4 at level 7 moves to weapon 5; below 7 it stays at 4.
            int _step = c_weaponIndex[compareArray[i].index];
            if (c_weaponLv[compareArray[i].index] >= 7)
            {
                _step++;
            }

            EquipmentLevelUp(compareArray[i].index, _type, _step, _cost, bOnlyMaster);
        }

        // once also refreshes every item slot in the scene and plays the sound if gold was spent.
        if (once)
        {
            ProgressItemSlot[] _itemSlots = FindObjectsOfType<ProgressItemSlot>();
            if (_itemSlots != null)
            {
                for (int i = 0; i < _itemSlots.Length; i++)
                {
                    _itemSlots[i].Refresh();
                }
            }

            if (oldValue != ProgressGlobalData.instance.curHasGold)
            {
                PlaySound((int)SFXType.LevelUP);
            }
        }
    }

    public void OnClickArmorMastery()
    {
        AllLevelUp_ArmorMastery(true);
    }

    /// <summary>
    /// Armor counterpart of AllLevelUp_WeaponMastery: same totals, 140 cap, level-7 rollover and
    /// sorted order, all with the Armor type.
    /// </summary>
    public void AllLevelUp_ArmorMastery(bool once = true)
    {
        bool bOnlyMaster = false;
        int totalLevel = 0;
        int[] c_armorIndex = new int[4];
        int[] c_armorLv = new int[4];

        //종합레벨
        for (int i = 0; i < 4; i++)
        {
            totalLevel = 0;
            compareArray[i].index = i;
            // Sums the armor levels and notes the last owned armor piece.
            for (int j = 0; j < ProgressGlobalData.instance.GetHeroInfo(i).armorList.Count; j++)
            {
                if (ProgressGlobalData.instance.GetHeroInfo(i).armorList[j].level > 0)
                {
                    // Reads packetHeroList directly, the same data GetHeroInfo gives above.
                    c_armorIndex[i] = ProgressGlobalData.instance.packetHeroList[i].armorList[j].index;
                    c_armorLv[i] = ProgressGlobalData.instance.packetHeroList[i].armorList[j].level;
                }
                totalLevel += ProgressGlobalData.instance.GetHeroInfo(i).armorList[j].level;
            }
            compareArray[i].level = totalLevel;
        }
        Array.Sort(compareArray);

        ProgressEquipType _type = ProgressEquipType.Armor;
        double oldValue = ProgressGlobalData.instance.curHasGold;
        for (int i = 0; i < 4; i++)
        {
            // Heroes at 140 are skipped.
            if (compareArray[i].level >= 140)//최대한계
            {
                continue;
            }

            double _cost = GetEquipPrice(compareArray[i].index, c_armorIndex[compareArray[i].index], c_armorLv[compareArray[i].index], _type);         
            // Level 7 moves to the next armor index.
            int _step = c_armorIndex[compareArray[i].index];
            if (c_armorLv[compareArray[i].index] >= 7)
            {
                _step++;
            }

            EquipmentLevelUp(compareArray[i].index, _type, _step, _cost, bOnlyMaster);
        }

        if (once)
        {
            ProgressItemSlot[] _itemSlots = FindObjectsOfType<ProgressItemSlot>();

            if (_itemSlots != null)
            {
                for (int i = 0; i < _itemSlots.Length; i++)
                {
                    _itemSlots[i].Refresh();
                }
            }

            if (oldValue != ProgressGlobalData.instance.curHasGold)
            {
                PlaySound((int)SFXType.LevelUP);
            }
        }
    }

    /// <summary>
    /// Cost of the next mastery step. Level 7 moves to the next item at level 0. Level lv &gt; 0
    /// costs price_value × (lv + 1). Enchant discounts and the ooparts multiplier are then applied.
    /// No item found gives 0.
    /// </summary>
    private double GetEquipPrice(int player, int thisIndex, int thisLevel, ProgressEquipType type)
    {
        int _idx = thisIndex;
        int _lv = thisLevel;

        // Level 7 is the rollover point for every equipment type.
        if (thisLevel >= 7)
        {
            _idx++;
            _lv = 0;
        }

        xmlProgressEquipItems _item = FindEquipItemInfo(type, _idx);
        double _price = 0;

        // _price stays 0 if the table has no such item.
        if (_item != null)
        {
            _price = _item.price_value;
            // Level 0 and level 1 differ: 100 at lv 0, 200 at lv 1, 400 at lv 3.
            if (_lv > 0)
            {
                _price = _item.price_value * (_lv + 1);
            }

            //특수효과
            float _equipSkillBonus = 0;      
            
            // Armor and weapons use separate enchant discounts, each a fraction.
            if (type == ProgressEquipType.Armor)
            {                
                _equipSkillBonus = ProgressGlobalData.instance.GetHeroInfo(player).GetEquipEnchant_DiscountArmorUPCost();
            }
            else
            {                
                _equipSkillBonus = ProgressGlobalData.instance.GetHeroInfo(player).GetEquipEnchant_DiscountWeaponUPCost();
            }

            // 400 with a 0.1 discount becomes 360.
            _price -= (_price * _equipSkillBonus);

            //오파츠
            if (ProgressGlobalData.instance.oopartsManager.GetDecreaseEquipCost() < 1 && ProgressGlobalData.instance.oopartsManager.GetDecreaseEquipCost() !=0)
            {
                // Ooparts multipliers strictly between 0 and 1 apply: 360 × 0.8 = 288.
                _price = _price * ProgressGlobalData.instance.oopartsManager.GetDecreaseEquipCost();
            }
            
            // An ooparts multiplier of exactly 0 makes the step free.
            if(ProgressGlobalData.instance.oopartsManager.GetDecreaseEquipCost() == 0)
            {
                _price = 0;
            }
        }

        // Callers compare this to current gold.
        return _price;
    }

    /// <summary>
    /// Button handler: one pass with sound and tap recalculation.
    /// </summary>
    public void ClickLevelUP_Party()
    {
        AllLevelUP(true);
    }

    public void TestCode_SkipStage100()
    {
    }

    public void ToggleLevelUP_Auto()
    {
    }
    
    /// <summary>
    /// Revives a dead or dying hero at full status and full skill charge. Refused during game over.
    /// Returns whether a revival happened.
    /// </summary>
    public bool ClickRevival(int _characterID)
    {
        // A revival while the field is about to reload is refused.
        if (gameState == ProgressGameState.eGameOver)
        {
            return false;
        }

        // Only dead or dying heroes can be revived.
        if (playerCharacters[_characterID].state == progressPlayerState.dead || playerCharacters[_characterID].state == progressPlayerState.dying)
        {
            ProgressGlobalData.instance.ResetHeroStatus(_characterID);
            // 1f is passed to RevivalCharacter.
            playerCharacters[_characterID].RevivalCharacter(1f);
            playerCharacters[_characterID].SetSkillFullCharge();

            uiManager.RefreshClassIcon(_characterID, false);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Refreshes one hero's panel with its next level-up cost after the enchant discount, and its
    /// class icon's dead state.
    /// </summary>
    public void SetPlayerDead(int playerID, bool _isDead)
    {
        float _skillValue = ProgressGlobalData.instance.GetHeroInfo(playerID).GetEquipEnchant_DiscountLvUPCost();
        double levelupCost = ProgressGlobalData.instance.GetHeroInfo(playerID).GetLevelUP_Cost(1);
        // Cost 1000 with a 0.2 discount shows 800.
        levelupCost -= (levelupCost * _skillValue);

        uiManager.RefreshUnitInfo(playerID, ProgressGlobalData.instance.GetHeroInfo(playerID).level, ProgressGlobalData.instance.GetHeroInfo(playerID).finalHP, ProgressGlobalData.instance.GetHeroInfo(playerID).finalAttackPower, levelupCost);
        uiManager.RefreshClassIcon(playerID, _isDead);
    }

    /// <summary>
    /// Recalculates every hero's live stats and panel, including its discounted next level cost.
    /// </summary>
    public void UIRefreshHeroState()
    {
        for (int i = 0; i < 4; i++)
        {
            // Stats are recalculated before the panel reads them.
            ProgressGlobalData.instance.FindHeroPacket(i).RefreshRealtime();

            double _cost = ProgressGlobalData.instance.GetHeroInfo(i).GetLevelUP_Cost(1);
            float _skillValue = ProgressGlobalData.instance.GetHeroInfo(i).GetEquipEnchant_DiscountLvUPCost();
            _cost -= (_cost * _skillValue);

            uiManager.RefreshUnitInfo(i, ProgressGlobalData.instance.GetHeroInfo(i).level, ProgressGlobalData.instance.GetHeroInfo(i).finalHP, ProgressGlobalData.instance.GetHeroInfo(i).finalAttackPower, _cost);
        }
    }

    /// <summary>
    /// Buys one hero level. Tutorial page 4 gives it free and plays script 4. Otherwise the
    /// discounted cost must be covered by gold. Returns whether a level was gained.
    /// </summary>
    public bool ClickLevelUP(int _characterID, bool _bSingleLevelUP = true)
    {           
        // Base cost of the next level before discount.
        double levelupCost = ProgressGlobalData.instance.GetHeroInfo(_characterID).GetLevelUP_Cost(1);
        
        //특수효과
        float _skillValue = ProgressGlobalData.instance.GetHeroInfo(_characterID).GetEquipEnchant_DiscountLvUPCost();

        //튜토리얼 체크
        if (isTutorial)
        {
            // Tutorial page 4: free level-up, then the next tutorial script.
            if (tutorialPage == 4)
            {
                // No gold is charged on this path.
                playerCharacters[_characterID].SetLevelUP();

                levelupCost = ProgressGlobalData.instance.GetHeroInfo(_characterID).GetLevelUP_Cost(1);
                levelupCost -= (levelupCost * _skillValue);
                uiManager.RefreshUnitInfo(_characterID, ProgressGlobalData.instance.GetHeroInfo(_characterID).level, ProgressGlobalData.instance.GetHeroInfo(_characterID).finalHP, ProgressGlobalData.instance.GetHeroInfo(_characterID).finalAttackPower, levelupCost);
                uiManager.RefreshClassIcon(_characterID, false);

                if (_bSingleLevelUP == true)
                {
                    GameObject newVFX = GameObject.Instantiate(GetVFX("VFX_Levelup_01"), playerCharacters[_characterID].gameObject.transform.position, Quaternion.identity);
                    newVFX.transform.parent = playerCharacters[_characterID].transform;

                    PlaySound((int)SFXType.LevelUP);
                    CalculateTapAttack();
                }
                else
                {
                    // Batch level-ups defer the effect to Update.
                    reserveVFXLevelUP_Character[_characterID] = true;
                }

                tutorialManager.EndArrowPage();

                // Ends the arrow, runs script 4 and enters the tutorial dialog state.
                this.dialogManager.RunTutorialScript(4, 1f);
                gameState = ProgressGameState.eTutorialDialog;
                this.tutorialManager.EndArrowPage();

                return true;
            }
        }

        // The discount is applied before the check: cost 1000 at 0.2 needs 800 gold.
        levelupCost -= (levelupCost * _skillValue);
        // With too little gold nothing changes and false is returned.
        if (levelupCost <= ProgressGlobalData.instance.curHasGold)
        {
            //리스폰 상황 체크
            bool _respawned = false;
            // A dead hero that levels up comes back; the class icon is told so.
            if (playerCharacters[_characterID].state == progressPlayerState.dead)
            {
                _respawned = true;
            }

            // Levelled first, then charged the cost worked out before the level changed.
            playerCharacters[_characterID].SetLevelUP();

            // The price paid is for the level just bought.
            ProgressGlobalData.instance.ChangeGold(-levelupCost);

            // Cost recalculated for the next level so the panel shows the new price.
            levelupCost = ProgressGlobalData.instance.GetHeroInfo(_characterID).GetLevelUP_Cost(1);
            levelupCost -= (levelupCost * _skillValue);
            ProgressGlobalData.instance.dailyQuestManager.AddCountLevelup(1);
            uiManager.RefreshUnitInfo(_characterID, ProgressGlobalData.instance.GetHeroInfo(_characterID).level, ProgressGlobalData.instance.GetHeroInfo(_characterID).finalHP, ProgressGlobalData.instance.GetHeroInfo(_characterID).finalAttackPower, levelupCost);
            uiManager.RefreshClassIcon(_characterID, _respawned);

            // Single level-up: effect, sound and tap damage now. Batch: effect deferred, and the
            // batch caller handles sound and damage.
            if (_bSingleLevelUP == true)
            {
                GameObject newVFX = GameObject.Instantiate(GetVFX("VFX_Levelup_01"), playerCharacters[_characterID].gameObject.transform.position, Quaternion.identity);
                newVFX.transform.parent = playerCharacters[_characterID].transform;

                PlaySound((int)SFXType.LevelUP);
                CalculateTapAttack();
            }
            else
            {
                // Update spawns the effect on its next frame.
                reserveVFXLevelUP_Character[_characterID] = true;
            }

            return true;
        }
        return false;
    }

    /// <summary>
    /// One mastery step. On tutorial page 10 the weapon levels up free, with no gold check, and
    /// script 10 runs. Otherwise gold must cover _needGold and is charged only if the level-up
    /// succeeds. The equip UI refreshes either way.
    /// </summary>
    public void EquipmentLevelUp(int playerID, ProgressEquipType type, int index, double _needGold, bool _bPlaySound = true)
    {
        // Tutorial path ignores type and always raises the weapon.
        if(isTutorial == true && tutorialPage == 10)
        {
            // No gold is taken on this path.
            if (ProgressGlobalData.instance.LevelUpHeroWeapon(playerID, index, 1))
            {
                SetUI_Gold(ProgressGlobalData.instance.curHasGold);
                if (_bPlaySound == true)
                {
                    PlaySound((int)SFXType.LevelUP);
                }
            }

            // Script 10 runs even if the level-up failed.
            dialogManager.RunTutorialScript(10, 1f);
            gameState = ProgressGameState.eTutorialDialog;
            tutorialManager.EndArrowPage();
        }
        else
        {
            // Without enough gold it returns before the UI refresh.
            if (ProgressGlobalData.instance.curHasGold < _needGold)
            {
                return;
            }

            if (type == ProgressEquipType.Armor)
            {
                // Charged only on success, so a capped item costs nothing.
                if (ProgressGlobalData.instance.LevelUpHeroArmor(playerID, index, 1))
                {
                    ProgressGlobalData.instance.ChangeGold(-_needGold);
                    ProgressGlobalData.instance.dailyQuestManager.AddCountMasteryArmor(1);
                    SetUI_Gold(ProgressGlobalData.instance.curHasGold);
                    if (_bPlaySound == true)
                    {
                        PlaySound((int)SFXType.LevelUP);
                    }
                }
            }
            else
            {
                if (ProgressGlobalData.instance.LevelUpHeroWeapon(playerID, index, 1))
                {
                    ProgressGlobalData.instance.ChangeGold(-_needGold);
                    ProgressGlobalData.instance.dailyQuestManager.AddCountMasteryWeapon(1);
                    SetUI_Gold(ProgressGlobalData.instance.curHasGold);
                    if (_bPlaySound == true)
                    {
                        PlaySound((int)SFXType.LevelUP);
                    }
                }
            }
        }

        // Both paths refresh the equipment level display.
        uiManager.RefreshEquipLevel(index, 0);
    }

    public void RefreshEquipPremium()
    {
        uiManager.RefreshEquipPremium();
    }

    /// <summary>
    /// Crafts an item with nyanco. Needs enough nyanco and a successful MakeEquipment, then charges
    /// the nyanco, takes up to three materials (types above 0) and saves. Returns success.
    /// </summary>
    public bool MakeByNyanco(int playerID, ProgressEquipType type, int index)
    {
        xmlProgressMakeEquipItems _data = ProgressGlobalData.instance.FindMakeEquipItems(type, index);
        // Only the nyanco is checked here; material counts are not.
        if (_data != null && ProgressGlobalData.instance.curHasNyanco >= _data.make_cost_nyanco)
        {
            // Nothing is charged if crafting fails.
            if (ProgressGlobalData.instance.MakeEquipment(playerID, type, index))
            {
                ProgressGlobalData.instance.ChangeNyanco(-_data.make_cost_nyanco);
                // Material type 0 means that slot is empty.
                if (_data.material_type_1 > 0)
                {
                    ProgressGlobalData.instance.ChangeMaterial(_data.material_type_1, -_data.material_count_1);
                }
                if (_data.material_type_2 > 0)
                {
                    ProgressGlobalData.instance.ChangeMaterial(_data.material_type_2, -_data.material_count_2);
                }
                if (_data.material_type_3 > 0)
                {
                    ProgressGlobalData.instance.ChangeMaterial(_data.material_type_3, -_data.material_count_3);
                }
                // Armor and weapon crafting save to separate records.
                if (type == ProgressEquipType.Armor)
                {
                    ProgressGlobalData.instance.SaveMakeArmor(playerID);
                }
                else
                {
                    ProgressGlobalData.instance.SaveMakeWeapon(playerID);
                }
                return true;
            }
        }
        
        return false;
    }

    /// <summary>
    /// Crystal version of MakeByNyanco. Too little cash opens the shop popup; a failed crafting
    /// charges nothing.
    /// </summary>
    public bool MakeByCrystal(int playerID, ProgressEquipType type, int index)
    {
        xmlProgressMakeEquipItems _data = ProgressGlobalData.instance.FindMakeEquipItems(type, index);
        if (_data != null)
        {
            // Crystal cost is paid in cash.
            if (ProgressGlobalData.instance.curHasCash >= _data.make_cost_crystal)
            {
                if (ProgressGlobalData.instance.MakeEquipment(playerID, type, index))
                {
                    ProgressGlobalData.instance.ChangeCash(-_data.make_cost_crystal);
                    if (_data.material_type_1 > 0)
                    {
                        ProgressGlobalData.instance.ChangeMaterial(_data.material_type_1, -_data.material_count_1);
                    }
                    if (_data.material_type_2 > 0)
                    {
                        ProgressGlobalData.instance.ChangeMaterial(_data.material_type_2, -_data.material_count_2);
                    }
                    if (_data.material_type_3 > 0)
                    {
                        ProgressGlobalData.instance.ChangeMaterial(_data.material_type_3, -_data.material_count_3);
                    }

                    if(type == ProgressEquipType.Armor)
                    {
                        ProgressGlobalData.instance.SaveMakeArmor(playerID);
                    }
                    else
                    {
                        ProgressGlobalData.instance.SaveMakeWeapon(playerID);
                    }

                    return true;
                }
            }
            else
            {
                // The popup's yes calls GoShop by name.
                ProgressPopupManager.instance.OpenPopup(ProgressStringSet.instance.GetString(175), ProgressStringSet.instance.GetString(176), this, ProgressStringSet.instance.GetString(235), "GoShop", null, ProgressStringSet.instance.GetString(236), string.Empty, true);
            }
        }
        return false;
    }

    /// <summary>
    /// Equips a helmet or accessory by inventory index if at least one is owned. Helmets also
    /// change the hero's model; accessories only change data.
    /// </summary>
    public void EquipmentItem(int playerID, ProgressEquipType type, int index)
    {
        ProgressInvItemPacket _data = null;

        // Helmets and accessories are kept in separate inventory lists, looked up by index.
        if (type == ProgressEquipType.Helmet)
        {
            _data = ProgressGlobalData.instance.packetInventoryHelmet.Find(db => db.index == index);
        }
        else if (type == ProgressEquipType.Acce)
        {
            _data = ProgressGlobalData.instance.packetInventoryAcc.Find(db => db.index == index);
        }

        if (_data != null)
        {//일단 있고 (리스트 노출시 compulsoryContinue 등의 체크 필요)
            // A count of 0 means the item is not owned.
            if (_data.count > 0)
            {//갯수가 있으면
                // Helmet: data and model. Accessory: data only.
                if (type == ProgressEquipType.Helmet)
                {
                    ProgressGlobalData.instance.SetHeroEquipHelmet(playerID, index);
                    ChangePlayerEquip(playerID, type, index);
                }
                else if (type == ProgressEquipType.Acce)
                {
                    // SetHeroEquipAcc changes only the hero's data; the model is left as it is.
                    ProgressGlobalData.instance.SetHeroEquipAcc(playerID, index);
                }
                uiManager.RefreshEquip(index);
            }
        }
    }

    /// <summary>
    /// Sets the hero's helmet or accessory to 0 (none) if the item exists in inventory; the count
    /// is not checked.
    /// </summary>
    public void UnEquipmentItem(int playerID, ProgressEquipType type, int index)
    {
        ProgressInvItemPacket _data = null;

        if (type == ProgressEquipType.Helmet)
        {
            _data = ProgressGlobalData.instance.packetInventoryHelmet.Find(db => db.index == index);
        }
        else if (type == ProgressEquipType.Acce)
        {
            _data = ProgressGlobalData.instance.packetInventoryAcc.Find(db => db.index == index);
        }

        if (_data != null)
        {//일단 있고 (리스트 노출시 compulsoryContinue 등의 체크 필요)           
            // Helmet model is switched back to index 0.
            if (type == ProgressEquipType.Helmet)
            {
                ProgressGlobalData.instance.SetHeroEquipHelmet(playerID, 0);
                ChangePlayerEquip(playerID, type, 0);
            }
            else if (type == ProgressEquipType.Acce)
            {
                ProgressGlobalData.instance.SetHeroEquipAcc(playerID, 0);
            }
            uiManager.RefreshEquip(index);            
        }
    }

    /// <summary>
    /// Offers to buy a helmet or accessory with nyanco while fewer than four are owned. The popup's
    /// yes calls BuyEquipResult, which checks again, charges and equips.
    /// </summary>
    public void EquipmentBuy(int playerID, ProgressEquipType type, int index, double value)
    {
        ProgressInvItemPacket _data = null;

        if (type == ProgressEquipType.Helmet)
        {
            _data = ProgressGlobalData.instance.packetInventoryHelmet.Find(db => db.index == index);
        }
        else if (type == ProgressEquipType.Acce)
        {
            _data = ProgressGlobalData.instance.packetInventoryAcc.Find(db => db.index == index);
        }

            //첨에 있고 (리스트 노출시 compulsoryContinue 등의 체크 필요)           
        if (_data.count < 4)
        {//갯수가 있으면

            // Without enough nyanco no popup opens.
            if (ProgressGlobalData.instance.curHasNyanco >= value)
            {
                string _title = string.Empty;
                string _msg = string.Empty;

                if (type == ProgressEquipType.Helmet)
                {
                    xmlProgressEquipItems _itemInfo = ProgressGlobalData.instance.FindEquipItemInfo_Helmet(index);
                    if (_itemInfo != null)
                    {
                        _msg = string.Format("{0}\n\n{1}", string.Format(ProgressStringSet.instance.GetString(178), _itemInfo.name), string.Format(ProgressStringSet.instance.GetString(172), value));
                    }
                }
                else if (type == ProgressEquipType.Acce)
                {
                    xmlProgressEquipItems _itemInfo = ProgressGlobalData.instance.FindEquipItemInfo_Acce(index);
                    if (_itemInfo != null)
                    {
                        _msg = string.Format("{0}\n\n{1}", string.Format(ProgressStringSet.instance.GetString(178), _itemInfo.name), string.Format(ProgressStringSet.instance.GetString(172), value));
                    }
                }

                ProgressTwoButtonPopup _pop = ProgressPopupManager.instance.OpenPopup(_title, _msg, null, ProgressStringSet.instance.GetString(235), string.Empty, null, ProgressStringSet.instance.GetString(236), string.Empty, true);
                // Player, type, index and price go through to the result by name.
                _pop.MakeYesButtonEvent(this, "BuyEquipResult", playerID, type, index, value);
            }
        }
    }

    /// <summary>
    /// Checks nyanco again, charges it, adds the item and equips it on the chosen hero.
    /// </summary>
    private void BuyEquipResult(int playerID, ProgressEquipType type, int index, double value)
    {
        // Balance may have changed while the popup was open.
        if (ProgressGlobalData.instance.curHasNyanco >= value)
        {
            ProgressGlobalData.instance.ChangeNyanco(-value);
            if (type == ProgressEquipType.Helmet)
            {
                ProgressGlobalData.instance.BuyHelmet(index);
            }
            else if (type == ProgressEquipType.Acce)
            {
                ProgressGlobalData.instance.BuyAcce(index);
            }
            // The new item is equipped at once.
            EquipmentItem(playerID, type, index);
        }
    }

    //하급 포션
    public void HealPlyarAll(double _recoveryValue, double _godmodeTime)
    {
        // Only living heroes are healed; dead heroes stay dead.
        for (int i = 0; i < playerCharacters.Length; i++)
        {
            // Recovery and invincibility time go through to each hero's SetHeal.
            if (playerCharacters[i].isAlive())
            {
                playerCharacters[i].SetHeal(_recoveryValue, _godmodeTime);
            }
        }
    }

    /// <summary>
    /// Finds an item's table row by equipment type. Types with no table here, such as Costume,
    /// return null.
    /// </summary>
    public xmlProgressEquipItems FindEquipItemInfo(ProgressEquipType _type, int _index)
    {
        switch (_type)
        {
            case ProgressEquipType.Armor:
                return FindEquipItemInfo_Armor(_index);
            case ProgressEquipType.Sword:
                return FindEquipItemInfo_Sword(_index);
            case ProgressEquipType.Bow:
                return FindEquipItemInfo_Bow(_index);
            case ProgressEquipType.Wands:
                return FindEquipItemInfo_Wand(_index);
            case ProgressEquipType.Acce:
                return FindEquipItemInfo_Acce(_index);
            case ProgressEquipType.Helmet:
                return FindEquipItemInfo_Helmet(_index);
            case ProgressEquipType.Spear:
                return FindEquipItemInfo_Spear(_index);
            // Unknown types give null; GetEquipPrice then returns 0.
            default:
                return null;
        }
    }

    public xmlProgressEquipItems FindEquipItemInfo_Armor(int _index)
    {
        return ProgressGlobalData.instance.FindEquipItemInfo_Armor(_index);
    }

    public xmlProgressEquipItems FindEquipItemInfo_Sword(int _index)
    {
        return ProgressGlobalData.instance.FindEquipItemInfo_Sword(_index);
    }

    public xmlProgressEquipItems FindEquipItemInfo_Spear(int _index)
    {
        return ProgressGlobalData.instance.FindEquipItemInfo_Spear(_index);
    }

    public xmlProgressEquipItems FindEquipItemInfo_Bow(int _index)
    {
        return ProgressGlobalData.instance.FindEquipItemInfo_Bow(_index);
    }

    public xmlProgressEquipItems FindEquipItemInfo_Wand(int _index)
    {
        return ProgressGlobalData.instance.FindEquipItemInfo_Wand(_index);
    }

    public xmlProgressEquipItems FindEquipItemInfo_Helmet(int _index)
    {
        return ProgressGlobalData.instance.FindEquipItemInfo_Helmet(_index);
    }

    public xmlProgressEquipItems FindEquipItemInfo_Acce(int _index)
    {
        return ProgressGlobalData.instance.FindEquipItemInfo_Acce(_index);
    }

    /// <summary>
    /// Opens the right panel: level-up for weapons and armor, inventory for helmets and
    /// accessories, the costume panel for costumes. On tutorial page 9 it also starts script 9.
    /// </summary>
    public void OpenEquipUI(int playerID, ProgressEquipType type)
    {
        // All five weapon and armor types share OpenInvLevelUp.
        switch (type)
        {
            case ProgressEquipType.Armor:
                uiManager.OpenInvLevelUp(playerID, type);
                break;
            case ProgressEquipType.Sword:
                uiManager.OpenInvLevelUp(playerID, type);
                break;
            case ProgressEquipType.Bow:
                uiManager.OpenInvLevelUp(playerID, type);
                break;
            case ProgressEquipType.Spear:
                uiManager.OpenInvLevelUp(playerID, type);
                break;
            case ProgressEquipType.Wands:
                uiManager.OpenInvLevelUp(playerID, type);
                break;
            case ProgressEquipType.Helmet:
                uiManager.OpenInv(playerID, type);
                break;
            case ProgressEquipType.Acce:
                uiManager.OpenInv(playerID, type);
                break;
            case ProgressEquipType.Costume:
                uiManager.OpenCostume(playerID);
                break;
        }

        // Tutorial page 9 continues when any equipment panel opens.
        if(isTutorial == true && tutorialPage == 9)
        {
            dialogManager.RunTutorialScript(9, 1f);
            gameState = ProgressGameState.eTutorialDialog;
        }
    }
    
    /// <summary>
    /// Applies a costume's model, refreshes shaders, saves it as the hero's costume and refreshes
    /// the costume and dungeon lists.
    /// </summary>
    public void ChangePlayerCostume(int _playerID, int index, int prefabIndex)
    {
        // prefabIndex picks the model; index is the costume data ID.
        playerCharacters[_playerID].setCostume(prefabIndex);
        playerCharacters[_playerID].refreshShaderState();

        // Saved after the model change.
        ProgressGlobalData.instance.SetHeroCostume(_playerID, index);

        uiManager.RefreshCostume(-1);

        // The dungeon list is refreshed too, at the best clear.
        uiManager.RefreshDungeonList(ProgressGlobalData.instance.playInfo_CoreDungeon.lastestClearMainStage);
    }

    //모든 펫 로드
    public void LoadAllPet()
    {
        // Creates controllers for owned pets (pet ID i + 1 in slot i) and deselects them all.
        // ChangePet selects one afterwards.
        for (int i = 0; i < 6; i++)
        {//최초로딩
            // Pets with level 0 get no object.
            if (ProgressGlobalData.instance.FindPetLevel(i + 1) > 0)
            {
                // An existing controller is kept; only empty slots are created.
                if (petsController[i] == null)
                {
                    GameObject newPet = null;
                    newPet = Instantiate(prefabPets[i]);
                    petsController[i] = newPet.GetComponent<ProgressPetController>();
                    petsController[i].InitCharacter(true, false);
                }
                // Every owned pet is deselected so that exactly one can be selected next.
                petsController[i].SetSelected(false);
            }
        }
    }

    /// <summary>
    /// Summons pet _index (1–6): adds or reuses its skill button at index + 3, loads the owned
    /// pets, selects this one, saves, and recalculates tap damage.
    /// </summary>
    public void ChangePet(int _index, int _level, bool _bFirstGameLoad = false)
    {//이쪽이 펫 ID임  

        // 0 or below means no pet summoned.
        if (_index <= 0)
        {
            return;
        }

        // Pet 2 uses button index 5; its level decides whether the button appears.
        InsertGlobalSkillButton(_index + 3, _level);

        // Must run before the selection below, which reads slot _index − 1.
        LoadAllPet();
        // LoadAllPet fills slot _index − 1 only when that pet's level is above zero.
        petsController[_index - 1].SetSelected(true);

        // Saved right after summoning.
        ProgressGlobalData.instance.SummonnigPet(_index);
        ProgressGlobalData.instance.SaveSummonedPet();

        uiManager.RefreshPet(-1);
        CalculateTapAttack();
    }

    /// <summary>
    /// True when this pet ID is the summoned one.
    /// </summary>
    public bool GetSummonCurrentPet(int index)
    {
        return (ProgressGlobalData.instance.summonPetIndex == index) ? true : false;
    }

    /// <summary>
    /// Changes a hero's armor, weapon or helmet model and records it in the hero data. Other types
    /// leave the model alone; shaders are refreshed in every case.
    /// </summary>
    public void ChangePlayerEquip(int playerID, ProgressEquipType _type, int _index)
    {
        //장비 -> 장착 -> 캐릭터 -> VO 데이터 변경

        switch (_type)
        {
            case ProgressEquipType.Armor:
                playerCharacters[playerID].ChangeArmor(_index);
                ProgressGlobalData.instance.EquipArmor(playerID, _index);
                break;
            case ProgressEquipType.Sword:
            case ProgressEquipType.Bow:
            case ProgressEquipType.Spear:
            case ProgressEquipType.Wands:
                playerCharacters[playerID].ChangeWeapon(_index);
                ProgressGlobalData.instance.EquipWeapoon(playerID, _index);
                break;
            case ProgressEquipType.Helmet:
                playerCharacters[playerID].ChangeHelmet(_index);
                ProgressGlobalData.instance.SetHeroEquipHelmet(playerID, _index);
                break;
        }

        // Runs for every type, including ones that change nothing.
        playerCharacters[playerID].refreshShaderState();
    }

    /// <summary>
    /// Sprite name for a currency or resource prize type. Types with no sprite here give an empty
    /// string.
    /// </summary>
    public string GetResourceIconName(int type)
    {
        if (type == (int)ProgressPrizeType.Gold)
        {
            return "Img_UI_Resource_Coin";
        }
        if (type == (int)ProgressPrizeType.Cash)
        {
            return "Img_UI_Resource_Cash";
        }
        if (type == (int)ProgressPrizeType.Cube)
        {
            return "Img_UI_Resource_Cube";
        }
        if (type == (int)ProgressPrizeType.NyanCo)
        {
            return "Img_UI_Resource_NyangCo";
        }
        if (type == (int)ProgressPrizeType.Bill)
        {
            return "Img_UI_Resource_Bill";
        }
        else if (type == (int)ProgressPrizeType.Badge)
        {
            return "Img_UI_Bedge";
        }
        else if (type == (int)ProgressPrizeType.SmallCube)
        {
            return "Img_UI_Cube_small02";
        }
        else if (type == (int)ProgressPrizeType.MaterialBox)
        {
            return "Img_UI_Item_MaterialBox01";
        }
        // Returned when no type matches.
        return string.Empty;
    }

    /// <summary>
    /// Atlas by type.
    /// </summary>
    public UIAtlas GetAtlas(AtlasType type)
    {
        switch (type)
        {
            case AtlasType.ui_atlas:
                return uiAtlas;
            case AtlasType.item_atlas:
                return itemAltas;
            case AtlasType.ui_atlas24:
                return uiAtlas24;
            case AtlasType.portrait:
                return portraitAtlas;
            case AtlasType.skill_atlas:
                return skillAtlas;
        }

        // Unhandled types get the general UI atlas.
        return uiAtlas;
    }

    //출석부 오픈
    public void OpenAttend()
    {
        // Delegates to the UI manager.
        uiManager.OpenAttendPopup();
    }


    //화면 스크린샷
    public void ShareScreenShot(bool usedScreen = false)
    {
        // Runs as a coroutine so the screenshot can wait for the end of the frame.
        StartCoroutine(PostScreenshot(usedScreen));
    }

    /// <summary>
    /// Shares a localized message with a link chosen by language and platform, plus a screenshot if
    /// asked.
    /// </summary>
    private IEnumerator PostScreenshot(bool usedScreen)
    {
        // Waiting for the end of the frame lets ReadPixels copy the finished frame.
        yield return new WaitForEndOfFrame();

        string adress = string.Empty;
       
        // Japanese text gets one link, other iPhone players another, and everyone else none.
        if (ProgressGlobalData.instance.lang == GameLanguege.jp)
        {
            adress = "http://www.yahoo.co.jp/";
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            adress = "https://share.example/app";
        }
        else
        {
            adress = string.Empty;
        }

        // Message line, newline, then the link (empty when none applies).
        string desc = string.Format("{0}\n{1}", ProgressStringSet.instance.GetString(225), adress);

        Texture2D tex = null;

        // The screenshot is taken only when asked for.
        if (usedScreen == true)
        {
            int width = Screen.width;
            int height = Screen.height;

            // Full-screen RGB texture without mipmaps.
            tex = new Texture2D(width, height, TextureFormat.RGB24, false);

            // Read screen contents into the texture
            tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
            // Apply uploads the pixels before they are shared.
            tex.Apply();

            // Shares the title, message and image.
            UM_ShareUtility.ShareMedia(ProgressStringSet.instance.GetString(185), desc, tex);
        }
        else
        {
            UM_ShareUtility.ShareMedia(ProgressStringSet.instance.GetString(185), desc);
        }

        // The texture exists only in the screenshot branch, so only that branch destroys it.
        if (usedScreen == true)
        {
            Destroy(tex);
        }
    }

    /// <summary>
    /// Text-and-link share with the same link rules as PostScreenshot.
    /// </summary>
    private IEnumerator PostURL()
    {
        yield return new WaitForEndOfFrame();

        string adress = string.Empty;

        if (ProgressGlobalData.instance.lang == GameLanguege.jp)
        {
            adress = "http://www.yahoo.co.jp/";
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            adress = "https://share.example/app";
        }
        else
        {
            adress = string.Empty;
        }

        string desc = string.Format("{0}\n{1}", ProgressStringSet.instance.GetString(225), adress);

        UM_ShareUtility.ShareMedia(ProgressStringSet.instance.GetString(185), desc);
    }

    /// <summary>
    /// Pays out the gold gift. Base kill gold at the main stage (one lower on a boss wave) times
    /// 15, 20 or 30 by the gift's speed type, then the premium and pet 5 buffs. It also counts a
    /// daily-quest kill and plays an effect and sound.
    /// </summary>
    public void TouchGiftBox(UFOType type)
    {
        if (type == UFOType.Gold)
        {
            // The main stage comes from saved progress, not from curWave.
            int _curstage = ProgressGlobalData.instance.playInfo_CoreDungeon.curMainStage;
            // On a boss wave the stage below the current one is used.
            if (isThisBossStage)
            {
                _curstage -= 1;
            }

            // Speed type 2 pays 20×, type 3 pays 30×, anything else 15×.
            double _multiply = 15;
            if (giftControllerGold.speedType == 2)
            {
                _multiply = 20;
            }
            else if (giftControllerGold.speedType == 3)
            {
                _multiply = 30;
            }

            // Base 200 at speed type 3 gives 6,000.
            double _gold = ProgressFomulaManager.calculateGainGoldDestroyMonster(_curstage, false) * _multiply;

            // Premium doubles it: 12,000.
            if (ProgressBuffManager.instance.GetRemainTime(ProgressBuffManager.BUFF_PREMIUM) > 0)
            {
                _gold *= 2;
            }

            //펫 버프
            if (ProgressBuffManager.instance.GetRemainTime(14) > 0)
            {
                xmlProgressPetSkillData _data = ProgressGlobalData.instance.FindPetSkill(10);
                int _petLevel = ProgressGlobalData.instance.FindPetLevel(5);
                // Buff 14 multiplies by pet 5's skill-row-10 percent at pet 5's level.
                double _petSkillValue = 1 + ((_data.main_value + _data.value_curve_main * (_petLevel - 1)) * 0.01);
                _gold *= _petSkillValue;
            }

            // Gold is credited and the UI shows the gain.
            ProgressGlobalData.instance.ChangeGold(_gold);
            uiManager.AddedGold(ProgressGlobalData.instance.curHasGold, _gold);
            // Counted as one kill for the daily quest.
            ProgressGlobalData.instance.dailyQuestManager.AddCountKillGoblin(1);

            Vector3 _Pos = giftControllerGold.transform.position;
            // The effect spawns where the gift is, with no rotation.
            Instantiate(instance.GetVFX("VFX_TreasureGoblinDie"), _Pos, Quaternion.Euler(0, 0, 0));

            //처치 골드 효과음
            PlaySound((int)SFXType.MonsterDie_gold);
        }
    }
    
    /////////////////////////////////////////////
}
