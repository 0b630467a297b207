/*
 * Hooks the button in Start so that each click calls Util.JionQQ.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class JoinQQ : MonoBehaviour
{
    public Button btn;

    void Start()
    {
        BtnEvent();
    }
    //----------------------
    void BtnEvent()
    {
        btn.onClick.AddListener(()=>{
            Util.JionQQ();
        });
    }
}
