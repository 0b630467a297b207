/*
 * Fills one catalogue entry with a game's name, description and icon, and opens that game's store
 * page through Main when clicked. The button label depends on whether the entry is the game now
 * running, as set in Main.gameType. Init must run before the first click, because the click
 * handler reads the data that Init stores.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelviLinGameItem : MonoBehaviour
{
    EGameType gameType;
    SelviLinGameData data;
    public Button btn;
    public Image icon;
    public Text name;
    public Text introduce;
    public Text btnText;

    void Start()
    {
        BtnEvent();
    }
    void Update()
    {

    }

    public void Init(SelviLinGameData _data)
    {
        data = _data;
        name.text = data.name;
        introduce.text = data.introduce;
        icon.sprite = UIManager.Instance.GetGameIcon(data.iconName);
        if (data.gameType == Main.Instance.gameType)
        {
            btnText.text = "评价";
        }
        else
        {
            btnText.text = "免费玩";
        }
    }

    void BtnEvent()
    {
        btn.onClick.AddListener(()=>{
            Main.Instance.OpenGameOnMarket(data);
        });
    }
}
