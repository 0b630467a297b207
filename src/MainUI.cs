/*
 * Runs the chapter map screen. Twelve maps sit 90 units apart on x, and the main camera's x is set
 * to 90 times curIndex to show chapter curIndex + 1. The pointer handlers move the camera by hand
 * during a swipe and snap it to the next map or back on release, while the arrow buttons call
 * MoveTo. After curIndex changes, HideNotShowMap, StartBtnState and SetChapterName refresh the
 * visible maps, the lock state of the start button, and the title and arrows. The start and trial
 * buttons open ChapterUI only for chapters up to GameManager's highest chapter.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public partial class MainUI : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// Screen position where the press began; the drag distance is measured from it.
    /// </summary>
    Vector2 startPos;
    Vector2 endPos;
    float screenWidth;
    /// <summary>
    /// Fraction of the way from startPosV3 to endPosV3, kept between 0 and 1; it also decides
    /// whether the camera snaps forward on release.
    /// </summary>
    float rate;

    float lerpValue;

    int curIndex;

    public Button startBtn;
    public Text goText;
    public Image lockImage;
    public Image selectImage;
    public Button leftBtn;
    public Button rightBtn;
    public Button trialBtn;
    public ChapterUI chapterPanel;
    public GameObject[] mapObject;   //12张地图

    GameObject mainCamera;
    Vector3 startPosV3;
    Vector3 endPosV3;

    /// <summary>
    /// Each flag is set on the first drag frame in its direction so the target map is fixed once
    /// per direction; both are cleared when the direction flips or the finger lifts.
    /// </summary>
    bool go;
    bool back;

    Text chapterName;

    // 显示的地图
    List<int> showMapList = new List<int>();
    float mainCameraPosY = 10f; // 地图中间Y的位置

    void Start()
    {
        if (Singleton<GameManager>.Instance.HightLevel >= 3)
        {
            if (Util.IsTodayFirstEnterGame())
            {
            }
        }
        screenWidth = Screen.width;
        startBtn.onClick.AddListener(() => 
        {
            // curIndex is zero-based and chapter ids are one-based; a click on a locked chapter
            // only plays the error sound.
            if (curIndex + 1 <= Singleton<GameManager>.Instance.HightChapterID())
            {
                Singleton<SoundManager>.Instance.PlayAudio(AudioName.UI_BUTTON.ToString(), false, 0.5f);
                chapterPanel.Open(curIndex + 1, ChapterType.Normal);
            }
            else
            {
                Singleton<SoundManager>.Instance.PlayAudio(AudioName.ERROR_TIP.ToString(), false, 1f);
            }
                
        });
        leftBtn.onClick.AddListener(() => {
            Singleton<SoundManager>.Instance.PlayAudio(AudioName.UI_BUTTON.ToString(), false, 0.5f);
            MoveTo(curIndex - 1);
        });
        rightBtn.onClick.AddListener(() => {
            Singleton<SoundManager>.Instance.PlayAudio(AudioName.UI_BUTTON.ToString(), false, 0.5f);
            MoveTo(curIndex + 1); 
        });
        trialBtn.onClick.AddListener(() => 
        {
            if (curIndex + 1 <= Singleton<GameManager>.Instance.HightChapterID())
            {
                Singleton<SoundManager>.Instance.PlayAudio(AudioName.UI_BUTTON.ToString(), false, 0.5f);
                chapterPanel.Open(curIndex + 1, ChapterType.Trial);
            }
            else
            {
                Singleton<SoundManager>.Instance.PlayAudio(AudioName.ERROR_TIP.ToString(), false, 1f);
            }     
        });

        mainCamera = Camera.main.gameObject;
        // A positive stored level id means a return from battle: the map opens on that level's
        // chapter, and its panel is reopened below.
        if (PlayerPrefs.GetInt(ConstVar.BATTLE_RESULT_GO_LEVEL_ID, 0) > 0)
        {
            int lid = PlayerPrefs.GetInt(ConstVar.BATTLE_RESULT_GO_LEVEL_ID, 0);
            curIndex = Singleton<DBManager>.Instance.GetLevelDesign(lid).ChapterId-1;
        }
        else
        {
            curIndex = Singleton<GameManager>.Instance.HightChapterID() - 1;
        }
        // The camera jumps without a tween, so the scene opens already centred on the chosen map.
        mainCamera.transform.position = new Vector3(90*curIndex, mainCameraPosY, 0);
        HideNotShowMap(curIndex);

        chapterName = transform.Find("ChapterName").GetComponent<Text>();
        SetChapterName();

        if (PlayerPrefs.GetInt(ConstVar.BATTLE_RESULT_GO_LEVEL_ID, 0) > 0)
        {
            // Ids from 1000 up are trial levels, which matches the offset LevelUIItem subtracts
            // for trial labels.
            if(PlayerPrefs.GetInt(ConstVar.BATTLE_RESULT_GO_LEVEL_ID, 0)<1000)
            {
                chapterPanel.Open(curIndex + 1, ChapterType.Normal);
            }
            else
            {
                chapterPanel.Open(curIndex + 1, ChapterType.Trial);
            }
        }

        StartBtnState();

        CloseLoadingPanel();

        Singleton<SoundManager>.Instance.ClearAllAudioClip();
        Singleton<SoundManager>.Instance.PlayMusic(AudioName.BGM_NORMAL.ToString(), true, 0.5f);
    }

    /// <summary>
    /// 游戏进入时自动关闭LoadingPanel
    /// </summary>
    void CloseLoadingPanel()
    {
        // Hides the loading screen; the counting below runs only while firstEnterMainScene is set.
        Singleton<GameManager>.Instance.LoadingPanel(false);
        if (Singleton<GameManager>.Instance.firstEnterMainScene)
        {
            if (System.DateTime.Now.Year == 2018)
            {
                if (System.DateTime.Now.Month == 1)
                {
                    if (System.DateTime.Now.Day < 18)
                    {
                        return;
                    }
                        
                }
                    
            }
            Singleton<GameManager>.Instance.firstEnterMainScene = false;
            // Counts main-scene entries across launches in PlayerPrefs; the count is incremented
            // before it is stored, so the first entry saves 1.
            int enterGameCount = PlayerPrefs.GetInt("enterGameCount", 0);
            PlayerPrefs.SetInt("enterGameCount", ++enterGameCount);
            if (enterGameCount > 0 && enterGameCount < 8)
            {
            }
        }       
    }

    void Update()
    {
        
    }

    public void OnDrag(PointerEventData eventData)
    {
        endPos = eventData.position;
        lerpValue = endPos.x - startPos.x;

        // A finger moving left (negative x) heads toward the next map.
        if (lerpValue<0)//左滑
        {
            back = false;
            if(!go)
            {
                go = true;
                startPosV3 = new Vector3(90 * curIndex, mainCameraPosY, 0);
                // At the last map the target stays at 990, which is its own position, so a drag
                // cannot go past the end.
                if (curIndex < 11)
                {
                    endPosV3 = new Vector3(90 * (curIndex + 1), mainCameraPosY, 0);
                }
                else
                {
                    endPosV3 = new Vector3(990, mainCameraPosY, 0);
                }
            }
        }
        else
        {
            go = false;
            if (!back)
            {
                back = true;
                startPosV3 = new Vector3(90 * curIndex, mainCameraPosY, 0);
                // At the first map the target equals the start, so dragging right does not move
                // the camera.
                if (curIndex > 0)
                {
                    endPosV3 = new Vector3(90 * (curIndex - 1), mainCameraPosY, 0);
                }
                else
                {
                    endPosV3 = new Vector3(90 * (curIndex), mainCameraPosY, 0);
                }
            }
        }
        // Dragging 1/1.2 of the screen width reaches the neighbour: on a 1080-pixel screen, 450
        // pixels gives a rate of 0.5.
        rate = Mathf.Abs(lerpValue*1.2f / screenWidth);
        if (rate > 1)
        {
            rate = 1;
        }
        mainCamera.transform.position = Vector3.Lerp(startPosV3, endPosV3, rate);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        startPos = eventData.position;
        // Defaults for a release that comes without any drag; OnDrag replaces them.
        startPosV3 = new Vector3(90 * (curIndex), mainCameraPosY, 0);
        endPosV3 = new Vector3(90 * (curIndex+1), mainCameraPosY, 0);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        endPos = eventData.position;

        // The 0.5 threshold means a swipe must cover about 42% of the screen width (1/2.4) to
        // change map.
        if (rate>= 0.5f)//松手后地图继续移动一张
        {
            iTween.MoveTo(mainCamera.gameObject, endPosV3, 0.5f);
        }
        else //回到初始位置
        {
            // Short drags spring back and return before curIndex or the UI are changed.
            iTween.MoveTo(mainCamera.gameObject, startPosV3, 0.5f);
            back = false;
            go = false;
            return;
        }

        // These bounds match the endpoints chosen in OnDrag, so a snap at either end leaves
        // curIndex unchanged.
        if (go&&curIndex<11)
        {
            curIndex++;
        }
        if (back&&curIndex>0)
        {
            curIndex--;
        }

        HideNotShowMap(curIndex);

        StartBtnState();

        back = false;
        go = false;
        rate = 0;

        SetChapterName();
    }

    void SetChapterName()
    {
        // Chapter names are keyed by one-based chapter; if no name is found, the previous title
        // stays.
        if (Singleton<DBManager>.Instance.ChapterNameDic.ContainsKey(curIndex + 1))
        {
            chapterName.text = Singleton<DBManager>.Instance.ChapterNameDic[curIndex + 1];
        }
        rightBtn.gameObject.SetActive(true);
        leftBtn.gameObject.SetActive(true);
        // The arrows are hidden at the first and last of the twelve maps.
        if (curIndex == 0)
        {
            leftBtn.gameObject.SetActive(false);
        }
        else if (curIndex == 11)// 12
        {
            rightBtn.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 地图移动
    /// </summary>
    /// <param name="index"></param>
    void MoveTo(int index)
    {
        // Out-of-range requests from the arrow buttons are ignored, and the camera and state stay
        // as they are.
        if (index < 0 || index > 11)
            return;
        curIndex = index;
        endPosV3 = new Vector3(90 * index, mainCameraPosY, 0);
        iTween.MoveTo(mainCamera.gameObject, endPosV3, 0.5f);

        SetChapterName();
        StartBtnState();
        HideNotShowMap(index);
    }

    void StartBtnState()
    {
        // Unlocked chapters show the go text, and only the highest chapter reached gets the
        // selection frame.
        if (curIndex + 1 <= Singleton<GameManager>.Instance.HightChapterID())
        {
            goText.enabled = true;
            lockImage.enabled = false;
            if(curIndex + 1 == Singleton<GameManager>.Instance.HightChapterID())
            {
                selectImage.enabled = true;
            }
            else
            {
                selectImage.enabled = false;
            }
        }
        else
        {
            goText.enabled = false; 
            lockImage.enabled = true;
            selectImage.enabled = false;
        }
    }

    /// <summary>
    /// 将不显示的地图位置隐藏
    /// </summary>
    /// <param name="index"></param>
    void HideNotShowMap(int index)
    {
        // Keeps only the current map and its neighbours active: index 5 shows 4, 5 and 6; index 0
        // shows 0 and 1; index 11 shows 10 and 11.
        showMapList.Clear();
        if(index<1)
        {
            showMapList.Add(index);
            showMapList.Add(index+1);
        }
        else if (index > 0 && index < 11)
        {
            showMapList.Add(index - 1);
            showMapList.Add(index);
            showMapList.Add(index + 1);
        }
        else
        {
            showMapList.Add(index - 1);
            showMapList.Add(index);
        }

        // mapObject is matched to showMapList by array index, so it has to hold the maps in
        // chapter order.
        for (int i = 0; i < mapObject.Length; i++)
        {
            if (showMapList.Contains(i))
            {
                mapObject[i].SetActive(true);
            }
            else
            {
                mapObject[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// 输出每章关卡出现的敌方兵种
    /// </summary>
    void TrialTest()
    {
        // Gathers each chapter's distinct Enemy1 to Enemy3 values across all its levels, then logs
        // chapters 1 to 12 in order, skipping chapters that have no levels.
        Dictionary<int, List<int>> dic = new Dictionary<int, List<int>>();
        List<LevelDesign> list = Singleton<DBManager>.Instance.LevelDesignList;
        for (int i = 0, max = list.Count; i < max; i++)
        {
            LevelDesign item = list[i];
            if (!dic.ContainsKey(item.ChapterId))
            {
                dic.Add(item.ChapterId, new List<int>());
            }
            if (!dic[item.ChapterId].Contains(item.Enemy1))
            {
                dic[item.ChapterId].Add(item.Enemy1);
            }
            if (!dic[item.ChapterId].Contains(item.Enemy2))
            {
                dic[item.ChapterId].Add(item.Enemy2);
            }
            if (!dic[item.ChapterId].Contains(item.Enemy3))
            {
                dic[item.ChapterId].Add(item.Enemy3);
            }
        }
        string s = string.Empty;
        for (int i = 1; i < 13; i++)
        {
            if (dic.ContainsKey(i))
            {
                s += "Chapter " + i.ToString();
                for (int j = 0; j < dic[i].Count; j++)
                {
                    s += " ," + dic[i][j].ToString();
                }
                s += "\n ";
            }
        }
        Debug.Log(s);
    }

}
