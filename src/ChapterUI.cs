/*
 * Shows the level list of one chapter. Open looks up the widgets on first use, then picks from the
 * level table the levels of the given chapter whose ids fit the chosen type. For trial chapters it
 * seeds the stored highest trial level, then lays the list out from a pool of reused items and
 * shows the panel. The back button only hides the panel, so the pool is kept for the next Open.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ChapterUI : MonoBehaviour
{
    /// <summary>
    /// Level ids at or above this value are trial levels, and ids below it are story levels.
    /// </summary>
    private const int TrialLevelIdAddValue = 1000;

    private ChapterType m_chapterType = ChapterType.Normal;
    public Camera textureCamera;

    public LevelDetialPanel levelDetialPanel;

    /// <summary>
    /// 背景居中的文本
    /// </summary>
    private Text chapterName;
    /// <summary>
    /// 节点列表
    /// </summary>
    private GridLayoutGroup grid;
    /// <summary>
    /// 关卡节点模板
    /// </summary>
    private GameObject itemPrefab;
    /// <summary>
    /// 返回按钮
    /// </summary>
    private Button backBtn;
    /// <summary>
    /// 布尔类型，标记是否初始化
    /// </summary>
    private bool init;
    private LevelDesign curSelectLevelDesign;
    /// <summary>
    /// 关卡数据列表
    /// </summary>
    private List<LevelDesign> levelDatas = new List<LevelDesign>();
    /// <summary>
    /// 关卡UI列表
    /// </summary>
    private List<LevelUIItem> levelUIList = new List<LevelUIItem>();
    
    void Start()
    {
    }

    /// <summary>
    /// 初始化
    /// </summary>
    void Init()
    {
        // Runs once, so later Open calls reuse the found widgets and do not add a second back
        // listener.
        if (!init)
        {
            chapterName = transform.Find("chapter name").GetComponent<Text>();
            itemPrefab = transform.Find("Scroll View/Viewport/Item").gameObject;
            grid = transform.Find("Scroll View/Viewport/Content").GetComponent<GridLayoutGroup>();
            backBtn = transform.Find("back btn").GetComponent<Button>();
            backBtn.onClick.AddListener(() => {
                Singleton<SoundManager>.Instance.PlayAudio(AudioName.UI_BUTTON.ToString(), false, 0.5f);
                this.gameObject.SetActive(false);
            });
            init = true;
        }
    }

    public void Open(int chapterId, ChapterType uiType)
    {
        m_chapterType = uiType;
        Init();
        levelDatas.Clear();
        var levelNode = Singleton<DBManager>.Instance.LevelDesignList;
        for (int i = 0; i < levelNode.Count; i++)
        {
            if (levelNode[i].ChapterId == chapterId)
            {
                // 剧情关卡索引小于1000
                if (m_chapterType == ChapterType.Normal && levelNode[i].Id < TrialLevelIdAddValue)
                {
                    levelDatas.Add(levelNode[i]);
                    // The title is overwritten on each match, so it ends as the chapter name of
                    // the last matched level.
                    chapterName.text = levelNode[i].ChapterName;
                }
                else if (m_chapterType == ChapterType.Trial && levelNode[i].id >= TrialLevelIdAddValue)
                {
                    levelDatas.Add(levelNode[i]);
                    chapterName.text = levelNode[i].ChapterName;
                }
            }
        }

        if (uiType == ChapterType.Trial)
        {
            SetDefaultChapterTrialHightLevel(chapterId);
        }

        CreateLevelItems();
        this.gameObject.SetActive(true);
        // Each time the panel opens, the texture camera is moved to the main camera's position.
        textureCamera.transform.position = Camera.main.transform.position;
    }

    private void SetDefaultChapterTrialHightLevel(int chapterId)
    {
        // Only when the stored value for this chapter is below the first trial id is it seeded
        // with one less than the smallest listed trial id. For example, ids 1002, 1001 and 1003
        // give a minimum of 1001 and store 1000; with no levels the minimum stays 0 and -1 is
        // stored.
        if (Singleton<GameManager>.Instance.ChapterTrialHightLevel(chapterId) < TrialLevelIdAddValue)
        {
            int _tempMinLevelId = 0;
            for (int i = 0; i < levelDatas.Count; i++)
            {
                // A value of 0 marks that no id has been taken yet, so the first level's id starts
                // the minimum.
                if (_tempMinLevelId == 0)
                {
                    _tempMinLevelId = levelDatas[i].id;
                }

                if (levelDatas[i].id < _tempMinLevelId)
                {
                    _tempMinLevelId = levelDatas[i].id;
                }
            }

            Singleton<GameManager>.Instance.SetChapterTrialHightLevel(chapterId, _tempMinLevelId - 1);
        }
    }

    /// <summary>
    /// 创建关卡节点的item
    /// </summary>
    void CreateLevelItems()
    {
        // The template is switched on while cloning so the clones start active. It is switched off
        // again at the end so it never shows in the list.
        itemPrefab.SetActive(true);

        //如果UI数量不足补充
        if (levelUIList.Count < levelDatas.Count)
        {
            // For example, 2 pooled items and 5 levels add 3 clones under the grid.
            var _num = levelDatas.Count - levelUIList.Count;

            for (int i = 0; i < _num; i++)
            {
                var _itemObj = Instantiate(itemPrefab);
                _itemObj.transform.parent = grid.transform;
                _itemObj.transform.localScale = Vector3.one;
                LevelUIItem _iScript = _itemObj.GetComponent<LevelUIItem>();
                levelUIList.Add(_iScript);
            }
        }

        //如果UI数量多了就隐藏
        else if (levelUIList.Count > levelDatas.Count)
        {
            // For example, 5 pooled items and 3 levels hide items 3 and 4, which stay in the pool
            // for later Open calls.
            var _num = levelUIList.Count;
            for (int i = 0; i < _num; i++)
            {
                if (i >= levelDatas.Count)
                {
                    levelUIList[i].gameObject.SetActive(false);
                }
            }
        }

        // The first levelDatas.Count items are shown and bound to their levels in list order,
        // along with the current chapter type.
        for (int i = 0; i < levelUIList.Count; i++)
        {
            if (i < levelDatas.Count)
            {
                levelUIList[i].gameObject.SetActive(true);
                levelUIList[i].Init(levelDatas[i], m_chapterType);
            }
        }

        itemPrefab.SetActive(false);
    }
}
