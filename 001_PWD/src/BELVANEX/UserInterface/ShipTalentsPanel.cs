/*
 * Builds a screen that lists ship talent groups and the player's essence counts, and sends talent
 * selection, craft start and craft speed-up requests to the ship manager. The description
 * controller's SelectedTalent is the shared state that selection, highlighting and both craft
 * actions read. Show activates the panel, selects BaseHPRegen, rebuilds both grids from scratch,
 * then highlights that talent. Invalidate refreshes the existing group widgets without recreating
 * them and rebuilds the resource grid. A failed craft or speed-up shows a modal alert instead of a
 * refresh.
 */
using PWD;
using System;
using System.Collections.Generic;
using PWD.Utils;
using UnityEngine;
using PWD.UserInterface;

namespace BELVANEX.UserInterface
{
    public class ShipTalentsPanel : MonoBehaviour
    {
        #region Инспектор
        [SerializeField]
        private TalentGroupController _groupPrefab;

        [SerializeField]
        private UIGrid _groupsGrid;

        [SerializeField]
        private TalentDescriptionController _descriptionController;

        [SerializeField]
        private UIGrid _resourceGrid;

        [SerializeField]
        private SmallEssenceItemView _resourcePrefab;
        #endregion

        /// <summary>
        /// Holds the widgets made by FillTalentsGroups so Invalidate and HighlightWidget can reach
        /// them; it is cleared together with the grid's children, so it never keeps removed
        /// widgets.
        /// </summary>
        private readonly List<TalentGroupController> _talentGroups = new List<TalentGroupController>();

        #region ShipTalentsPanel

        #region Hide × Show
        public void Show()
        {
            gameObject.SetActive(true);
            _descriptionController.gameObject.SetActive(true);
            _descriptionController.SelectTalent(ShipTalentType.BaseHPRegen);

            FillTalentsGroups();
            FillResource();

            // Must run after FillTalentsGroups, because highlighting only reaches widgets already
            // in _talentGroups; None is passed as the previous talent because nothing was
            // highlighted before.
            HighlightWidget(ShipTalentType.BaseHPRegen, ShipTalentType.None);
        }

        public void FillTalentsGroups()
        {
            _groupsGrid.transform.RemoveAllChildren();
            _talentGroups.Clear();

            // One widget per ShipTalentGroup value, in the order Enum.GetValues returns; each
            // widget sends its clicks to OnTalentSelect.
            foreach (ShipTalentGroup groupType in Enum.GetValues(typeof (ShipTalentGroup)))
            {
                var go = NGUITools.AddChild(_groupsGrid.gameObject, _groupPrefab.gameObject);
                go.name = groupType.ToString();

                var groupWidget = go.GetComponent<TalentGroupController>();
                groupWidget.gameObject.SetActive(true);
                groupWidget.Init(groupType);
                groupWidget.SetOnClick(OnTalentSelect);

                _talentGroups.Add(groupWidget);
            }

            // Called once after all children are added, so the grid lays them out in a single
            // pass.
            _groupsGrid.Reposition();
        }

        public void Invalidate()
        {
            foreach (TalentGroupController widget in _talentGroups)
            {
                widget.Invalidate();
            }

            FillResource();
        }

        public void FillResource()
        {
            _resourceGrid.transform.RemoveAllChildren();

            // Only essences returned by UnlockedDropEssences(90) get a widget; each count is read
            // from the profile now, so the grid shows old values until FillResource runs again.
            foreach (EssenceTypes essenceType in ConstantData.UnlockedDropEssences(90))
            {
                var go = NGUITools.AddChild(_resourceGrid.gameObject, _resourcePrefab.gameObject);
                go.name = essenceType.ToString();

                var widget = go.GetComponent<SmallEssenceItemView>();
                widget.gameObject.SetActive(true);
                widget.Init(essenceType, Core.PlayerProfile.Resources.GetEssenceCount(essenceType, 0));
            }

            _resourceGrid.Reposition();
        }
        #endregion

        #region Highlight
        private void OnTalentSelect(ShipTalentType type)
        {
            /* Если кликнул по текущему выбранному, то ничего не делать */
            if (_descriptionController.SelectedTalent == type) return;

            // The previous selection must be read before SelectTalent replaces it; in the reverse
            // order both arguments would equal type, and the new talent would be highlighted and
            // then unhighlighted.
            HighlightWidget(type, _descriptionController.SelectedTalent);
            _descriptionController.SelectTalent(type);
        }

        private void HighlightWidget(ShipTalentType type, ShipTalentType prevType)
        {
            foreach (TalentGroupController groupController in _talentGroups)
            {
                groupController.HighlightTalent(type, true);
                groupController.HighlightTalent(prevType, false);
            }
        }
        #endregion

        #region Крафт улучшения
        public void CraftTalent()
        {
            // A true result only refreshes the description; any false result is reported as a lack
            // of essences.
            bool success = Core.PlayerProfile.ShipManager.StartCraft(_descriptionController.SelectedTalent);

            /* Крафт таланта успешно запущен */
            if (success)
            {
                _descriptionController.Invalidate();
            }
            /* Не хватило эссенций для выполнения крафта */
            else
            {
                Ui.Get<ModalController>().Alert(TextManager.ParseAndFormat("warning_title"),
                    TextManager.ParseAndFormat("warning_notenough_essences"));
            }
        }

        /* При успешном ускорении обновить виджет */
        public void FastenTalentCraft()
        {
            // Same pattern as CraftTalent: a false result from FastenCraft is reported as a lack
            // of premium currency.
            bool success = Core.PlayerProfile.ShipManager.FastenCraft(_descriptionController.SelectedTalent);

            /* На счету достаточное количество премиум-валюты */
            if (success)
            {
                _descriptionController.Invalidate();
            }
            /* На счету не хватает премиум-валюты */
            else
            {
                Ui.Get<ModalController>().Alert(TextManager.ParseAndFormat("warning_title"),
                    TextManager.ParseAndFormat("warning_notenough_premium"));
            }
        }
        #endregion

        public void Hide()
        {
            // Only deactivates the panel; the grids are rebuilt on the next Show.
            gameObject.SetActive(false);
        }
        #endregion
    }
}
