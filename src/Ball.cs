/*
 * Moves a projectile toward a fixed point frame by frame and reacts to hits. Fire stores the
 * target point, the tag of objects the ball may hit and the firing unit, records the starting
 * distance, then starts Shoot. Shoot steers and arcs the ball until it is within 0.5 of the point
 * and then destroys it. A collision with an object carrying the stored tag plays the sound, asks
 * the firing unit for its area attack and destroys the ball.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class Ball : MonoBehaviour {
    public float vol = 1f;
    public float speed = 10.0f;
    private float distanceToTarget;
    private bool move = true;
    public AudioName audioName;
    private bool destoryThisObj;
    private string tag;
    private Unit unit;
    private Vector3 targetPos;

    IEnumerator Shoot () {
        while(move) {
            if (null == gameObject) {
                move = false;
                yield return null;
            }
            transform.LookAt(targetPos);
            // Upward pitch shrinks with the remaining distance, so the arc flattens out at the
            // target: starting 20 away, at 10 away f = 30 * 0.5 = 15 degrees.
            float f = 30 * Mathf.Min(1, Vector3.Distance(transform.position, targetPos) / distanceToTarget);
            transform.rotation = transform.rotation * Quaternion.Euler(Mathf.Clamp(-f, -42, 42), 0, 0);
            float spaceToTarget = Vector3.Distance(transform.position, targetPos);
            if (spaceToTarget < 0.5f) {
                move = false;
            }
            float step = speed * Time.deltaTime;
            // The step is capped at the remaining distance so the ball cannot pass the target
            // point.
            transform.Translate(Vector3.forward * Mathf.Min(step, spaceToTarget));
            if (!move && !destoryThisObj)
                Destroy(gameObject, 0.1f);   //延迟销毁,避免瞬间消失
            yield return null;
        }
    }

    //open for external calls  
    public void Fire (Vector3 firePoint, string _tag, Unit _unit) {
        tag = _tag;
        unit = _unit;
        targetPos = firePoint;
        // Shoot divides by this starting distance to scale the arc, so it must be set before the
        // coroutine starts.
        distanceToTarget = Vector3.Distance(transform.position, targetPos);
        StartCoroutine(Shoot());
    }

    void OnCollisionEnter(Collision collision){
        if (null == gameObject) {
            destoryThisObj = true;
            return;
        }
        string tag2 = collision.transform.gameObject.tag;

        if (tag == null) {
            Destroy (this.gameObject);
            return;
        }
        if (tag.Equals(tag2)) {
            Debug.Log ("i am : "+gameObject.transform.name+"  i hit :"+collision.transform.name);
            Singleton<SoundManager>.Instance.PlayAudio (audioName.ToString (), false, vol);
            unit.AttackTargetAOE();
            GetComponent<Rigidbody>().Sleep ();
            Destroy (this.gameObject);
            destoryThisObj = true;
        }
    }
}
