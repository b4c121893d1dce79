/*
 * Runs the title screen as a per-frame state machine. Once the startup permission and network
 * checks finish, it fades a publisher logo, a company logo and then the game title in and out. It
 * then shows the title buttons if the account is authenticated with a usable version, or if the
 * game has fallen back to offline mode. Awake starts the IgaworksUnityPluginAOS plugin, asks for
 * Android permissions and sizes the title art, and Update does nothing until startNetwork clears
 * bWaitPermission. The buttons lead to ShowPrologue, LoadGame or Continue, which hand off to
 * ProgressPrologueManager on the same object or to ProgressSaveManager, whose success and failure
 * flags Update polls while loading.
 */
using IgaworksUnityAOS;
using UnityEngine;

public partial class ProgressTitleManager : MonoBehaviour
{
    //[ Controller ]--------------------
    #region Controller
    #endregion
    //[ Member Variable ]--------------------
    #region Member_Variable
    public enum TitleState
    {
        /// <summary>
        /// Update moves ePublisherLogo to eCompanyLogo to eGameTitle to eWaitExit; eLoading is
        /// entered only from LoadConfirm and always leaves for eWaitExit.
        /// </summary>
        ePublisherLogo,
        eCompanyLogo,
        eGameTitle,
        eLoading,
        eWaitExit
    }

    /// <summary>
    /// Its aspect drives SetSize, and its background fades from white to black while the game title
    /// fades in.
    /// </summary>
    public Camera uiCamera;
    public TitleState state = TitleState.ePublisherLogo;
    /// <summary>
    /// Seconds spent in the current state, scaled by currentSpeed; each state change in Update
    /// resets it to zero.
    /// </summary>
    public float dtState;

    public UITexture imgCompanyLogo;
    public UITexture imgGameLogo;
    public UITexture imgPublisherLogo;
    public UITexture imgLogo;
    /// <summary>
    /// This is the time at which the fade-out starts, and it includes the one-second fade-in, so
    /// the default 2.0 holds the logo fully visible for one second.
    /// </summary>
    public float visibleTime_CompanyLogo = 2.0f;
    public float visibleTime_PublisherLogo = 2.0f;
    public float visibleTime_GameLogo;
    public GameObject titleButtons;
    public TitleButtonBar titleButtonbar;
    public UILabel labelAnyKey;

    public GameObject gameobjectGroup_Step1;
    public GameObject gameobjectGroup_Step2;

    public float currentSpeed = 1.0f;
    /// <summary>
    /// Set when a title button is pressed, so that the release ending that press is swallowed by
    /// the touch or mouse check instead of counting as a screen tap.
    /// </summary>
    private bool bButtonClicked = false;

    /// <summary>
    /// Reused scratch colour whose alpha stays 1; only its RGB channels are written.
    /// </summary>
    private Color colorBuffer = new Color(0.0f, 0.0f, 0.0f, 1.0f);

    public SquaredScreenFader fader;
    /// <summary>
    /// Cleared by ShowPrologue and Continue, which stops Update once the scene hands off.
    /// </summary>
    public bool bActive = true;
    /// <summary>
    /// Holds Update at its first lines until startNetwork runs, which happens at once off Android
    /// or after the permission flow ends.
    /// </summary>
    public bool bWaitPermission = true;
    /// <summary>
    /// Countdown in seconds for eLoading; LoadConfirm sets it to 15 before each load.
    /// </summary>
    private float loadingDelay = 60.0f;

    private int checkCount = 0;

    public GameObject langSelector;

    private int curUpdateVersion = 6;
    #endregion
    //[ Inner method ]--------------------
    #region Unity_Method
    void Awake()
    {
        // These calls come before RequestPermission, so they run even while a permission dialog is
        // pending.
        IgaworksUnityPluginAOS.InitPlugin();
        IgaworksUnityPluginAOS.Common.startApplication();
        RequestPermission();
        SetSize();
    }

    void Start()
    {
        Initialize();
        IgaworksUnityPluginAOS.Common.startSession();
    }
    void SetSize()
    {
        // The aspect is compared as a two-decimal string; for example, a 720x1280 camera gives
        // 0.5625, formatted "0.56". Any aspect not listed leaves the logo as it is.
        string aspectStr = uiCamera.aspect.ToString("F2");
        if (aspectStr == "0.56")
        {
            imgGameLogo.transform.localPosition = new Vector3(-0.5f, 0.0f, 0);
        }
        else if (aspectStr == "0.62")
        {
            imgGameLogo.width = (int)(1280.0f * uiCamera.aspect);
            imgGameLogo.transform.localPosition = new Vector3(-0.5f, 0.0f, 0);
        }
        else if (aspectStr == "0.75")
        {
            // For aspect 0.75 the width becomes (int)(1280 * 0.75) = 960, and the logo is also
            // raised 80 units.
            imgGameLogo.width = (int)(1280.0f * uiCamera.aspect);
            imgGameLogo.transform.localPosition = new Vector3(-0.5f, 80.0f, 0);
        }
    }
    /// <summary>
    /// Euclid's algorithm: GetGCD(1280, 720) goes 1280 % 720 = 560, 720 % 560 = 160, 560 % 160 =
    /// 80, 160 % 80 = 0, and returns 80. With b = 0 it returns a unchanged.
    /// </summary>
    private int GetGCD(int a, int b)
    {
        int temp = 0;
        while (b != 0)
        {
            temp = a % b;
            a = b;
            b = temp;
        }
        return a;
    }
    public void startNetwork()
    {
        // With any connectivity the version check is sent; with none, the version is marked usable
        // so the title can still proceed.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            ProgressUserAccountManager.instance.SendVersionCheck();
        }
        else
        {
            ProgressUserAccountManager.instance.bUsefulVersion = true;
        }
        ProgressUserAccountManager.instance.Init();
        // Clearing this lets Update begin the logo sequence, so the logos start only after
        // permissions are settled.
        bWaitPermission = false;
    }

    public void RequestPermission()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            startNetwork();
            return;
        }
        using (AndroidJavaClass clsVersion = new AndroidJavaClass("android.os.Build$VERSION"))
        {
            int apiLevel = clsVersion.GetStatic<int>("SDK_INT");
            // At API level 23 and above, permissions are granted at runtime, so the camera and
            // external storage grants are checked here. Below that level, networking starts at
            // once.
            if (apiLevel >= 23)
            {
                // Check permissions / prompt for permissions
                bool cameraPermission = PermissionsManager.IsPermissionGranted(AN_Permission.CAMERA);
                bool extStorageWritePermission = PermissionsManager.IsPermissionGranted(AN_Permission.WRITE_EXTERNAL_STORAGE);
                bool extStorageReadPermission = PermissionsManager.IsPermissionGranted(AN_Permission.READ_EXTERNAL_STORAGE);
                if (cameraPermission == false || extStorageWritePermission == false || extStorageReadPermission == false)
                {

                    AndroidDialog dialog = AndroidDialog.Create(ProgressStringSet.instance.GetString(214),
                                                                ProgressStringSet.instance.GetString(215),
                                                                ProgressStringSet.instance.GetString(148),
                                                                ProgressStringSet.instance.GetString(232));

                    // Networking continues only through startPermission after the dialog closes;
                    // until then bWaitPermission stays true.
                    dialog.ActionComplete += startPermission;
                }
                else
                {
                    startNetwork();
                }
            }
            else
            {
                startNetwork();
                return;
            }
        }
    }
    /// <summary>
    /// Counts the reported states without reading them, then starts networking, so the title
    /// proceeds whether each permission was granted or denied.
    /// </summary>
    void HandleActionPermissionsRequestCompleted(AN_GrantPermissionsResult res)
    {
        foreach (var e in res.RequestedPermissionsState)
        {
            checkCount++;
        }
        startNetwork();
    }
    /// <summary>
    /// The dialog result is not examined: any answer subscribes the completion handler and then
    /// requests the three permissions.
    /// </summary>
    void startPermission(AndroidDialogResult res)
    {
        PermissionsManager.ActionPermissionsRequestCompleted += HandleActionPermissionsRequestCompleted;
        PermissionsManager.Instance.RequestPermissions(AN_Permission.CAMERA, AN_Permission.WRITE_EXTERNAL_STORAGE, AN_Permission.READ_EXTERNAL_STORAGE);
    }

    void OnDestroy()
    {
        // Unsubscribes from the static event so it does not call back into this destroyed
        // component.
        PermissionsManager.ActionPermissionsRequestCompleted -= HandleActionPermissionsRequestCompleted;
        if (imgCompanyLogo != null)
        {
            // Continue may already have destroyed and nulled the game and company logos, in which
            // case these null checks skip them.
            DestroyObject(imgCompanyLogo);
        }
        imgCompanyLogo = null;
        if (imgGameLogo != null)
        {
            DestroyObject(imgGameLogo);
        }
        imgGameLogo = null;
        if (imgLogo != null)
        {
            DestroyObject(imgLogo);
        }
        imgLogo = null;
        if (imgPublisherLogo != null)
        {
            DestroyObject(imgPublisherLogo);
        }
        imgPublisherLogo = null;
    }
    #endregion
    //[ External method ]--------------------
    #region External_Method
    public void Initialize()
    {
        // The fader must sit on the same GameObject; it stays disabled until ShowPrologue or
        // Continue fades out.
        fader = this.GetComponent<SquaredScreenFader>();
        fader.enabled = false;
        // The company logo starts invisible so its later fade-in begins from zero.
        imgCompanyLogo.alpha = 0;
    }

    void Update()
    {
        if (!bActive)
        { return; }

        if (bWaitPermission)
        {
            return;
        }
        // The result is discarded, but the call still clears bButtonClicked on the release that
        // follows a button press.
        UpdateTouchController();
        // At currentSpeed 2, one real second adds 2 to dtState, so every fade and hold below runs
        // twice as fast.
        dtState += Time.deltaTime * currentSpeed;

        switch (state)
        {
            // Fades in during the first second, holds until visibleTime_CompanyLogo, then fades
            // out over one more second. With the default 2.0, dtState 2.5 gives alpha 0.5, and the
            // switch happens once delta reaches 0 at 3.0 or later.
            case TitleState.eCompanyLogo:
                {
                    if (dtState <= 1.0f)
                    {
                        float delta = dtState / 1.0f;
                        imgCompanyLogo.alpha = delta;
                    }
                    else if (dtState <= visibleTime_CompanyLogo)
                    {
                        imgCompanyLogo.color = Color.white;
                    }
                    else
                    {
                        float delta = 1.0f - (dtState - visibleTime_CompanyLogo) / 1.0f;
                        imgCompanyLogo.alpha = delta;

                        if (delta <= 0.0f)
                        {
                            delta = 0.0f;
                            // Both title images are activated here so that eGameTitle can fade
                            // them in from dtState.
                            imgGameLogo.gameObject.SetActive(true);
                            imgLogo.gameObject.SetActive(true);
                            imgCompanyLogo.gameObject.SetActive(false);
                            dtState = 0.0f;
                            state = TitleState.eGameTitle;
                        }
                    }
                    break;
                }

            // Uses the same timing as the company logo, but with visibleTime_PublisherLogo;
            // colorBuffer only carries the fade value here.
            case TitleState.ePublisherLogo:
                {
                    if (dtState <= 1.0f)
                    {
                        float delta = dtState / 1.0f;
                        colorBuffer.r = colorBuffer.g = colorBuffer.b = delta;
                        imgPublisherLogo.alpha = colorBuffer.r;
                    }
                    else if (dtState <= visibleTime_PublisherLogo)
                    {
                        imgPublisherLogo.alpha = 1.0f;
                    }
                    else
                    {
                        float delta = 1.0f - (dtState - visibleTime_PublisherLogo) / 1.0f;
                        imgPublisherLogo.alpha = delta;

                        if (delta <= 0.0f)
                        {
                            delta = 0.0f;
                            imgCompanyLogo.gameObject.SetActive(true);
                            imgPublisherLogo.gameObject.SetActive(false);
                            dtState = 0.0f;
                            state = TitleState.eCompanyLogo;
                        }
                    }
                    break;
                }

            case TitleState.eGameTitle:
                {
                    // In the first second the images fade in while the background darkens; at
                    // dtState 0.25 the images have alpha 0.25 and the background is 0.75 grey.
                    if (dtState <= 1.0f)
                    {
                        float delta = dtState / 1.0f;
                        imgGameLogo.alpha = delta;
                        imgLogo.alpha = delta;
                        colorBuffer.r = colorBuffer.g = colorBuffer.b = 1.0f - delta;
                        uiCamera.backgroundColor = colorBuffer;
                    }

                    if (ProgressPopupManager.instance.bOpenedPopup && Input.GetKeyDown(KeyCode.Escape))
                    {
                        ProgressPopupManager.instance.ClosePopup();
                    }

                    // After 25 seconds, offline mode is forced, so one of the branches below opens
                    // the buttons on this same frame.
                    if (dtState >= 25.0f)
                    {
                        ProgressGlobalData.instance.isOfflineMode = true;
                        ProgressSaveManager.instance.SetActivityIndicator(false);
                    }

                    // The online path also needs a usable version, and it is the only path that
                    // shows the language selector.
                    if ((dtState > 1.0f) && (ProgressUserAccountManager.instance.isAuntificated) && (ProgressUserAccountManager.instance.bUsefulVersion))
                    {
                        labelAnyKey.gameObject.SetActive(false);
                        titleButtons.SetActive(true);
                        // ContinuGame is offered only when a client save exists and showPrologue
                        // is set; otherwise the bar opens in LoadGame mode.
                        if (ProgressUserAccountManager.instance.isSavedInClient && ProgressGlobalData.instance.showPrologue)
                        {
                            titleButtonbar.Set((int)TitleButtonBar.Mode.ContinuGame);
                        }
                        else
                        {
                            titleButtonbar.Set((int)TitleButtonBar.Mode.LoadGame);
                        }
                        langSelector.SetActive(true);
                        dtState = 0.0f;
                        state = TitleState.eWaitExit;
                    }
                    else if ((dtState > 1.0f) && ProgressGlobalData.instance.isOfflineMode)
                    {
                        labelAnyKey.gameObject.SetActive(false);
                        titleButtons.SetActive(true);
                        if (ProgressUserAccountManager.instance.isSavedInClient && ProgressGlobalData.instance.showPrologue)
                        {
                            titleButtonbar.Set((int)TitleButtonBar.Mode.ContinuGame);
                        }
                        else
                        {
                            titleButtonbar.Set((int)TitleButtonBar.Mode.LoadGame);
                        }
                        dtState = 0.0f;
                        state = TitleState.eWaitExit;
                    }
                    else
                    {
                        if (!labelAnyKey.gameObject.activeSelf)
                        {
                            labelAnyKey.gameObject.SetActive(true);
                        }
                        labelAnyKey.text = ProgressStringSet.instance.GetString(207); // Click Any key to Start
                    }
                }
                break;
            // The shared save manager's flags are reset after handling, so that they do not
            // trigger again on a later load.
            case TitleState.eLoading:
                if (ProgressSaveManager.instance.loadSuccessed)
                {
                    Continue();
                    ProgressSaveManager.instance.loadSuccessed = false;
                    state = TitleState.eWaitExit;
                }
                if (ProgressSaveManager.instance.loadFailed)
                {
                    labelAnyKey.gameObject.SetActive(false);
                    titleButtons.SetActive(true);
                    ProgressSaveManager.instance.loadFailed = false;
                    state = TitleState.eWaitExit;
                }
                // When the countdown reaches zero, a message is shown and the buttons return so
                // the player can try again.
                loadingDelay -= Time.deltaTime;
                if (loadingDelay <= 0.0f)
                {
                    AndroidMessage.Create(ProgressStringSet.instance.GetString(87), ProgressStringSet.instance.GetString(244), ProgressStringSet.instance.GetString(148));
                    labelAnyKey.gameObject.SetActive(false);
                    titleButtons.SetActive(true);
                    ProgressSaveManager.instance.SetActivityIndicator(false);
                    state = TitleState.eWaitExit;
                }
                break;
            case TitleState.eWaitExit:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Hides the buttons and fades out over one second, then stops this state machine, swaps the
    /// step-1 group for step 2 and starts the prologue on the same GameObject.
    /// </summary>
    public void ShowPrologue()
    {
        titleButtons.SetActive(false);
        bButtonClicked = true;
        fader.enabled = true;
        fader.FadeOut(1.0f);
        bActive = false;

        gameobjectGroup_Step1.SetActive(false);
        gameobjectGroup_Step2.SetActive(true);

        this.GetComponent<ProgressPrologueManager>().bActivePrologue = true;
        this.GetComponent<ProgressPrologueManager>().StartAction();
    }
    public void StartNewGame()
    {
        titleButtons.SetActive(false);
        bButtonClicked = true;
        ShowPrologue();
    }

    public void LoadGame()
    {
        // Android uses AndroidDialog; every other platform, the editor included, gets IOSDialog,
        // and each routes to the matching LoadConfirm overload.
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidDialog dialog = AndroidDialog.Create(ProgressStringSet.instance.GetString(216), //I Want to load again?
                                                        ProgressStringSet.instance.GetString(217), // Data Stored property will lose.
                                                        ProgressStringSet.instance.GetString(148), // OK
                                                        ProgressStringSet.instance.GetString(149)); // Cancel

            dialog.ActionComplete += LoadConfirm;
        }
        else
        {
            IOSDialog dialog = IOSDialog.Create(ProgressStringSet.instance.GetString(216), //I Want to load again?
                                                        ProgressStringSet.instance.GetString(217), // Data Stored property will lose.
                                                        ProgressStringSet.instance.GetString(148), // OK
                                                        ProgressStringSet.instance.GetString(149)); // Cancel
            dialog.OnComplete += LoadConfirm;
        }


    }

    /// <summary>
    /// Only YES starts loading; any other answer leaves the title buttons as they are.
    /// </summary>
    public void LoadConfirm(AndroidDialogResult res)
    {
        if (res == AndroidDialogResult.YES)
        {
            // load Start
            titleButtons.SetActive(false);
            bButtonClicked = true;
            ProgressSaveManager.instance.Load();
            labelAnyKey.gameObject.SetActive(true);
            labelAnyKey.text = ProgressStringSet.instance.GetString(508); // Loading..
            loadingDelay = 15.0f;
            state = TitleState.eLoading;
        }
    }
    // For IOS
    public void LoadConfirm(IOSDialogResult res)
    {
        if (res == IOSDialogResult.YES)
        // load Start
        {
            titleButtons.SetActive(false);
            bButtonClicked = true;
            ProgressSaveManager.instance.Load();
            labelAnyKey.gameObject.SetActive(true);
            labelAnyKey.text = ProgressStringSet.instance.GetString(508); // Loading..
            loadingDelay = 15.0f;
            state = TitleState.eLoading;
        }
    }
    /// <summary>
    /// Goes straight to the loading scene and is also called by eLoading on success. The logos are
    /// destroyed at once and nulled so that OnDestroy skips them.
    /// </summary>
    public void Continue()
    {
        titleButtons.SetActive(false);
        bButtonClicked = true;
        fader.enabled = true;
        fader.FadeOut(1.0f);
        bActive = false;
        gameobjectGroup_Step1.SetActive(false);
        this.GetComponent<ProgressPrologueManager>().GoLodingScene();

        DestroyImmediate(imgGameLogo);
        DestroyImmediate(imgCompanyLogo);
        imgGameLogo = null;
        imgCompanyLogo = null;
    }
    /// <summary>
    /// Returns true only on the frame the left button goes up, and false if that release ended a
    /// title-button press.
    /// </summary>
    private bool UpdateMouseController()
    {
        if (Input.GetMouseButtonDown(0))
        {

        }

        if (Input.GetMouseButton(0))
        {


        }
        else if (Input.GetMouseButtonUp(0))
        {
            if (bButtonClicked)
            {
                bButtonClicked = false;
                return false;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Checks only the first touch, and reports true when it ends unless that release belongs to a
    /// button press.
    /// </summary>
    private bool UpdateTouchController()
    {
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                if (bButtonClicked)
                {
                    bButtonClicked = false;
                    return false;
                }
                return true;
            }
        }
        return false;
    }
    #endregion
    //[ User-defined method ]--------------------
    #region User-defined_Method
    #endregion
}
