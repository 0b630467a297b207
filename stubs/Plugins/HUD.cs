// Stand-in for the bl_HUDText plug-in: NewText shows a floating number at the target by handing the work
// to the game's own HUDText component, on a copy of textPrefab under this HUD object.
using UnityEngine;

public enum bl_Guidance { LeftDown, RightDown }

public class bl_HUDText : MonoBehaviour
{
    public HUDText textPrefab;

    public void NewText(string text, Transform trans, Color color, int size, float speed, float yAcceleration, float yAccelerationScaleFactor, bl_Guidance guidance)
    {
        HUDText hud = Instantiate(textPrefab, trans.position, Quaternion.identity);
        hud.transform.SetParent(transform);
        hud.speed = speed;
        hud.Init(text, color);
    }
}

// Stand-in for the plug-in's HUD root, which the units look up.
public class HUDUI : MonoBehaviour { }
