/*
 * Shows the logo for logoDurTime seconds and then loads the scene named by NextScene.
 */
using UnityEngine;
/// <summary>
/// LOGO界面显示一段时间后跳转到另一个场景
/// Log界面自动跳转场景
/// </summary>
public class LogoPanel : MonoBehaviour
{
    public float logoDurTime;        //LOGO显示时间
    public string NextScene;        //跳转场景

    //----------------------------------------------------------------
    void Start()
    {
        // Invoke finds the method by its name as a string, so renaming LoadGameScene would stop
        // the scene change without any compile error.
        Invoke("LoadGameScene", logoDurTime);
    }

    //----------------------------------------------------------------
    void LoadGameScene()
    {
        Application.LoadLevel(NextScene);
    }
}
