/*
 * Holds an animator bool at status on every frame while this state runs and, unless resetOnExit is
 * off, flips it to the opposite value on exit.
 */
using UnityEngine;

public class KeepBool : StateMachineBehaviour
{

    public string boolName;
    public bool status;
    public bool resetOnExit = true;

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
      animator.SetBool(boolName, status);
    } 
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
      if(resetOnExit)animator.SetBool(boolName, !status);
    }
}
