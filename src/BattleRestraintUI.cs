/*
 * A panel that stays hidden until Show activates it. Init wires the close button under bg/close
 * btn to play the UI click sound and deactivate the panel again.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BattleRestraintUI : MonoBehaviour {

    Button closeBtn;

	// Use this for initialization
	void Start () {
        Init();
	}

    void Init() {
        closeBtn = transform.Find("bg/close btn").GetComponent<Button>();
        closeBtn.onClick.AddListener(() => {
            Singleton<SoundManager>.Instance.PlayAudio(AudioName.UI_BUTTON.ToString(), false, 0.5f);
            Hide();
        });
    }

    public void Show() {
        this.gameObject.SetActive(true);
    }

    void Hide() {
        this.gameObject.SetActive(false);
    }
	
	// Update is called once per frame
	void Update () {
	
	}


}
