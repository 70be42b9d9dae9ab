/*
 * Hides the assigned gun object whenever the animator enters this state.
 */
using UnityEngine;

public class GunDespawner : StateMachineBehaviour
{
    public GameObject gun;
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        gun.SetActive(false);
    }
}
