/*
 * Drives the battle screen HUD. Start calls Init, which finds child widgets by path, wires the
 * buttons, fills the coin label, builds three unit slots and then starts the battle through
 * BattleManager. Test mode shows the win, lose and time-scale step buttons; otherwise only a
 * single speed toggle is shown. While enabled, the panel listens for coin and battle-result
 * events. Each frame it fills the countdown image of the slot whose index BattleManager holds as
 * the current spawn index.
 */
using System.Diagnostics;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Debug = UnityEngine.Debug;

public class BattleUI : MonoBehaviour
{

    Button winBtn;
    Button loseBtn;
    Button subBtn;
    Button addBtn;
    Button speedBtn;
    Text speedBtnLabel;
    Button settingBtn;
    Button ruleBtn;
    Text coin;
    Image curCountImage;

    public BattleSettingUI battleSettingUI;
    public BattleRuleUI battleRuleUI;
    public BattleResultUI battleResultUI;

    List<BattleOwnItem> ownTeam = new List<BattleOwnItem>();
    /// <summary>
    /// Slots are keyed 1 to 3 by position and filled in Init. Update looks up the current spawn
    /// index here, so that index must stay in that range.
    /// </summary>
    Dictionary<int, BattleOwnItem> ownTeamUIDic = new Dictionary<int, BattleOwnItem>();


    /// <summary>
    /// Subscribing on enable and unsubscribing on disable means a hidden panel gets no coin or
    /// result callbacks.
    /// </summary>
    private void OnEnable()
    {
        Singleton<SGEventManager>.Instance.AddEvent(EventEnum.COIN_CHANGE, OnCoinChange);
        Singleton<SGEventManager>.Instance.AddEvent(EventEnum.BATTLE_RESULT, OnBattleResult);
    }

    private void OnDisable()
    {
        Singleton<SGEventManager>.Instance.RemoveEvent(EventEnum.COIN_CHANGE, OnCoinChange);
        Singleton<SGEventManager>.Instance.RemoveEvent(EventEnum.BATTLE_RESULT, OnBattleResult);
    }

    void Start()
    {
        Init();
    }


    void Init()
    {

        winBtn = transform.Find("WinBtn").GetComponent<Button>();
        loseBtn = transform.Find("LoseBtn").GetComponent<Button>();
        subBtn = transform.Find("sub").GetComponent<Button>();
        addBtn = transform.Find("add").GetComponent<Button>();
        speedBtn = transform.Find("SpeedBtn").GetComponent<Button>();
        speedBtnLabel = transform.Find("SpeedBtn/Text").GetComponent<Text>();
        // The win, lose and two step buttons exist only in test mode, and the speed toggle exists
        // only outside it.
        winBtn.gameObject.SetActive(Singleton<GameManager>.Instance.testModel);
        loseBtn.gameObject.SetActive(Singleton<GameManager>.Instance.testModel);
        subBtn.gameObject.SetActive(Singleton<GameManager>.Instance.testModel);
        addBtn.gameObject.SetActive(Singleton<GameManager>.Instance.testModel);
        speedBtn.gameObject.SetActive(!Singleton<GameManager>.Instance.testModel);

        if (!Singleton<GameManager>.Instance.testModel)
        {
            SetSpeedBtnLabel(speedBtnLabel);
            speedBtn.onClick.AddListener(() => { SpeedUp(); });
        }

        winBtn.onClick.AddListener(() =>
        {
            Singleton<SoundManager>.Instance.PlayAudio(AudioName.UI_BUTTON.ToString(), false, 0.5f);
            Singleton<BattleManager>.Instance.TriggerResult(Camp.OWN);
        });

        loseBtn.onClick.AddListener(() =>
        {
            Singleton<SoundManager>.Instance.PlayAudio(AudioName.UI_BUTTON.ToString(), false, 0.5f);
            Singleton<BattleManager>.Instance.TriggerResult(Camp.ENEMY);
        });

        subBtn.onClick.AddListener(() =>
        {
            Singleton<SoundManager>.Instance.PlayAudio(AudioName.UI_BUTTON.ToString(), false, 0.5f);
            // The step buttons move the time scale by whole units, kept between 1 and 3. At 3 the
            // add button does nothing, and at 1 the sub button does nothing.
            if (Time.timeScale > 1)
                Time.timeScale -= 1;
        });

        addBtn.onClick.AddListener(() =>
        {
            Singleton<SoundManager>.Instance.PlayAudio(AudioName.UI_BUTTON.ToString(), false, 0.5f);
            if (Time.timeScale < 3)
                Time.timeScale += 1;
        });

        settingBtn = transform.Find("SettingBtn").GetComponent<Button>();
        ruleBtn = transform.Find("RuleBtn").GetComponent<Button>();
        settingBtn.onClick.AddListener(() =>
        {
            Singleton<SoundManager>.Instance.PlayAudio(AudioName.UI_BUTTON.ToString(), false, 0.5f);
            battleSettingUI.Show();
        });

        ruleBtn.onClick.AddListener(() =>
        {
            Singleton<SoundManager>.Instance.PlayAudio(AudioName.UI_BUTTON.ToString(), false, 0.5f);
            battleRuleUI.Show();
        });

        coin = transform.Find("gold count/Text").GetComponent<Text>();
        coin.text = " : " + Singleton<GameManager>.Instance.Coin;


        //initiaollze own
        for (int i = 0; i < 3; i++)
        {
            // Slots are the children own/item1 to own/item3. Each gets its 1-based index, which
            // serves both as the dictionary key and as the team position passed to GameManager.
            GameObject item = transform.Find("own/item" + (i+1)).gameObject;
            BattleOwnItem bo = new BattleOwnItem();
            bo.Init(item, this, i+1);
            ownTeamUIDic.Add(i+1, bo);
        }

        // The spawn index is set to the first slot before the battle starts, so the first lookup
        // in Update finds a key.
        Singleton<BattleManager>.Instance.OwnCurSpawnIndex = 1;
        Singleton<BattleManager>.Instance.SetBattleStart();
        // The rules panel opens by itself only while the stored guide flag is still 0, and the
        // flag is then set to 1, so this happens once.
        if (PlayerPrefs.GetInt(ConstVar.PlayerPrefss_Battle_Guide, 0) == 0)
        {
            battleRuleUI.Show();
            PlayerPrefs.SetInt(ConstVar.PlayerPrefss_Battle_Guide, 1);
        }
    }

    /// <summary>
    /// Only the scales 1 and 1.5 have labels, and 1.5 shows as x2. Any other scale leaves the text
    /// unchanged.
    /// </summary>
    void SetSpeedBtnLabel(Text _text)
    {
        if (Time.timeScale == 1f)
        {
            _text.text = "x1";
        }
        else if (Time.timeScale == 1.5f)
        {
            _text.text = "x2";
        }
    }

    void SpeedUp()
    {
        var timeSpeedUp = 1.5f;
        // Toggles between 1 and 1.5, and leaves any other current scale as it is.
        if (Time.timeScale == 1f)
        {
            Time.timeScale = timeSpeedUp;
        }
        else if (Time.timeScale == timeSpeedUp)
        {
            Time.timeScale = 1f;
        }

        // In the OSX editor the scale is forced to 3.8 after the toggle. Neither label branch
        // matches 3.8, so the label keeps its previous text.
        if (Application.platform == RuntimePlatform.OSXEditor)
        {
            Time.timeScale = 3.8f;
        }

        SetSpeedBtnLabel(speedBtnLabel);
    }


    void OnCoinChange(params object[] args)
    {
        coin.text = ":" + Singleton<GameManager>.Instance.Coin;
    }

    void OnBattleResult(params object[] args)
    {
        // The event's first argument is cast to a bool that tells whether the player won.
        bool win = (bool)args[0];
        battleResultUI.Show(win);
    }

    private void Update()
    {
        if (Singleton<BattleManager>.Instance.BattleState == BattleState.Running)
        {
            // The fill shows BattleManager's spawn progress on the slot picked by the spawn index.
            // The dictionary indexer throws if that index is not a key, that is, if it lies
            // outside 1 to 3.
            curCountImage = ownTeamUIDic[Singleton<BattleManager>.Instance.OwnCurSpawnIndex].countDown;
            curCountImage.fillAmount = Singleton<BattleManager>.Instance.GetCurSpawnRate();
        }
        // In the OSX editor, pressing W forces a win for the own camp.
        if (Input.GetKeyDown(KeyCode.W) && Application.platform == RuntimePlatform.OSXEditor)
        {
            Singleton<BattleManager>.Instance.TriggerResult(Camp.OWN);
        }
    }
}

/// <summary>
/// One team slot in the battle HUD. It shows a unit's level and icon and, when clicked, makes its
/// index the current spawn index.
/// </summary>
public class BattleOwnItem
{
    public Button btn;
    public Text level;
    public Image icon;
    public Image countDown;

    public UnitBase unitBaseData;

    BattleUI battleUI;
    int unitID;
    int unitLevel;

    public void Init(GameObject obj, BattleUI bu, int index)
    {
        // GameManager's team positions turn the slot index into a unit id.
        this.unitID = Singleton<GameManager>.Instance.GetOwnTeamPosId(index);
        this.battleUI = bu;
        btn = obj.GetComponent<Button>();
        level = obj.transform.Find("lv").GetComponent<Text>();
        icon = obj.transform.Find("icon").GetComponent<Image>();
        countDown = obj.transform.Find("cd").GetComponent<Image>();

        // An id missing from the level table logs an error and leaves unitLevel at 0, so the label
        // reads LV.0.
        if (Singleton<GameManager>.Instance.UnitLevelDic.ContainsKey(unitID))
        {
            unitLevel = Singleton<GameManager>.Instance.UnitLevelDic[unitID];
        }
        else
        {
            Debug.LogError("unit id " + unitID + "  is null");
        }
        unitBaseData = Singleton<DBManager>.Instance.GetUnitBaseById(unitID);

        level.text = "LV." + unitLevel;
        icon.sprite = Singleton<GameManager>.Instance.GetIconSpriteByName(unitBaseData.Icon);

        btn.onClick.AddListener(() =>
        {
            Singleton<SoundManager>.Instance.PlayAudio(AudioName.UI_BUTTON.ToString(), false, 0.5f);
            // Choosing a slot only changes the spawn index; BattleUI.Update then moves the
            // countdown display to this slot.
            Singleton<BattleManager>.Instance.OwnCurSpawnIndex = index;
        });
    }

}
