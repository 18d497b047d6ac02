/*
 * Runs the main menu. Start restores saved sound settings, names, avatar and coin count, and the
 * handlers switch between menu panels. Single-player, local, random online and private-room games
 * start by setting Config and Globals values and loading the gameplay scene. Online actions first
 * check for internet and a Photon connection; if either is missing, a 15-second wait coroutine
 * tries to log in again and then opens the screen recorded in btnType. Random matchmaking runs a
 * 45-second countdown that ends either when the found-opponent event stops it or by switching to a
 * bot opponent.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;
using ExitGames.Client.Photon;
using UnityEngine.Advertisements;

public class MainMenuUiManager : MonoBehaviour
{
    /// <summary>
    /// Records which online button started the internet wait, so StartWaitForInternetTimer knows
    /// which screen to open once the connection is up.
    /// </summary>
    public enum BtnType
    {
        MultiplayerBtn,
        PlayWithFriendsBtn
    }

    public GameObject twoPlayerToggleObj;
    public GameObject threePlayerToggleObj;
    public GameObject fourPlayerToggleObj;
    /// <summary>
    /// Bot toggles, one per player count. When on, each replaces the last seat's name with a fixed
    /// bot name and locks that input field.
    /// </summary>
    public GameObject twoPlayerToogleBotObj;
    public GameObject threePlayerToogleBotObj;
    public GameObject fourPlayerToogleBotObj;
    public GameObject SinglePlayerUi, LocalPlayerUi, MultiplayerInfoUi, MulitplayerUi, PlayerWithFriendsUi;

    public GameObject TwoPlayerUi, ThreePlayerUi, FourPlayerUi;

    public GameObject PlayerProfileUi, EditProfileUi;
    public GameObject settingUi;
    public System.Collections.Generic.List<TMP_InputField> twoPlayerInputFields;
    public System.Collections.Generic.List<TMP_InputField> threePlayerInputFields;
    public System.Collections.Generic.List<TMP_InputField> fourPlayerInputFields;

    /// <summary>
    /// currentEnabledUi is the open top-level panel and currentSinglePlayerUi the open player-count
    /// panel. Each switch handler hides the stored panel before storing and showing the new one, so
    /// only one of each is visible.
    /// </summary>
    GameObject currentEnabledUi, currentSinglePlayerUi;

    public GameObject infoPanel, quitDlg;
    public Sprite[] btnSoundSprites, btnMusicSprites;
    public Image btnSoundImg, btnMusicImg;

    // Common
    public TextMeshProUGUI lblPlayerName;
    public TextMeshProUGUI lblPlayerStatsPlayerName, lblMultiplayerSerachPlayerName;
    public TMP_InputField playerNameInputField;
    public TextMeshProUGUI mainmenutempLbl;
    // Multiplayer Ui
    public TextMeshProUGUI lblSearchingTimer;
   /// <summary>
   /// The running countdown enumerator is kept so InitSearchingTimer and StopSearchingTimer can
   /// stop that exact run with StopCoroutine.
   /// </summary>
   IEnumerator searchingTimerCoroutine;
    public GameObject createOrJoinRoomUi, createRoomUi, joinRoomUi;
    public TextMeshProUGUI LblRoomCode;
    public TMP_InputField roomCodeInputField;
    public TextMeshProUGUI lblCoinsCount, lblMulitplayerCoinsCount;
    /// <summary>
    /// Kept so a repeated tap on an online button stops the previous wait before starting a new
    /// one.
    /// </summary>
    IEnumerator waitForInternetCoroutine;
    public GameObject mulitplayerBtnMask, playWithFriendsMask;
    public GameObject progressCircleObj;

    /// <summary>
    /// Local positions for the progress circle, one for each online button. The circle is moved to
    /// the tapped button before it is shown.
    /// </summary>
    Vector3 mulitplayerBtnPosition = new Vector3(0, -222.8046f, 0);
    Vector3 playWithFriendsBtnPosition = new Vector3(0, -421.8046f, 0);

    // Player Profile Ui
    public TextMeshProUGUI lblStatsPlayerName, lblTotalCoins, lblVsComputerWin, lblVsComputerLose, lblVsMultiplayerWin, lblVsMultiplayerLose;

    BtnType btnType;
    public GameObject toast;

    public GameObject editProfileImg, playerStatsProfileImg, mainmenuPlayerProfileImg;

    public GameObject searchingPlayerAnimObj;

    public TextMeshProUGUI lblMulitplayerPlayerName, lblMulitplayerOpponentName;
    public GameObject mulitplayerPlayerImg, OpponetProfileImg;


    // Multiplayer Ui
    public GameObject multiplayerPlayBtn;
    /// <summary>
    /// Public so the current dot animation can be replaced or stopped; StopWaitingAnimation only
    /// acts once this has been set.
    /// </summary>
    public IEnumerator waitingAnimCoroutine;
    public GameObject lblWaitingForOpponent, multiplayerExitDlg;
    public GameObject coinParticle1, coinParticle2;

    public GameObject rewardedVideoDlg, rewardedCoinParticle;
    public GameObject editProfilePen;
    public GameObject mainMenuRewardedVideoBtn, profileRewardedVideoBtn;
    public GameObject lblEnterRoomCodehere;

    /// <summary>
    /// Clears the bot flag and subscribes the five event handlers. OnDisable removes the same five
    /// and also stops every coroutine this component started.
    /// </summary>
    void OnEnable()
    {
        Config.botEnabled = false;
        EventHandler.AddListener(EEventID.EVENT_ON_DEMO_EVENT, CbDemoEvent);
        EventHandler.AddListener(EEventID.EVENT_ON_STOP_SEARCHING_ANIMATION, CbEventOnStopSearchAnimation);
        EventHandler.AddListener(EEventID.EVENT_ON_UPDATE_COINS_COUNT, CbEventOnUpdateCoinsCount);
        EventHandler.AddListener(EEventID.EVENT_ON_PRIVATE_DOES_NOT_EXISTS, CbEventOnPrivateRoomDoesNotExists);
        EventHandler.AddListener(EEventID.EVENT_ON_UPDATECOINS_ON_REWARDED_VIDEO_WATCHED, CbEventOnUpdateCoinsOnRewardedVideoWatched);
    }

    void OnDisable()
    {
        EventHandler.RemoveListener(EEventID.EVENT_ON_DEMO_EVENT, CbDemoEvent);
        EventHandler.RemoveListener(EEventID.EVENT_ON_STOP_SEARCHING_ANIMATION, CbEventOnStopSearchAnimation);
        EventHandler.RemoveListener(EEventID.EVENT_ON_UPDATE_COINS_COUNT , CbEventOnUpdateCoinsCount);
        EventHandler.RemoveListener(EEventID.EVENT_ON_PRIVATE_DOES_NOT_EXISTS , CbEventOnPrivateRoomDoesNotExists);
        EventHandler.RemoveListener(EEventID.EVENT_ON_UPDATECOINS_ON_REWARDED_VIDEO_WATCHED, CbEventOnUpdateCoinsOnRewardedVideoWatched);

        // Ends any countdown, wait, dot animation or particle watcher still running, so none of
        // them can touch the menu or load a scene after it is disabled.
        StopAllCoroutines();
    }

    /// <summary>
    /// Handler for the rewarded-video coin event. It shows the reward dialog and plays the coin
    /// effect.
    /// </summary>
    private void CbEventOnUpdateCoinsOnRewardedVideoWatched(object data)
    {
        InitRewardedCoinParticle();
    }

    void CbDemoEvent(object data)
    {
        
    }

    void CbEventOnPrivateRoomDoesNotExists(object data)
    {
        StopWaitingAnimation();
    }

    /// <summary>
    /// Reads the saved gold total once and writes the same text to all three coin labels.
    /// </summary>
    void CbEventOnUpdateCoinsCount(object data)
    {
        var totalCoins = PlayerPrefsManager.GetTotalGoldCoins();

        string coins = totalCoins.ToString();
        lblCoinsCount.text = coins;
        lblTotalCoins.text = coins;
        lblMulitplayerCoinsCount.text = coins;
    }

    /// <summary>
    /// Handler for a matched opponent. data must be a Photon Hashtable whose image key holds a
    /// string. In random multiplayer it first stops the countdown so the bot branch cannot run
    /// after a real match.
    /// </summary>
    void CbEventOnStopSearchAnimation(object data)
    {
        if (Config.currentGameMode == Core.GameMode.MULITPLAYER)
        {
            StopSearchingTimer();
        }

        ExitGames.Client.Photon.Hashtable h = (ExitGames.Client.Photon.Hashtable)data;
        string url = (string)h[Const.imgUrlKey];
        // Values of three or more characters are stored as an image address. Shorter values must
        // be digits naming a profile sprite; for example, "7" selects profileSprites[7]. int.Parse
        // throws FormatException on anything else.
        if (url.Length >= 3)
        {
            Debug.Log("It Is Actual Url");
            Globals.OpponentImgUrl = url;
        }
        else
        {
            // On the index branch the room names are cleared before play starts; the address
            // branch leaves them as they are.
            Globals.roomName = string.Empty;
            Globals.previousRoomName = string.Empty;

            int index = int.Parse(url);
            OpponetProfileImg.GetComponent<Image>().sprite = AssetsManager.instance.profileSprites[index];
            Globals.OpponentImgUrl = index.ToString();
            Debug.Log("Index : " + index);
        }
        // Opponent name and image are set before the scene changes. Random multiplayer plays the
        // coin animation first, which then loads gameplay; every other mode loads gameplay at
        // once.
        lblMulitplayerOpponentName.text = Config.opponentName;
        searchingPlayerAnimObj.GetComponent<Animator>().speed = 0;
        searchingPlayerAnimObj.SetActive(false);
        if (Config.currentGameMode == Core.GameMode.MULITPLAYER)
        {
            InitCoinCollectionAnimation();
        }
        else
        {
            SceneManager.LoadScene(Config.GAMEPLAY_SCENE);
        }
    }

    /// <summary>
    /// Shows the reward dialog. CountTo hides it again after the particle effect finishes.
    /// </summary>
    void InitRewardedCoinParticle()
    {
        rewardedVideoDlg.SetActive(true);
        StartCoroutine(CountTo());
    }

    /// <summary>
    /// Waits half a second, starts the coin sound and particles, and refreshes the coin labels from
    /// saved data. It then polls each fixed step until the particles stop, and closes the dialog
    /// 0.2 seconds later.
    /// </summary>
    IEnumerator CountTo()
    {
        yield return new WaitForSeconds(0.5f);
        SoundManager.instance.PlayCoinFlowSound();
        rewardedCoinParticle.GetComponent<ParticleSystem>().Play();

        int start = PlayerPrefsManager.GetTotalGoldCoins();
        string coins = start.ToString();

        lblCoinsCount.text = coins;
        lblTotalCoins.text = coins;
        lblMulitplayerCoinsCount.text = coins;



        while (rewardedCoinParticle.GetComponent<ParticleSystem>().isPlaying)
        {
            yield return new WaitForFixedUpdate();
        }
        yield return new WaitForSeconds(0.2f);
        rewardedVideoDlg.SetActive(false);
    }

    /// <summary>
    /// Shared last step for a real match and for a bot match. It swaps the search sound for the
    /// collection sound and starts both coin particle systems; CheckCoinAnimation loads gameplay
    /// when they finish.
    /// </summary>
    void InitCoinCollectionAnimation()
    {
        SoundManager.instance.StopPlayerSearchClip();
        coinParticle1.SetActive(true); coinParticle2.SetActive(true);
        SoundManager.instance.PlayCoinsCollectionCLip();
        coinParticle1.GetComponent<ParticleSystem>().Play();
        coinParticle2.GetComponent<ParticleSystem>().Play();
        StartCoroutine(CheckCoinAnimation());
    }

    /// <summary>
    /// Loads the scene only when neither particle system is still playing, so the coin effect is
    /// never cut short.
    /// </summary>
    IEnumerator CheckCoinAnimation()
    {
        while (coinParticle1.GetComponent<ParticleSystem>().isPlaying || coinParticle2.GetComponent<ParticleSystem>().isPlaying)
        {
            yield return new WaitForFixedUpdate();
        }
        SceneManager.LoadScene(Config.GAMEPLAY_SCENE);
    }

    /// <summary>
    /// Stops any earlier countdown before starting a new one, so two countdowns never run at once.
    /// </summary>
    void InitSearchingTimer()
    {
        if (searchingTimerCoroutine != null)
        {
            StopCoroutine(searchingTimerCoroutine);
        }
        searchingTimerCoroutine = StartSearchingTimer();
        StartCoroutine(searchingTimerCoroutine);
    }

    /// <summary>
    /// Counts down from 45 once per second. The second at which to give up is drawn from 29 to 32,
    /// because Unity's integer Random.Range excludes its upper bound. That value always lies inside
    /// the countdown, so the bot branch always runs unless StopSearchingTimer ends this coroutine
    /// first.
    /// </summary>
    IEnumerator StartSearchingTimer()
    {
        searchingPlayerAnimObj.SetActive(true);
        searchingPlayerAnimObj.GetComponent<Animator>().speed = 1;
        SoundManager.instance.PlayPlayerSearchingClip();
        bool botReq = true;
        int seconds = 45;
        int randNumber = Random.Range(29, 33);

        // Trace with randNumber 30: the label shows 00:45 through 00:30, one value per second. At
        // 30, 15 seconds in, the room is left and botReq is cleared; after one more second the
        // loop exits and the bot is set up.
        while (botReq && seconds >= 1)
        {
            lblSearchingTimer.text = "00:" + LeadingZero(seconds);
            if (randNumber == seconds)
            {
                botReq = false;
                // The room is left before the bot match starts, so a real player can no longer
                // join this search.
                NetworkManager.instance.LeaveRoom();
            }
            seconds--;
            yield return new WaitForSeconds(1);
        }

        if (!botReq) // Need Bot 
        {
            // Profile index is drawn from 1 to Count-1, so sprite 0 is never given to a bot. The
            // bot name may be any entry in BotNames.
            int randomProfileIndex = Random.Range(1, AssetsManager.instance.profileSprites.Count);
            int randomIndex = Random.Range(0, Const.BotNames.Length);
            Config.opponentName = Const.BotNames[randomIndex];
            OpponetProfileImg.GetComponent<Image>().sprite = AssetsManager.instance.profileSprites[randomProfileIndex];
            searchingPlayerAnimObj.GetComponent<Animator>().speed = 0;
            searchingPlayerAnimObj.SetActive(false);
            // Stored as index text, the same form the opponent event handler writes for sprite
            // avatars.
            Globals.OpponentImgUrl = randomProfileIndex.ToString();
            Debug.Log("First Url : " + randomProfileIndex);
            Debug.Log("img Url : " + Globals.OpponentImgUrl);
            lblMulitplayerOpponentName.text = Config.opponentName;
            Config.currentGameMode = Core.GameMode.MULTIPLAYER_WITH_BOT;
            // Bot matches cost 100 coins, the same amount OnMultiPlayerBtnClick requires before it
            // opens the online dialog.
            NetworkManager.instance.playfabLoginObj.SubstractVirtualCurrency(100);
            Config.currentPlayerTurn = Core.PlayerID.RED;
            Config.currentPlayerMode = Core.PlayerMode.TWO_PLAYER;
            InitCoinCollectionAnimation();
        }
    }

    /// <summary>
    /// Pads to two digits, so 7 becomes "07" while 45 stays "45".
    /// </summary>
    string LeadingZero(int n)
    {
        return n.ToString().PadLeft(2, '0');
    }

    /// <summary>
    /// Stopping the countdown here prevents the bot branch from running after a real opponent is
    /// found.
    /// </summary>
    void StopSearchingTimer()
    {
        if (searchingTimerCoroutine != null)
        {
            StopCoroutine(searchingTimerCoroutine);
        }
    }

    /// <summary>
    /// Replaces any running dot animation with a fresh one that starts at one dot.
    /// </summary>
    void InitWaitingForOpponentAnimation()
    {
        Debug.Log("InitWaitingForOpponentAnimation");
        if (waitingAnimCoroutine != null)
        {
            StopCoroutine(waitingAnimCoroutine);
        }
        waitingAnimCoroutine = StartWaitingAnimation();
        StartCoroutine(waitingAnimCoroutine);
    }

    /// <summary>
    /// Cycles the label through one, two and three dots every 0.3 seconds; i goes back to 0 after
    /// three, so a full cycle takes 0.9 seconds. It runs until stopped.
    /// </summary>
    IEnumerator StartWaitingAnimation()
    {
        Debug.Log("StartWaitingAnimation");
        lblWaitingForOpponent.SetActive(true);

        int i = 0;
        while (true)
        {
            i++;
            if (lblWaitingForOpponent != null)
            {
                if (i == 1)
                {
                    lblWaitingForOpponent.GetComponent<TextMeshProUGUI>().text = "Waiting for opponent .";
                }
                else if (i == 2)
                {
                    lblWaitingForOpponent.GetComponent<TextMeshProUGUI>().text = "Waiting for opponent . .";
                }
                else if (i == 3)
                {
                    i = 0;
                    lblWaitingForOpponent.GetComponent<TextMeshProUGUI>().text = "Waiting for opponent . . .";
                }
            }
            yield return new WaitForSeconds(0.3f);
        }

    }

    /// <summary>
    /// Hides the label and stops the dots, but only if an animation has been started at least once.
    /// </summary>
    void StopWaitingAnimation()
    {
        if (waitingAnimCoroutine != null)
        {
            lblWaitingForOpponent.SetActive(false);
            StopCoroutine(waitingAnimCoroutine);
        }
    }

    /// <summary>
    /// Stops any earlier wait and resets the spinner animation, which is the second child of
    /// progressCircleObj, before starting a new 15-second wait.
    /// </summary>
    void InitWaitingForInternetTimer()
    {
        if (waitForInternetCoroutine != null)
        {
            StopCoroutine(waitForInternetCoroutine);
        }
        Animation anim = progressCircleObj.transform.GetChild(1).GetComponent<Animation>();
        anim.Stop();
        waitForInternetCoroutine = StartWaitForInternetTimer();
        StartCoroutine(waitForInternetCoroutine);
    }

    /// <summary>
    /// Polls once per second for up to 15 seconds. Once a Photon connection is seen, seconds is set
    /// to 0 and the loop ends after that tick's one-second wait.
    /// </summary>
    IEnumerator StartWaitForInternetTimer()
    {
        bool hasInternet = false;

        bool connectToPhotonCalled = false;

        Animation anim = progressCircleObj.transform.GetChild(1).GetComponent<Animation>();
        anim.Play();

        int seconds = 15;
        while (seconds >= 1)
        {
            // Fires on the eleventh tick, after ten seconds without a connection.
            if (seconds == 5)
            {
                ToastManager.instance.ShowToast("Please check your internet connection!");
            }
            if (Globals.IsConnectedToPhoton)
            {
                hasInternet = true;
                seconds = 0;
            }
            // The login retry is started at most once per wait, on the first tick that has
            // internet access.
            if (NetworkManager.instance.playfabLoginObj.IsInternetAvailable() && connectToPhotonCalled == false)
            {
                connectToPhotonCalled = true;
                NetworkManager.instance.playfabLoginObj.ReLoginOnInternetDisconnection();
            }
            yield return new WaitForSeconds(1f);
            seconds--;
        }

        // Hides the spinner and button masks whatever the outcome.
        anim.Stop();
        StopWaitForInternetTimer();

        if (hasInternet)
        {
            // With a connection, the multiplayer button opens its dialog only when there are at
            // least 100 coins. With fewer coins nothing more is shown, since this branch has no
            // toast.
            if (btnType == BtnType.MultiplayerBtn && PlayerPrefsManager.GetTotalGoldCoins() >= 100)
            {
                ShowMultiplayerInfoDlg();
            }
            else if (btnType == BtnType.PlayWithFriendsBtn)
            {
                ShowPlaywithFriendsUi();
            }
        }
        else
        {
            toast.GetComponent<ToastMessage>().showToastOnUiThread("No Internet Connection");
        }
    }

    void StopWaitForInternetTimer()
    {
        progressCircleObj.SetActive(false);
        ToggleBtnMask(false);
        if (waitForInternetCoroutine != null)
        {
            StopCoroutine(waitForInternetCoroutine);
        }
    }

    /// <summary>
    /// Applies the saved volumes. A value of exactly 1 means on and shows sprite 0; any other value
    /// means off and shows sprite 1.
    /// </summary>
    void InitSoundBtns()
    {
        if (PlayerPrefsManager.GetMusicVolume() == 1)
        {
            btnMusicImg.sprite = btnMusicSprites[0];
            SoundManager.instance.PlayBgMusic();
        }
        else
        {
            btnMusicImg.sprite = btnMusicSprites[1];
            SoundManager.instance.PauseBgMusic();
        }

        if (PlayerPrefsManager.GetSoundVolume() == 1)
        {
            btnSoundImg.sprite = btnSoundSprites[0];
            SoundManager.isSoundOn = true; // Sound on/off
        }
        else
        {
            btnSoundImg.sprite = btnSoundSprites[1];
            SoundManager.isSoundOn = false; // Sound on/off
        }
    }

    /// <summary>
    /// Hides the banner now, or polls for the ad object if it does not exist yet. It then resets
    /// turn, mode and player count to their defaults and wires the player-count and bot toggles.
    /// </summary>
    void Start()
    {
        if (AdObject.instance != null)
        {
            AdObject.instance.HideBannerAd();
        }
        else
        {
            StartCoroutine(HideBannerAds());
        }
        InitSoundBtns();
        Config.currentPlayerTurn = Core.PlayerID.RED;
        Config.currentGameMode = Core.GameMode.SINGLE_PLAYER;

        Config.currentPlayerMode = Core.PlayerMode.TWO_PLAYER;
        // The listeners capture each toggle's GameObject and call GetComponent again every time
        // the value changes.
        twoPlayerToggleObj.GetComponent<Toggle>().onValueChanged.AddListener(delegate {
            TwoPlayerToggleValChanged(twoPlayerToggleObj.GetComponent<Toggle>());
        });
        threePlayerToggleObj.GetComponent<Toggle>().onValueChanged.AddListener(delegate {
            ThreePlayerToggleValChanged(threePlayerToggleObj.GetComponent<Toggle>());
        });
        fourPlayerToggleObj.GetComponent<Toggle>().onValueChanged.AddListener(delegate {
            FourPlayerToggleValChanged(fourPlayerToggleObj.GetComponent<Toggle>());
        });

        twoPlayerToogleBotObj.GetComponent<Toggle>().onValueChanged.AddListener(delegate {
            TwoPlayerToggleBotChanged(twoPlayerToogleBotObj.GetComponent<Toggle>());
        });
        threePlayerToogleBotObj.GetComponent<Toggle>().onValueChanged.AddListener(delegate {
            ThreePlayerToggleBotChanged(threePlayerToogleBotObj.GetComponent<Toggle>());
        });
        fourPlayerToogleBotObj.GetComponent<Toggle>().onValueChanged.AddListener(delegate {
            FourPlayerToggleBotChanged(fourPlayerToogleBotObj.GetComponent<Toggle>());
        });

        // Fills the local-player name fields, the player name and avatar, and the coin labels
        // before ShowNewUserUi. That way the profile editor opens with the saved name already in
        // place.
        InitSinglePlayerUi();
        InitPlayerName();
        InitPlayerImg();

        InitCoinsCount();
        ShowNewUserUi();
    }

    /// <summary>
    /// Clears the flag before opening the editor, so a new user sees it only once. OnSelect(null)
    /// puts the name field into the selected state.
    /// </summary>
    void ShowNewUserUi()
    {
        if (Config.isNewUser)
        {
            Config.isNewUser = false;
            EditProfileUi.SetActive(true);
            EditProfileUi.GetComponentInChildren<TMP_InputField>().OnSelect(null);
        }
    }

    void InitCoinsCount()
    {
        var coins = PlayerPrefsManager.GetTotalGoldCoins();
        string coinStr = coins.ToString();
        lblCoinsCount.text = coinStr;
        lblMulitplayerCoinsCount.text = coinStr;

        lblTotalCoins.text = coinStr;
    }

    void InitPlayerName()
    {
        string playerName = PlayerPrefsManager.GetPlayerName();
        Config.PlayerName = playerName;
        lblPlayerName.text = playerName;
        lblPlayerStatsPlayerName.text = playerName;
        playerNameInputField.text = playerName;
    }

    /// <summary>
    /// Uses the same rule as the opponent handler: three or more characters are an address and
    /// leave the sprites unchanged, while shorter digit strings index profileSprites. A saved value
    /// that is empty or not numeric makes int.Parse throw.
    /// </summary>
    void InitPlayerImg()
    {
        string url = PlayerPrefsManager.GetPlayerImgUrl();
        if (url.Length >= 3)
        {
            Debug.Log("It Is Complete URl");
        }
        else
        {
            int urlIndex = int.Parse(url);
            mainmenuPlayerProfileImg.GetComponent<Image>().sprite = AssetsManager.instance.profileSprites[urlIndex];
            editProfileImg.GetComponent<Image>().sprite = AssetsManager.instance.profileSprites[urlIndex];
            playerStatsProfileImg.GetComponent<Image>().sprite = AssetsManager.instance.profileSprites[urlIndex];
            mulitplayerPlayerImg.GetComponent<Image>().sprite = AssetsManager.instance.profileSprites[urlIndex];
        }
    }

    /// <summary>
    /// Waits 2 seconds, then checks every 2 seconds until the ad object exists, and hides its
    /// banner.
    /// </summary>
    IEnumerator HideBannerAds()
    {
        yield return new WaitForSeconds(2);
        while (AdObject.instance == null)
        {
            yield return new WaitForSeconds(2);
        }

        if (AdObject.instance != null)
        {
            AdObject.instance.HideBannerAd();
        }

    }

    /// <summary>
    /// Marks the two-player panel as current, so the first player-count toggle change hides it.
    /// </summary>
    void InitSinglePlayerUi()
    {
        currentSinglePlayerUi = TwoPlayerUi;
        InitPlayerNames();
    }

    void InitPlayerNames()
    {
        InitTwoPlayerNames();
        InitThreePlayerNames();
        InitFourPlayerNames();
    }

    /// <summary>
    /// Each count loads its own saved names, and the field lists are indexed by seat. The lists
    /// must have at least two, three and four entries respectively.
    /// </summary>
    void InitTwoPlayerNames()
    {
        string player1 = PlayerPrefsManager.GetTwoPlayer1Name();
        string player2 = PlayerPrefsManager.GetTwoPlayer2Name();

        twoPlayerInputFields[0].text = player1;
        twoPlayerInputFields[1].text = player2;
    }

    void InitThreePlayerNames()
    {
        string player1 = PlayerPrefsManager.GetThreePlayer1Name();
        string player2 = PlayerPrefsManager.GetThreePlayer2Name();
        string player3 = PlayerPrefsManager.GetThreePlayer3Name();

        threePlayerInputFields[0].text = player1;
        threePlayerInputFields[1].text = player2;
        threePlayerInputFields[2].text = player3;
    }

    void InitFourPlayerNames()
    {
        string player1 = PlayerPrefsManager.GetFourPlayer1Name();
        string player2 = PlayerPrefsManager.GetFourPlayer2Name();
        string player3 = PlayerPrefsManager.GetFourPlayer3Name();
        string player4 = PlayerPrefsManager.GetFourPlayer4Name();

        fourPlayerInputFields[0].text = player1;
        fourPlayerInputFields[1].text = player2;
        fourPlayerInputFields[2].text = player3;
        fourPlayerInputFields[3].text = player4;
    }

    #region Ui Handling Methods

    /// <summary>
    /// Sets single-player mode with two players and red to move, then loads the gameplay scene by
    /// its literal name.
    /// </summary>
    public void OnSinglePlayerBtnClick()
    {
        SoundManager.instance.PlayBtnClickSound();
        StartCoroutine(FirebaseEvents.FirebaseLoggingRoutine(FirebaseEvents.FirebaseLogType.SinglePlayerMode));
        if (currentEnabledUi != null)
        {
            currentEnabledUi.SetActive(false);
        }
        currentEnabledUi = SinglePlayerUi;
        Config.currentGameMode = Core.GameMode.SINGLE_PLAYER;
        Config.currentPlayerMode = Core.PlayerMode.TWO_PLAYER;
        Config.currentPlayerTurn = Core.PlayerID.RED;
        SceneManager.LoadScene("GameplayScene");
    }

    public void OnLocalPlayerBtnClick()
    {
        SoundManager.instance.PlayBtnClickSound();
        if (currentEnabledUi != null)
        {
            currentEnabledUi.SetActive(false);
        }
        currentEnabledUi = LocalPlayerUi;
        Config.currentGameMode = Core.GameMode.LOCAL_PLAYER;
        LocalPlayerUi.SetActive(true);
    }

    /// <summary>
    /// With internet and a Photon connection, the info dialog opens only when at least 100 coins
    /// are held. Otherwise the online buttons are masked and the wait coroutine decides what to
    /// open.
    /// </summary>
    public void OnMultiPlayerBtnClick()
    {
        SoundManager.instance.PlayBtnClickSound();

        btnType = BtnType.MultiplayerBtn;
        if (NetworkManager.instance.playfabLoginObj.IsInternetAvailable() && Globals.IsConnectedToPhoton)
        {
            if (PlayerPrefsManager.GetTotalGoldCoins() >= 100)
            {
                ShowMultiplayerInfoDlg();
            }
            else
            {
                ToastManager.instance.ShowToast("Insufficient coins, Watch rewarded video to get coins!");
            }
        }
        else
        {
            ToggleBtnMask(true);
            InitWaitingForInternetTimer();
            progressCircleObj.transform.localPosition = mulitplayerBtnPosition;
            progressCircleObj.SetActive(true);
        }
    }

    /// <summary>
    /// When offline, the play button is disabled; ShowMultiplayerInfoDlg turns it back on the next
    /// time the dialog opens.
    /// </summary>
    public void OnMultiPlayerPlayBtnClick()
    {
        SoundManager.instance.PlayBtnClickSound();

        if (NetworkManager.instance.playfabLoginObj.IsInternetAvailable() && Globals.IsConnectedToPhoton)
        {
            SearchForRandomMulitplayer();
        }
        else
        {
            multiplayerPlayBtn.GetComponent<Button>().interactable = false;
            ToastManager.instance.ShowToast("No internet connection");
        }
    }

    /// <summary>
    /// Leaves any room left over from an earlier attempt before the dialog is shown.
    /// </summary>
    void ShowMultiplayerInfoDlg()
    {
        if (PhotonNetwork.inRoom)
        {
            NetworkManager.instance.LeaveRoom();
        }
        MultiplayerInfoUi.SetActive(true);
        multiplayerPlayBtn.GetComponent<Button>().interactable = true;
    }

    /// <summary>
    /// Resets the per-match counters and room names, switches to the searching panel and starts the
    /// countdown. A coroutine joins a random room once the lobby is reached.
    /// </summary>
    void SearchForRandomMulitplayer()
    {
        Globals.IsMulitplayerGameCompleted = false;
        Globals.turnSkipCount = 0;
        Globals.opponentSkipTurnCount = 0;
        if (currentEnabledUi != null)
        {
            currentEnabledUi.SetActive(false);
        }
        currentEnabledUi = MulitplayerUi;
        Config.currentGameMode = Core.GameMode.MULITPLAYER;
        Config.currentPlayerMode = Core.PlayerMode.TWO_PLAYER;
        MulitplayerUi.SetActive(true);
        InitSearchingTimer();
        Globals.roomName = string.Empty;
        Globals.previousRoomName = string.Empty;
        StartCoroutine(CheckForPlayerConnectionStatus());
    }

    /// <summary>
    /// Checks once per second until the client state is JoinedLobby, so the join request is only
    /// sent from the lobby.
    /// </summary>
    IEnumerator CheckForPlayerConnectionStatus()
    {
        while (PhotonNetwork.connectionStateDetailed != ClientState.JoinedLobby)
        {
            yield return new WaitForSeconds(1f);
        }

        NetworkManager.instance.JoinRapidGameRoom();
    }

    /// <summary>
    /// Covers both online buttons while an internet wait is running; StopWaitForInternetTimer
    /// removes the covers.
    /// </summary>
    void ToggleBtnMask(bool flag)
    {
        mulitplayerBtnMask.SetActive(flag);
        playWithFriendsMask.SetActive(flag);
    }

    public void OnPlayWithFriendsBtnClick()
    {
        SoundManager.instance.PlayBtnClickSound();
        lblWaitingForOpponent.SetActive(false);
        btnType = BtnType.PlayWithFriendsBtn;
        if (NetworkManager.instance.playfabLoginObj.IsInternetAvailable() && Globals.IsConnectedToPhoton)
        {
            ShowPlaywithFriendsUi();
        }
        else
        {
            ToggleBtnMask(true);
            InitWaitingForInternetTimer();
            progressCircleObj.transform.localPosition = playWithFriendsBtnPosition;
            progressCircleObj.SetActive(true);
        }
    }

    /// <summary>
    /// Leaves any open room and returns the friends panel to its create-or-join choice. It then
    /// resets the match counters and room names and sets the play-with-friends mode before showing
    /// the panel.
    /// </summary>
    void ShowPlaywithFriendsUi()
    {
        if (PhotonNetwork.inRoom)
        {
            NetworkManager.instance.LeaveRoom();
        }
        ResetPlaywithFriendsUi();
        Globals.IsMulitplayerGameCompleted = false;
        Globals.turnSkipCount = 0;
        Globals.opponentSkipTurnCount = 0;
        if (currentEnabledUi != null)
        {
            currentEnabledUi.SetActive(false);
        }
        currentEnabledUi = PlayerWithFriendsUi;
        Config.currentGameMode = Core.GameMode.PLAY_WITH_FRIENDS;
        Config.currentPlayerMode = Core.PlayerMode.TWO_PLAYER;
        Globals.roomName = string.Empty;
        Globals.previousRoomName = string.Empty;
        PlayerWithFriendsUi.SetActive(true);
    }

    void ResetPlaywithFriendsUi()
    {
        createOrJoinRoomUi.SetActive(true);
        createRoomUi.SetActive(false);
        joinRoomUi.SetActive(false);
        roomCodeInputField.text = string.Empty;
    }

    #region Two player
    /// <summary>
    /// The handler ignores change.isOn, so it runs whenever this toggle's value changes, in either
    /// direction.
    /// </summary>
    void TwoPlayerToggleValChanged(Toggle change)
    {
        SoundManager.instance.PlayCheckBoxClip();
        Config.currentPlayerMode = Core.PlayerMode.TWO_PLAYER;
        if (currentSinglePlayerUi != null)
        {
            currentSinglePlayerUi.SetActive(false);
        }
        currentSinglePlayerUi = TwoPlayerUi;
        // Setting isOn to false fires the bot toggle's own handler if it was on, which restores
        // the saved second name; the bot flag is then cleared here as well.
        twoPlayerToogleBotObj.GetComponent<Toggle>().isOn = false;
        Config.botEnabled = false;
        TwoPlayerUi.SetActive(true);
    }

    void ThreePlayerToggleValChanged(Toggle change)
    {
        SoundManager.instance.PlayCheckBoxClip();
        Debug.Log("ThreePlayerToggleValChanged");
        Config.currentPlayerMode = Core.PlayerMode.THREE_PLAYER;
        if (currentSinglePlayerUi != null)
        {
            currentSinglePlayerUi.SetActive(false);
        }
        currentSinglePlayerUi = ThreePlayerUi;
        threePlayerToogleBotObj.GetComponent<Toggle>().isOn = false;
        Config.botEnabled = false;
        ThreePlayerUi.SetActive(true);
    }

    void FourPlayerToggleValChanged(Toggle change)
    {
        SoundManager.instance.PlayCheckBoxClip();
        Config.currentPlayerMode = Core.PlayerMode.FOUR_PLAYER;
        if (currentSinglePlayerUi != null)
        {
            currentSinglePlayerUi.SetActive(false);
        }
        currentSinglePlayerUi = FourPlayerUi;
        fourPlayerToogleBotObj.GetComponent<Toggle>().isOn = false;
        Config.botEnabled = false;
        FourPlayerUi.SetActive(true);
    }

    /// <summary>
    /// Only the last seat can be a bot: seat 2 of 2 here, seat 3 of 3 and seat 4 of 4 in the
    /// handlers below. Turning the bot off brings back the name saved for that seat.
    /// </summary>
    void TwoPlayerToggleBotChanged(Toggle change)
    {
        SoundManager.instance.PlayCheckBoxClip();
        bool isOn = change.isOn;

        if (isOn)
        {
            twoPlayerInputFields[1].text = "Droid";
            twoPlayerInputFields[1].interactable = false;
            Config.botEnabled = true;
        }
        else
        {
            twoPlayerInputFields[1].interactable = true;
            twoPlayerInputFields[1].text = PlayerPrefsManager.GetTwoPlayer2Name();
            Config.botEnabled = false;
        }
    }

    void ThreePlayerToggleBotChanged(Toggle change)
    {
        SoundManager.instance.PlayCheckBoxClip();
        bool isOn = change.isOn;

        if (isOn)
        {
            threePlayerInputFields[2].text = "Droid";
            threePlayerInputFields[2].interactable = false;
            Config.botEnabled = true;
        }
        else
        {
            threePlayerInputFields[2].interactable = true;
            threePlayerInputFields[2].text = PlayerPrefsManager.GetThreePlayer3Name();
            Config.botEnabled = false;
        }
    }

    void FourPlayerToggleBotChanged(Toggle change)
    {
        SoundManager.instance.PlayCheckBoxClip();
        bool isOn = change.isOn;

        if (isOn)
        {
            fourPlayerInputFields[3].interactable = false;
            fourPlayerInputFields[3].text = "Droid";
            Config.botEnabled = true;
        }
        else
        {
            fourPlayerInputFields[3].interactable = true;
            fourPlayerInputFields[3].text = PlayerPrefsManager.GetFourPlayer4Name();
            Config.botEnabled = false;
        }
    }
    #endregion

    /// <summary>
    /// Relies on currentEnabledUi being set, which OnLocalPlayerBtnClick does before this panel can
    /// be shown.
    /// </summary>
    public void OnLocalPlayerBackBtnClick()
    {
        SoundManager.instance.PlayBtnClickSound();
        currentEnabledUi.SetActive(false);
    }

    /// <summary>
    /// Logs one of six event types, chosen from the player count and the bot flag, then loads the
    /// gameplay scene. The Config values set by the toggles carry the choice into that scene.
    /// </summary>
    public void OnLocalPlayerPlayBtnClick()
    {
        SoundManager.instance.PlayBtnClickSound();
        if (Config.currentPlayerMode == Core.PlayerMode.TWO_PLAYER)
        {
            if (Config.botEnabled)
            {
                StartCoroutine(FirebaseEvents.FirebaseLoggingRoutine(FirebaseEvents.FirebaseLogType.Two_Player_Droid));
            }
            else
            {
                StartCoroutine(FirebaseEvents.FirebaseLoggingRoutine(FirebaseEvents.FirebaseLogType.Two_Player));
            }
        }
        else if (Config.currentPlayerMode == Core.PlayerMode.THREE_PLAYER)
        {
            if (Config.botEnabled)
            {
                StartCoroutine(FirebaseEvents.FirebaseLoggingRoutine(FirebaseEvents.FirebaseLogType.Three_Player_Droid));
            }
            else
            {
                StartCoroutine(FirebaseEvents.FirebaseLoggingRoutine(FirebaseEvents.FirebaseLogType.Three_Player));
            }
        }
        else if (Config.currentPlayerMode == Core.PlayerMode.FOUR_PLAYER)
        {
            if (Config.botEnabled)
            {
                StartCoroutine(FirebaseEvents.FirebaseLoggingRoutine(FirebaseEvents.FirebaseLogType.Four_Player_Droid));
            }
            else
            {
                StartCoroutine(FirebaseEvents.FirebaseLoggingRoutine(FirebaseEvents.FirebaseLogType.Four_Player));
            }
        }

        SceneManager.LoadScene("GameplayScene");
    }

    /// <summary>
    /// Each handler saves one seat's name as it is typed, so InitPlayerNames restores it on the
    /// next start.
    /// </summary>
    public void TwoplayerPlayer1NameChanged(string nameChanged)
    {
        PlayerPrefsManager.SetTwoPlayer1Name(nameChanged);
    }

    public void TwoplayerPlayer2NameChanged(string nameChanged)
    {
        PlayerPrefsManager.SetTwoPlayer2Name(nameChanged);
    }

    public void ThreeplayerPlayer1NameChanged(string nameChanged)
    {
        PlayerPrefsManager.SetThreePlayer1Name(nameChanged);
    }

    public void ThreeplayerPlayer2NameChanged(string nameChanged)
    {
        PlayerPrefsManager.SetThreePlayer2Name(nameChanged);
    }

    public void ThreeplayerPlayer3NameChanged(string nameChanged)
    {
        PlayerPrefsManager.SetThreePlayer3Name(nameChanged);
    }

    public void FourplayerPlayer1NameChanged(string nameChanged)
    {
        PlayerPrefsManager.SetFourPlayer1Name(nameChanged);
    }

    public void FourplayerPlayer2NameChanged(string nameChanged)
    {
        PlayerPrefsManager.SetFourPlayer2Name(nameChanged);
    }

    public void FourplayerPlayer3NameChanged(string nameChanged)
    {
        PlayerPrefsManager.SetFourPlayer3Name(nameChanged);
    }

    public void FourplayerPlayer4NameChanged(string nameChanged)
    {
        PlayerPrefsManager.SetFourPlayer4Name(nameChanged);
    }


    public void JoinRandomRoom()
    {
        NetworkManager.instance.JoinRapidGameRoom();
    }

    public void OnBtnClickInfoPannel()
    {
        SoundManager.instance.PlayBtnClickSound();
        infoPanel.SetActive(true);
    }

	public void OnInfoPanelCloseBtnClick()
	{
        SoundManager.instance.PlayBtnClickSound();
        infoPanel.SetActive(false);
	}

    public void ShowQuitDlg()
    {
        SoundManager.instance.PlayBtnClickSound();
        quitDlg.SetActive(true);
    }

    public void OnQuitGameButtonClick()
    {
        SoundManager.instance.PlayBtnClickSound();
        Application.Quit();
    }

    public void OnBtnRateUsClick()
    {
        SoundManager.instance.PlayBtnClickSound();
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.examplegames.ludosaga");
    }

    public void OnCloseQuitDlg()
    {
        SoundManager.instance.PlayBtnClickSound();
        quitDlg.SetActive(false);
    }

    public void OnMoreGamesBtnClick()
    {
        SoundManager.instance.PlayBtnClickSound();
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Games");
    }

    public void OnSettingBtnClick()
    {
        settingUi.SetActive(true);
    }

    public void OnSettingClosebtnClick()
    {
        settingUi.SetActive(false);
    }

    public void OnGameAdBtnClick(string packageName)
    {
        SoundManager.instance.PlayBtnClickSound();
        StartCoroutine(FirebaseEvents.FirebaseLoggingRoutine(FirebaseEvents.FirebaseLogType.MoreGames));
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + packageName);
    }

    /// <summary>
    /// Flips the saved sound volume between 1 and 0 and updates the icon and the global sound flag
    /// to match.
    /// </summary>
    public void OnSoundBtnClick()
    {
        SoundManager.instance.PlayBtnClickSound();
        if (PlayerPrefsManager.GetSoundVolume() == 1)
        {
            PlayerPrefsManager.SetSoundVolume(0);
            btnSoundImg.sprite = btnSoundSprites[1];
            SoundManager.isSoundOn = false; // Sound on/off
        }
        else
        {
            PlayerPrefsManager.SetSoundVolume(1);
            btnSoundImg.sprite = btnSoundSprites[0];
            SoundManager.isSoundOn = true; // Sound on/off
        }

    }

    /// <summary>
    /// Flips the music volume. The click sound plays only when music is being turned back on.
    /// </summary>
    public void OnMusicBtnClick()
    {

        if (PlayerPrefsManager.GetMusicVolume() == 1)
        {
            PlayerPrefsManager.SetMusicVolume(0);
            btnMusicImg.sprite = btnMusicSprites[1];
            SoundManager.instance.PauseBgMusic();
        }
        else
        {
            SoundManager.instance.PlayBtnClickSound();
            PlayerPrefsManager.SetMusicVolume(1);
            btnMusicImg.sprite = btnMusicSprites[0];
            SoundManager.instance.PlayBgMusic();
        }

    }
    #endregion

    #region main Ui Public Cbs
    /// <summary>
    /// Unity's integer Random.Range excludes the upper bound, so codes run from 1000 to 9998 and
    /// always have four digits.
    /// </summary>
    private string CreateARandomRoomName()
    {
        return Random.Range(1000, 9999).ToString();
    }

    /// <summary>
    /// Builds an Android plain-text send intent with a subject and a message containing
    /// Config.RoomCode, then starts it from Unity's current activity. It uses the Android Java
    /// bridge, so it only works on Android.
    /// </summary>
    public void ShareRoomCode()
    {
        string shareSubject = "Ludo Saga";
        string shareMessage = "I want to play Ludo Saga with you! Please install from" +
            "\nhttps://play.google.com/store/apps/details?id=com.examplegames.ludosaga" +
            "\nStart game and go to Private Online Multiplayer mode and enter Room name \"" + Config.RoomCode + "\". Believe me this is awesome game!";

        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");

        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), shareSubject);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), shareMessage);

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", intentObject);
    }

    /// <summary>
    /// Clears the code first, so a failed attempt leaves no stale code. On success it leaves any
    /// room, stores and shows a new code, and opens the create panel. It then starts the dot
    /// animation and a coroutine that creates the room.
    /// </summary>
    public void OnCreateRoomBtnClick()
    {
        SoundManager.instance.PlayBtnClickSound();
        Config.RoomCode = string.Empty;
        if (NetworkManager.instance.playfabLoginObj.IsInternetAvailable() && Globals.IsConnectedToPhoton)
        {
            if (PhotonNetwork.inRoom)
            {
                NetworkManager.instance.LeaveRoom();
            }
            string roomName = CreateARandomRoomName();
            Config.RoomCode = roomName;
            LblRoomCode.text = roomName;
            createOrJoinRoomUi.SetActive(false);
            joinRoomUi.SetActive(false);
            createRoomUi.SetActive(true);
            StartCoroutine(CheckIsPlayerInRoom(roomName));
            InitWaitingForOpponentAnimation();
        }
        else
        {
            ToastManager.instance.ShowToast("No internet connection");
        }
    }

    /// <summary>
    /// Waits in one-second steps for the lobby state before creating the private room with the
    /// given code.
    /// </summary>
    IEnumerator CheckIsPlayerInRoom(string roomName)
    {
        while (PhotonNetwork.connectionStateDetailed != ClientState.JoinedLobby)
        {
            yield return new WaitForSeconds(1f);
        }
        NetworkManager.instance.CreatePrivateRoom(roomName);
    }

    /// <summary>
    /// Clears any earlier code and shows the entry hint before opening the join panel.
    /// </summary>
    public void OnJoinRoomBtnClick()
    {
        SoundManager.instance.PlayBtnClickSound();
        if (NetworkManager.instance.playfabLoginObj.IsInternetAvailable() && Globals.IsConnectedToPhoton)
        {
            Config.RoomCode = string.Empty;
            lblEnterRoomCodehere.SetActive(true);
            if (PhotonNetwork.inRoom)
            {
                NetworkManager.instance.LeaveRoom();
            }
            createOrJoinRoomUi.SetActive(false);
            createRoomUi.SetActive(false);
            joinRoomUi.SetActive(true);
        }
        else
        {
            ToastManager.instance.ShowToast("No internet connection");
        }
    }

    /// <summary>
    /// Sends the current code straight to room creation, without waiting for the lobby or playing a
    /// click sound.
    /// </summary>
    public void OnPlayerJoinRoomBtnClick()
    {
        if (NetworkManager.instance.playfabLoginObj.IsInternetAvailable() && Globals.IsConnectedToPhoton)
        {
            NetworkManager.instance.CreatePrivateRoom(Config.RoomCode);
        }
        else
        {
            ToastManager.instance.ShowToast("No internet connection");
        }
    }

    /// <summary>
    /// An empty code asks for one and a code of three characters or fewer is rejected. For example,
    /// "123" is refused while "1234" is accepted, so every generated four-digit code passes. A
    /// valid code starts the dot animation and a join request.
    /// </summary>
    public void OnOpponetJoinRoomBtnClick()
    {
        SoundManager.instance.PlayBtnClickSound();
        if (Config.RoomCode == string.Empty)
        {
            ToastManager.instance.ShowToast("Please, enter private room code!");
        }
        else if (Config.RoomCode.Length <= 3)
        {
            ToastManager.instance.ShowToast("Invalid private room code!");
        }
        else
        {
            InitWaitingForOpponentAnimation();
            NetworkManager.instance.JoinPrivateRoom(Config.RoomCode);
        }
    }

    public void OnPWFUiBackbtnClick()
    {
        SoundManager.instance.PlayBtnClickSound();
        PlayerWithFriendsUi.SetActive(false);
    }

    public void OnCreateRoomBackBtnClick()
    {
        SoundManager.instance.PlayBtnClickSound();
        multiplayerExitDlg.SetActive(true);
    }

    public void OnJoinRoomBackBtnClick()
    {
        SoundManager.instance.PlayBtnClickSound();
        multiplayerExitDlg.SetActive(true);
    }

    /// <summary>
    /// Puts the friends panels back to the create-or-join choice, closes the dialog and leaves any
    /// room.
    /// </summary>
    public void OnExitMultiplayerYesBtnClick()
    {
        SoundManager.instance.PlayBtnClickSound();
        joinRoomUi.SetActive(false);
        createRoomUi.SetActive(false);
        PlayerWithFriendsUi.SetActive(false);
        multiplayerExitDlg.SetActive(false);
        createOrJoinRoomUi.SetActive(true);
        if (PhotonNetwork.inRoom)
        {
            NetworkManager.instance.LeaveRoom();
        }
    }

    public void OnExitMultiplayerNoBtnClick()
    {
        SoundManager.instance.PlayBtnClickSound();
        multiplayerExitDlg.SetActive(false);
    }

    /// <summary>
    /// Stores every edit as the room code, including an empty one, which also shows the hint label
    /// again.
    /// </summary>
    public void OnRoomCodeEntry(string roomCode)
    {
        if (roomCode == string.Empty)
        {
            lblEnterRoomCodehere.SetActive(true);
        }
        SoundManager.instance.PlayBtnClickSound();
        Config.RoomCode = roomCode;
        Debug.Log(roomCode);
    }

    public void OnRoomCodeEntrySelect(string name)
    {
        SoundManager.instance.PlayBtnClickSound();
        lblEnterRoomCodehere.SetActive(false);
        
    }

    
    #endregion

    #region Player Profile Ui

    /// <summary>
    /// Refreshes the statistics each time the profile opens, so it reflects results saved since the
    /// last visit.
    /// </summary>
    public void OnProfileBtnClick()
    {
        SoundManager.instance.PlayBtnClickSound();
        PlayerProfileUi.SetActive(true);
        UpdateStatsUi();
    }

    void UpdateStatsUi()
    {
        string playerName = Config.PlayerName;
        int vsComputerWin = PlayerPrefsManager.GetVsComputerWinStats();
        int vsComputerLose = PlayerPrefsManager.GetVsComputerLoseStats();
        int vsMultiplayerWon = PlayerPrefsManager.GetVsMultiplayerWinStats();
        int vsMultiplayerLose = PlayerPrefsManager.GetVsMultiplayerLoseStats();

        int coins = PlayerPrefsManager.GetTotalGoldCoins();

        lblStatsPlayerName.text = playerName;
        lblVsComputerWin.text = vsComputerWin.ToString();
        lblVsComputerLose.text = vsComputerLose.ToString();
        lblVsMultiplayerWin.text = vsMultiplayerWon.ToString();
        lblVsMultiplayerLose.text = vsMultiplayerLose.ToString();
        lblTotalCoins.text = coins.ToString();
    }

    public void OnPlayerProfileBackBtnClick()
    {
        SoundManager.instance.PlayBtnClickSound();
        PlayerProfileUi.SetActive(false);
    }

    public void OnEditProfileBtnClick()
    {
        SoundManager.instance.PlayBtnClickSound();
        PlayerProfileUi.SetActive(false);
        EditProfileUi.SetActive(true);
    }

    public void OnBtnContinueClick()
    {
        SoundManager.instance.PlayBtnClickSound();
        EditProfileUi.SetActive(false);
    }

    /// <summary>
    /// Saves the index as decimal text, which InitPlayerImg reads back on the next start. Only one-
    /// or two-character values are parsed as indices there, so indices 0 to 99 are restored. All
    /// four avatar images are updated at once.
    /// </summary>
    public void OnPlayerProfileImageSelected(int index)
    {
        SoundManager.instance.PlayBtnClickSound();

        PlayerPrefsManager.SetPlayerImgUrl(index.ToString());
        editProfileImg.GetComponent<Image>().sprite = AssetsManager.instance.profileSprites[index];
        playerStatsProfileImg.GetComponent<Image>().sprite = AssetsManager.instance.profileSprites[index];
        mainmenuPlayerProfileImg.GetComponent<Image>().sprite = AssetsManager.instance.profileSprites[index];
        mulitplayerPlayerImg.GetComponent<Image>().sprite = AssetsManager.instance.profileSprites[index];
    }

    public void OnEditPlayerNameBtnClick()
    {
        SoundManager.instance.PlayBtnClickSound();
        PlayerProfileUi.SetActive(false);
        EditProfileUi.SetActive(true);
    }

    public void OnEditPlayerNameSelect(string name)
    {
        editProfilePen.SetActive(false);
    }

    public void OnEditPlayerNameDeSelect(string name)
    {
        editProfilePen.SetActive(true);
    }

    /// <summary>
    /// Applies each edit at once: it updates Config, saves the name and rewrites three labels.
    /// </summary>
    public void OnEditPlayerNameChanged(string nameChanged)
    {
        Config.PlayerName = nameChanged;
        PlayerPrefsManager.SetPlayerName(Config.PlayerName);
        lblPlayerName.text = nameChanged;
        lblPlayerStatsPlayerName.text = nameChanged;
        lblMultiplayerSerachPlayerName.text = nameChanged;
    }

    #endregion

    public void OnMultiplayerInfoBackBtnClick()
    {
        SoundManager.instance.PlayBtnClickSound();
        MultiplayerInfoUi.SetActive(false);
    }

    /// <summary>
    /// Shows a rewarded video when the ad object reports one loaded or the Unity Ads placement is
    /// ready. The reward dialog itself is opened by the rewarded-video coin event handler
    /// registered in OnEnable.
    /// </summary>
    public void OnRewardedVideoBtnClick()
    {
        SoundManager.instance.PlayBtnClickSound();
        if (NetworkManager.instance.playfabLoginObj.IsInternetAvailable())
        {
            if (AdObject.instance.rewardBasedVideo.IsLoaded() || Advertisement.IsReady("rewardedVideo"))
            {
                AdObject.instance.ShowRewardBasedVideo();
            }
            else
            {
                ToastManager.instance.ShowToast("Rewarded video ad not available");
            }
        }
        else
        {
            ToastManager.instance.ShowToast("No internet connection!");
        }
    }
}
