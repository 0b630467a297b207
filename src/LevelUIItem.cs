/*
 * Sets up one level button on a chapter screen from a LevelDesign record and the player's progress
 * in GameManager. Init wires the click to play a sound and open the detail panel. It then writes
 * the chapter-level label and picks one of three looks: locked, current (the next unplayed level)
 * or cleared. Normal levels are measured against HightLevel and trial levels against the record
 * for that chapter's trials, so Init must run again whenever progress changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelUIItem : MonoBehaviour
{
    public LevelDetialPanel levelDetialPanel;

    /// <summary>
    /// The click handler reads this field when the click happens, so after a second Init the button
    /// opens the newest data.
    /// </summary>
    LevelDesign levelData;
    public Button btn;
    public Image maskImage; // 是否解锁
    public Image ringImage;
    public Text clearedText;
    public Text detial;
    public Image selectImage; // 关卡选择框

    ChapterType curChapterType;
    public void Init(LevelDesign data, ChapterType chapterType = ChapterType.Normal)
    {
        levelData = data;
        curChapterType = chapterType;
        // Clearing first keeps repeated Init calls on a reused item from stacking handlers that
        // would open the panel more than once.
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(() => 
        {
            Singleton<SoundManager>.Instance.PlayAudio(AudioName.UI_BUTTON.ToString(), false, 0.5f);
            levelDetialPanel.Open(levelData);
        });
        if (curChapterType == ChapterType.Normal)
        {           
            // The label assumes five levels per chapter: id 7 in chapter 2 gives 7 - 5*1 = 2,
            // shown as 2-2.
            detial.text = string.Format("{0}-{1}", data.ChapterId, data.id-5*(data.ChapterId-1));
            // Every level up to one past the highest cleared level is playable; disabling the
            // Button component stops clicks on locked items.
            if (data.id <= Singleton<GameManager>.Instance.HightLevel + 1)
            {
                maskImage.enabled = false;
                btn.enabled = true;
            }
            else
            {
                maskImage.enabled = true;
                btn.enabled = false;
            }

            // With HightLevel 6, id 7 gets the selection frame, id 3 gets the green ring and
            // cleared text, and id 9 gets neither.
            if (data.id == Singleton<GameManager>.Instance.HightLevel + 1)
            {
                selectImage.enabled = true;
                ringImage.enabled = false;
                clearedText.enabled = false;
            }
            else if(data.id<Singleton<GameManager>.Instance.HightLevel + 1)
            {
                ringImage.enabled = true;
                clearedText.enabled = true;
                ringImage.color = Color.green;
                selectImage.enabled = false;
            }
            else
            {
                ringImage.enabled=false;
                clearedText.enabled = false;
                selectImage.enabled = false;
            }
            
        }
        else if(curChapterType == ChapterType.Trial)
        {
            // Trial ids sit 1000 above their normal position, so id 1007 in chapter 2 gives 1007 -
            // 1000 - 5 = 2.
            detial.text = string.Format("试炼{0}-{1}",  data.ChapterId, data.id - 1000 - 5 * (data.ChapterId - 1));
            if (data.id <= Singleton<GameManager>.Instance.ChapterTrialHightLevel(data.ChapterId) + 1)
            {
                maskImage.enabled = false;
                btn.enabled = true;
            }
            else
            {
                maskImage.enabled = true;
                btn.enabled = false;
            }

            if (data.id == Singleton<GameManager>.Instance.ChapterTrialHightLevel(data.ChapterId) + 1)
            {
                selectImage.enabled = true;
                ringImage.enabled = false;
                clearedText.enabled = false;
            }
            else if (data.id < Singleton<GameManager>.Instance.ChapterTrialHightLevel(data.ChapterId) + 1)
            {
                ringImage.enabled = true;
                clearedText.enabled = true;
                ringImage.color = Color.green;
                selectImage.enabled = false;
            }
            else
            {
                ringImage.enabled = false;
                clearedText.enabled = false;
                selectImage.enabled = false;
            }
        }
    }

    void Start()
    {
    }
}
