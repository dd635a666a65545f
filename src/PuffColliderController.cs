/*
 * Fires the parent animator's Puff trigger each time a collider tagged PlayerDamage enters this
 * trigger.
 */
using UnityEngine;

public class PuffColliderController : CustomMonoBehaviour
{
	private Animator anim;
	private int puff = Animator.StringToHash("Puff");
	private CircleCollider2D parentCircleCollider;

	private void Start()
	{
		anim = this.GetComponentInParent<Animator>();
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if(other.CompareTag("PlayerDamage"))
		{
			anim.SetTrigger(puff);
		}
	}
}
