using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// These private UI fields are not serialized, so the Inspector cannot assign them.
/// </summary>
public class TrialUI : MonoBehaviour
{
    public Camera textureCamera;
    public LevelDetialPanel levelDetialPanel;
    //UI
    private Text chapterName;
    private GridLayoutGroup grid;
    private Button backBtn;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
