/*
 * Drives the options menu. Start sets the title and version labels, then builds the button grid by
 * pairing each grid child, in order, with a handler name and a number from a per-language table
 * and removing any children left over. Every name in those tables matches a public method of this
 * class, and the toggle handlers later find their button again by its number to refresh its look.
 * Update polls every three seconds for an unclaimed reward and shows a blinking overlay and mark
 * on the button numbered 4. The attendance flow sends a login query whose reply arrives in Recv,
 * which opens the attend popup, while isLogining blocks repeat taps until a reply comes back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ProgressOption : MonoBehaviour
{
    public UILabel title;
    public UILabel version;
    public UILabel version2;
    public UIGrid grid;
    /// <summary>
    /// The inspector value is replaced in Init by the grid's child buttons, trimmed to the length
    /// of the language's handler table; the toggle handlers later search this list by button
    /// number.
    /// </summary>
    public List<ProgressMainMenuButton> buttons;

    public GameObject savePopupPrefab;
    public GameObject couponPopupPrefab;
    public GameObject couponYTopPopupPrefab;
    public GameObject bookPopupPrefab;
    public GameObject steprolPopuplPrefab;
    public GameObject catsPopupPrefab;

    private bool isOptionOn = false;
    /// <summary>
    /// True while an attendance login query sent by OnClickAttend is pending; Recv clears it on a
    /// failed request or a finished login reply.
    /// </summary>
    private bool isLogining = false;
    /// <summary>
    /// Set only by OnOpenAttendPopup and cleared by Recv after the next finished login reply.
    /// </summary>
    private bool first = false;
    /// <summary>
    /// Seconds left until the next reward poll; starting at zero makes the first Update poll at
    /// once.
    /// </summary>
    private float remainCheckMonster = 0f;

    public GameObject privacyButton;
    private UISprite rewardMarkSprite;
    GameObject rewardObject;

    /// <summary>
    /// These two buttons are shown on non-Android platforms in the Japanese build, in place of the
    /// single privacyButton that is shown on Android.
    /// </summary>
    public GameObject[] privacyButtons;


    // Use this for initialization
    void Start()
    {
        title.text = ProgressStringSet.instance.GetString(94);
        // Korean and every language other than Japanese share one version string. SendEmail later
        // puts this label into the mail subject, so Start must have run before it.
        if (ProgressGlobalData.instance.lang == GameLanguege.kr)
        {
            version.text = "1.0.0.C";
        }
        else if (ProgressGlobalData.instance.lang == GameLanguege.jp)
        {
            version.text = "1.0.5.A";
        }
        else
        {
            version.text = "1.0.0.C";
        }
        Init();
    }

    private void OnEnable()
    {
        isOptionOn = true;
    }

    private void OnDisable()
    {
        isOptionOn = false;
    }

    private void Init()
    {
        // For other languages neither the single button nor the pair is touched, so they keep
        // whatever state the scene gives them.
        if (ProgressGlobalData.instance.lang == GameLanguege.jp)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                privacyButtons[0].SetActive(false);
                privacyButtons[1].SetActive(false);
                privacyButton.SetActive(true);
            }
            else
            {
                privacyButtons[0].SetActive(true);
                privacyButtons[1].SetActive(true);
                privacyButton.SetActive(false);
            }
        }

        if (ProgressGlobalData.instance.lang == GameLanguege.jp)
        {
            // This array runs parallel to indexs below: entry i is the handler for the i-th grid
            // child and indexs[i] is its number, so both arrays must keep the same length and
            // order.
            string[] eventNames = new string[] { "OnClickBook"
                , "OpenStoryBook"
                , "OnClickRanking"
                , "OnClickGiftBox"
                , "OnClickAttend"
                , "OnClickBugReport"
                , "OnClickSound"
                , "OnClickTalk"
                , "OnClickBatterySafe"
                , "OnClickBurninSafe"
                , "OnClickGoogleSave"
                , "OnClickMenual"
                , "OnClickLogin"
            };
            // The numbers 13, 14, 15 and 16 are what OnClickSound, OnClickTalk, OnClickBatterySafe
            // and OnClickBurninSafe search for, and 4 gets the reward overlay.
            int[] indexs = new int[] { 4, 5, 21, 6, 7, 3, 13, 14, 15, 16, 0, 22, 20 };
            int removeCount = 0;
            // Children come back in hierarchy order, and that order decides which handler each
            // button gets.
            buttons = new List<ProgressMainMenuButton>(grid.GetComponentsInChildren<ProgressMainMenuButton>());
            for (int i = 0; i < buttons.Count; i++)
            {
                if (eventNames.Length > i)
                {
                    // Only the sound and talk buttons pass true; their handlers later set
                    // isOriginalSprite on them.
                    if (eventNames[i] == "OnClickSound" || eventNames[i] == "OnClickTalk")
                    {
                        buttons[i].Init(indexs[i], this, eventNames[i], true);
                    }
                    else
                    {
                        buttons[i].Init(indexs[i], this, eventNames[i], false);
                    }

                    // The overlay and mark are created only on the button numbered 4, which is the
                    // first table entry. UpdateRewardMonster dereferences both every poll, so the
                    // grid needs at least one child.
                    if (indexs[i] == 4)
                    {
                        UISprite blinkSprite = NGUITools.AddSprite(buttons[i].gameObject, ProgressManager.instance.GetAtlas(AtlasType.ui_atlas24), "Img_UI_Mainmenu_Collection02", 2);
                        blinkSprite.MakePixelPerfect();
                        TweenAlpha blink = blinkSprite.gameObject.AddComponent<TweenAlpha>();
                        blink.from = 1;
                        blink.to = 0;
                        // PingPong keeps fading the overlay between fully opaque and transparent
                        // for as long as it is active.
                        blink.style = UITweener.Style.PingPong;
                        rewardObject = blinkSprite.gameObject;
                        rewardObject.SetActive(false);

                        // Depth int.MaxValue draws the mark above the button's other widgets. It
                        // is sized and offset by hand because MakePixelPerfect is not applied to
                        // it.
                        rewardMarkSprite = NGUITools.AddSprite(buttons[i].gameObject, ProgressManager.instance.GetAtlas(AtlasType.ui_atlas), "Img_UI_Mark_CollectionReward", int.MaxValue);
                        rewardMarkSprite.width = 73;
                        rewardMarkSprite.height = 60;
                        rewardMarkSprite.transform.localPosition = new Vector3(-18.5f, 58.4f, 0f);
                        rewardMarkSprite.gameObject.SetActive(false);
                    }
                }
                else
                {
                    // Children beyond the table are removed and counted, so their list entries can
                    // be dropped after the loop.
                    buttons[i].Remove();
                    removeCount++;
                }
            }
            // The extra entries sit after the kept ones, so removal starts at eventNames.Length.
            // For example, 15 children with the 13-entry table remove entries 13 and 14
            // (removeCount 2).
            buttons.RemoveRange(eventNames.Length, removeCount);
            if (!ProgressGlobalData.instance.isOfflineMode)
            {
                // The last table entry is OnClickLogin, so the login button stays visible only in
                // offline mode.
                buttons[eventNames.Length - 1].gameObject.SetActive(false);
            }
        }
        else
        {
            // This branch follows the same steps as the Japanese one, with a shorter table that
            // leaves out the gift box, attendance and save handlers; the numbers keep the same
            // meaning.
            string[] eventNames = new string[] { "OnClickBook"
                , "OpenStoryBook"
                , "OnClickRanking"
                , "OnClickBugReport"
                , "OnClickSound"
                , "OnClickTalk"
                , "OnClickBatterySafe"
                , "OnClickBurninSafe"
                , "OnClickMenual"
                , "OnClickLogin"
            };
            int[] indexs = new int[] { 4, 5, 21, 3, 13, 14, 15, 16, 22, 20 };
            int removeCount = 0;
            buttons = new List<ProgressMainMenuButton>(grid.GetComponentsInChildren<ProgressMainMenuButton>());
            for (int i = 0; i < buttons.Count; i++)
            {
                if (eventNames.Length > i)
                {
                    if (eventNames[i] == "OnClickSound" || eventNames[i] == "OnClickTalk")
                    {
                        buttons[i].Init(indexs[i], this, eventNames[i], true);
                    }
                    else
                    {
                        buttons[i].Init(indexs[i], this, eventNames[i], false);
                    }

                    if (indexs[i] == 4)
                    {
                        UISprite blinkSprite = NGUITools.AddSprite(buttons[i].gameObject, ProgressManager.instance.GetAtlas(AtlasType.ui_atlas24), "Img_UI_Mainmenu_Collection02", 2);
                        blinkSprite.MakePixelPerfect();
                        TweenAlpha blink = blinkSprite.gameObject.AddComponent<TweenAlpha>();
                        blink.from = 1;
                        blink.to = 0;
                        blink.style = UITweener.Style.PingPong;
                        rewardObject = blinkSprite.gameObject;
                        rewardObject.SetActive(false);

                        rewardMarkSprite = NGUITools.AddSprite(buttons[i].gameObject, ProgressManager.instance.GetAtlas(AtlasType.ui_atlas), "Img_UI_Mark_CollectionReward", int.MaxValue);
                        rewardMarkSprite.width = 73;
                        rewardMarkSprite.height = 60;
                        rewardMarkSprite.transform.localPosition = new Vector3(-18.5f, 58.4f, 0f);
                        rewardMarkSprite.gameObject.SetActive(false);
                    }
                }
                else
                {
                    buttons[i].Remove();
                    removeCount++;
                }
            }
            buttons.RemoveRange(eventNames.Length, removeCount);
            if (!ProgressGlobalData.instance.isOfflineMode)
            {
                buttons[eventNames.Length - 1].gameObject.SetActive(false);
            }
        }

        // Relayout after the removals so the grid positions match the final set of children.
        grid.Reposition();
    }

    private void Update()
    {
        UpdateRewardMonster();
    }

    //미획득 몬스터가 있으면 표시
    private void UpdateRewardMonster()
    {
        // Unscaled time keeps the countdown running even when Time.timeScale is zero.
        remainCheckMonster -= Time.unscaledDeltaTime;
        if (remainCheckMonster <= 0)
        {
            // One result drives both the overlay and the mark, so this method shows or hides them
            // together.
            bool isReward = ProgressGlobalData.instance.destroyMonsterManager.CheckReward();
            rewardObject.SetActive(isReward);
            rewardMarkSprite.gameObject.SetActive(isReward);

            // The timer is reset to 3 rather than having 3 added to it, so one long frame causes a
            // single check, not several.
            remainCheckMonster = 3f;
        }
    }


    public void OnClickGoogleSave()
    {
        ProgressSaveManager.instance.Save();
    }
    
    public void OnClickGoogleLoad()
    {
    }

    public void OnClickMenual()
    {
        ProgressPopupManager.instance.OpenPopup("Progress Help Popup", string.Empty, string.Empty, null, string.Empty, string.Empty, true);
    }

    #region CONNECT

    public void OnClickRanking()
    {
        ProgressUserAccountManager.instance.SubmitAndShowLeaderBoard();
    }

    public void OnClickCoupon()
    {
        ProgressPopupManager.instance.OpenPopup(couponPopupPrefab, ProgressStringSet.instance.GetString(116)       //Code Input
            , ProgressStringSet.instance.GetString(117), null
            , ProgressStringSet.instance.GetString(148), string.Empty, null, ProgressStringSet.instance.GetString(149)
            , string.Empty, true);
    }

    public void OpenStoryBook()
    {
        ProgressPopupManager.instance.OpenPopup("Progress Stroy Book Popup", ProgressStringSet.instance.GetString(285)       //Story Book
           , string.Empty, null, ProgressStringSet.instance.GetString(150)
           , string.Empty, true);
    }

    public void OnClickCouponYTop()
    {
        ProgressPopupManager.instance.OpenPopup(couponYTopPopupPrefab, ProgressStringSet.instance.GetString(116)       //Code Input
            , ProgressStringSet.instance.GetString(117), null
            , ProgressStringSet.instance.GetString(148), string.Empty, null, ProgressStringSet.instance.GetString(149)
            , string.Empty, true);
    }

    public void OnClickCouponTMon()
    {
        // This uses the same prefab as OnClickCouponYTop and then re-initializes its
        // ytopCouponPopup component with a different key and sprite name, so that prefab must
        // carry this component.
        ProgressNonButtonPopup _newCounpon = ProgressPopupManager.instance.OpenPopup(couponYTopPopupPrefab, ProgressStringSet.instance.GetString(116)       //Code Input
            , ProgressStringSet.instance.GetString(117), null
            , ProgressStringSet.instance.GetString(148), string.Empty, null, ProgressStringSet.instance.GetString(149)
            , string.Empty, true);
        _newCounpon.gameObject.GetComponent<ytopCouponPopup>().Init("Tmon", "Img_UI_Mainmenu_Tmon");
    }

    public void OnClickLogin()
    {
        ProgressUserAccountManager.instance.Connect();
    }

    #endregion

    public void OnClickBugReport()
    {
        if (ProgressGlobalData.instance.lang == GameLanguege.jp)
        {
            /// 버그신고 FUN
            string _contents = ProgressStringSet.instance.GetString(129)+ System.Environment.NewLine + ProgressUserAccountManager.instance.userid+ System.Environment.NewLine + System.Environment.NewLine + ProgressStringSet.instance.GetString(130);
            // The popup receives this object and the method name SendEmail as its button target,
            // so renaming SendEmail would break the confirm step in the Japanese build.
            ProgressPopupManager.instance.OpenPopup(ProgressStringSet.instance.GetString(98).Replace("\n", string.Empty), _contents, this, ProgressStringSet.instance.GetString(146), "SendEmail", null, ProgressStringSet.instance.GetString(150), string.Empty, true);
        }
        else
        {
            // Other languages skip the confirmation and open the mail client directly.
            SendEmail();
        }
    }

    private void SendEmail()
    {
        if (ProgressGlobalData.instance.lang == GameLanguege.jp)
        {
            string mail = "support@publisher.example";
            // Subject and body pass through MyEscapeURL so that spaces, newlines and non-ASCII
            // text survive inside the mailto URL.
            string subject = MyEscapeURL(string.Format("{0} {1}", ProgressStringSet.instance.GetString(185), ProgressStringSet.instance.GetString(98).Replace("\n", string.Empty)));
            string body = MyEscapeURL("いつもプレイして頂きありがとうございます。\nなお、ご迷惑をおかけして申し訳ございません。\n\nお問い合わせに関しては\n下記の項目を\nsupport@publisher.example\n宛にメールを送ってください。\n\n①OSバージョン\n②お使いの端末モデル名\n③ユーザーID\n④お問い合わせの内容\n⑤バグの場合は発生した日付と時間\n\nよろしくお願いします。");
            Application.OpenURL("mailto:" + mail + "?subject=" + subject + "&body=" + body);
        }
        else if (ProgressGlobalData.instance.lang == GameLanguege.kr)
        {
            string mail = "help@developer.example";
            // The subject embeds version.text, which Start sets.
            string subject = MyEscapeURL(string.Format("[네모용사R {0}] 문제가 생겼어요.", version.text));
            string body = MyEscapeURL(string.Empty);
            Application.OpenURL("mailto:" + mail + "?subject=" + subject + "&body=" + body);
        }
        else
        {
            string mail = "help@developer.example";
            string subject = MyEscapeURL(string.Format("[SimpleKnights {0}] I Have a problem.", version.text));
            string body = MyEscapeURL(string.Empty);
            Application.OpenURL("mailto:" + mail + "?subject=" + subject + "&body=" + body);
        }
    }

    public void OnClickBook()
    {
        ProgressPopupManager.instance.OpenPopup(bookPopupPrefab, ProgressStringSet.instance.GetString(286)       //book
            , string.Empty, null, ProgressStringSet.instance.GetString(150)
            , string.Empty, true);
    }

    public void OnClickGiftBox()
    {
        ProgressPopupManager.instance.OpenPopup("Progress Gift Popup", ProgressStringSet.instance.GetString(101)       //선물상자
            , string.Empty, null, ProgressStringSet.instance.GetString(150)
            , string.Empty, true);
    }

    public void OnClickAttend()
    {
        // Taps while a query is pending are ignored. The flag below is only raised when a user id
        // exists, because otherwise no query goes out.
        if (isLogining == false)
        {
            ProgressQuerryController.instance.UserLoginQuerry(ProgressUserAccountManager.instance.userid, Recv);
        }
        isLogining = !string.IsNullOrEmpty(ProgressUserAccountManager.instance.userid);     // 유저가 없으면 보내지 않았다
    }

    public void OnOpenAttendPopup()
    {
        first = true;
        // This path neither checks nor sets isLogining; first tells Recv that this reply came from
        // here.
        ProgressQuerryController.instance.UserLoginQuerry(ProgressUserAccountManager.instance.userid, Recv);
    }

    public void OnClickGoogleAchievement()
    {
        if (UM_GameServiceManager.Instance.ConnectionSate == UM_ConnectionState.CONNECTED)
        {
            UM_GameServiceManager.Instance.ShowAchievementsUI();
        }
        else
        {
            ProgressManager.instance.ShowToastMessage(ProgressStringSet.instance.GetString(287), 0);
        }
    }

    public void OnClickDailyPopup()
    {
        // The call is ignored while the tutorial runs.
        if (ProgressManager.instance.isTutorial)    return;

        ProgressPopupManager.instance.OpenPopup("Progress DailyQuest Popup", ProgressStringSet.instance.GetString(525)  //데일리 퀘스트
            , ProgressStringSet.instance.GetString(526)  //데일리 퀘스트
            , null, ProgressStringSet.instance.GetString(148)
            , string.Empty, true);
    }

    public void OnClickInfo()
    {
        if (ProgressManager.instance.isTutorial)    return;

        ProgressPopupManager.instance.OpenPopup("Progress Party Info Popup", ProgressStringSet.instance.GetString(10)
            , string.Empty, null, ProgressStringSet.instance.GetString(148)
            , string.Empty, true);
    }

    public void OnClickFacebook()
    {
        Application.OpenURL("https://www.facebook.com/example-game-page/"); //Facebook
    }

    public void OnClickCafe()
    {
        Application.OpenURL("http://community.example/game-cafe/"); //cafe
    }

    public void OnClickTweetter()
    {
        Application.OpenURL("https://twitter.com/example-game-page/"); //Twitter
    }

    public void OnClickReview()
    {
        Application.OpenURL("https://store.example/review");
    }

    public void OnClickSound()
    {
        // Flip the global sound setting, then make the button numbered 13 match the new state; the
        // loop stops at the first match.
        if(ProgressGlobalData.instance.bSoundOn)
        {
            ProgressGlobalData.instance.SetSoundOnOff(false);
        }
        else
        {
            ProgressGlobalData.instance.SetSoundOnOff(true);
        }

        for (int i = 0; i < buttons.Count; i++)
        {
            if(buttons[i].thisIndex == 13)
            {
                buttons[i].isOriginalSprite = ProgressGlobalData.instance.bSoundOn;
                break;
            }
        }
    }

    public void OnClickTalk()
    {
        if(ProgressBalloonManager.instance.bPause)
        {
            // OffOption gets true when talk is not paused and false when it is, and the button
            // numbered 14 then mirrors bPause as read after the call.
            ProgressBalloonManager.instance.OffOption(false, 1f);
        }
        else
        {
            ProgressBalloonManager.instance.OffOption(true, 1f);
        }

        for (int i = 0; i < buttons.Count; i++)
        {
            if (buttons[i].thisIndex == 14)
            {
                buttons[i].isOriginalSprite = ProgressBalloonManager.instance.bPause;
                break;
            }
        }
    }

    public void OnClickStepRoll()
    {
        ProgressPopupManager.instance.OpenPopup(steprolPopuplPrefab, ProgressStringSet.instance.GetString(109)       //스텝롤
            , string.Empty, null, ProgressStringSet.instance.GetString(150)
            , string.Empty, true);
    }

    public void OnClickCatSaveUs()
    {
        ProgressPopupManager.instance.OpenPopup(catsPopupPrefab, string.Empty, string.Empty, null, ProgressStringSet.instance.GetString(145)
            , string.Empty, null, ProgressStringSet.instance.GetString(150), string.Empty, true);
    }

    public void OnClickBatterySafe()
    {
        ProgressGlobalData.instance.SetBatterySafe();
        // The button numbered 15 re-reads the state that SetBatterySafe produced.
        for (int i = 0; i < buttons.Count; i++)
        {
            if (buttons[i].thisIndex == 15)
            {
                buttons[i].RefreshSafeMode();
                break;
            }
        }
    }

    public void OnClickBurninSafe()
    {
        ProgressGlobalData.instance.BurninSafeMode = !ProgressGlobalData.instance.BurninSafeMode;
        // Find expects a button numbered 16 in the list, which both language tables provide.
        buttons.Find(b => b.thisIndex == 16).RefreshBurnInMode();

        // The new value is stored through ObscuredPrefs under the key burnin_safemode, so it is
        // kept between sessions.
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("burnin_safemode", ProgressGlobalData.instance.BurninSafeMode);
    }

    public void OnClickClose()
    {
        // Deactivating fires OnDisable, which clears isOptionOn.
        gameObject.SetActive(false);
    }

    void OnClickCustomCentor()
    {
        Application.OpenURL("http://community.example/support/");
    }

    public void OpenPopup(int lastAttendDay, ProgressAttendTable rewardtable)
    {
        ProgressNonButtonPopup _newAttendPopup
            = ProgressPopupManager.instance.OpenPopup("Progress Attend Popup", ProgressStringSet.instance.GetString(102)       //출석부
            , string.Empty, null, "닫기"
            , string.Empty, false);
        // The popup prefab must carry an AttendPopup, which receives the last attendance day and
        // the reward table from the login reply.
        _newAttendPopup.GetComponent<AttendPopup>().Init(lastAttendDay, rewardtable);
    }

    private void Recv(PID pid, BestHTTP.HTTPRequestStates state, string jsonData)
    {
        // Any request state other than Finished releases the guard, so the player can tap again.
        if (state != BestHTTP.HTTPRequestStates.Finished)
        {
            isLogining = false;
        }
        if (state == BestHTTP.HTTPRequestStates.Finished)
        {
            switch (pid)
            {
                case PID.PROGRESS_USER_LOGIN:
                    {
                        isLogining = false;
                        // LitJson maps the reply's JSON fields onto ProgressLoginMsgPacket.
                        ProgressLoginMsgPacket _userinfo = LitJson.JsonMapper.ToObject<ProgressLoginMsgPacket>(jsonData);
                        // Both branches open the attend popup when status is "ok"; the first
                        // branch also clears first.
                        if (first)
                        {
                            if(_userinfo.status == "ok")
                            {
                                OpenPopup(_userinfo.nth, _userinfo.rewardtable);
                            }
                            first = false;
                        }
                        else
                        {
                            if(_userinfo.status == "ok") OpenPopup(_userinfo.nth, _userinfo.rewardtable);
                        }
                    }
                    break;
                // Attendance info replies are accepted but trigger nothing.
                case PID.PROGRESS_USER_ATTEND_INFO:
                    break;
            }
        }
        else
        {

        }
    }

    public void OnClickPrivarcy()
    {
        Application.OpenURL("http://publisher.example/V4/privacypolicy/");
    }

    public void OnClickRiyoukiyaku()
    {
        // The same scroll popup serves two documents; only the title and body string ids differ
        // between this method and OnClickTokutei.
        ProgressPopupManager.instance.OpenPopup("Progress One Button Scroll Popup", ProgressStringSet.instance.GetString(547)
            , ProgressStringSet.instance.GetString(548), null, ProgressStringSet.instance.GetString(235)
            , string.Empty, true);
    }

    public void OnClickTokutei()
    {
        ProgressPopupManager.instance.OpenPopup("Progress One Button Scroll Popup", ProgressStringSet.instance.GetString(549)
            , ProgressStringSet.instance.GetString(550), null, ProgressStringSet.instance.GetString(235)
            , string.Empty, true);
    }

    private string MyEscapeURL(string url)
    {
        return WWW.EscapeURL(url).Replace("+", "%20");
    }
}
