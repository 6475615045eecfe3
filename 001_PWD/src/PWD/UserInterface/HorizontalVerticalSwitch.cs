/*
 * On Awake, turns the horizontal objects on and the vertical ones off when the screen is wider
 * than tall, and the opposite otherwise.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PWD.UserInterface
{
    public class HorizontalVerticalSwitch : MonoBehaviour
    {
        [SerializeField] private List<GameObject> _horizontal;
        [SerializeField] private List<GameObject> _vertical;

        protected void Awake()
        {
            Switch();
        }

        void Switch()
        {
            var isHor = Screen.width > Screen.height;

            // Runs to the longer list's length; the index checks allow lists of different sizes,
            // and null entries are skipped. A square screen counts as vertical.
            for (var i = 0; i < Mathf.Max(_horizontal.Count, _vertical.Count); i++)
            {
                if (i < _horizontal.Count && _horizontal[i])
                {
                    _horizontal[i].SetActive(isHor);
                }
                if (i < _vertical.Count && _vertical[i])
                {
                    _vertical[i].SetActive(!isHor);
                }
            }
        }
    }
}
