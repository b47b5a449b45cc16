/*
 * Plays the "bullet_fire" animation once as a turn-based module, reporting work in progress until
 * it finishes and then destroying its GameObject.
 */
using System.Collections;
using Assets.Scripts.Base;
using UnityEngine;

public class BulletController : TurnBasedModule
{
    private BulletAnimation bulletAnimation;

    public override bool TurnUpdate(Assets.Scripts.GamePlay.GameState gameState)
    {
        if (bulletAnimation == null)
        {
            bulletAnimation = new BulletAnimation(GetComponent<Animator>(), transform, "bullet_fire");
            bulletAnimation.Animate();
            // The BulletAnimation itself is handed to StartCoroutine as the IEnumerator that
            // drives it.
            StartCoroutine(Animation());
        }
        if (bulletAnimation == null || bulletAnimation.IsFinished)
        {
            Destroy(gameObject);
            return false;
        }
        return true;
    }

    private IEnumerator Animation()
    {
        return bulletAnimation;
    }

}
