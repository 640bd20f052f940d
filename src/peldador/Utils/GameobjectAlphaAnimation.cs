/*
 * Fades the alpha of each bound GameObject's material colour between boxed float key values,
 * keeping red, green and blue as they are.
 */
using System;
using System.Linq;
using UnityEngine;
using peldador.Utils;


namespace peldador.Utils
{
	namespace Animations
	{
		public class GameobjectAlphaAnimation : AbstractCodeAnimation
		{
			GameObject[] mGameobjects;

			public GameobjectAlphaAnimation(float[] keyTimes, ValueType[] keyValues, ValueType initialValue, bool loop) : base(keyTimes, keyValues, initialValue, loop)
			{
			}

			protected override void Lerp(ValueType fromValue, ValueType toValue, float normalizedTime)
			{
				// Reading renderer.material gives each renderer its own material instance, so the
				// fade leaves other objects sharing the asset untouched.
				mGameobjects.ForEach(obj =>
				                         obj.renderer.material.color = new Color(obj.renderer.material.color.r, obj.renderer.material.color.g, obj.renderer.material.color.b, Mathf.Lerp((float)fromValue, (float)toValue, normalizedTime)));
			}

			protected override void OnActivateAnimation(object[] objs)
			{
				mGameobjects = objs.Select(obj => obj as GameObject).ToArray();
			}
		}
	}
}
