/*
 * A clickable sort-option widget that holds a SortMode with its label, icon and glow, and passes
 * that mode to ClickAction on click when one is assigned.
 */
using System;
using UnityEngine;

namespace PWD.UserInterface
{
    public class CollectionSortElement : MonoBehaviour
    {
        public CollectionSort.SortMode SortMode;
        public UILabel Label;
        public UIBasicSprite Icon;
        public GameObject Glow;

        public Action<CollectionSort.SortMode> ClickAction;

        public void OnClick()
        {
            if (ClickAction != null)
                ClickAction(SortMode);
        }
    }
}
