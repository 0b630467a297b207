/*
 * Shows a level's details before battle: the level name and description, three enemy slots, the
 * player's three team slots, and a scrolling list of every shown unit type with a detail area for
 * the selected one. Open stores the level and activates the panel. On the first activation, Start
 * runs Init, which finds child objects by path, wraps them in UnitUIItem objects, clones one list
 * item per shown unit, wires the buttons, refreshes everything through SetUIInfo and selects a
 * default unit. Later calls to Open refresh directly. Buying or upgrading spends coins, refreshes
 * the whole panel and reselects the unit. On the first run a hand overlay guides the player
 * through five clicks.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public partial class LevelDetialPanel : MonoBehaviour
{
    /// <summary>
    /// Exactly three wrappers each, bound to children item1..item3 of the enemy and own roots;
    /// SetUIInfo indexes enemyTeam[0..2] directly.
    /// </summary>
    private List<UnitUIItem> enemyTeam = new List<UnitUIItem>();
    private List<UnitUIItem> ownTeam = new List<UnitUIItem>();
    /// <summary>
    /// One wrapper per unit passing the Id &gt; 0 and IsShow &gt; 0 filter, in allUnitBaseList
    /// order; SetUIInfo and the guide steps index it positionally.
    /// </summary>
    private List<UnitUIItem> armyList = new List<UnitUIItem>();
    private Button backBtn;
    private Button startBtn;
    private Image startTip;

    private Text levelName;
    private Text levelDetial;

    private Text goldCount;
    private Text maxLevel;
    private Image detialIcon;
    private Text detialLevel;
    private Text detialType;
    private Text detialHP;
    private Text detialAttack;
    private Text detialSpeed;
    private Text detialBtnText;
    private Button detialBtn;
    private Text detialCostText;
    private Image tagBg1;
    private Image tag1;
    private Image tagBg2;
    private Image tag2;
    private GridLayoutGroup grid;
    private GameObject unitUIPrefab;

    /// <summary>
    /// Set by Init; until then the cached components are null, so Open must not call SetUIInfo.
    /// </summary>
    private bool initComponent = false;

    /// <summary>
    /// Read by the buy and upgrade listeners, so the unit they change is the one selected when the
    /// button is clicked.
    /// </summary>
    private int curSelectUnitId;
    /// <summary>
    /// True only when all three own-team slots hold an id above zero; it gates ClickStartBtn and
    /// the start tip.
    /// </summary>
    private bool canFight;
    private LevelDesign levelData;

    /// <summary>
    /// Holds whatever list DBManager.UnitBaseList returns, so the Sort in Init reorders that same
    /// list in place.
    /// </summary>
    private List<UnitBase> allUnitBaseList;

    private void Start()
    {
        Init();
    }
    void OnEnable()
    {
        // Paired with the removal in OnDisable so the gold label only listens while the panel is
        // active.
        Singleton<SGEventManager>.Instance.AddEvent(EventEnum.COIN_CHANGE, OnCoinChange);

    }

    void OnDisable()
    {
        Singleton<SGEventManager>.Instance.RemoveEvent(EventEnum.COIN_CHANGE, OnCoinChange);
    }
    /// <summary>
    /// levelData must be set before Start runs, because Init ends by calling SetUIInfo, which reads
    /// it. On the first open this method only activates the panel, and the refresh happens later in
    /// Init.
    /// </summary>
    public void Open(LevelDesign _data)
    {

        levelData = _data;
        this.gameObject.SetActive(true);
        if (initComponent)
        {
            SetUIInfo();
        }

    }
    void Init()
    {
        if (initComponent)
            return;
        // Guarded so the lookups, item cloning and listener wiring happen once; a second run would
        // duplicate list items and button handlers.
        allUnitBaseList = Singleton<DBManager>.Instance.UnitBaseList;
        levelName = transform.Find("level name").GetComponent<Text>();
        levelDetial = transform.Find("level detial").GetComponent<Text>();
        // A template list item that is cloned once per shown unit.
        unitUIPrefab = transform.Find("armyList/Scroll View/item").gameObject;
        goldCount = transform.Find("gold count/Text").GetComponent<Text>();
        maxLevel = transform.Find("Max Level").GetComponent<Text>();
        grid = transform.Find("armyList/Scroll View/Viewport/Content").GetComponent<GridLayoutGroup>();
        detialIcon = transform.Find("detial/icon/icon").GetComponent<Image>();
        tagBg1 = transform.Find("detial/icon/tag1").GetComponent<Image>();
        tag1 = transform.Find("detial/icon/tag1/tag1").GetComponent<Image>();
        tagBg2 = transform.Find("detial/icon/tag2").GetComponent<Image>();
        tag2 = transform.Find("detial/icon/tag2/tag2").GetComponent<Image>();
        detialLevel = transform.Find("detial/lv").GetComponent<Text>();
        detialType = transform.Find("detial/type").GetComponent<Text>();
        detialHP = transform.Find("detial/hp").GetComponent<Text>();
        detialAttack = transform.Find("detial/attack").GetComponent<Text>();
        detialSpeed = transform.Find("detial/speed").GetComponent<Text>();
        detialBtn = transform.Find("detial/upgrade").GetComponent<Button>();
        detialBtnText = transform.Find("detial/upgrade/text").GetComponent<Text>();
        detialCostText = transform.Find("detial/upgrade/cost").GetComponent<Text>();
        backBtn = transform.Find("back btn").GetComponent<Button>();
        startBtn = transform.Find("start btn").GetComponent<Button>();
        startTip = transform.Find("start btn/tip").GetComponent<Image>();
        guideImage = transform.Find("Guide").GetComponent<Image>();
        guideBtn = transform.Find("Guide/hand").GetComponent<Button>();

        GameObject ownTeamRoot = transform.Find("own").gameObject;
        GameObject enemyTeamRoot = transform.Find("enemy").gameObject;

        for (int i = 0; i < 3; i++)
        {
            GameObject go = enemyTeamRoot.transform.Find("item" + (i + 1)).gameObject;
            UnitUIItem ui = new UnitUIItem();
            ui.itemType = UnitUIItem.ItemType.enemyTeam;
            ui.Init(go, this);
            enemyTeam.Add(ui);
        }
        for (int i = 0; i < 3; i++)
        {
            GameObject go = ownTeamRoot.transform.Find("item" + (i + 1)).gameObject;
            UnitUIItem ui = new UnitUIItem();
            ui.itemType = UnitUIItem.ItemType.ownTeam;
            ui.Init(go, this);
            ownTeam.Add(ui);
        }
        initComponent = true;

        //从数据库中读取单位信息，初始化单位兵种
        if (PlayerPrefs.GetInt(ConstVar.PlayerPrefss_Guide, 0) != 0)
        {
            // Orders by team membership first, then by higher level, then by lower price. For
            // example, A on the team at level 3 and B off the team at level 10 gives 0 - 1 = -1,
            // so A comes first. Every listed id must have an entry in UnitLevelDic or the lookup
            // throws.
            allUnitBaseList.Sort((UnitBase a, UnitBase b) =>
            {

                int isTeamA = Singleton<GameManager>.Instance.OwnTeamDic.ContainsValue(a.id) ? 1 : 0;
                int isTeamB = Singleton<GameManager>.Instance.OwnTeamDic.ContainsValue(b.id) ? 1 : 0;
                int levelA = Singleton<GameManager>.Instance.UnitLevelDic[a.id];
                int levelB = Singleton<GameManager>.Instance.UnitLevelDic[b.id];
                if (isTeamA != isTeamB)
                {
                    return isTeamB - isTeamA;
                }
                else
                {
                    if (levelA != levelB)
                    {
                        return levelB - levelA;
                    }
                    else
                    {
                        if (a.Price != b.Price)
                        {
                            return a.Price - b.Price;
                        }
                        else
                        {
                            return 0;
                        }
                    }
                }



            });
        }

        for (int i = 0; i < allUnitBaseList.Count; i++)
        {
            // This filter must match the one in SetUIInfo, which fills armyList by counting
            // matches in the same order.
            if (allUnitBaseList[i].Id > 0 && allUnitBaseList[i].IsShow > 0)
            {
                GameObject unitUI = GameObject.Instantiate(unitUIPrefab);
                unitUI.name = allUnitBaseList[i].Id.ToString();
                // Assigning transform.parent keeps the world transform, so the scale is reset to
                // one afterwards.
                unitUI.transform.parent = grid.transform;
                unitUI.transform.localScale = Vector3.one;
                UnitUIItem ui = new UnitUIItem();
                ui.itemType = UnitUIItem.ItemType.unitList;
                ui.Init(unitUI, this);
                armyList.Add(ui);
            }
        }
        backBtn.onClick.AddListener(() =>
        {
            Singleton<SoundManager>.Instance.PlayAudio(AudioName.UI_BUTTON.ToString(), false, 0.5f);
            // Hiding the panel also runs OnDisable, which removes the coin listener.
            gameObject.SetActive(false);
        });
        startBtn.onClick.AddListener(ClickStartBtn);
        SetUIInfo();
        SetDefautUnit();
        // Delayed call, so the guide starts after the list and detail area have been filled.
        Invoke("Guide", 0.5f);
    }
    /// <summary>
    /// Selects the unit in the first filled own slot, checking positions 1 to 3. For example, slots
    /// holding 0, 7 and 4 select 7. If all slots are empty it falls back to unit id 1.
    /// </summary>
    void SetDefautUnit()
    {
        int index = 0;
        for (int i = 0; i < ownTeam.Count; i++)
        {
            if (Singleton<GameManager>.Instance.GetOwnTeamPosId(i + 1) > 0)
            {
                index = Singleton<GameManager>.Instance.GetOwnTeamPosId(i + 1);
                break;
            }
        }
        if (index > 0)
        {
            SetSelectUnitInfo(index);
        }
        else
        {
            SetSelectUnitInfo(1);
        }
    }
    public void SetUIInfo()
    {
        goldCount.text = " : " + Singleton<GameManager>.Instance.Coin;
        maxLevel.text = "限制等级:" + Singleton<GameManager>.Instance.MaxUnitLevel;
        // Ids of 1000 and above are trials named after the first enemy's unit. If that unit is not
        // found, the previous name text stays.
        if (levelData.id < 1000)
        {
            levelName.text = levelData.LevelName;
        }
        else
        {
            UnitBase unitbase = Singleton<DBManager>.Instance.GetUnitBaseById(levelData.Enemy1);
            if (unitbase != null)
            {
                levelName.text = unitbase.Name + "-试炼";
            }
        }
        
        levelDetial.text = levelData.LevelDescript;
        enemyTeam[0].Init(levelData.Enemy1, levelData.Enemy1Level);
        enemyTeam[1].Init(levelData.Enemy2, levelData.Enemy2Level);
        enemyTeam[2].Init(levelData.Enemy3, levelData.Enemy3Level);

        //读取阵容信息，设置阵容3个单位信息
        canFight = true;
        for (int i = 0; i < ownTeam.Count; i++)
        {
            int id = Singleton<GameManager>.Instance.GetOwnTeamPosId(i + 1);
            // Empty slots get level 0 instead of a dictionary lookup with a non-positive id.
            int level = id > 0 ? Singleton<GameManager>.Instance.UnitLevelDic[id] : 0;
            ownTeam[i].Init(id, level);
            if (id <= 0)
                canFight = false;
        }
        startTip.enabled = canFight;
        //读取战士信息，设置阵容里所有的单位信息
        Debug.Log("armyList.Count " + armyList.Count);
        // Walks armyList in step with the filtered units. This relies on the list having the same
        // order and filtered count as when Init built the items.
        int armyIndex = 0;
        for (int i = 0; i < allUnitBaseList.Count; i++)
        {
            if (allUnitBaseList[i].Id > 0 && allUnitBaseList[i].IsShow > 0)
            {
                Debug.Log(allUnitBaseList[i].Id + " i : " + i);
                armyList[armyIndex].Init(allUnitBaseList[i].Id, Singleton<GameManager>.Instance.UnitLevelDic[allUnitBaseList[i].Id]);
                armyIndex++;
            }
        }
    }
    public void SetSelectUnitInfo(int id)
    {
        // Cleared on each selection so the button carries only the handler for the current unit
        // and state.
        detialBtn.onClick.RemoveAllListeners();
        curSelectUnitId = id;
        int level = Singleton<GameManager>.Instance.UnitLevelDic[id];
        UnitBase selectUnitBase = Singleton<DBManager>.Instance.GetUnitBaseById(curSelectUnitId);
        //没有级别，说明没有解锁，显示购买按钮
        if (level < 1)
        {
            detialLevel.text = selectUnitBase.Name;
            detialBtnText.text = "购买";
            detialCostText.text = ":" + selectUnitBase.Price;
            detialBtn.onClick.AddListener(() =>
            {
                Singleton<SoundManager>.Instance.PlayAudio(AudioName.UI_BUTTON.ToString(), false, 0.5f);
                if (Singleton<GameManager>.Instance.Coin >= selectUnitBase.Price)
                {
                    // After a purchase the whole panel is refreshed and the same unit is
                    // reselected, which rebuilds this button in upgrade mode.
                    Singleton<GameManager>.Instance.UpdateUnitLevelDic(curSelectUnitId, 1);
                    Singleton<GameManager>.Instance.UpdateCoin(-selectUnitBase.Price);
                    SetUIInfo();
                    SetSelectUnitInfo(curSelectUnitId);
                }
                else
                {
                    Singleton<SoundManager>.Instance.PlayAudio(AudioName.ERROR_TIP.ToString(), false, 1.0f);
                    Singleton<UIManager>.Instance.GetPanel<MessageTipUI>("MessageTipUI").ShowTip("金币不足", 2.0f);
                    Debug.LogError("金币不够升级哟");
                }
            });
        }
        else
        {
            //单位有级别，设置升级按钮
            detialLevel.text = "LV." + level + " " + selectUnitBase.Name;
            // This hard cap of 25 is separate from MaxUnitLevel, which is checked only when the
            // button is clicked.
            if (level < 25)
            {
                detialBtnText.text = "升级";
                detialCostText.text = Singleton<DBManager>.Instance.CalculationLevelUpCost(selectUnitBase.LevelUpCost, selectUnitBase.LevelUpCostAdd, level).ToString();
                detialBtn.onClick.AddListener(() =>
                {

                    // level is the value captured when this listener was built. Reselecting after
                    // each upgrade rebuilds the listener, so the value stays current. For example,
                    // at level 4 with MaxUnitLevel 5 a click upgrades to 5, and the next click
                    // shows the limit tip.
                    if (level < Singleton<GameManager>.Instance.MaxUnitLevel)
                    {
                        // The cost is computed again with the same captured level, so the amount
                        // checked, the amount deducted and the label all agree.
                        if (Singleton<GameManager>.Instance.Coin >= Singleton<DBManager>.Instance.CalculationLevelUpCost(selectUnitBase.LevelUpCost, selectUnitBase.LevelUpCostAdd, level))
                        {
                            Singleton<SoundManager>.Instance.PlayAudio(AudioName.UI_BUTTON.ToString(), false, 0.5f);
                            Singleton<GameManager>.Instance.UpdateUnitLevelDic(curSelectUnitId, level + 1);
                            Singleton<GameManager>.Instance.UpdateCoin(-Singleton<DBManager>.Instance.CalculationLevelUpCost(selectUnitBase.LevelUpCost, selectUnitBase.LevelUpCostAdd, level));
                            SetUIInfo();
                            SetSelectUnitInfo(curSelectUnitId);
                        }
                        else
                        {
                            Singleton<SoundManager>.Instance.PlayAudio(AudioName.ERROR_TIP.ToString(), false, 1.0f);
                            Debug.LogError("金币不够升级");
                            Singleton<UIManager>.Instance.GetPanel<MessageTipUI>("MessageTipUI").ShowTip("金币不足", 2.0f);
                        }
                    }
                    else
                    {
                        Singleton<SoundManager>.Instance.PlayAudio(AudioName.ERROR_TIP.ToString(), false, 1.0f);
                        Debug.LogError("不能超过限制等级");
                        Singleton<UIManager>.Instance.GetPanel<MessageTipUI>("MessageTipUI").ShowTip("不能超过限制等级", 2.0f);
                    }
                });
            }
            else
            {
                //単位有等级且已经达到满级
                detialBtn.onClick.AddListener(() =>
                {
                    Singleton<SoundManager>.Instance.PlayAudio(AudioName.ERROR_TIP.ToString(), false, 1.0f);
                    Singleton<UIManager>.Instance.GetPanel<MessageTipUI>("MessageTipUI").ShowTip("已经满级", 2.0f);
                });
                detialBtnText.text = "满级";
                detialCostText.text = string.Empty;
            }
        }
        detialIcon.sprite = Singleton<GameManager>.Instance.GetIconSpriteByName(selectUnitBase.Icon);
        // Tag ids above zero show a badge whose sprite is named "Unit_Tag_" plus the id; zero or
        // below hides that badge.
        if (selectUnitBase.Tag1 > 0)
        {
            tagBg1.gameObject.SetActive(true);
            tag1.sprite = Singleton<GameManager>.Instance.GetIconSpriteByName("Unit_Tag_" + selectUnitBase.Tag1.ToString());
            Singleton<GameManager>.Instance.SetTagColor(tagBg1, tag1, selectUnitBase.Tag1);
        }
        else
        {
            tagBg1.gameObject.SetActive(false);
        }
        if (selectUnitBase.Tag2 > 0)
        {
            tagBg2.gameObject.SetActive(true);
            tag2.sprite = Singleton<GameManager>.Instance.GetIconSpriteByName("Unit_Tag_" + selectUnitBase.Tag2.ToString());
            Singleton<GameManager>.Instance.SetTagColor(tagBg2, tag2, selectUnitBase.Tag2);
        }
        else
        {
            tagBg2.gameObject.SetActive(false);
        }

        // Locked units use level 0 for these formulas. The results are floored for display.
        detialHP.text = "HP : " + Mathf.Floor(Singleton<DBManager>.Instance.CalculationHP(selectUnitBase.Hp, selectUnitBase.HpAdd, level));
        detialAttack.text = "Attack : " + Mathf.Floor(Singleton<DBManager>.Instance.CalculationAttack(selectUnitBase.Attack, selectUnitBase.AttackAdd, level));
        detialSpeed.text = "Speed : " + Mathf.Floor(Singleton<DBManager>.Instance.CalculationSpeed(selectUnitBase.Speed, selectUnitBase.SpeedAdd, level));

        // Each item's unitBaseData must already be set by an earlier Init(id, level), which
        // SetUIInfo provides.
        for (int i = 0; i < armyList.Count; i++)
        {
            if (armyList[i].unitBaseData.Id == curSelectUnitId)
            {
                armyList[i].selectUnit.enabled = true;
            }
            else
            {
                armyList[i].selectUnit.enabled = false;
            }
        }
    }
    void ClickStartBtn()
    {
        // Blocks the start until all three team slots are filled.
        if (!canFight)
        {
            Singleton<SoundManager>.Instance.PlayAudio(AudioName.ERROR_TIP.ToString(), false, 1.0f);
            Singleton<UIManager>.Instance.GetPanel<MessageTipUI>("MessageTipUI").ShowTip("请上阵三个兵种", 2.0f);
            return;
        }
        Singleton<SoundManager>.Instance.PlayAudio(AudioName.UI_BUTTON.ToString(), false, 0.5f);
        Debug.Log("start btn press");
        //调到关卡场景
        Singleton<GameManager>.Instance.CurLevel = levelData.Id;
        Singleton<GameManager>.Instance.LoadingPanel(true, () =>
            {

                SceneManager.LoadScene(levelData.Scene);
            });


    }
    // Update is called once per frame
    void Update()
    {

    }

    #region

    private Image guideImage;
    private Button guideBtn;
    /// <summary>
    /// Holds the current step's listener so the next step can remove that exact delegate from the
    /// event it was added to.
    /// </summary>
    private UnityEngine.Events.UnityAction guideStep;   //当前引导步骤的监听
    /// <summary>
    /// Ignores the event arguments and reads the current coin total.
    /// </summary>
    void OnCoinChange(object[] args)
    {
        goldCount.text = " : " + Singleton<GameManager>.Instance.Coin;
    }

    void Guide()
    {
        // The flag is written as soon as the guide starts, so it is not shown again even if the
        // player leaves partway through.
        if (PlayerPrefs.GetInt(ConstVar.PlayerPrefss_Guide, 0) == 0)
        {
            //Guide
            PlayerPrefs.SetInt(ConstVar.PlayerPrefss_Guide, 1);
            guideImage.gameObject.SetActive(true);
            GuideStep1();
        }
        else
        {
            guideImage.gameObject.SetActive(false);
        }

    }

    void GuideStep1()
    {
        // The hand is parented to the first list item's icon and set to zero anchored position,
        // which places it at that icon's anchor point.
        guideImage.rectTransform.parent = armyList[0].icon.rectTransform;
        guideImage.rectTransform.anchoredPosition = Vector2.zero;
        // This assigns the list item's own UnityEvent object rather than copying its listeners. A
        // click on the hand runs the item's handlers, and the listener added below is added to
        // that shared event as well. The next step removes only that listener, so the item keeps
        // its own.
        guideBtn.onClick = armyList[0].btn.onClick;
        guideBtn.onClick.AddListener(guideStep = () =>
        {
            Debug.LogError("step 2");
            GuideSetp2();
        });

        // ResetGuideRoot moves the hand back under the panel. Because parent assignment keeps
        // world position, the hand stays where it was placed.
        Invoke("ResetGuideRoot", 0.1f);
    }
    void GuideSetp2()
    {
        // Must run before onClick is reassigned. At this point guideBtn.onClick is still item 0's
        // event, so removing afterwards would target item 1's event and leave the step listener on
        // item 0.
        guideBtn.onClick.RemoveListener(guideStep);
        guideImage.rectTransform.parent = armyList[1].icon.rectTransform;
        guideImage.rectTransform.anchoredPosition = Vector2.zero;
        guideBtn.onClick = armyList[1].btn.onClick;
        guideBtn.onClick.AddListener(guideStep = () =>
        {
            Debug.LogError("step 3");
            GuideSetp3();

        });
        Invoke("ResetGuideRoot", 0.1f);
    }

    void GuideSetp3()
    {
        guideBtn.onClick.RemoveListener(guideStep);
        guideImage.rectTransform.parent = armyList[2].icon.rectTransform;
        guideImage.rectTransform.anchoredPosition = Vector2.zero;
        guideBtn.onClick = armyList[2].btn.onClick;
        guideBtn.onClick.AddListener(guideStep = () =>
        {
            Debug.LogError("step 4");
            GuideSetp4();
        });
        Invoke("ResetGuideRoot", 0.1f);
    }

    void GuideSetp4()
    {
        guideBtn.onClick.RemoveListener(guideStep);
        // Targets the detail button. Clicking the hand runs the buy or upgrade handler for the
        // unit selected in step 3.
        guideImage.rectTransform.parent = detialBtn.GetComponent<RectTransform>();
        guideImage.rectTransform.anchoredPosition = Vector2.zero;
        guideBtn.onClick = detialBtn.onClick;
        guideBtn.onClick.AddListener(guideStep = () =>
        {
            Debug.LogError("step 5");
            GuideStep5();
        });
        Invoke("ResetGuideRoot", 0.1f);
    }
    void GuideStep5()
    {
        guideBtn.onClick.RemoveListener(guideStep);
        // The last step returns to the third list item. Its listener only hides the hand, and it
        // is not removed afterwards.
        guideImage.rectTransform.parent = armyList[2].icon.rectTransform;
        guideImage.rectTransform.anchoredPosition = Vector2.zero;
        guideBtn.onClick = armyList[2].btn.onClick;
        guideBtn.onClick.AddListener(guideStep = () =>
        {
            guideImage.gameObject.SetActive(false);
        });
        Invoke("ResetGuideRoot", 0.1f);
    }
    /// <summary>
    /// Re-parents the hand to the panel's own RectTransform after each step has positioned it.
    /// </summary>
    void ResetGuideRoot()
    {
        guideImage.rectTransform.parent = GetComponent<RectTransform>();
    }

    #endregion
}
