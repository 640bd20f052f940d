/*
 * Keyframe animation base. Subclasses supply Lerp, which applies a value at a normalized time, and
 * OnActivateAnimation, which binds the target objects. This class walks the segments between key
 * values. keyTimes are cumulative from activation, and keyValues holds the value reached at each
 * key time.
 */
using System;


namespace peldador.Utils
{
	public abstract class AbstractCodeAnimation
	{
		public event EventHandler<AnimationEndedEventArgs> AnimationEnded;

		private ValueType[] mBaseKeyValues;
		private ValueType[] mKeyValues;
		private ValueType mInitialValue;
		private ValueType mCurrentFromValue;
		private ValueType mCurrentToValue;
		private float[] mKeyTimes;
		private float mElapsedTime;
		private float mCurrentTargetTime;
		private int mCurrentIndex;

		private object[] mCurrentlyAnimatingObjs;

		private bool mLoop;

		public AbstractCodeAnimation(float[] keyTimes, ValueType[] keyValues, ValueType initialValue, bool loop)
		{
			mKeyTimes = keyTimes;
			mKeyValues = keyValues;
			mBaseKeyValues = keyValues;
			mInitialValue = initialValue;
			mLoop = loop;
		}

		public void ActivateAnimation(object[] objs)
		{
			mElapsedTime = 0;
			mCurrentIndex = 0;
			mCurrentTargetTime = mKeyTimes[0];
			mCurrentFromValue = mInitialValue;
			mCurrentToValue = mKeyValues[0];
			mCurrentlyAnimatingObjs = objs;

			OnActivateAnimation(objs);

			Lerp(mCurrentFromValue, mCurrentToValue, 0);
		}

		public bool Update(float deltaTime)
		{
			// The value is applied before time advances, so each frame shows the state at the
			// start of its step.
			Lerp(mCurrentFromValue, mCurrentToValue, mElapsedTime / mCurrentTargetTime);

			mElapsedTime += deltaTime;
			if(mElapsedTime >= mCurrentTargetTime)
			{
				mCurrentIndex++;
				if(mCurrentIndex >= mKeyTimes.Length)
				{
					// Snaps to the final key value so the last frame lands exactly on it.
					Lerp(mCurrentFromValue, mCurrentToValue, 1.0f);

					if(mLoop)
					{
						// Looping restarts with the same objects and returns false, so the manager
						// keeps updating it.
						ActivateAnimation(mCurrentlyAnimatingObjs);
						return false;
					}
					else
					{
						if(AnimationEnded != null)
							AnimationEnded(this, new AnimationEndedEventArgs(mCurrentlyAnimatingObjs, this));

						mCurrentlyAnimatingObjs = null;
						return true;
					}
				}
				else
				{
					mElapsedTime = 0;
					// Segment length is the gap between key times. With keyTimes {0.5, 1.5}, the
					// first segment lasts 0.5 from initialValue to keyValues[0], and the second
					// lasts 1.0 from keyValues[0] to keyValues[1]. Any overshoot past a segment
					// end is dropped by the reset above.
					mCurrentTargetTime = mKeyTimes[mCurrentIndex] - mKeyTimes[mCurrentIndex - 1];
					mCurrentFromValue = mKeyValues[mCurrentIndex - 1];
					mCurrentToValue = mKeyValues[mCurrentIndex];
				}
			}

			return false;
		}

		public object Clone()
		{
			return MemberwiseClone();
		}

		protected abstract void Lerp(ValueType fromValue, ValueType toValue, float normalizedTime);

		protected abstract void OnActivateAnimation(object[] objs); 

		public class AnimationEndedEventArgs : EventArgs
		{
			public AnimationEndedEventArgs(object[] objs, AbstractCodeAnimation anim)
			{
				Objects = objs;
				Animation = anim;
			}

			public object[] Objects { get; private set; }
			public AbstractCodeAnimation Animation { get; private set; }
		}
	}
}
