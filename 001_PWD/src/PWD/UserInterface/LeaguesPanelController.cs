/*
 * League list panel. The first Open builds one item per League value except None into the grid and
 * wires item clicks to a details popup, and later opens reuse those items. ScrollTo turns a
 * league's position into a scroll fraction, and OpenCounter counts Open calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
    public class LeaguesPanelController : MonoBehaviour
    {
        [SerializeField]
        private LeagueInfoItem _itemTemplate;

        [SerializeField]
        private UIGrid _grid;

        [SerializeField]
        private UIScrollView _scroll;

        private readonly List<LeagueInfoItem> _products = new List<LeagueInfoItem>();

        public int OpenCounter { get; set; }

        public List<LeagueInfoItem> Profucts
        {
            get { return _products; }
        }

        public void Open()
        {
            ++OpenCounter;
            if (_products.Count == 0)
            {
                foreach (League league in Enum.GetValues(typeof(League)))
                {
                    if (league == League.None)
                    {
                        continue;
                    }

                    var item = NGUITools.AddChild(_grid.gameObject, _itemTemplate.gameObject).GetComponent<LeagueInfoItem>();
                    item.gameObject.SetActive(true);
                    item.SetItemInfo(league);
                    item.OnItemClick = OnItemClick;
                    _products.Add(item);
                }

                // Grid layout is recalculated once, after all items are added.
                _grid.Reposition();
            }

            _scroll.ResetPosition();
        }

        public void ScrollTo(League league)
        {
            int index = _products.FindIndex(i => i.League == league);
            if (index < 0 || _products.Count < 2)
            {
                _scroll.ResetPosition();
                return;
            }

            // The fraction runs from the first item to the last; e.g. index 2 of 5 items gives 2/4
            // = 0.5. With fewer than two items or an unknown league the scroll just resets, which
            // also avoids dividing by zero.
            float amount = (float)index / (_products.Count - 1);
            _scroll.SetDragAmount(amount, amount, false);
        }

        private void OnItemClick(League league)
        {
            Ui.ShowWindow(new LeagueDetailsPopupContext(league));
        }
    }
}
