/*
 * Drives the main menu: the tank skin carousel with purchase of locked skins, the talent purchase
 * panel, the menu money labels and the launch of levels. Init must run before the skin buttons are
 * used, because it loads the unlock flags from PlayerPrefs and fills the price table that
 * ViewBuyModel and BuyModel read. Money writes through to StaticData.PD.Money and refreshes every
 * money label. StartLevel and StartLowLevel map a level number to a scene name, prepare
 * BattleController and load that scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuController : MonoBehaviour {
	public static MenuController Instance;

    public Transform ButtonsTalentsBranchAmmo;
    public Transform ButtonsTalentsBranchTank;
    public GameObject[] Branches;


    public Text[] BuyTalentPanelTexts;
    public Image BuyTalentPanelImage;
    public Button AcceptBuyTalent;
    public Text BoughtText;

    public Sprite[] SpritesTalentsBranchAmmo;


	
	public GameObject RightSkin;
	public GameObject LeftSkin;
	public GameObject PanelMenu;

    public GameObject Menu; 
    public GameObject Game;
    public GameObject Upgrade;
	
	public GameObject PlayButton;
	public GameObject BuyPanel;
	public GameObject Lock;
	public Text LabelCostModel;
	
	public Text[] MoneyLabelsForMenu;

	public Material MaterialTank;

	public AudioSource AS;

	public FlashLabel FL;
	public FlashLabel FL2;

	/// <summary>
	/// Per-skin flags, 1 for unlocked and 0 for locked; Init unlocks index 0, the starting skin,
	/// without a PlayerPrefs key.
	/// </summary>
	int[] OpenModels;
	/// <summary>
	/// Prices by skin index: Init sets indices 1 to 6, and any other entry stays 0.
	/// </summary>
	int[] costModel;

	int i;
   
    int currentBranchActive;

    public void SwitchBranchActive()
    {
        // Alternates between 0 and 1, the indexes of the two talent branch panels.
        currentBranchActive = (currentBranchActive+1)%2;
    }
    public void CurrentBranchActive(bool state)
    {
        Branches[currentBranchActive].SetActive(state);
    }
   
    public void SetBuyTalentPanel(int numTalent, int numLevelTalent)
    {
        // Three sprites per talent, one for each level, so talent 2 at level 1 uses sprite 7.
        BuyTalentPanelImage.sprite = SpritesTalentsBranchAmmo[numTalent * 3 + numLevelTalent];

        // Clears the listener added the last time the panel opened, so Accept buys only the talent
        // now shown.
        AcceptBuyTalent.onClick.RemoveAllListeners();
        // A stat of n means levels 0 to n-1 are owned, so a stat of 0 owns none.
        if (SystemTalents.Instance.getStats(StaticData.NameTalents[numTalent]) - 1>= numLevelTalent)
        {
            BuyTalentPanelTexts[0].text = string.Empty;
            FL2.StopFlash();
            AcceptBuyTalent.gameObject.SetActive(false);
            BoughtText.gameObject.SetActive(true);
        } else
        {
            BoughtText.gameObject.SetActive(false);
            AcceptBuyTalent.gameObject.SetActive(true);
            // The price depends only on the level, not on which talent is shown.
            BuyTalentPanelTexts[0].text = StaticData.CostTalents[numLevelTalent].ToString();
            if(Money>=StaticData.CostTalents[numLevelTalent])
            {
                FL2.IsBuy();
            } else
            {
                FL2.NoBuy();
            }
            AcceptBuyTalent.onClick.AddListener(() => { ClickOnBuyTalent(numTalent, numLevelTalent); });

            Color tempColor = AcceptBuyTalent.image.color;

            // When the talent's level requirement fails, the button is drawn half transparent and
            // its Button component is disabled, so clicks do nothing.
            if (!SystemTalents.Instance.Talents[StaticData.NameTalents[numTalent]].RequiresLevelWithNewCheck(numLevelTalent))
            {
                tempColor.a = 0.5f;
                AcceptBuyTalent.image.color = tempColor;
                AcceptBuyTalent.enabled = false;
            } else
            {
                tempColor.a = 1f;
                AcceptBuyTalent.image.color = tempColor;
                AcceptBuyTalent.enabled = true;
            }
        }

        // Entries 0 and 1 of a talent text hold the two Russian strings, and entries 2 and 3 are
        // used for any other system language.
        if (Application.systemLanguage == SystemLanguage.Russian)
        {
            BuyTalentPanelTexts[1].text = StaticData.TalentsTexts[numTalent][numLevelTalent][0];
            BuyTalentPanelTexts[2].text = StaticData.TalentsTexts[numTalent][numLevelTalent][1];
			BoughtText.text = "Куплено";
        } else
        {
            BuyTalentPanelTexts[1].text = StaticData.TalentsTexts[numTalent][numLevelTalent][2];
            BuyTalentPanelTexts[2].text = StaticData.TalentsTexts[numTalent][numLevelTalent][3];
			BoughtText.text = "Bought";
        }
    }

    void ClickOnBuyTalent(int numTalent, int numLevelTalent)
    {
        SystemTalents.Instance.Talents[StaticData.NameTalents[numTalent]].GetEffects(numLevelTalent);

    }
	void Awake()
	{ Instance = this;		
	}
	/// <summary>
	/// Setting Money stores it in StaticData.PD.Money and rewrites every menu money label, so
	/// purchases go through this setter to keep the labels current.
	/// </summary>
	public int Money { get { return StaticData.PD.Money; } set 
		{ 
			StaticData.PD.Money = value; 
			moneyS = StaticData.PD.Money.ToString(); 
			for(i=0;i<MoneyLabelsForMenu.Length;i++)
			{
				MoneyLabelsForMenu[i].text = moneyS;
			}
		} }
	string moneyS;
	public void Init()
	{
		AS.Play();
		// Assigning the stored value back runs the setter, which fills the money labels.
		Money = StaticData.PD.Money;

		OpenModels = new int[StaticData.CountTanksTextures];
		costModel = new int[StaticData.CountTanksTextures];
		OpenModels[0] = 1;
		string tempS;
		// Each other skin reads its saved flag under "StateModels" plus its index. A missing key
		// is created as 0 (locked) and ChangePlayerPrefs is marked as changed.
		for(int t = 1;t < StaticData.CountTanksTextures; t++)
		{
			tempS = "StateModels"+t;

			if(PlayerPrefs.HasKey(tempS))
			{
				OpenModels[t] = PlayerPrefs.GetInt(tempS);
			} else
			{
				PlayerPrefs.SetInt(tempS,0);
                ChangePlayerPrefs.Instance.IsChange = true;
				OpenModels[t] = 0;
			}
		}

		costModel[1] = 1000;
		costModel[2] = 2000;
		costModel[3] = 5000;
		costModel[4] = 10000;
		costModel[5] = 25000;
		costModel[6] = 50000;

        UIController.Instance.ChangeImageButtonLevels();

		ViewBuyModel ();
		ViewMenu ();
    }

    public void ViewMenu()
    {
		LeftSkin.SetActive(false);
		Lock.SetActive(false);
		Upgrade.SetActive(true);
		BuyPanel.SetActive(false);
		PanelMenu.SetActive (true);
		Menu.SetActive (true);
		Game.SetActive (false);
    }
	int currentSkin;
	/// <summary>
	/// Moves the carousel one skin to the right: the left arrow is shown again, and the right arrow
	/// hides on the last skin, index CountTanksTextures-1.
	/// </summary>
	public void ChangeTankSkinRight()
	{
		if(!LeftSkin.activeSelf)
		{
			LeftSkin.SetActive(true);
		}
		currentSkin++;
		if(currentSkin == StaticData.CountTanksTextures-1)
		{
			if(RightSkin.activeSelf)
			{
				RightSkin.SetActive(false);
			}
		}
		
		ViewBuyModel ();
	}

    void ChangeTankSkin()
    {
        MaterialTank.mainTexture = StaticData.Textures["TankSkin" + currentSkin];
    }
    /// <summary>
    /// Mirror of ChangeTankSkinRight: the right arrow returns, and the left arrow hides at skin 0.
    /// </summary>
    public void ChangeTankSkinLeft()
	{
		if(!RightSkin.activeSelf)
		{
			RightSkin.SetActive(true);
		}
		currentSkin--;
		if(currentSkin == 0)
		{
			if(LeftSkin.activeSelf)
			{
				LeftSkin.SetActive(false);
			}
		}

		ViewBuyModel ();

	}

	public void StartLevel(int numLevel)
    {
        GameController.Instance.Level = numLevel;
        Game.SetActive(true);

        GameController.Instance.GameMenu.SetActive(true);

        AS.Stop();
        ChangePlayerPrefs.Instance.IsChange = false;
        PlayerPrefs.Save();
        // numLevel/4+1 names the scene, so level 7 loads "LvL_2", and BattleController receives
        // the zero-based group, here 1.
        int tempI = numLevel/4 + 1; 

        BattleController.Instance.InitLevelParams(currentSkin,tempI-1);



		Application.LoadLevel ("LvL_"+tempI);

		// Levels after the first group may show a full-screen ad, with the game paused first.
		if(tempI > 1 && UserAdvertise.IsShowFullScreenAd())
		{
            GameController.Instance.PauseGame();
			UserAdvertise.ShowFullScreenAd();
		}
	}
    public void StartLowLevel(int numLevel)
    {
        GameController.Instance.Level = numLevel;
        Game.SetActive(true);

        GameController.Instance.GameMenu.SetActive(true);

        AS.Stop();
        ChangePlayerPrefs.Instance.IsChange = false;
        PlayerPrefs.Save();

        int temp = numLevel / 4;

        // Skips one scene number for each group-closing level below, since those use StartLevel:
        // levels 0, 1, 2, 4, 5 and 8 map to Shot_lvl1, 2, 3, 4, 5 and 7.
        int tInt = numLevel - temp + 1;

        BattleController.Instance.InitLowLevelParams(currentSkin,numLevel/4);



        Application.LoadLevel("Shot_lvl" + tInt);

        // Ads start from Shot_lvl4, after the first three regular levels.
        if (tInt > 3 && UserAdvertise.IsShowFullScreenAd())
        {
            GameController.Instance.PauseGame();
            UserAdvertise.ShowFullScreenAd();
        }
    }

	/// <summary>
	/// Shows Play for an unlocked skin, or for a locked one the price with a flashing label
	/// coloured by affordability; in both cases the tank material takes the selected skin's
	/// texture.
	/// </summary>
	void ViewBuyModel()
	{

		if(OpenModels[currentSkin] == 1)
		{
			PlayButton.SetActive(true);
			BuyPanel.SetActive(false);
			Lock.SetActive(false);
			Upgrade.SetActive(true);
		} else
		{
			LabelCostModel.text = costModel[currentSkin].ToString();
			if (Money >= costModel [currentSkin]) {
				FL.IsBuy ();
			} else {
				FL.NoBuy ();
			}
			

			PlayButton.SetActive(false);
			BuyPanel.SetActive(true);
			Upgrade.SetActive(false);
			Lock.SetActive(true);
		}
		
		MaterialTank.mainTexture = StaticData.Textures["TankSkin"+currentSkin];
	}

	/// <summary>
	/// Buys only when money covers the price. The unlock is written to PlayerPrefs and flagged as
	/// changed, and it reaches disk on a later PlayerPrefs.Save, such as the one in StartLevel.
	/// </summary>
	public void BuyModel()
	{
		if(Money >= costModel[currentSkin])
		{
			OpenModels[currentSkin] = 1;
			PlayButton.SetActive(true);
			BuyPanel.SetActive(false);
			Lock.SetActive(false);
			Upgrade.SetActive(true);

			Money-=costModel[currentSkin];
            PlayerPrefs.SetInt("StateModels" + currentSkin, 1);
            ChangePlayerPrefs.Instance.IsChange = true;
        }
	}
}
