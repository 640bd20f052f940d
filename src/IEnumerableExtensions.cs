using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Sequence helpers that System.Linq lacks.
/// </summary>
public static class IEnumerableExtensions
{
	public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
	{
		foreach (T item in source)
		{
			action(item);
		}
	}

	/// <summary>
	/// Leaves out every occurrence of one item.
	/// </summary>
	public static IEnumerable<T> Except<T>(this IEnumerable<T> source, T item)
	{
		return Enumerable.Where(source, element => !EqualityComparer<T>.Default.Equals(element, item));
	}
}
