/*
 * Times a melee hit from the Animator. In each loop of the "Attacking" state, once normalized time
 * passes attackTime, it calls the unit's AttackTarget and plays the hit sound once. The attack
 * flag blocks repeats and is cleared as the next loop begins below attackTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//近战
public class ShortRange : MonoBehaviour {
    public float vol = 1f;
    public AudioName audioName;
    public float attackTime;

    private Animator animator;
    private bool attack;
    private Unit unit;

    // Use this for initialization
    void Start () {
        animator = GetComponent<Animator>();
        unit = GetComponent<Unit>();
    }

    // Update is called once per frame
    void Update () {
        if (animator.GetBool("Attacking")&& animator.GetCurrentAnimatorStateInfo(0).normalizedTime % 1 >= attackTime && !attack) {
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("Attacking")) {
                StartCoroutine(Attack());
                attack = true;
            }
        }
        // Clearing the flag early in the next loop re-arms the hit, giving exactly one hit per
        // loop.
        if (animator.GetBool("Attacking") && animator.GetCurrentAnimatorStateInfo(0).normalizedTime % 1 < attackTime && attack) {
            attack = false;
        }
    }

    IEnumerator Attack() {
        unit.AttackTarget();
        Singleton<SoundManager>.Instance.PlayAudio(audioName.ToString(), false, vol);
        yield return null;
    }
}
