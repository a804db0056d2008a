/*
 * Extends the UI button so that when the pointer leaves, its Animator is reset to the Normal
 * state.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonAnim :Button {
	private Animator anim;

	public override void OnPointerExit (PointerEventData eventData)
	{
		base.OnPointerExit(eventData);

		// Fetched on every exit; without an Animator nothing is reset.
		this.anim = this.gameObject.GetComponent<Animator> ();

		if (this.anim != null) {
			anim.SetBool("Pressed",false);
			anim.SetBool("Disabled",false);
			anim.SetBool("Highlighted",false);

			anim.SetBool("Normal",true);
		}
	}

}
