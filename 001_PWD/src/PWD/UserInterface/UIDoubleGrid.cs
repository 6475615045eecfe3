/*
 * A grid that lays out its children as two ordered groups: all of the first list, then all of the
 * second. Adding a child puts it under the grid and puts it in the list once. Reposition removes
 * destroyed entries, sorts each list with its own comparison when sorting is Custom, then
 * positions the joined list. Children that are in neither list are not positioned by this
 * override.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIDoubleGrid : UIGrid
{
	public System.Comparison<Transform> onCustomSortSecondList;

	private readonly List<Transform> _firstList = new List<Transform>();
	private readonly List<Transform> _secondList = new List<Transform>();

	public List<Transform> FirstList
	{
		get { return _firstList; }
	}

	public List<Transform> SecondList
	{
		get { return _secondList; }
	}

	public void AddToFirstListChild(Transform child, bool sort)
	{
		AddToList(_firstList, child, sort);
	}

	public void AddToSecondListChild(Transform child, bool sort)
	{
		AddToList(_secondList, child, sort);
	}

	public void RemoveChildFromFirstList(Transform child)
	{
		_firstList.Remove(child);
	}

	public void RemoveChildFromSecondList(Transform child)
	{
		_secondList.Remove(child);
	}

	private void AddToList(List<Transform> list, Transform child, bool sort)
	{
		child.parent = transform;
		// A duplicate add still reparents the child but does not list it twice.
		if (!list.Contains(child))
			list.Add(child);
		// Sets UIGrid's flag for a pending layout instead of laying out right away.
		if (sort)
			repositionNow = true;
	}

	public override void Reposition()
	{
		// Destroyed Unity objects compare equal to null, so this drops children that were
		// destroyed.
		_firstList.RemoveAll(child => child == null);
		_secondList.RemoveAll(child => child == null);

		if (sorting == Sorting.Custom)
		{
			// onCustomSort is UIGrid's own comparison and here orders only the first list.
			if (onCustomSort != null)
				_firstList.Sort(onCustomSort);
			if (onCustomSortSecondList != null)
				_secondList.Sort(onCustomSortSecondList);
		}

		var children = new List<Transform>(_firstList);
		children.AddRange(_secondList);
		ResetPosition(children);

		if (keepWithinPanel)
			ConstrainWithinPanel();
		if (onReposition != null)
			onReposition();
	}
}
