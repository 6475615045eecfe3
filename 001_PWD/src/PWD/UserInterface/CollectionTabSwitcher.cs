/*
 * Highlights the tab whose kind matches the one given: the matching tab is raised, tinted and
 * drawn on top, and every other tab is lowered and drawn behind.
 */
using System;
using System.Collections.Generic;
using PWD.Utils;
using UnityEngine;

namespace PWD.UserInterface
{
    public class CollectionTabSwitcher : MonoBehaviour
    {
        #region SwitchElement type

        [System.Serializable]
        public class SwitchElement
        {
            /// <summary>
            /// If two elements share a kind, both are shown as selected.
            /// </summary>
            public CardInstanceKind Kind;
            public UIBasicSprite HSprite;
            public UIBasicSprite ISprite;
            public UILabel HLabel;
        }

        #endregion

        [SerializeField]
        private List<SwitchElement> _elements = new List<SwitchElement>();

        [SerializeField]
        private Color _selectedColor = Color.white;

        [SerializeField]
        private Color _deselectedColor = Color.white;

        #region Public methods

        public void ApplyMode(CardInstanceKind kind)
        {
            foreach (var element in _elements)
            {
                var selected = element.Kind == kind;
                // A selected tab sits at y 10 and the others at -10, a 20-unit gap.
                element.HSprite.transform.SetLocalY(selected ? 10 : -10);
                // With depth 3 the sprite stays under its own label and icon at 4, while
                // unselected parts sit at -4 and -3.
                element.HSprite.depth = selected ? 3 : -4;
                element.HSprite.color = selected ? _selectedColor : _deselectedColor;
                element.HLabel.depth = selected ? 4 : -3;
                element.ISprite.depth = selected ? 4 : -3;
            }
        }

        #endregion
    }
}
