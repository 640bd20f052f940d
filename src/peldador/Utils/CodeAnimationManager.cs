/*
 * Persistent driver that advances every active AbstractCodeAnimation once per frame and moves
 * animations between an active and a paused list. Through these methods an animation is in at most
 * one list, so one instance cannot play twice at once.
 */
using System.Collections.Generic;
using UnityEngine;


namespace peldador.Utils
{
    public class CodeAnimationManager : MonoBehaviour 
    {
        /// <summary>
        /// The type's first use creates its own host GameObject, so Instance needs no object placed
        /// in a scene.
        /// </summary>
        static CodeAnimationManager()
        {
            Instance = new GameObject("NewCodeAnimation").AddComponent<CodeAnimationManager>();
        }

        public static CodeAnimationManager Instance { get; private set; }
        private List<AbstractCodeAnimation> mActiveAnimationsList = new List<AbstractCodeAnimation>();
        private List<AbstractCodeAnimation> mPausedAnimationsList = new List<AbstractCodeAnimation>();

        private void Awake()
        {
            // Keeps the host alive across scene loads so running animations continue.
            DontDestroyOnLoad(this);
        }

        public void PauseAnimation(AbstractCodeAnimation anim)
        {
            if (mActiveAnimationsList.Contains(anim))
            {
                mPausedAnimationsList.Add(anim);
                mActiveAnimationsList.Remove(anim);
            }
        }

        public void ResumeAnimation(AbstractCodeAnimation anim)
        {
            if (mPausedAnimationsList.Contains(anim))
            {
                mPausedAnimationsList.Remove(anim);
                mActiveAnimationsList.Add(anim);
            }
        }

        public void StopAndRemoveAnimation(AbstractCodeAnimation anim)
        {
            if (mActiveAnimationsList.Contains(anim))
            {
                mActiveAnimationsList.Remove(anim);
            }
            else if (mPausedAnimationsList.Contains(anim))
            {
                // Stopping removes the animation without raising AnimationEnded.
                mPausedAnimationsList.Remove(anim);
            }
        }

        public void ActivateAnimation(AbstractCodeAnimation anim, object[] objs, bool ignoreIfBeingUsed = false)
        {
            // An animation already playing is left untouched; a paused one restarts from its
            // beginning and becomes active.
            if (!mActiveAnimationsList.Contains(anim))
            {
                anim.ActivateAnimation(objs);
                mPausedAnimationsList.Remove(anim);
                mActiveAnimationsList.Add(anim);
            }
        }

        private void Update()
        {
            for (int i = 0; i < mActiveAnimationsList.Count; i++)
            {
                bool finished = mActiveAnimationsList[i].Update(Time.deltaTime);
                
                if (finished)
                {
                    // Stepping i back keeps the loop from skipping the element that slid into slot
                    // i. Looping animations return false and stay until stopped.
                    mActiveAnimationsList.RemoveAt(i);
                    i--;
                }
            }
        }
    }
}
