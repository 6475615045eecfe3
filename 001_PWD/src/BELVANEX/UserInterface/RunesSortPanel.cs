/*
 * Shows a popup list of rune sort modes and writes the chosen mode into the RunesCollectionSort
 * shared through Init, which must run before the panel opens. Each RunesSortElement only forwards
 * its own mode on click; the panel gives it the handler and colors each one as selected,
 * selectable or disabled. Opening and closing animate the decor's vertical scale. A click outside
 * the popup, reported through the miss-click controller, hides it at once.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using PWD;
using PWD.UserInterface;

namespace BELVANEX.UserInterface
{
    public class RunesSortElement : MonoBehaviour
    {
        public RunesCollectionSort.SortMode SortMode;
        public UILabel Label;
        public UIBasicSprite Icon;
        public GameObject Glow;

        public Action<RunesCollectionSort.SortMode> ClickAction;
        public void OnClick()
        {
            if (ClickAction != null)
                ClickAction(SortMode);
        }
    }

    public class RunesSortPanel : MonoBehaviour, IDismissOnMissClick
    {
        private RunesCollectionSort _sorter;

        [SerializeField]
        private GameObject _decor;
        [SerializeField]
        private GameObject _sortClosed;
        [SerializeField]
        private GameObject _sorterOpened;
        [SerializeField]
        private SortElementOption _selelectedOptions;
        [SerializeField]
        private SortElementOption _activeOptions;
        [SerializeField]
        private SortElementOption _disabledOptions;
        [SerializeField]
        private List<RunesSortElement> _sortElements = new List<RunesSortElement>();

        private Action _sortChanged;

        public void Init(RunesCollectionSort sorter)
        {
            _sorter = sorter;
        }

        /// <summary>
        /// Acts as a toggle: a second call while open starts the closing animation and keeps the
        /// stored callback.
        /// </summary>
        public void ShowForKind(Action sortChanged)
        {
            if (this.gameObject.activeSelf)
            {
                StartHide();
                return;
            }
            _sortChanged = sortChanged;
            Show();
        }

        public void Hide()
        {
            _sortClosed.SetActive(true);
            _sorterOpened.SetActive(false);
            this.gameObject.SetActive(false);
        }

        /// <summary>
        /// Modes missing from this list are drawn with the disabled colors and ignore clicks.
        /// </summary>
        protected IList<RunesCollectionSort.SortMode> GetModes()
        {
            return new List<RunesCollectionSort.SortMode>
            {
                RunesCollectionSort.SortMode.Bonus,
                RunesCollectionSort.SortMode.Rarity,
                RunesCollectionSort.SortMode.Slot
            };
        }

        protected RunesCollectionSort.SortMode GetActiveMode()
        {
            return _sorter.GetActiveSortMode();
        }

        protected string GetCategoryName(RunesCollectionSort.SortMode mode)
        {
            return _sorter._categotyNames[mode];
        }

        /// <summary>
        /// The popup closes after any click, even one on a mode not in the list.
        /// </summary>
        protected void OnElementClick(RunesCollectionSort.SortMode mode)
        {
            if (GetModes().Contains(mode))
            {
                _sorter.SetSortMode(mode);
                if(_sortChanged != null)
                    _sortChanged();

                ApplyColorOptions();
            }         
            StartHide();
        }

        /// <summary>
        /// An old tween is destroyed first so the new one always opens from a flat y-scale of 0.01.
        /// ignoreTimeScale keeps it running while the game's time scale is zero.
        /// </summary>
        public virtual void Show()
        {
            ApplyColorOptions();
            this.gameObject.SetActive(true);
            Ui.MissClickController.ControlledObject = this;
            DestroyImmediate(_decor.GetComponent<TweenScale>());
            var scale = TweenScale.Begin(_decor, 0.2f, Vector3.one);
            scale.from = new Vector3(1, 0.01f, 1);
            scale.ignoreTimeScale = true;
            _sortClosed.SetActive(false);
            _sorterOpened.SetActive(true);
        }

        /// <summary>
        /// Click handlers are attached here, so the elements do nothing before the panel is first
        /// shown.
        /// </summary>
        private void ApplyColorOptions()
        {
            var active = GetActiveMode();
            var modes = GetModes();

            foreach (var element in _sortElements)
            {
                var isActiveMode = active == element.SortMode;
                var mode = isActiveMode ? _selelectedOptions : _activeOptions;

                if (!modes.Contains(element.SortMode))
                    mode = _disabledOptions;

                element.Glow.SetActive(isActiveMode);
                element.Icon.color = mode.IconColor;
                element.Label.color = mode.TextColor;
                element.Label.effectColor = mode.TextOutlineColor;
                element.Label.text = TextManager.GetText(GetCategoryName(element.SortMode));
                element.ClickAction = OnElementClick;
            }
        }

        /// <summary>
        /// Shrinks the decor to a flat y-scale and calls Hide once the tween finishes.
        /// </summary>
        protected void StartHide()
        {
            DestroyImmediate(_decor.GetComponent<TweenScale>());
            var scale = TweenScale.Begin(_decor, 0.2f, new Vector3(1, 0.01f, 1));
            scale.from = Vector3.one;
            scale.ignoreTimeScale = true;
            scale.onFinished.Add(new EventDelegate(Hide));
        }

        /// <summary>
        /// Releases the miss-click controller and hides at once, without the animation.
        /// </summary>
        public void MissClick()
        {
            Ui.MissClickController.ControlledObject = null;
            Hide();
        }

        public void ForceReset()
        {
            Hide();
        }

        public GameObject GObject
        {
            get { return gameObject; }
        }

        [Serializable]
        public class SortElementOption
        {
            public Color IconColor;
            public Color TextColor;
            public Color TextOutlineColor;
        }
    }
}
