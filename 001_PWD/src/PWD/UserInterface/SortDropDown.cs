/*
 * Builds a dropdown of sort options, one cloned prefab row per serialized key under a grid, and
 * tracks which row is selected. Clicks on a row, or a call to SetSelectedItem, report the row's
 * Name to the callback registered with SetOnChangeItem. Show registers the dropdown with the
 * miss-click controller, and disabling it unregisters it. A click outside the dropdown hides it
 * unless the clicked object's name is on the blacklist. Hide runs the close callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
    public class SortDropDown : MonoBehaviour, IDismissOnMissClick
    {
        [SerializeField] string[] _items;
        [SerializeField] SortDropDownItem _prefab;
        [SerializeField] UIGrid _itemsGrid;

        /// <summary>
        /// Names of objects whose clicks are not treated as miss-clicks. They are matched by
        /// GameObject name, so renaming those objects in the scene changes when the dropdown
        /// closes.
        /// </summary>
        readonly HashSet<string> _missclickBlackList = new HashSet<string>()
            { "SortBackground", "Order", "SelectableBack", "SortSelector" };
        List<SortDropDownItem>   _itemsView     = new List<SortDropDownItem>();
        Action<string>           _onChangeItem = null;
        Action                   _onClose      = null;
        
        public SortDropDownItem SelectedItem
        {
            get;
            private set;
        }
        
        private void Start ()
        {
            FillItems();
        }

        private void FillItems()
        {
            int count = _items.Length;
            
            for (int i = 0; i<count; ++i)
            {
                GameObject newDropItem = NGUITools.AddChild(_itemsGrid.gameObject, _prefab.gameObject);
                SortDropDownItem view = newDropItem.GetComponent<SortDropDownItem>();
                view.gameObject.SetActive(true);
                // Only the last row starts checked. With 3 keys, i=2 gives 2+1==3. FillItems never
                // sets SelectedItem, so it stays null until a click or another call sets it.
                view.Checked = i + 1 == count;
                view.Name = _items[i];
                view.Title = TextManager.GetText(_items[i]);
                view.SetOnClick(item => OnItemClick(item));

                _itemsView.Add(view);
            }
            
            // Repositions once, after all rows are added, so the grid lays them out together.
            _itemsGrid.Reposition();
        }

        public void Clear()
        {
            // Destroys the grid's rows and forgets their views. SelectedItem keeps its old
            // reference.
            PWD.Utils.GameObjectExtensions.RemoveAllChildren(_itemsGrid.transform);
            _itemsView.Clear();
        }

        public void AddItem(string itemName, string localization)
        {
            GameObject newDropItem = NGUITools.AddChild(_itemsGrid.gameObject, _prefab.gameObject);
            SortDropDownItem view = newDropItem.GetComponent<SortDropDownItem>();
            view.gameObject.SetActive(true);
            view.Checked = false;
            view.Name = itemName;
            view.Title = TextManager.GetText(localization);
            view.SetOnClick(item => OnItemClick(item));
            _itemsView.Add(view);
            _itemsGrid.Reposition();
            
            // The new row becomes SelectedItem without being checked and without raising the
            // change callback.
            SelectedItem = view;
        }
        
        void OnItemClick(SortDropDownItem item)
        {
            // Unchecks every row before checking the clicked one, so exactly one row shows as
            // checked.
            _itemsView.ForEach(downItem => downItem.Checked = false);
            item.Checked = true;
            SelectedItem = item;
            OnChangeItem(item.Name);
        }

        public void SetSelectedItem(string itemName)
        {
            // Checks every row whose Name matches. An unknown name leaves no row checked and
            // SelectedItem null, but the callback still receives that name.
            _itemsView.ForEach(downItem => downItem.Checked = downItem.Name == itemName);
            SelectedItem = _itemsView.FirstOrDefault(downItem => downItem.Name == itemName);
            OnChangeItem(itemName);
        }
        
        public void SetOnChangeItem(Action<String> callback)
        {
            _onChangeItem = callback;
        }

        public void SetOnClose(Action callback)
        {
            _onClose = callback;
        }

        private void OnChangeItem(String itemName)
        {
            if(_onChangeItem != null)               
            {
                _onChangeItem( itemName );
            }
        }

        public void Show()
        {
            // Registers with the miss-click controller before activation, so MissClick is routed
            // here while the dropdown is shown.
            Ui.MissClickController.ControlledObject = this;
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            // Deactivating triggers OnDisable, which clears the controller's reference before the
            // close callback runs.
            gameObject.SetActive(false);
            if(_onClose != null)
                _onClose();
        }

        void OnDisable()
        {
            Ui.MissClickController.ControlledObject = null;
        }

        public void MissClick()
        {
            var currentClicked = UICamera.currentTouch.current;
            // A touch that hit no object counts as a miss-click and always hides the dropdown.
            if (currentClicked == null)
            {
                Hide();
                return;
            }
                
            if (_missclickBlackList.Contains(currentClicked.name)) return;
            Hide();
        }

        public void ForceReset()
        {
        }

        public GameObject GObject { get { return gameObject; } }
    }
}    
