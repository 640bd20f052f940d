using System;
using System.Collections.Generic;
using UnityEngine;

namespace peldador.Utils
{
	/// <summary>
	/// Calls back after intervals of game time, from one GameObject that persists across scenes.
	/// </summary>
	public class GameTimeScheduler : MonoBehaviour
	{
		public enum ScheduleType
		{
			Normal
		}

		private class ScheduledCall
		{
			public Action Callback;
			public uint RemainingTimes;
			public float Interval;
			public float Elapsed;
		}

		static GameTimeScheduler()
		{
			Instance = new GameObject("GameTimeScheduler").AddComponent<GameTimeScheduler>();
		}

		public static GameTimeScheduler Instance { get; private set; }
		private List<ScheduledCall> mCalls = new List<ScheduledCall>();

		private void Awake()
		{
			DontDestroyOnLoad(this);
		}

		/// <summary>
		/// Calls back the given number of times, one interval of scaled time apart.
		/// </summary>
		public static void Schedule(ScheduleType type, Action callback, uint times, float interval)
		{
			Instance.mCalls.Add(new ScheduledCall { Callback = callback, RemainingTimes = times, Interval = interval });
		}

		private void Update()
		{
			foreach (ScheduledCall call in mCalls.ToArray())
			{
				call.Elapsed += Time.deltaTime;
				while (call.RemainingTimes > 0 && call.Elapsed >= call.Interval)
				{
					call.Elapsed -= call.Interval;
					call.RemainingTimes--;
					call.Callback();
				}
				if (call.RemainingTimes == 0)
				{
					mCalls.Remove(call);
				}
			}
		}
	}
}
