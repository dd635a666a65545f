/*
 * Chooses a crab attack when a collider tagged PlayerDamage enters this trigger. It uses the
 * absolute angle from the parent to that collider, then sets the parent's x scale to face it and
 * fires the matching animator trigger.
 */
using UnityEngine;

public class CrabColliderController : CustomMonoBehaviour
{
	private Animator anim;
	private int horizontalAttack = Animator.StringToHash("HorizontalAttack");
	private int verticalAttack = Animator.StringToHash("VerticalAttack");

	private void Start()
	{
		anim = this.GetComponentInParent<Animator>();
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if(other.CompareTag("PlayerDamage"))
		{
			// Example: an angle of 30 falls in the second band, so the parent is mirrored and the
			// vertical attack fires. An angle of exactly 0 matches no branch.
			float angle = Mathf.Abs(Extensions.GetAngle(other.transform.position - this.transform.parent.position));

			if(angle > 0 && angle <= 20)
			{
				this.transform.parent.localScale = new Vector3(-1, 1, 1);
				anim.SetTrigger(horizontalAttack);
			}
			else if(angle > 20 && angle <= 90)
			{
				this.transform.parent.localScale = new Vector3(-1, 1, 1);
				anim.SetTrigger(verticalAttack);
			}
			else if(angle > 90 && angle <= 135)
			{
				this.transform.parent.localScale = new Vector3(1, 1, 1);
				anim.SetTrigger(verticalAttack);
			}
			else if(angle > 135)
			{
				this.transform.parent.localScale = new Vector3(1, 1, 1);
				anim.SetTrigger(horizontalAttack);
			}
		}
	}
}
