/*
 * Shows a random loading tip each time the panel is enabled, tinting the last tip red.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingPanel : MonoBehaviour
{
    public Text tipText;
    void Start()
    {
    }

    void Update()
    {

    }

    void OnEnable()
    {
        // Int Random.Range excludes the upper bound, so i runs from 1 to 9: 1–2 picks the first
        // tip, 3–5 the second and 6–9 the third.
        int i = Random.Range(1,10);
        if (i < 3)
        {
            tipText.text = "尝试一下其他兵种哟";
            tipText.color = Color.green;

        }
        else if (i < 6)
        { 
            tipText.text = "攒金币给小兵升级哟~";
            tipText.color =Color.green;
        }
        else
        {
            tipText.text = "注意:卸载游戏进度会丢失";
            tipText.color = new Color(255/255f, 90/255f, 90/255f);
        }
    }
}
