using UnityEngine;

public class RuneCollectionSortElement : SortElement<RunesCollectionSort.SortMode>
{
}
