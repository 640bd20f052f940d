using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The sequence helpers the scripts call, handed on to System.Linq.
/// </summary>
public static class IEnumerableExtensions
{
	public static IEnumerable<T> Repeat<T>(T element, int count)
	{
		return Enumerable.Repeat(element, count);
	}

	public static IEnumerable<int> Range(int start, int count)
	{
		return Enumerable.Range(start, count);
	}

	public static IEnumerable<TResult> Select<T, TResult>(this IEnumerable<T> source, Func<T, TResult> selector)
	{
		return Enumerable.Select(source, selector);
	}

	public static IEnumerable<T> Where<T>(this IEnumerable<T> source, Func<T, bool> predicate)
	{
		return Enumerable.Where(source, predicate);
	}

	public static bool Contains<T>(this IEnumerable<T> source, T item)
	{
		return Enumerable.Contains(source, item);
	}

	public static T[] ToArray<T>(this IEnumerable<T> source)
	{
		return Enumerable.ToArray(source);
	}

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
