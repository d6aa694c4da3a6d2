/*
 * When the animator enters this state, a coroutine started on the shared host waits
 * attackSoundDelay seconds (0.3 by default) and then plays the attack sound.
 */
using UnityEngine;
using System.Collections;
using Valtanix.Unity;

public class Hex_OnAttack : StateMachineBehaviour {

    private float attackSoundDelay = 0.3f;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        ((ICoroutineHost)Core.MonoBehaviourHost).StartCoroutine(PlayAttackSound(attackSoundDelay));
    }

    IEnumerator PlayAttackSound(float delay)
    {
        yield return new WaitForSeconds(delay);
        Core.Audio.Play("avatar_attack");
    }
}
