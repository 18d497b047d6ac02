/*
 * Runs the gameplay dice display and the end-of-game screens, choosing a single-player or
 * multiplayer controller in Awake from Config.currentGameMode. Roll requests from the roll button,
 * the six button and skipped turns go through UpdateDiceValue to the controller's CheckForDiceVal.
 * DiceValue, the received-dice event and AI rolls then play the dice animation, and a coroutine
 * stops it, shows the rolled face and marks a six with sound and confetti. The coroutines for
 * human and received rolls then pass the value back through the controller's UpdateDiceValue; AI
 * rolls do not. ShowWinScreen pays coins in online modes and fills the winner slots from the
 * static winnerInfoList.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using TMPro;
using Core;

public class UiManager : MonoBehaviour
{
    /// <summary>
    /// The win routines read this static list, so it must be filled before ShowWinScreen runs; both
    /// loops skip its last entry.
    /// </summary>
    public static List<WinnerInfo> winnerInfoList;

    public Sprite[] diceSprites;
    public GameObject diceButton;
    public GameObject diceAnimObj;
    public IController iControllerManager;
    int ccCount;
    public List<Transform> DicePositions;
    public List<GameObject> DiceBackgroundImg;
    public Text TempLbl;
    public GameObject winPannel;
    public AudioSource audioSource;
    public GameObject exitGameDlg;
    public TextMeshProUGUI lblYouWinTitle;
    /// <summary>
    /// Holds the last index from the dice-position event; indexes 0 and 3 fire confettiOne on a
    /// six, and any other index fires confettiTwo.
    /// </summary>
    int dicePosIndex = 0;
    public GameObject confettiOne;
    public GameObject confettiTwo;
    public GameObject[] winParticles;
    public GameObject btnMenu;
    public GameObject btnReplay;
    public GamePlayManager gameplayObj;

    public GameObject playerImg;
    public GameObject OpponentImg;

    int[] dieValue = { 6, 6, 6, 6, 6, 6, 6, 6, 6, 6, 6, 6, 6, 6 };
    int globalRandom = 6;

    public List<Image> winCoins = new List<Image>();
    public List<Image> winPlayerNameBgs = new List<Image>();
    public List<Image> winPlayerCups = new List<Image>();
    public List<TextMeshProUGUI> winPlayerNames = new List<TextMeshProUGUI>();
    public List<TextMeshProUGUI> winPlayerInfo = new List<TextMeshProUGUI>();

    public List<Sprite> coinSprites = new List<Sprite>();
    public List<Sprite> playerNameBgSprites = new List<Sprite>();

    /// <summary>
    /// Local position the menu button moves to once the replay button is hidden after an online
    /// game.
    /// </summary>
    Vector3 menuBtnPosition = new Vector3(15, 0, 0);

    private void Awake()
    {
        // Awake runs before OnEnable and Start, so the controller already exists when the first
        // dice event or click arrives.
        InitIControllerManager();
    }

    /// <summary>
    /// Each listener added here is removed in OnDisable, so a disabled manager gets no dice events.
    /// </summary>
    private void OnEnable()
    {
        EventHandler.AddListener(EEventID.EVENT_ON_ENABLE_DICE_BUTTON, this.CbEventOnEnableButtonDice);
        EventHandler.AddListener(EEventID.EVENT_ON_COIN_CHANGE_DICE_VALUE, this.CbEventOnChangeDiceValue);
        EventHandler.AddListener(EEventID.EVENT_ON_UPDATE_DICE_POSITION, this.CbEventOnUpdateDicePosition);
        EventHandler.AddListener(EEventID.EVENT_ON_RECIEVED_MULITPLAYER_DICE_DATA, this.CbEventOnMultiplayerDiceDataRecieved);
    }

    private void OnDisable()
    {
        EventHandler.RemoveListener(EEventID.EVENT_ON_ENABLE_DICE_BUTTON, this.CbEventOnEnableButtonDice);
        EventHandler.RemoveListener(EEventID.EVENT_ON_COIN_CHANGE_DICE_VALUE, this.CbEventOnChangeDiceValue);
        EventHandler.RemoveListener(EEventID.EVENT_ON_UPDATE_DICE_POSITION, this.CbEventOnUpdateDicePosition);
        EventHandler.RemoveListener(EEventID.EVENT_ON_RECIEVED_MULITPLAYER_DICE_DATA, this.CbEventOnMultiplayerDiceDataRecieved);
    }

    // Use this for initialization
    void Start()
    {
        InitMulitplayerImages();
    }

    private void InitIControllerManager()
    {
        // LOCAL_PLAYER, AI_SINGLE_PLAYER and MULTIPLAYER_WITH_BOT use SinglePlayerController;
        // every other mode, MULITPLAYER and PLAY_WITH_FRIENDS among them, uses
        // MulitplayerController.
        if (Config.currentGameMode == GameMode.LOCAL_PLAYER ||
            Config.currentGameMode == GameMode.AI_SINGLE_PLAYER ||
            Config.currentGameMode == GameMode.MULTIPLAYER_WITH_BOT)
        {
            iControllerManager = new SinglePlayerController();
        }
        else
        {
            iControllerManager = new MulitplayerController();
        }
    }

    /// <summary>
    /// In networked modes the local picture goes on playerImg when myMulitplayerId is 0 and on
    /// OpponentImg for any other id, and the other slot gets the opponent's picture. Other modes
    /// hide both slots.
    /// </summary>
    private void InitMulitplayerImages()
    {
        if (Config.currentGameMode == GameMode.MULITPLAYER || Config.currentGameMode == GameMode.MULTIPLAYER_WITH_BOT ||
            Config.currentGameMode == GameMode.PLAY_WITH_FRIENDS)
        {
            if (Config.myMulitplayerId == 0)
            {
                UpdatePlayerImage();
            }
            else
            {
                UpdateOpponentImage();
            }
        }
        else
        {
            playerImg.SetActive(false);
            OpponentImg.SetActive(false);
        }
    }

    private void UpdatePlayerImage()
    {
        playerImg.SetActive(true);
        // The stored image strings are parsed as indices into profileSprites. An opponent's value of
        // three or more characters is a picture address, as in the main menu, and keeps its sprite.
        playerImg.GetComponent<Image>().sprite = AssetsManager.instance.profileSprites[int.Parse(PlayerPrefsManager.GetPlayerImgUrl())];
        OpponentImg.SetActive(true);
        if (Globals.OpponentImgUrl.Length < 3)
        {
            OpponentImg.GetComponent<Image>().sprite = AssetsManager.instance.profileSprites[int.Parse(Globals.OpponentImgUrl)];
        }
    }

    private void UpdateOpponentImage()
    {
        OpponentImg.SetActive(true);
        OpponentImg.GetComponent<Image>().sprite = AssetsManager.instance.profileSprites[int.Parse(PlayerPrefsManager.GetPlayerImgUrl())];
        playerImg.SetActive(true);
        // Same rule as in UpdatePlayerImage, with the two slots swapped.
        if (Globals.OpponentImgUrl.Length < 3)
        {
            playerImg.GetComponent<Image>().sprite = AssetsManager.instance.profileSprites[int.Parse(Globals.OpponentImgUrl)];
        }
    }

    void CbEventOnEnableButtonDice(System.Object data)
    {
        ccCount++;
        diceButton.GetComponent<Button>().interactable = true;
    }

    /// <summary>
    /// The data must be an int from 1 to diceSprites.Length, and a 4 selects diceSprites[3]. With a
    /// delay of 0 the coroutine stops the animation almost at once, and the value reaches the
    /// controller about 0.5 s later.
    /// </summary>
    void CbEventOnChangeDiceValue(System.Object data)
    {
        diceButton.GetComponent<Button>().interactable = false;
        int diceNum = (int)data;
        diceButton.SetActive(false);
        diceButton.GetComponent<Image>().sprite = diceSprites[diceNum - 1];

        diceAnimObj.SetActive(true);
        diceAnimObj.GetComponent<Animator>().speed = 1.0f;
        diceAnimObj.GetComponent<Animator>().Play("DiceAnimation");

        if(SoundManager.isSoundOn)
        {
            diceAnimObj.GetComponent<AudioSource>().Play();
        }

        StartCoroutine(StopDiceRollAnimation(diceButton, diceNum, 0));
    }

    /// <summary>
    /// Index 2 hides background 1 and index 3 hides background 0; any other index shows
    /// DiceBackgroundImg at that index, so only 0 and 1 are safe there. The index must also be
    /// valid for DicePositions.
    /// </summary>
    void CbEventOnUpdateDicePosition(System.Object data)
    {
        int index = (int)data;
        dicePosIndex = index;
        Transform tempPos = DicePositions[index];
        if (index == 2)
        {
            DiceBackgroundImg[1].SetActive(false);
        }
        else if (index == 3)
        {
            DiceBackgroundImg[0].SetActive(false);
        }
        else
        {
            DiceBackgroundImg[index].SetActive(true);
        }
        diceButton.transform.position = tempPos.position;
        diceAnimObj.transform.position = tempPos.position;
    }

    /// <summary>
    /// The button is locked before the turn check, so in online modes a click made out of turn is
    /// dropped and the button stays locked.
    /// </summary>
    public void OnButtonSIxClick(int num)
    {
        diceButton.GetComponent<Button>().interactable = false;
        if (Config.currentGameMode != GameMode.MULITPLAYER && Config.currentGameMode != GameMode.PLAY_WITH_FRIENDS)
        {
            UpdateDiceValue(num);
        }
        else
        {
            if (Config.currentMulitplayerTurn != Config.myMulitplayerId)
            {
                return;
            }
            UpdateDiceValue(num);
        }
    }

    /// <summary>
    /// Values that are not ints are dropped, and out-of-range values are logged and dropped. This
    /// keeps diceSprites[num - 1] inside the array in UpdateMultiplayerDiceValue.
    /// </summary>
    private void CbEventOnMultiplayerDiceDataRecieved(System.Object data)
    {
        if (!(data is int))
        {
            return;
        }
        int randomNum = (int)data;
        if (randomNum < 1 || randomNum > diceSprites.Length)
        {
            Debug.LogWarning("Ignoring dice value out of range: " + randomNum);
            return;
        }
        UpdateMultiplayerDiceValue(randomNum);
    }

    /// <summary>
    /// Plays the same animation as DiceValue but sends nothing, because the value came from another
    /// player.
    /// </summary>
    private void UpdateMultiplayerDiceValue(int num)
    {
        diceButton.GetComponent<Button>().interactable = false;
        diceButton.SetActive(false);
        diceButton.GetComponent<Image>().sprite = diceSprites[num - 1];

        diceAnimObj.SetActive(true);
        diceAnimObj.GetComponent<Animator>().speed = 1.0f;
        diceAnimObj.GetComponent<Animator>().Play("DiceAnimation");

        if (SoundManager.isSoundOn)
        {
            diceAnimObj.GetComponent<AudioSource>().Play();
        }

        StartCoroutine(StopDiceRollAnimation(diceButton, num, 0.58f));
    }

    /// <summary>
    /// Range with int bounds excludes the maximum, so this gives 1 to 6. It does not pass through
    /// RollingDices, and it has no turn check in any mode.
    /// </summary>
    public void OnSkipTurnDiceRool()
    {
        int randomNum = UnityEngine.Random.Range(1, 7);
        if (Config.currentGameMode != GameMode.MULITPLAYER && Config.currentGameMode != GameMode.PLAY_WITH_FRIENDS)
        {
            UpdateDiceValue(randomNum);
        }
        else
        {
            UpdateDiceValue(randomNum);
        }
    }

    public void OnDiceRoolClick()
    {
        int randomNum = UnityEngine.Random.Range(1, 7);
        // RollingDices may replace the random face before the value is used; in online modes the
        // value is only used on the local player's turn.
        randomNum = gameplayObj.RollingDices(randomNum);
        if (Config.currentGameMode != GameMode.MULITPLAYER && Config.currentGameMode != GameMode.PLAY_WITH_FRIENDS)
        {
            UpdateDiceValue(randomNum);
        }
        else
        {
            if (Config.currentMulitplayerTurn != Config.myMulitplayerId)
            {
                return;
            }
            UpdateDiceValue(randomNum);
        }


    }

    /// <summary>
    /// Only locks the button and passes the value on; the animation starts later, when DiceValue is
    /// called.
    /// </summary>
    private void UpdateDiceValue(int num)
    {
        diceButton.GetComponent<Button>().interactable = false;
        iControllerManager.CheckForDiceVal(num);
    }

    /// <summary>
    /// In online modes the roller sends the value only on their own turn, and the other side
    /// animates it through the received-dice event. Every caller then gets the 0.58 s animation.
    /// </summary>
    public void DiceValue(int num)
    {
        if (Config.currentGameMode == GameMode.MULITPLAYER || Config.currentGameMode == GameMode.PLAY_WITH_FRIENDS)
        {
            if (Config.currentMulitplayerTurn == Config.myMulitplayerId)
            {
                iControllerManager.SendDiceData(num);
            }

        }

        diceButton.SetActive(false);
        diceButton.GetComponent<Image>().sprite = diceSprites[num - 1];

        diceAnimObj.SetActive(true);
        diceAnimObj.GetComponent<Animator>().speed = 1.0f;
        diceAnimObj.GetComponent<Animator>().Play("DiceAnimation");

        if (SoundManager.isSoundOn)
        {
            diceAnimObj.GetComponent<AudioSource>().Play();
        }

        StartCoroutine(StopDiceRollAnimation(diceButton, num, 0.58f));
    }

    public void OnMulitplayerDiceRoolClick(int randNum)
    {
    }

    /// <summary>
    /// After the delay the animator is frozen and hidden, and the button comes back already showing
    /// the rolled face. A six adds the sound and confetti. The controller gets the value only after
    /// another 0.5 s, so a 0.58 s roll reports at about 1.08 s.
    /// </summary>
    private IEnumerator StopDiceRollAnimation(GameObject btn, int randomNum, float duration)
    {
        yield return new WaitForSeconds(duration);
        diceAnimObj.GetComponent<Animator>().speed = 0;
        diceAnimObj.SetActive(false);
        btn.SetActive(true);

        if (randomNum == 6)
        {
            SoundManager.instance.PlayDiceSixRollSound();
            if(dicePosIndex == 0 || dicePosIndex == 3)
            {
                confettiOne.GetComponent<ParticleSystem>().Play();
            }
            else
            {
                confettiTwo.GetComponent<ParticleSystem>().Play();
            }
        }
        yield return new WaitForSeconds(0.5f);

        iControllerManager.UpdateDiceValue(randomNum);

    }

    /// <summary>
    /// In online modes the number is sent only on the local player's turn, and the animation starts
    /// 0.5 s later in either case.
    /// </summary>
    public void UpdateAiDiceRoll(int number)
    {
        if (Config.currentGameMode == GameMode.MULITPLAYER || Config.currentGameMode == GameMode.PLAY_WITH_FRIENDS)
        {
            if (Config.currentGameMode == GameMode.MULITPLAYER || Config.currentGameMode == GameMode.PLAY_WITH_FRIENDS)
            {
                if (Config.currentMulitplayerTurn == Config.myMulitplayerId)
                {
                    iControllerManager.SendDiceData(number);
                }
            }
        }
        StartCoroutine(PlayAiDiceRollAnimation(number));
        
    }

    IEnumerator PlayAiDiceRollAnimation(int number)
    {
        yield return new WaitForSeconds(0.5f);
        diceButton.GetComponent<Button>().interactable = false;
        diceButton.SetActive(false);
        diceButton.GetComponent<Image>().sprite = diceSprites[number - 1];

        diceAnimObj.SetActive(true);
        diceAnimObj.GetComponent<Animator>().speed = 1.0f;
        diceAnimObj.GetComponent<Animator>().Play("DiceAnimation");

        if (SoundManager.isSoundOn)
        {
            diceAnimObj.GetComponent<AudioSource>().Play();
        }

        StartCoroutine(StopAiDiceRollAnimation(0.58f, number));
    }

    /// <summary>
    /// Same ending as StopDiceRollAnimation, but nothing is reported to the controller afterwards.
    /// </summary>
    private IEnumerator StopAiDiceRollAnimation(float time,int randNumber)
    {
        yield return new WaitForSeconds(time);
        diceAnimObj.GetComponent<Animator>().speed = 0;
        diceAnimObj.SetActive(false);
        diceButton.SetActive(true);
        if (randNumber == 6)
        {
            SoundManager.instance.PlayDiceSixRollSound();
            if (dicePosIndex == 0 || dicePosIndex == 3)
            {
                confettiOne.GetComponent<ParticleSystem>().Play();
            }
            else
            {
                confettiTwo.GetComponent<ParticleSystem>().Play();
            }
        }

    }


    public void OnGameplayBackBtnClick()
    {
        exitGameDlg.SetActive(true);
    }

    /// <summary>
    /// Does nothing while the win panel is showing, so Escape cannot open the exit dialog over the
    /// results; otherwise it toggles the dialog.
    /// </summary>
    public void ShowOrHideExitDlg()
    {
        if (winPannel.activeSelf)
            return;

        if (exitGameDlg.activeSelf)
        {
            exitGameDlg.SetActive(false);
        }
        else
        {
            exitGameDlg.SetActive(true);
        }
    }

    public void QuitGame()
    {
        // Networked games clear the room names and the completion flag and leave the room before
        // the main menu scene loads.
        if(Config.currentGameMode == GameMode.MULITPLAYER || Config.currentGameMode == GameMode.PLAY_WITH_FRIENDS)
        {
            Globals.IsMulitplayerGameCompleted = false;
            Globals.roomName = string.Empty;
            Globals.previousRoomName = string.Empty;
            NetworkManager.instance.LeaveRoom(false);
        }

        SoundManager.instance.PlayBtnClickSound();
        // The interstitial is only shown when an ad object exists; otherwise the scene change goes
        // ahead without it.
        if (AdObject.instance != null)
        {
            Debug.Log("DisplayInterstitial");
            AdObject.instance.DisplayInterstitial();

        }
        SceneManager.LoadScene(Config.MAIN_MENU_SCENE);

    }

    public void ContinueGame()
    {
        SoundManager.instance.PlayBtnClickSound();
        exitGameDlg.SetActive(false);
    }

    public void ShowWinScreen()
    {
        // Online and bot games pay winner coins, leave any room still joined, hide replay and move
        // the menu button to menuBtnPosition. Other modes keep both buttons where they are.
        if (Config.currentGameMode == GameMode.MULITPLAYER ||
            Config.currentGameMode == GameMode.PLAY_WITH_FRIENDS ||
            Config.currentGameMode == GameMode.MULTIPLAYER_WITH_BOT)
        {
            Globals.IsMulitplayerGameCompleted = true;
            UpdateWinnerCoins();
            if (PhotonNetwork.inRoom)
            {
                NetworkManager.instance.LeaveRoom(false);
            }
            btnReplay.SetActive(false);
            btnMenu.transform.localPosition = menuBtnPosition;
        }

        StartCoroutine(WinScreenRoutine());
    }

    /// <summary>
    /// Waits 2 s and then fills slot i from winnerInfoList[i]; with four entries, slots 0 to 2 are
    /// filled. Each playerId, cast to int, indexes coinSprites and playerNameBgSprites, so those
    /// lists must cover every id.
    /// </summary>
    private IEnumerator WinScreenRoutine()
    {
        yield return new WaitForSeconds(2.0f);
        SoundManager.instance.PlayWinScreenClip();
        PlayWinParticles();
        for (int i = 0; i < winnerInfoList.Count - 1; i++)
        {
            WinnerInfo tempWinnerInfo = winnerInfoList[i];
            winCoins[i].sprite = coinSprites[(int)tempWinnerInfo.playerId];
            winPlayerNameBgs[i].sprite = playerNameBgSprites[(int)tempWinnerInfo.playerId];
            winPlayerCups[i].gameObject.SetActive(true);
            winCoins[i].gameObject.SetActive(true);
            winPlayerNameBgs[i].gameObject.SetActive(true);
            winPlayerNames[i].text = tempWinnerInfo.playerName;
            winPlayerNames[i].gameObject.SetActive(true);
        }
        winPannel.SetActive(true);
    }

    private void PlayWinParticles()
    {
        for (int i = 0; i < winParticles.Length; i++)
        {
            winParticles[i].GetComponent<ParticleSystem>().Play();
        }
    }

    public void OnBtnClickMenu()
    {
        if (AdObject.instance != null)
        {
            Debug.Log("DisplayInterstitial");
            AdObject.instance.DisplayInterstitial();

        }
        SoundManager.instance.PlayBtnClickSound();
        SceneManager.LoadScene("MainMenuScene");
    }

    public void OnBtnClickReplay()
    {
        if (AdObject.instance != null)
        {
            Debug.Log("DisplayInterstitial");
            AdObject.instance.DisplayInterstitial();

        }
        SoundManager.instance.PlayBtnClickSound();
        SceneManager.LoadScene("GameplayScene");
    }

    /// <summary>
    /// Escape, which is also the Android back key, toggles the exit dialog through the win-panel
    /// guard.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ShowOrHideExitDlg();
        }
    }

    /// <summary>
    /// Looks at the same entries the win screen shows, skipping the last one, and runs once per
    /// ShowWinScreen in online or bot modes. Any local id other than 0 or 1 earns nothing.
    /// </summary>
    private void UpdateWinnerCoins()
    {
        for (int i = 0; i<winnerInfoList.Count - 1; i++)
        {
            WinnerInfo info = winnerInfoList[i];
            // Each matching entry adds 200 coins. Local id 0 matches RED, and local id 1 matches
            // YELLOW.
            if (Config.myMulitplayerId == 0 && info.playerId == PlayerID.RED)
            {
                NetworkManager.instance.playfabLoginObj.AddVirtualCurrency(200);
            }
            else if (Config.myMulitplayerId == 1 && info.playerId == PlayerID.YELLOW)
            {
                NetworkManager.instance.playfabLoginObj.AddVirtualCurrency(200);
            }
        }
    }
}
