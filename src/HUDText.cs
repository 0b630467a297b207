/*
 * After Init, floats a coloured text upward and destroys its object once lifeTime, 0.5 seconds of
 * scaled time, has passed.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUDText : MonoBehaviour
{
    public Text text;
    private float lifeTime = 0.5f;
    private bool fly;
    private float flyTime;
    public float speed;

    public void Init(string str, Color color)
    {
        text.text = str;
        text.color = color;
        fly = true;
    }

    private void Update()
    {
        if (fly)
        {
            if (flyTime < lifeTime)
            {
                transform.Translate(Vector3.up * Time.deltaTime * speed, Space.Self);
                flyTime += Time.deltaTime;
                // Each frame, speed grows by deltaTime times one plus the elapsed time, so the
                // acceleration climbs from 1 to 1.5 units per second squared.
                speed += Time.deltaTime * (1 + flyTime);
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }
}
