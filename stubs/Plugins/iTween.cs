// Stand-in for the iTween plug-in: MoveTo glides an object to a position over a time of scaled seconds.
using UnityEngine;

public class iTween : MonoBehaviour
{
    Vector3 from, to;
    float time, elapsed;

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        var running = target.GetComponent<iTween>();
        if (running != null) Destroy(running);
        var tween = target.AddComponent<iTween>();
        tween.from = target.transform.position;
        tween.to = position;
        tween.time = time;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        transform.position = Vector3.Lerp(from, to, time > 0 ? elapsed / time : 1);
        if (elapsed >= time) Destroy(this);
    }
}
