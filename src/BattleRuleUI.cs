/*
 * A rules panel that pauses the game while open. Show saves Time.timeScale and sets it to 0, Hide
 * restores the saved value, and the guanxi button opens the linked battleRestraintUI panel.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BattleRuleUI : MonoBehaviour {

    Button closeBtn;
    Button guanxiBtn;

    public BattleRestraintUI battleRestraintUI;
    // Use this for initialization
    void Start () {
        Init();
	}

    void Init() {
        closeBtn = transform.Find("close btn").GetComponent<Button>();
        guanxiBtn = transform.Find("guanxi btn").GetComponent<Button>();
        closeBtn.onClick.AddListener(() => {
            Singleton<SoundManager>.Instance.PlayAudio(AudioName.UI_BUTTON.ToString(), false, 0.5f);
            Hide();
        });

        guanxiBtn.onClick.AddListener(() => {
            Singleton<SoundManager>.Instance.PlayAudio(AudioName.UI_BUTTON.ToString(), false, 0.5f);
            battleRestraintUI.Show();
        });



    }


    /// <summary>
    /// Holds the scale seen by the last Show. A second Show before Hide would save 0 here, and Hide
    /// would then leave the game paused.
    /// </summary>
    float curTimeScale;
    //是否可见
    public void Show() {
        curTimeScale = Time.timeScale;
        Time.timeScale = 0;
        this.gameObject.SetActive(true);
    }

    void Hide() {
        Time.timeScale = curTimeScale;
        this.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update () {
	
	}
}
