/*
 * Opens a gate: when a SceneButton that points to this activator is pressed, it plays the "Open"
 * animator state.
 */
using UnityEngine;

public class GateActivator : SceneButtonActivator {
	[SerializeField]
	private Animator 		_animator;

	public override void OnPress ()
	{
		_animator.Play("Open");
	}
}
