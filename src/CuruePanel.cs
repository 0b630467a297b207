/*
 * Draws a bar chart of 100 values in a grid layout. Start fills the values, and CreateItems clones
 * the template object once per value. Pressing U later refills the values, and UpdateItems
 * re-initialises the existing bars in place. Each bar's height is its value multiplied by times,
 * and bars are numbered from 1.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public partial class CuruePanel : MonoBehaviour
{
    public float times;
    public List<float> valueList = new List<float>();
    private List<CurueItem> itemList = new List<CurueItem>();
    public GridLayoutGroup grid;
    public GameObject itemObj;
    public Color barColor;

    void Start()
    {
        for (int i = 0; i < 100; ++i)
        {
            // The int overload of Random.Range excludes its upper bound, so each value is i plus 1
            // to 9; for i = 10 it lies between 11 and 19.
            valueList.Add(i+Random.Range(1,10));
        }
        CreateItems(valueList);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.U))
        {
            valueList.Clear();
            for (int i = 0; i < 100; ++i)
            {
                // Random.Range(0, 2) yields 0 or 1, so each new value is i or i + 1.
                valueList.Add(i + Random.Range(0, 2));
            }
            UpdateItems(valueList);
        }
    }

    public void UpdateItems(List<float> _valueList)
    {
        valueList = _valueList;
        // This method only reuses existing bars and never adds or removes them, so a list of
        // another length leaves the chart unchanged.
        if (itemList.Count != valueList.Count)
        {
            return;
        }

        for (int i = 0; i < itemList.Count; i++)
        {
            itemList[i].Init(i+1,valueList[i]*times, barColor);
        }
    }

    public void CreateItems(List<float> _valueList)
    {
        valueList = _valueList;

        for (int i = 0; i < valueList.Count; i++)
        {
            itemList.Add(CreateItem(i + 1, valueList[i]));
        }
    }

    CurueItem CreateItem(int _index, float _value)
    {
        // The template is kept inactive so it never shows in the chart; each clone is switched on
        // right after it is instantiated.
        if (itemObj.active == true)
            itemObj.SetActive(false);
        GameObject obj = Instantiate(itemObj);
        obj.SetActive(true);
        // Parenting to the grid lets GridLayoutGroup position the bar. The parent setter keeps
        // world scale, so local scale is reset after it.
        obj.transform.parent = grid.transform;
        obj.transform.localScale = Vector3.one;

        CurueItem item = obj.GetComponent<CurueItem>();
        item.Init(_index,_value*times, barColor);

        return item;
    }

}
