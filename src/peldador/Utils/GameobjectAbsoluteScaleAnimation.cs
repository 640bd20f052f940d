/*
 * Animates the absolute localScale of a set of GameObjects between boxed Vector3 key values,
 * applying the same interpolated scale to each object.
 */
using System;
using System.Linq;
using UnityEngine;
using peldador.Utils;


namespace peldador.Utils
{
    namespace Animations
    {
        public class GameobjectAbsoluteScaleAnimation : AbstractCodeAnimation
        {
            private GameObject[] mGameobjects;

            public GameobjectAbsoluteScaleAnimation(float[] keyTimes, ValueType[] keyValues, ValueType initialValue, bool loop) : base(keyTimes, keyValues, initialValue, loop)
            {
            }

            protected override void Lerp(ValueType fromValue, ValueType toValue, float normalizedTime)
            {
                Vector3 from = (Vector3)fromValue;
                Vector3 to = (Vector3)toValue;

                for (int i = 0; i < mGameobjects.Length; i++)
                {
                    float x = Mathf.Lerp(from.x, to.x, normalizedTime);
                    float y = Mathf.Lerp(from.y, to.y, normalizedTime);
                    float z = Mathf.Lerp(from.z, to.z, normalizedTime);

                    // A NaN component skips the write and keeps the previous scale. One arises
                    // from a zero-length segment, where the normalized time is 0/0.
                    if (!(float.IsNaN(x) || float.IsNaN(y) || float.IsNaN(z)))
                    {
                        mGameobjects[i].transform.localScale = new Vector3(x, y, z);
                    }
                }
            }

            protected override void OnActivateAnimation(object[] objs)
            {
                // Objects that are not GameObjects become null entries here.
                mGameobjects = objs.Select(obj => obj as GameObject).ToArray();
            }
        }
    }
}
