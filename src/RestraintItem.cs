/*
 * Shows a unit-tag badge when tag is positive and hides the object otherwise. The badge uses the
 * sprite Unit_Tag_ plus the tag number and colours from GameManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class RestraintItem : MonoBehaviour {

    public int tag;
    Image bg;
    Image tagImage;
    void Start () {
        if (tag > 0)
        {
            gameObject.SetActive(true);
            bg = GetComponent<Image>();
            tagImage = transform.Find("tag1").GetComponent<Image>();
            // Tag 3 loads the sprite Unit_Tag_3; Start runs only once, so a later change of tag is
            // not shown.
            tagImage.sprite = Singleton<GameManager>.Instance.GetIconSpriteByName("Unit_Tag_" + tag.ToString());
            Singleton<GameManager>.Instance.SetTagColor(bg, tagImage, tag);
        }
        else
        {
            gameObject.SetActive(false);
        }
	}
}
