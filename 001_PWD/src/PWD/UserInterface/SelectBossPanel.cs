/*
 * Lists each creep card in the session's collection as a selectable view in a grid, sizes the
 * background and scrolling to the grid's height, and reports the chosen card through a stored
 * callback. Show stores the callback and calls Open, which stops with an alert when the boss deck
 * is empty and otherwise rebuilds the views. Rebuilding repositions the grid and re-measures it in
 * Execute, which also runs on every grid reposition. BossSelected keeps one view at a time in
 * Selected mode. Attack passes that card to the callback, Cancel passes null, and both destroy the
 * views.
 */
using System;
using System.Collections.Generic;
using PWD.Utils;
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
    public class SelectBossPanel : UIControllerSubordinate<SessionUiController>, IDismissOnMissClick
    {
        /// <summary>
        /// Largest content height before the panel switches to scrolling; see Execute.
        /// </summary>
        const int MAX_HEIGHT = 941;
        [SerializeField]
        private UIGrid _bossGrid;

        [SerializeField]
        private UIAtlasedSprite _topBackground;
        [SerializeField]
        private UIPanel _scrollPanel;

        [SerializeField]
        private GameObject _defaultBossView;
        private CollectionCardView _selectedBoss;

        private bool _isPreview;

        public bool IsShowing { get; private set; }
        /// <summary>
        /// Added to the measured grid height in Execute, so the content counts as 70 units shorter.
        /// </summary>
        private int _padBottom = -70;

   

        [SerializeField]
        private UIScrollView _scrollView;
        private Action<ICardInstance> _callbackAction;

        List<CollectionCardView> _items = new List<CollectionCardView>();
        public override void Enable()
        {
            base.Enable();
            if(_bossGrid != null)
            {
                // Re-measures after every grid reposition so the background follows the final
                // layout.
                _bossGrid.onReposition = OnRepositionFinished;
            }
        }

        private void OnRepositionFinished()
        {
            Execute();
        }

        private void FillBossPanel()
        {
            RemoveItems();
            foreach (var card in Core.SessionManager.CardCollection.AllCards())
            {             
                if (card.Kind == CardInstanceKind.Creep && _bossGrid != null && _defaultBossView != null)
                {
                    var tempView = NGUITools.AddChild(_bossGrid.gameObject, _defaultBossView.gameObject);

                    if (tempView != null)
                    {
                        tempView.layer = gameObject.layer;
                        NGUITools.SetChildLayer(tempView.transform, gameObject.layer);

                        var view = tempView.GetComponent<CollectionCardView>();
                        view.SetCard(card);

                        view.OnCardClick = BossSelected;

                        // Cards used in mining show as Busy, and BossSelected ignores clicks on
                        // Busy views.
                        view.Mode = card.IsUsedInMining ? CollectionCardView.ViewMode.Busy : CollectionCardView.ViewMode.Idle;

                        _items.Add(view);
                    }
                }
            }

            // Repositions before measuring so Execute sees the new layout.
            if (_bossGrid != null)
                _bossGrid.Reposition();

            Execute();
        }

        [ContextMenu("Execute")]
        public void Execute()
        {
            var child = _bossGrid.transform;

            // Measures all widgets under the grid, relative to the panel's parent.
            Bounds b = NGUIMath.CalculateRelativeWidgetBounds(transform.parent, child, false, true);

            // A grid 800 high gives 730, which fits, so the background width becomes 730 and
            // scrolling and clipping are off. A grid 1100 high gives 1030 > 941, so the panel
            // soft-clips, scrolling is turned on and reset, and the width is capped at 941.
            if ((int)b.size.y + _padBottom <= MAX_HEIGHT)
            {
                _topBackground.width = (int)b.size.y + _padBottom;
                _scrollView.enabled = false;
                _scrollPanel.clipping = UIDrawCall.Clipping.None;
            }
            else
            {
                _scrollPanel.clipping = UIDrawCall.Clipping.SoftClip;
                _scrollView.enabled = true;
                _scrollView.ResetPosition();
                _topBackground.width = MAX_HEIGHT;
            }
        }

        private void RemoveItems()
        { 
            foreach(var item in _items)
            {
                // DestroyImmediate removes the old views at once, so a Reposition right after a
                // refill does not lay them out alongside the new ones.
                DestroyImmediate(item.gameObject);
            }

            _items.Clear();
        }

        public void Show(MapPointInfo info, bool isPreview = false, bool canAssignBoss = true)
        {
            _selectedBoss = null;
            // Measures the grid before the rebuild; Open measures it again once the views exist.
            Execute();
            _isPreview = isPreview;

            if (!isPreview)
            {
                Ui.Get<MapUiController>().SetBottomControllsActive(false);
            }

            Open();
        }

        public void Show(Action<ICardInstance> callback, bool isPreview = false)
        {
            _callbackAction = callback;
            Show((MapPointInfo)null, isPreview);
        }

       

        public void Open()
        {
            // Shows an alert and returns before any view is created when the boss deck is empty.
            if (ModalWindows.CheckIsBossesDeckEmptyAndShowAlert(Core.SessionManager.CardCollection))
            {
                if (!_isPreview)
                    Ui.Get<MapUiController>().SetBottomControllsActive(true);
                return;
            }

            FillBossPanel();
            IsShowing = true;
            // Resets the scroll view above the panel so a reopened list starts at its start
            // position.
            _scrollPanel.GetComponentInParent<UIScrollView>().ResetPosition();
        }

        private void HideScrollView()
        {
            RemoveItems();
            IsShowing = false;
        }

        public void Cancel()
        {
            // The selection is cleared before the callback runs, so the callback always receives
            // null here.
            if (_selectedBoss != null)
            {
                _selectedBoss.Mode = CollectionCardView.ViewMode.Selected;
                _selectedBoss = null;
            }
            
            if(_callbackAction != null)
            {
                _callbackAction(_selectedBoss == null ? null : _selectedBoss.CardInstance);
                _callbackAction = null;
            }

            Ui.Get<MapUiController>().SetBottomControllsActive(true);
            HideScrollView();

            // Only non-preview mode returns to the map.
            if(!_isPreview)
                Ui.SwitchToMap();
        }

        public void Attack()
        {
            // Does nothing until a boss is selected.
            if (_selectedBoss != null)
            {
                RemoveItems();

                 // Needs a callback from the callback overload of Show. Without one it throws
                 // NotImplementedException, and the views are already destroyed by then.
                 if(_callbackAction != null)
                {
                    _callbackAction(_selectedBoss.CardInstance);
                    _callbackAction = null;
                }
                else
                    throw new NotImplementedException();

                 if (_isPreview)
                    HideScrollView();
                 else
                {
                    Ui.SwitchToMap();
                    Ui.Get<MapUiController>().SetBottomControllsActive(true);
                }
            }
        }

        private void BossSelected(CollectionCardView boss)
        {
            // Busy views, used in mining, can't be selected.
            if (boss != null && boss.Mode == CollectionCardView.ViewMode.Busy)
                return;

            // Clicking the selected view again deselects it. Clicking another view moves the
            // selection and returns the old view to Idle.
            if (_selectedBoss == boss)
            {
                if (_selectedBoss != null)
                    _selectedBoss.Mode = CollectionCardView.ViewMode.Idle;

                _selectedBoss = null;
            }
            else
            {
                if (_selectedBoss != null)
                    _selectedBoss.Mode = CollectionCardView.ViewMode.Idle;

                _selectedBoss = boss;
                _selectedBoss.Mode = CollectionCardView.ViewMode.Selected;
            }
        }

        public bool IsBossSelected()
        {
            return _selectedBoss != null;
        }

        public void MissClick()
        {
            // After cancelling, clears the miss-click controller's controlled object.
            Cancel();
            Ui.MissClickController.ControlledObject = null;
        }

        public void ForceReset() { }

        public GameObject GObject
        {
            get { return gameObject; }
        }

    }
}
