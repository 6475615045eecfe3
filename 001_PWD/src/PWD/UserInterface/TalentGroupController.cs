/*
 * Builds and refreshes one group of ship talents as a grid of TalentWidget copies, plus a caption,
 * an icon and an "up" mark. Init must run first: it fills the grid with one widget per talent type
 * of the group. SetOnClick, Invalidate and HighlightTalent act only on the widgets created then.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PWD.Utils;
using UnityEngine;

namespace PWD.UserInterface
{
    public class TalentGroupController : MonoBehaviour
    {
        private readonly List<TalentWidget> _talentWidgets = new List<TalentWidget>();

        private ShipTalentGroup _group;

        [SerializeField] private TalentWidget _controllerPrefab;
        [SerializeField] private UIGrid _talentsGrid;
        [SerializeField] private UILabel _caption;
        [SerializeField] private UIAtlasedSprite _icon;
        [SerializeField] private GameObject _upMark;

        public void Init(ShipTalentGroup group)
        {
            _group = group;
            _caption.text = TextManager.LocalizeTalentGroup(group);
            _icon.SetSpriteName(UiUtils.GetShipTalentGroupTexture(_group));
            _icon.ForceRedraw();
            FillTalents();
            UpdateUpMark();
        }

        /// <summary>
        /// Clears the old children and the list before rebuilding, so a second Init replaces the
        /// widgets instead of adding to them. The grid is repositioned once, after all widgets are
        /// added.
        /// </summary>
        private void FillTalents()
        {
            _talentsGrid.transform.RemoveAllChildren();
            _talentWidgets.Clear();

            foreach (var mapType in ConstantData.GetShipTalentTypes(_group))
            {
                GameObject cardObj = null;

                cardObj = NGUITools.AddChild(_talentsGrid.gameObject, _controllerPrefab.gameObject);
                cardObj.name = mapType.ToString();

                var talentWidget = cardObj.GetComponent<TalentWidget>();
                // The copy is activated explicitly, so the prefab itself can be kept inactive.
                talentWidget.gameObject.SetActive(true);
                talentWidget.Init(mapType);
                _talentWidgets.Add(talentWidget);
            }

            _talentsGrid.Reposition();
        }

        /// <summary>
        /// Applies only to the current widgets; after a new Init the callback must be set again.
        /// </summary>
        public void SetOnClick(Action<ShipTalentType> callback)
        {
            foreach (var talentWidget in _talentWidgets)
            {
                talentWidget.SetOnClick(callback);
            }
        }

        public void Invalidate()
        {
            foreach (var talentWidget in _talentWidgets)
            {
                talentWidget.Invalidate();
            }
            UpdateUpMark();
        }

        public void HighlightTalent(ShipTalentType type, bool enable)
        {
            TalentWidget controller = _talentWidgets.FirstOrDefault(talentWidget => talentWidget.Type == type);
            // FirstOrDefault yields null when no widget has the type, and Unity's bool check skips
            // that case as well as a destroyed widget.
            if(controller)
                controller.EnableGlow(enable);
        }

        private void UpdateUpMark()
        {
            // The mark is shown when at least one widget is craftable and is hidden for an empty
            // group.
            _upMark.SetActive(_talentWidgets.Any(t => t.Craftable));
        }
    }
}
