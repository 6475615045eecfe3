/*
 * Fills a grid with one MineInfoItem per world-map point of type LeagueMine and labels each item
 * with its point's name. Items are created only on the first Open; later calls just relabel the
 * existing ones.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
    public class MinesPanelController : MonoBehaviour
    {
        [SerializeField]
        private MineInfoItem _itemTemplate;

        [SerializeField]
        private UIGrid _grid;

        private readonly List<MineInfoItem> _items = new List<MineInfoItem>();

        public int OpenCounter { get; set; }

        public void Open()
        {
            ++OpenCounter;
            var points = Core.WorldMapInfo.Points.Where(p => p.Type == MapPointType.LeagueMine).ToList();
            // Items are built only once, so the grid's size is fixed by the number of mine points
            // at the first Open.
            if (_items.Count == 0)
            {
                foreach (var point in points)
                {
                    var item = NGUITools.AddChild(_grid.gameObject, _itemTemplate.gameObject).GetComponent<MineInfoItem>();
                    item.gameObject.SetActive(true);
                    _items.Add(item);
                }

                _grid.Reposition();
            }

            for (int i = 0; i < _items.Count; i++)
            {
                // Items are matched to points by index, so the list of mine points must keep at
                // least as many entries as the items created on the first call.
                _items[i].SetItemInfo(points[i].Name);
            }
        }
    }
}
