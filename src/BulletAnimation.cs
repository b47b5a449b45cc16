/*
 * Bullet clip played through the base enumerator, started by the "fire" trigger.
 */
using Assets.Scripts.Animation;
using UnityEngine;

public class BulletAnimation : AnimationEnumerator
{
	public BulletAnimation(Animator animator, Transform transform, string animation) : base(animator, transform, animation)
	{
	}

    protected override string TriggerName => "fire";
}
