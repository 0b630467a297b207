/*
 * Times a ranged caster's attack from its Animator. While "Attacking" is true, the held ball shows
 * between time2 and time1 of each animation loop, and once the loop passes time1 a projectile is
 * spawned at ballSpawner and fired at the unit's current target. The shooting flag stops further
 * shots until the shoot coroutine clears it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class Mages : MonoBehaviour {
    public Transform ballSpawner;
    public GameObject magesBall;       //发射的球
    public GameObject animationBall;   //手中的球
    private GameObject newBall;
    public float time1 = 0.65f;
    public float time2 = 0.25f;
    private bool shooting;
    private Animator animator;
    private Unit unit;

    // Use this for initialization
    void Start () {
        animator = GetComponent<Animator>();
        unit = GetComponent<Unit>();
    }

    // Update is called once per frame
    void Update () {
        if (!animator.GetBool("Attacking")) {
            animationBall.SetActive(false);
            return;
        }

        if (animator.GetBool("Attacking")) {
            // normalizedTime % 1 is the position inside the current loop: 2.7 gives 0.7, which is
            // past the default time1 of 0.65, so a shot fires.
            if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime % 1 >= time1 && !shooting) {
                StartCoroutine(shoot());
            }
        }

        if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime % 1 > time2 && animator.GetCurrentAnimatorStateInfo(0).normalizedTime % 1 < time1) {
            animationBall.SetActive(true);
        } else {
            animationBall.SetActive(false);
        }
    }

    IEnumerator shoot() {
        shooting = true;
        Debug.LogError ("shoot");
        if (null != unit && unit.TargetUnit != null) {
            newBall = Instantiate(magesBall, ballSpawner.position, ballSpawner.rotation);
            newBall.transform.localScale = ballSpawner.transform.localScale;
            // The ball aims at the target's FirePos and only counts collisions with objects whose
            // tag matches the target's tag.
            newBall.GetComponent<Ball>().Fire(unit.TargetUnit.GetComponent<Unit>().FirePos,unit.TargetUnit.tag, unit);
        }
        // shooting stays true for 0.015 + time1 seconds (0.665 by default), which blocks repeat
        // shots in that window.
        yield return new WaitForSeconds(0.015f);
        yield return new WaitForSeconds(time1);
        shooting = false;
    }
}
