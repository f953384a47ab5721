using UnityEngine;

/// <summary>
/// Animation state behaviour for poof.
/// When the poof state exits, the poof's transform is reparented to VfxManager
/// and its local position is reset.
/// </summary>
public class PoofAnimationStateBehaviour : StateMachineBehaviour
{
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex ){
		if (stateInfo.IsName ("Poof")) {
			// Runs only when leaving the state named "Poof"; reparents the effect under
			// VfxManager.
			animator.transform.parent = VfxManager.instance.transform;
			// Local position is zeroed after reparenting, so the effect sits at the manager's
			// origin.
			animator.transform.localPosition = Vector3.zero;
		}

	}
}
