/*
 * Shows one bar of a chart: Init writes the bar's number, sets the bar's height to the given value
 * while keeping its width, and tints it.
 */
using UnityEngine;
using UnityEngine.UI;

public class CurueItem : MonoBehaviour
{
    public Image barImage;
    public Text indexText;

    public void Init(int index, float _value, Color _color)
    {
        indexText.text = index.ToString();

        barImage.rectTransform.sizeDelta = new Vector2(barImage.rectTransform.sizeDelta.x, _value);
        barImage.color = _color;
    }
}
