/*
 * Runs one battle session: it counts kills and bonus coins, pauses and resumes play, settles the
 * reward when the battle ends and returns to the menu scene. Setting GameEnd to true freezes time,
 * adds the level reward to extraMoney and picks one of four end screens through UIController.
 * Setting it to false resumes play and respawns the player tank. The regular-level end screen
 * decides whether WatchVideoReward later credits coins or revives the player. GoBackMenu moves
 * extraMoney into the saved money total before it loads scene 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour {
	public static GameController Instance;

	bool gameEnd;
	public bool WinLevel;

	public GameObject OffObject;
	public GameObject OffObject2;

	public GameObject Joystick;

	public int Level;

	bool pause;
	/// <summary>
	/// Coins earned in this battle, kept apart from StaticData.PD.Money until GoBackMenu or
	/// WatchVideoReward adds them.
	/// </summary>
	int extraMoney;
	int countKill;

	int rndSound;
	public AudioSource[] AS;

	public GameObject EndGamePanel;

	public Text EndGameMoney;
	public Text EndGameKill;


	public Transform EndGameLabel;

    public GameObject GameMenu;
   
    public GameObject AreYouSurePanel;
    
    public GameObject PauseButton;


	public bool Pause { get { return pause; } set { pause = value;} }
    bool vibration = true;
    public bool Vibration { get { return vibration; } set { vibration = value; } }
    public void MuteMusic()
    {
        for(int t = 0; t<AS.Length;t++)
        {
            AS[t].mute = true;
        }
    }
    public void UnMuteMusic()
    {
        for (int t = 0; t < AS.Length; t++)
        {
            AS[t].mute = false;
        }
    }

    bool inGame;
    public bool InGame { get { return inGame; } set { inGame = value; } }
	public void ExtraMoney()
	{
		countKill++;
		// Random.Range with int arguments excludes the upper bound, so each kill adds 1 or 2
		// coins.
		extraMoney += Random.Range(1,3);
	}

	/// <summary>
	/// Toggles pause: each call reverses every setting made by the one before it, hiding or showing
	/// the joystick, stopping or restoring time and audio, and telling UIController and
	/// PlayerController.
	/// </summary>
	public void PauseGame()
	{
		if(!pause)
		{			
			Instance.Joystick.SetActive(false);
			UIController.Instance.PauseGame();
			Time.timeScale = 0f;
			pause = true;
			PlayerController.Instance.PauseGame = true;
			AudioListener.pause = true;
		} else
		{
			Instance.Joystick.SetActive(true);
			UIController.Instance.UnPauseGame();
			Time.timeScale = 1f;
			pause = false;
			PlayerController.Instance.PauseGame = false;
			AudioListener.pause = false;
		}
	}
    public void FullBanner()
    {
        if (UserAdvertise.IsShowFullScreenAd())
        {
            UserAdvertise.ShowFullScreenAd();
        }
    }

    /// <summary>
    /// Set by the GameEnd setter: false after a regular-level win and true after a regular-level
    /// loss, while boss outcomes leave it unchanged.
    /// </summary>
    bool TypeWatchVideo; // false - money ~true - live


    public void WatchVideoReward()
    {
        if (!TypeWatchVideo)
        {
            // extraMoney is added here and again by GoBackMenu below, so the player receives it
            // twice, whichever ad could be shown, if any.
            StaticData.PD.Money += extraMoney;

            UserAnalytics.PushMessageSent("Игрок решил увеличить монеты в двое за просмотр видео");

            if (UserAdvertise.IsShowRewardedVideo())
            {
                UserAnalytics.PushMessageSent("Игрок решил увеличить монеты в двое за просмотр видео: загрузилось reward video");
                UserAdvertise.ShowRewardedVideo();
            }
            else if (UserAdvertise.IsShowVideo())
            {
                UserAnalytics.PushMessageSent("Игрок решил увеличить монеты в двое за просмотр видео: загрузилось video");
                UserAdvertise.ShowVideo();
            }
            else if (UserAdvertise.IsShowFullScreenAd())
            {
                UserAnalytics.PushMessageSent("Игрок решил увеличить монеты в двое за просмотр видео: загрузилось fullscreen banner");
                UserAdvertise.ShowFullScreenAd();
            }
            else
            {
                UserAnalytics.PushMessageSent("Игрок решил увеличить монеты в двое за просмотр видео: ничего не загрузилось");
            }

            GoBackMenu();
        }
        else
        {
            UserAnalytics.PushMessageSent("Игрок решил возродиться за просмотр видео");

            if (UserAdvertise.IsShowRewardedVideo())
            {
                UserAnalytics.PushMessageSent("Игрок решил возродиться за просмотр видео: загрузилось reward video");
                UserAdvertise.ShowRewardedVideo();
            }
            else if (UserAdvertise.IsShowVideo())
            {
                UserAnalytics.PushMessageSent("Игрок решил возродиться за просмотр видео: загрузилось video");
                UserAdvertise.ShowVideo();
            }
            else if (UserAdvertise.IsShowFullScreenAd())
            {
                UserAnalytics.PushMessageSent("Игрок решил возродиться за просмотр видео: загрузилось fullscreen banner");
                UserAdvertise.ShowFullScreenAd();
            }
            else
            {
                UserAnalytics.PushMessageSent("Игрок решил возродиться за просмотр видео: ничего не загрузилось");
            }

            // GameEnd = false restores time, controls and the player tank. PauseGame then toggles
            // on the current pause flag, so it pauses again if the flag was false.
            GameEnd = false;
            PauseGame();
        }
    }

	public void PlaySoundGame()
	{
		// Picks one of the AS sources at random; with int arguments the maximum is excluded, so
		// any index from 0 to AS.Length-1 can come up.
		rndSound = Random.Range(0,AS.Length);
		AS[rndSound].Play();
	}

	/// <summary>
	/// The branch runs on every assignment, even when the value does not change: true settles the
	/// battle and shows an end screen, and false resumes play and respawns the tank through
	/// BattleController.
	/// </summary>
	public bool GameEnd { get { return gameEnd; } set {
			gameEnd = value;
			if(gameEnd){
				Time.timeScale = 0f;

				// Levels come in groups of four, so numOfLvl is the group number: levels 0 to 3
				// give 1 and level 39 gives 10.
				int numOfLvl = Level/4+1;
				
				// These are all the levels from 3 to 39 with Level % 4 == 3, the last of each
				// group, which pay a fixed reward and use the BLV/BLD end screens.
				if(Level == 3 || Level == 7 || Level ==23 || Level == 27 || Level == 31 || Level == 11 || Level == 15 || Level ==19
				   || Level ==35 || Level == 39)
				{
					if(WinLevel)
					{

						if(StaticData.PD.Levels[Level]!=1)
						{
							// A first win pays by group: groups 1 to 6 pay numOfLvl*250 (level 11
							// gives 750), group 10 pays 2500, and groups 7 to 9 pay
							// (numOfLvl-1)*250 (level 27 gives 1500).
							if(numOfLvl<7)
							{
							extraMoney+=numOfLvl*250;
							} else if(numOfLvl ==10){
								extraMoney +=2500;
							} else {
								extraMoney +=(numOfLvl-1)*250;
							}


							StaticData.PD.Levels[Level] = 1;
							StaticData.PD.SaveLevels();
						} else
						{
							// Repeat wins pay less: level 11 gives (3+1)*25 = 100 and level 39
							// gives 500.
							if(numOfLvl<10)
							{
								extraMoney+=(numOfLvl+1)*25;
							}else {
								extraMoney+=500;
							}
						}
						UIController.Instance.SetEndGameStateToBLV();
					} else
					{
						UIController.Instance.SetEndGameStateToBLD();
					}
				} else
				if(WinLevel == true)
				{
					if(StaticData.PD.Levels[Level]!=1)
					{
						// Random.Range(30, 51) returns 30 to 50, so a first win in group 2 pays 60
						// to 100 coins.
						extraMoney += numOfLvl*Random.Range(30, 51);
						StaticData.PD.Levels[Level] = 1;
						StaticData.PD.SaveLevels();
					} else
					{
						// The multiplication runs before the integer division: group 2 with a roll
						// of 40 gives 80/3 = 26.
						extraMoney += numOfLvl*Random.Range(30, 51) / 3;
					}
					UIController.Instance.SetEndGameStateToLLV();
					TypeWatchVideo = false;
				} else {
					UIController.Instance.SetEndGameStateToLLD();
					TypeWatchVideo = true;
				}
				// The label shows the battle total, which includes the kill coins gathered by
				// ExtraMoney.
				EndGameMoney.text = extraMoney.ToString();
				EndGameKill.text = countKill.ToString();
				UIController.Instance.ImageButtonPause.gameObject.SetActive(false);
				Joystick.SetActive(false);
			} else {
				Time.timeScale = 1f;
				UIController.Instance.ImageButtonPause.gameObject.SetActive(true);
				Joystick.SetActive(true);
				UIController.Instance.UnPauseGame();
				PlayerController.Instance.IsInitPlayer = true;
				BattleController.Instance.InitPlayerTank();
			}
		}}

	public void InitParams()
	{
		extraMoney = 0;
		countKill = 0;
		WinLevel = false;
		Time.timeScale = 1f;
	}

	public void GoBackMenu()
	{
		// extraMoney is zeroed right after it is added, so a second call before the next
		// InitParams adds nothing.
		StaticData.PD.Money += extraMoney;
		extraMoney = 0;
		PlayerPrefs.Save();
		ChangePlayerPrefs.Instance.IsChange = false;
		Destroy(OffObject);
		Destroy(OffObject2);

		// Scene index 1 is the one Update treats as the menu, where Escape quits.
		Application.LoadLevel(1);
	}

	void Init()
	{
		InitParams();
	}
	public void RestartLevel()
	{
		InitParams();
		// Levels with Level % 4 == 3 close a group and go through StartLevel; every other level
		// uses StartLowLevel.
		if (Level % 4 == 3) MenuController.Instance.StartLevel(Level);
		else MenuController.Instance.StartLowLevel(Level);
	}

	void Awake()
	{ 
		Instance = this;	
	}
    void ClickOnBack()
    {
        UIController.Instance.GamePanels[0].SetActive(false);
        AreYouSurePanel.SetActive(true);
        PauseButton.SetActive(false);
    }
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {          
            if(Application.loadedLevel==1)
            {
                StaticData.PD.SaveAll();
                Application.Quit();
            }else
            {
                // Escape acts only while UIController reports its pause state: a running game is
                // paused, and a game whose time is already frozen opens the confirmation panel.
                if (UIController.Instance.IsPauseState)
                {
                    if (Time.timeScale > 0f)
                    {
                        PauseGame();
                    }
                    else
                    {
                        ClickOnBack();
                    }
                }
            }
        }
    }
    void Start()
    {
      
        // Ads and StaticData are initialised once per process, and StaticData is ready before
        // MenuController.Init reads StaticData.PD.
        if (!UserAdvertise.inited)
        {
            UserAdvertise.Init();
        }


		Joystick.SetActive(false);
        if(!StaticData.isInit)
        {

            Screen.sleepTimeout = SleepTimeout.NeverSleep;

            StaticData.Init();
        }
		Init();
		AudioListener.pause = false;
        UIController.Instance.Init();
        AudioController.Instance.Init();
        MenuController.Instance.Init();
        SystemTalents.Instance.Initial();

	}

}
