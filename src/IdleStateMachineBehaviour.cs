/*
 * Writes a random idle choice into the animator's integer parameter each time the animator enters
 * this state machine.
 */
using UnityEngine;

public class IdleStateMachineBehaviour : StateMachineBehaviour
{
  public string parameterName;
  public int[] states;

  public override void OnStateMachineEnter(Animator animator, int stateMachinePathHash)
  {
    Stick stick = animator.GetComponent<Stick>();

    if (stick != null && stick.isSad)
    {
      // A sad stick gets 1 with a 25% chance. Otherwise a second draw picks 8 or 9 evenly, so each
      // of them gets 37.5%.
      animator.SetInteger(parameterName, Random.value < 0.25f ? 1 : Random.value < 0.5f ? 8 : 9);
      return;
    }
    // Otherwise any of the states is picked with equal chance.
    animator.SetInteger(parameterName, states[Random.Range(0, states.Length)]);
  }
}
