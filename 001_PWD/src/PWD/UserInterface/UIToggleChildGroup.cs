/*
 * Switches a list of objects on or off: HideAll turns all of them off, ShowOne keeps only the
 * given index on, and ShowFirst keeps the first count on.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PWD.UserInterface
{
    public class UIToggleChildGroup : MonoBehaviour
    {
        [SerializeField]
        protected List<GameObject> items;

        public void HideAll()
        {
            items.ForEach(i => i.SetActive(false));
        }

        public void ShowOne(int index)
        {
            // An index outside the list, such as -1, hides every item.
            for (var i = 0; i < items.Count; ++i)
            {
                items[i].SetActive(i == index);
            }
        }
        public void ShowFirst(int count)
        {
            for (var i = 0; i < items.Count; ++i)
            {
                items[i].SetActive(i < count);
            }
        }
    }
}
