/*
 * A serializable helper, not a component, that runs one unit slot on the level detail screen: an
 * enemy slot, a slot in the player's team, or an entry in the unit list. Init(GameObject, panel)
 * must run first to find the child widgets by name and store the panel. Init(id, level) then fills
 * the slot and wires its buttons, which call back into LevelDetialPanel and GameManager's team.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[System.Serializable]
public class UnitUIItem
{
    public ItemType itemType;
    public Text level;
    public Image icon;
    public Button btn;
    public Image selectTip;//已上阵标志
    public Image selectUnit;//选中样式   
    public Button xBtn;//从己方队伍中删除自己按钮
    public UnitBase unitBaseData;
    private LevelDetialPanel levelDetialPanel;

    public void Init(GameObject obj, LevelDetialPanel panel = null)
    {
        levelDetialPanel = panel;
        level = obj.transform.Find("lv").GetComponent<Text>();
        icon = obj.transform.Find("icon").GetComponent<Image>();
        btn = obj.GetComponent<Button>();
        // Only unit-list items look up selectTip and select_unit, and only team slots look up
        // xbtn.
        if (itemType == ItemType.unitList)
        {
            selectTip = obj.transform.Find("selectTip").GetComponent<Image>();
            selectUnit = obj.transform.Find("select_unit").GetComponent<Image>();

        }
        else if (itemType == ItemType.ownTeam)
        {
            xBtn = obj.transform.Find("xbtn").GetComponent<Button>();
        }
        if (level == null)
        {
            Debug.Log(obj.name + "   level is null");
        }
        if (icon == null)
        {
            Debug.Log(obj.name + "   icon is null");
        }
        if (btn == null)
        {
            Debug.Log(obj.name + "   btn is null");
        }
        if (selectTip == null)
        {
            Debug.Log(obj.name + "   selectTip is null");
        }
    }

    public void Init(int id, int _level)
    {
        // Clearing first lets the same slot be refilled without stacking handlers.
        btn.onClick.RemoveAllListeners();
        unitBaseData = Singleton<DBManager>.Instance.GetUnitBaseById(id);
        // An id or level below 1 marks an empty slot, so the label and icon are left to the
        // type-specific code below.
        if (id > 0 && _level > 0)
        {
            level.text = "LV." + _level;
            icon.sprite = Singleton<GameManager>.Instance.GetIconSpriteByName(unitBaseData.Icon);
        }
        switch (itemType)
        {
            case ItemType.enemyTeam:
                break;
            case ItemType.ownTeam:
                // An empty team slot gets a blank label, a hidden icon and no remove button.
                if (id < 1 || _level < 1)
                {
                    level.text = string.Empty;
                    icon.enabled = false;
                    xBtn.gameObject.SetActive(false);
                }
                else
                {
                    icon.enabled = true;
                    xBtn.onClick.RemoveAllListeners();
                    xBtn.gameObject.SetActive(true);
                    // The remove button passes the id to UpdateOwnTeam and redraws the panel so
                    // the slot and the list both update.
                    xBtn.onClick.AddListener(() =>
                    {
                        Singleton<SoundManager>.Instance.PlayAudio(AudioName.UI_BUTTON.ToString(), false, 0.5f);
                        Singleton<GameManager>.Instance.UpdateOwnTeam(id);
                        levelDetialPanel.SetUIInfo();
                    });

                    btn.onClick.AddListener(() =>
                    {
                        Singleton<SoundManager>.Instance.PlayAudio(AudioName.UI_BUTTON.ToString(), false, 0.5f);
                        levelDetialPanel.SetSelectUnitInfo(id);
                    });
                }
                break;
            case ItemType.unitList:
                // A level below 1 means the unit is not owned: the label shows its price, for
                // example "buy : 200 g" for Price 200, and a click only shows details.
                if (_level < 1)
                {
                    // 未解锁的unit
                    level.text = "buy : " + unitBaseData.Price + " g";
                    icon.sprite = Singleton<GameManager>.Instance.GetIconSpriteByName(unitBaseData.Icon);
                    selectTip.gameObject.SetActive(false);
                    btn.onClick.AddListener(() =>
                    {
                        Singleton<SoundManager>.Instance.PlayAudio(AudioName.UI_BUTTON.ToString(), false, 0.5f);
                        levelDetialPanel.SetSelectUnitInfo(unitBaseData.id);
                    });
                }
                else
                {
                    // The team tick shows when OwnTeamDic holds this id among its values.
                    bool openSelectTip = Singleton<GameManager>.Instance.OwnTeamDic.ContainsValue(id);
                    selectTip.gameObject.SetActive(openSelectTip);
                    btn.onClick.AddListener(() =>
                    {
                        Singleton<SoundManager>.Instance.PlayAudio(AudioName.UI_BUTTON.ToString(), false, 0.5f);
                        // This is checked at click time, so a unit already on the team is not
                        // passed to UpdateOwnTeam again; its details are shown either way.
                        if (!Singleton<GameManager>.Instance.OwnTeamDic.ContainsValue(unitBaseData.id))
                        {//如果当前兵不是上场状态
                            Singleton<GameManager>.Instance.UpdateOwnTeam(unitBaseData.Id);
                            levelDetialPanel.SetUIInfo();
                        }

                        levelDetialPanel.SetSelectUnitInfo(unitBaseData.id);
                    });
                }

                break;
        }
    }

    public enum ItemType
    {
        enemyTeam,//敌人队伍列表
        ownTeam,//己方队伍
        unitList,//兵种列表
    }
}
