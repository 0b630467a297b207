/*
 * An in-battle pause menu. Show saves Time.timeScale and pauses the game, continue restores it
 * through Hide, and exit restores it before loading the Main scene behind the loading panel. The
 * sound and music buttons flip the matching SoundManager setting, then call SoundSetting, which
 * rewrites both labels from SoundManager's current flags.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BattleSettingUI : MonoBehaviour {

    Button continueBtn;
    Button exitBtn;
    public Button soundBtn;
    public Button musicBtn;
    public Text soundText;
    public Text musicText;


	// Use this for initialization
	void Start () {
        Init();
	}

    void Init() {
        continueBtn = transform.Find("continue btn").GetComponent<Button>();
        exitBtn = transform.Find("exit btn").GetComponent<Button>();

        exitBtn.onClick.AddListener(()=> {
            Singleton<SoundManager>.Instance.PlayAudio(AudioName.UI_BUTTON.ToString(), false, 0.5f);
            // Hide runs first so the saved time scale is back in place before the scene change,
            // since loading a scene does not reset Time.timeScale.
            Hide();            
            Singleton<GameManager>.Instance.LoadingPanel(true,()=> {
                SceneManager.LoadScene("Main");
            });
        });

        continueBtn.onClick.AddListener(()=> {
            Singleton<SoundManager>.Instance.PlayAudio(AudioName.UI_BUTTON.ToString(), false, 0.5f);
            Hide();
        });


        soundBtn.onClick.AddListener(() => {
            // The branch reads the current flag and calls the opposite action. SoundSetting then
            // reads the flag back, so the label follows whatever state SoundManager ends in.
            if (Singleton<SoundManager>.Instance.SoundOpen)
            {
                Singleton<SoundManager>.Instance.StopSound();
            } else
            {
                Singleton<SoundManager>.Instance.ResumeSound();
            }
            SoundSetting();
        });

        musicBtn.onClick.AddListener(()=> {
            if (Singleton<SoundManager>.Instance.MusicOpen)
            {
                Singleton<SoundManager>.Instance.StopMusic();
            } else
            {
                Singleton<SoundManager>.Instance.ResumeMusic();
            }
            SoundSetting();
        });

        // Sets the labels once at startup so they match SoundManager's flags before any button is
        // pressed.
        SoundSetting();
    }

    float curTimeScale;

    //是否可见
    public void Show() {
        curTimeScale = Time.timeScale;
        Time.timeScale = 0;
        this.gameObject.SetActive(true);
    }

    public void Hide() {
        Time.timeScale = curTimeScale;
        this.gameObject.SetActive(false);
    }

    public void SoundSetting() {
        if (Singleton<SoundManager>.Instance.SoundOpen)
        {
            soundText.text = "音效:开";
        } else
        {
            soundText.text = "音效:关";
        }
        
        if (Singleton<SoundManager>.Instance.MusicOpen)
        {
            musicText.text = "音乐:开";
        } else
        {
            musicText.text = "音乐:关";
        }
    }
}
