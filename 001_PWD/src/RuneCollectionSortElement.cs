/*
 * Binds the generic SortElement to RunesCollectionSort.SortMode values.
 */
using UnityEngine;
using PWD;
using PWD.UserInterface;

public class RuneCollectionSortElement : SortElement<RunesCollectionSort.SortMode>
{
}
