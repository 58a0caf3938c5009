/*
 * Static helpers that query and reorder plain arrays through caller-supplied delegates: in-place
 * sorts, max and min by key, predicate search and projection. The sorts change the passed array
 * and return nothing, while FindAll and Select build a new array through a List.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class ArrayHelper {
	public delegate bool FindHandler<T>(T target);
	public delegate TKey SelectHandler<T, TKey>(T target);

	// 伪数据库操作方法
	public static void OrderBy<T>(T[] array) where T : IComparable<T> {
		for (int i = 0; i < array.Length; i++)
		{
			for (int j = i + 1; j < array.Length; j++)
			{
				if (array[i].CompareTo(array[j]) > 0)
				{
					T temp = array[i];
					array[i] = array[j];
					array[j] = temp;
				}
			}
		}
	}
	public static void OrderBy<T>(T[] array, IComparer<T> comparer) where T : IComparable<T> {
		for (int i = 0; i < array.Length; i++)
		{
			for (int j = i + 1; j < array.Length; j++)
			{
				if (comparer.Compare(array[i], array[j]) > 0)
				{
					T temp = array[i];
					array[i] = array[j];
					array[j] = temp;
				}
			}
		}
	}
	/// <summary>
	/// The selector is called twice per comparison, so it should be cheap and return the same key
	/// for the same item.
	/// </summary>
	public static void OrderBy<T, TKey>(T[] array, SelectHandler<T, TKey> selectHandler) where TKey : IComparable<TKey> {
		for (int i = 0; i < array.Length; i++)
		{
			for (int j = i + 1; j < array.Length; j++)
			{
				if (selectHandler(array[i]).CompareTo(selectHandler(array[j])) > 0)
				{
					T temp = array[i];
					array[i] = array[j];
					array[j] = temp;
				}
			}
		}
	}
	public static void OrderByDescend<T, TKey>(T[] array, SelectHandler<T, TKey> selectHandler) where TKey : IComparable<TKey> {
		for (int i = 0; i < array.Length; i++)
		{
			for (int j = i + 1; j < array.Length; j++)
			{
				// The reversed test moves the largest remaining key into slot i, which gives
				// descending order.
				if (selectHandler(array[i]).CompareTo(selectHandler(array[j])) < 0)
				{
					T temp = array[i];
					array[i] = array[j];
					array[j] = temp;
				}
			}
		}
	}
	public static T Max<T, TKey>(T[] array, SelectHandler<T, TKey> selectHandler) where TKey : IComparable<TKey>  {
		// An empty array throws here. On ties the earlier element is kept, because only a strictly
		// greater key replaces the current pick.
		T target = array[0];
		for (int i = 1; i < array.Length; i++)
		{
			if (selectHandler(target).CompareTo(selectHandler(array[i])) < 0)
			{
				target = array[i];
			}
		}
		return target;
	}
	public static T Min<T, TKey>(T[] array, SelectHandler<T, TKey> selectHandler) where TKey : IComparable<TKey> {
		T target = array[0];
		for (int i = 1; i < array.Length; i++)
		{
			if (selectHandler(target).CompareTo(selectHandler(array[i])) > 0)
			{
				target = array[i];
			}
		}
		return target;
	}
	public static T Find<T>(T[] array, FindHandler<T> findHandler) {
		// When nothing matches, the result is default(T), which cannot be told apart from a
		// matching element that equals default.
		T target = default(T);

		for (int i = 0; i < array.Length; i++)
		{
			if (findHandler(array[i]))
			{
				return array[i];
			}
		}
		return target;
	}
	public static T[] FindAll<T>(T[] array, FindHandler<T> findHandler) {
		List<T> targets = new List<T>();

		for (int i = 0; i < array.Length; i++)
		{
			if (findHandler(array[i]))
			{
				targets.Add(array[i]);
			}
		}
		return targets.ToArray();
	}
	public static TKey[] Select<T, TKey>(T[] array, SelectHandler<T, TKey> selectHandler) {
		List<TKey> targets = new List<TKey>();

		for (int i = 0; i < array.Length; i++)
		{
			targets.Add(selectHandler(array[i]));
		}
		return targets.ToArray();
	}
}
