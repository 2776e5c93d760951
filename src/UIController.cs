/*
 * Drives the in-game UI from one panel state. Each public SetEndGameStateTo... method assigns the
 * GPS property, and its setter stores the state and calls ViewGamePanel to show the matching pause
 * or end-of-level panel, localized labels and ad buttons. Awake publishes the instance in a static
 * field. Init sets the leave-game label, brings vibration into line across StaticData.PD,
 * GameController and the button sprite, then redraws the current panel. The other methods swap
 * sprites by index into arrays set in the Inspector, so each array must be large enough for the
 * indices used.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIController : MonoBehaviour {

    public static UIController Instance;

    private enum GamePanelState { Game, Pause, BigLevelDefeat, BigLevelVictory, LowLevelDefeat, LowLevelVictory };

    [Header("Button change bullet")]
    public GameObject[] GameButtonChangeBullet;
    public Sprite[] GameSpritesOnChangeBullet;
    public Sprite[] GameSpritesOffChangeBullet;
    public Sprite[] GameSpritesCountBullets;

    [Header("Panels")]
    public GameObject[] GamePanels;
    public GameObject[] IfIsNetwork;
    public GameObject[] ForGamePause;

    public Sprite[] SpritesForImageButtonPause;

    public Image[] GameImageCountBullets;

    public Image[] SoundImage;
    public Image[] MusicImage;

    public Image[] ButtonLevels;
    public Image[] ImageLevels;

    public Sprite[] SoundSprites;
    public Sprite[] MusicSprites;

    public Sprite[] ButtonVibrationSprites;

    public Sprite[] ButtonLevelsSprites;

    public Image ImageButtonPause;
    public Image ImageButtonVibration;
    public Image ImageButtonChangeBullet;

    public Text LabelLeaveGame;

    public Transform ButtonsLevels;

    /// <summary>
    /// Blue marks completed level buttons, and green marks the first level that is not completed.
    /// </summary>
    private Color32 colorGreen = new Color32(241, 255, 151, 255);
    private Color32 colorBlue = new Color32(147, 232, 254, 255);

    /// <summary>
    /// AddAd reads this to pick the ad layout. Only the two low-level end states set it.
    /// </summary>
    private bool isOneVideo;

    void Awake() {
        Instance = this;
    }

    public void ChangeSoundSprite(int numButton, int numSprite) {
        // Sprites are stored two per button, so button 1 uses index 2 for sprite 0 and index 3 for
        // sprite 1.
        SoundImage[numButton].sprite = SoundSprites[numButton * 2 + numSprite];
    }

    public void ChangeMusicSprite(int numButton, int numSprite) {
        MusicImage[numButton].sprite = MusicSprites[numButton * 2 + numSprite];
    }

    /// <summary>
    /// Walks the levels in order and paints each completed one (PD.Levels value 1) blue, enabling
    /// its button. The first level with any other value is painted green and enabled, then the loop
    /// ends, so later level buttons are left as they are.
    /// </summary>
    public void ChangeImageButtonLevels() {
        Transform BL;
        Image bl;
        for (int i = 0; i < StaticData.CountLevels; i++) {
            if (StaticData.PD.Levels[i] == 1) {
                BL = ButtonsLevels.GetChild(i);
                bl = BL.GetComponent<Image>();
                bl.enabled = true;
                bl.color = colorBlue;
                BL = BL.GetChild(0);
                BL.GetComponent<Button>().enabled = true;
                bl = BL.GetComponent<Image>();
                // Levels 3, 7, 23, 27 and 31 take sprite 1, levels 11, 15, 19, 35 and 39 take
                // sprite 2, and all others take sprite 0. The other branch repeats the same
                // choice.
                if (i == 3 || i == 7 || i == 23 || i == 27 || i == 31) {
                    bl.sprite = ButtonLevelsSprites[1];
                }
                else if (i == 11 || i == 15 || i == 19 || i == 35 || i == 39) {
                    bl.sprite = ButtonLevelsSprites[2];
                }
                else {
                    bl.sprite = ButtonLevelsSprites[0];
                }
            }
            else {
                BL = ButtonsLevels.GetChild(i);
                bl = BL.GetComponent<Image>();
                bl.enabled = true;
                bl.color = colorGreen;
                BL = BL.GetChild(0);
                BL.GetComponent<Button>().enabled = true;
                bl = BL.GetComponent<Image>();
                if (i == 3 || i == 7 || i == 23 || i == 27 || i == 31) {
                    bl.sprite = ButtonLevelsSprites[1];
                }
                else if (i == 11 || i == 15 || i == 19 || i == 35 || i == 39) {
                    bl.sprite = ButtonLevelsSprites[2];
                }
                else {
                    bl.sprite = ButtonLevelsSprites[0];
                }
                break;
            }
        }
    }

    /// <summary>
    /// Redraws for the current gps value and is called by the GPS setter and by Init. GameLabels
    /// index 0 holds the title, and indices 1 and 2 hold the two prompts.
    /// </summary>
    public void ViewGamePanel() {
        switch (gps) {
            case GamePanelState.Game:
                // The Game state only switches ForGamePause and the pause sprite; GamePanels and
                // the ad groups keep whatever was shown before.
                SwitchForGamePause(0);
                ImageButtonPause.sprite = SpritesForImageButtonPause[0];
                break;
            case GamePanelState.Pause:
                if(Application.systemLanguage == SystemLanguage.Russian) {
                    GameLabels[0].text = "Пауза";
                }
                else {
                    GameLabels[0].text = "Pause";
                }
                SwitchForGamePause(1);
                SwitchGamePanels(0);
                IfIsNetwork[1].SetActive(false);
                IfIsNetwork[0].SetActive(false);
                ImageButtonPause.sprite = SpritesForImageButtonPause[1];
                break;
            case GamePanelState.BigLevelDefeat:
                SwitchForGamePause(1);
                if (Application.systemLanguage == SystemLanguage.Russian) {
                    GameLabels[0].text = "Поражение...";
                    GameLabels[1].text = "Хотите удвоить            ?";
                }
                else {
                    GameLabels[0].text = "Defeat...";
                    GameLabels[1].text = "You Want to x2         ?";
                }
                SwitchGamePanels(1);
                // Each end state shows only one of the two prompt labels: low-level defeat uses
                // label 2, and the other end states use label 1.
                GameLabels[1].gameObject.SetActive(true);
                GameLabels[2].gameObject.SetActive(false);
                AddAd();
                break;
            case GamePanelState.BigLevelVictory:
                SwitchForGamePause(1);
                if (Application.systemLanguage == SystemLanguage.Russian) {
                    GameLabels[0].text = "Победа!";
                    GameLabels[1].text = "Хотите удвоить            ?";
                }
                else {
                    GameLabels[0].text = "Victory!";
                    GameLabels[1].text = "You Want to x2         ?";
                }
                SwitchGamePanels(1);
                GameLabels[1].gameObject.SetActive(true);
                GameLabels[2].gameObject.SetActive(false);
                AddAd();
                break;
            case GamePanelState.LowLevelDefeat:
                SwitchForGamePause(1);
                if (Application.systemLanguage == SystemLanguage.Russian) {
                    GameLabels[0].text = "Поражение...";
                    GameLabels[2].text = "Вы хотите продолжить?";
                }
                else {
                    GameLabels[0].text = "Defeat...";
                    GameLabels[2].text = "You want to continue?";
                }
                SwitchGamePanels(1);
                GameLabels[2].gameObject.SetActive(true);
                GameLabels[1].gameObject.SetActive(false);
                AddAd();
                // AddAd runs before the flag is set to true, so the flag affects later AddAd calls
                // rather than this one.
                isOneVideo = true;
                break;
            case GamePanelState.LowLevelVictory:
                SwitchForGamePause(1);
                if (Application.systemLanguage == SystemLanguage.Russian) {
                    GameLabels[0].text = "Победа!";
                    GameLabels[1].text = "Хотите удвоить            ?";
                }
                else {
                    GameLabels[0].text = "Victory!";
                    GameLabels[1].text = "You Want to x2         ?";
                }
                SwitchGamePanels(1);
                GameLabels[1].gameObject.SetActive(true);
                GameLabels[2].gameObject.SetActive(false);
                // Here the flag is cleared before AddAd, so this call takes the
                // network-reachability branch.
                isOneVideo = false;
                AddAd();
                break;
        }
    }

    /// <summary>
    /// All panels are hidden first, so an out-of-range index leaves none visible before it throws.
    /// </summary>
    void SwitchGamePanels(int numPanel) {
        for (int i = 0; i < GamePanels.Length; i++) {
            GamePanels[i].SetActive(false);
        }
        GamePanels[numPanel].SetActive(true);
    }

    /// <summary>
    /// Uses the same hide-all-then-show-one steps as SwitchGamePanels: index 0 serves Game and
    /// index 1 serves every other state.
    /// </summary>
    void SwitchForGamePause(int numPanel) {
        for (int i = 0; i < ForGamePause.Length; i++) {
            ForGamePause[i].SetActive(false);
        }
        ForGamePause[numPanel].SetActive(true);
    }

    /// <summary>
    /// With isOneVideo set, shows only group 1. Otherwise it shows group 0 when the device reports
    /// any reachability and group 1 when it reports none.
    /// </summary>
    void AddAd() {
        if (isOneVideo) { //ad video
            IfIsNetwork[1].SetActive(true);
            IfIsNetwork[0].SetActive(false);
        }
        else {
            if (Application.internetReachability != NetworkReachability.NotReachable) { // add video and simple
                IfIsNetwork[1].SetActive(false);
                IfIsNetwork[0].SetActive(true);
            }
            else { // add video
                IfIsNetwork[1].SetActive(true);
                IfIsNetwork[0].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Starts as Game, the first enum value, so Init draws the game layout until a setter runs.
    /// </summary>
    GamePanelState gps;

    /// <summary>
    /// Assigning through this property is what redraws the UI, whereas writing gps directly changes
    /// state without updating any panel.
    /// </summary>
    GamePanelState GPS {
        get { return gps; }
        set {
            gps = value;
            ViewGamePanel();
        }
    }
    public void SetEndGameStateToGame() {
        GPS = GamePanelState.Game;
    }

    public void SetEndGameStateToPause() {
        GPS = GamePanelState.Pause;
    }

    public void SetEndGameStateToBLD() {
        GPS = GamePanelState.BigLevelDefeat;
    }

    public void SetEndGameStateToBLV() {
        GPS = GamePanelState.BigLevelVictory;
    }

    public void SetEndGameStateToLLD() {
        GPS = GamePanelState.LowLevelDefeat;
    }

    public void SetEndGameStateToLLV() {
        GPS = GamePanelState.LowLevelVictory;
    }

    /// <summary>
    /// True for Pause and Game, so it is false only in the four end-of-level states.
    /// </summary>
    public bool IsPauseState { get { return GPS == GamePanelState.Pause || GPS == GamePanelState.Game; } }

    public void PauseGame() {
        SetEndGameStateToPause();
    }

    public void UnPauseGame() {
        SetEndGameStateToGame();
    }

    public void ChangeSpriteButtonChangeBullet(int numBullet) {
        ImageButtonChangeBullet.sprite = GameSpritesOnChangeBullet[numBullet];
    }

    public void ChangeSpriteOffButtonChangeBullet(int numBullet) {
        ImageButtonChangeBullet.sprite = GameSpritesOffChangeBullet[numBullet];
    }


    public void Init() {
        if (Application.systemLanguage == SystemLanguage.Russian) {
            LabelLeaveGame.text = "Вы покидаете битву, уверены?";
        }
        else {
            LabelLeaveGame.text = "Are you sure?";
        }
        ChangeSpriteVibrationButton();
        if (StaticData.PD.Vibration == 1) {
            VibroOn();
        }
        else {
            VibroOff();
        }
        ViewGamePanel();
    }

    /// <summary>
    /// Toggles from the saved flag, so the saved value, GameController and the button sprite change
    /// together.
    /// </summary>
    public void SwitchVibration() {
        if (StaticData.PD.Vibration == 1) {
            VibroOff();
        }
        else {
            VibroOn();
        }
    }

    void ChangeSpriteVibrationButton() {
        // Vibration is stored as 0 or 1 and is also used as the sprite index here.
        ImageButtonVibration.sprite = ButtonVibrationSprites[StaticData.PD.Vibration];

    }

    void VibroOn() {
        StaticData.PD.Vibration = 1;
        GameController.Instance.Vibration = true;
        ChangeSpriteVibrationButton();
    }

    void VibroOff() {
        StaticData.PD.Vibration = 0;
        GameController.Instance.Vibration = false;
        ChangeSpriteVibrationButton();
    }


    /// <summary>
    /// Repaints indices in [begin, end) or [end, begin). Going from 2 to 4 first steps begin back
    /// to 1 and sets indices 1 to 3 to sprite 0. Going from 4 to 2 sets indices 2 and 3 to sprite
    /// 1. Equal values change nothing.
    /// </summary>
    public void ChangeImageCountBullet(int begin, int end) {
        if (begin < end) {
            if (begin > 0) {
                begin--;
            }
            for (int i = begin; i < end; i++) {
                GameImageCountBullets[i].sprite = GameSpritesCountBullets[0];
            }
        }
        else {
            if (begin > end) {
                for (int i = end; i < begin; i++) {
                    GameImageCountBullets[i].sprite = GameSpritesCountBullets[1];
                }
            }
        }

    }

    public Text[] GameLabels;
}
