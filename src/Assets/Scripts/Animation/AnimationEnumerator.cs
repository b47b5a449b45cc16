/*
 * Plays one Animator clip as an IEnumerator that a coroutine can step through. Animate resets the
 * state and fires the subclass trigger. Each MoveNext turns elapsed time, the state speed and the
 * clip length into a normalized time. Enumeration ends once that time reaches FinishTime or Stop
 * is called. The first step after a reset re-reads the clip length and restarts the clock.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Animation
{
    public abstract class AnimationEnumerator : IEnumerator
    {
        private bool       firstStep     = true;
        private bool       isStopped;
        private float      duration;
        private float      startTime;
        protected float    currentNormalizedTime;
        protected Animator animator;
        protected Transform transform;

        private readonly AnimationCurve _animationCurve;
        private readonly int            stopTriggerHash = Animator.StringToHash("stop");

        protected AnimationEnumerator(Animator  animator, Transform transform, string animation,
                                      AnimationCurve animationCurve = null)
        {
            this.animator = animator;
            this.transform = transform;
            InMotion = false;
            IsFinished = false;
            FinishTime = 1f;
            Animation = animation;
            _animationCurve = animationCurve;
        }

        protected virtual void Initialize()
        {
            // First throws when no clip in the controller has exactly the name in Animation.
            duration = animator.runtimeAnimatorController.animationClips.First(x => x.name == Animation).length;
            startTime = Time.time;
            currentNormalizedTime = 0;
        }

        protected virtual string Animation
        {
            get;
            set;
        }

        public bool IsFinished
        {
            get;
            protected set;
        }

        public bool InMotion
        {
            get;
            protected set;
        }

        public object Current
        {
            get;
            protected set;
        }

        bool IEnumerator.MoveNext()
        {
            return MoveNext();
        }

        protected virtual bool MoveNext()
        {
            if (firstStep)
            {
                Initialize();
                firstStep = false;
            }

            // The check runs before time advances, so the step that first reaches FinishTime still
            // returns true and the following call ends the enumeration.
            if (currentNormalizedTime >= FinishTime || isStopped)
            {
                Current = null;
                InMotion = false;
                IsFinished = true;
                return false;
            }


            // Example: a 2-second clip at speed 1, checked 0.5 s after Initialize, gives 0.25; an
            // optional curve then remaps this value.
            currentNormalizedTime = (Time.time - startTime) * animator.GetCurrentAnimatorStateInfo(0).speed / duration;
            if (_animationCurve != null)
            {
                currentNormalizedTime = _animationCurve.Evaluate(currentNormalizedTime);

            }

            if (currentNormalizedTime > 1f)
            {
                currentNormalizedTime = 1;
            }

            return true;
        }

        protected virtual float FinishTime
        {
            get;
            set;
        }

        public void Animate()
        {
            Reset();
            // Without a matching parameter no trigger fires and InMotion stays false, yet MoveNext
            // still advances on time alone.
            if (animator.parameters.Any(p => p.name == TriggerName))
            {
                InMotion = true;
                animator.SetTrigger(TriggerName);
            }
        }

        public void Stop()
        {
            // The flag ends the next MoveNext; the Unity null check lets Stop run after the
            // Animator is destroyed.
            isStopped = true;
            if (animator)
            {
                animator.SetTrigger(stopTriggerHash);
            }
        }

        public virtual void Reset()
        {
            Current = null;
            InMotion = false;
            IsFinished = false;
            firstStep = true;
            isStopped = false;
        }

        protected abstract string TriggerName { get; }
    }
}
