using System;
using System.Collections;
using UnityEngine;

public static class AsyncManager
{
	/// <summary>
	/// Runs the routine as a coroutine of its owner, so it stops with the owner.
	/// </summary>
	public static void Execute(MonoBehaviour owner, Func<IEnumerator> routine)
	{
		owner.StartCoroutine(routine());
	}
}
