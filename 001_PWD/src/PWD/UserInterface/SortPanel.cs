/*
 * A generic dropdown panel that builds one element per value of the enum TMode inside a grid,
 * marks the active mode and reports selection changes through a callback. Init must run first: it
 * stores the sorter and creates every element. Show then hides the elements whose modes the
 * subclass does not list, selects the active one, registers with the miss-click controller and
 * grows the decor. Clicking an element reselects, calls the stored callback and shrinks the decor,
 * ending in Hide; a miss click or ForceReset hides at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
    public abstract class SortPanel<TSorter, TMode> : MonoBehaviour, IDismissOnMissClick
    {
        [SerializeField]
        private UIBasicSprite _decor;
        [SerializeField]
        private UIGrid _grid;
        [SerializeField]
        private GameObject _elementPrefab;
        [SerializeField]
        protected TSorter _sorter;
        [SerializeField]
        private GameObject _sortClosed;
        [SerializeField]
        private GameObject _sorterOpened;

        private Action _sortChanged;
        private readonly Dictionary<TMode, SortElement<TMode>> _elements = new Dictionary<TMode, SortElement<TMode>>();

        protected abstract IList<TMode> GetModes();

        protected abstract TMode GetActiveMode();

        protected abstract string GetCategoryName(TMode mode);

        void Awake()
        {
            // This only logs; Init still calls Enum.GetValues, which throws for a non-enum type.
            if (typeof(TMode).IsEnum == false)
                Log.Error(LogChannels.Error, "SortElement T can be only enum.");
        }

        public virtual void Show(Action sortChanged)
        {
            TMode activeMode = GetActiveMode();
            IList<TMode> modes = GetModes();
            // Elements for unlisted modes are deactivated rather than destroyed, so the set Init
            // built is reused on every Show.
            foreach (KeyValuePair<TMode, SortElement<TMode>> element in _elements)
            {
                element.Value.gameObject.SetActive(modes.Contains(element.Key));
                element.Value.SetSelected(element.Key.Equals(activeMode));
            }
            gameObject.SetActive(true);
            // Runs after the visibility changes so the layout follows the current set of elements.
            _grid.Reposition();
            Ui.MissClickController.ControlledObject = this;
            _sortChanged = sortChanged;

            // Height fits the listed modes plus a fixed margin, e.g. cellHeight 40 with 3 modes
            // gives 40 * 3 + 70 = 190.
            _decor.height = (int)_grid.cellHeight * modes.Count + 70;
            // Any leftover open or close tween is removed so the new one starts from its own from
            // value.
            DestroyImmediate(_decor.GetComponent<TweenScale>());
            TweenScale tween = TweenScale.Begin(_decor.gameObject, 0.2f, Vector3.one);
            tween.from = new Vector3(1f, 0.01f, 1f);
            _sortClosed.SetActive(false);
            _sorterOpened.SetActive(true);
        }

        public void Init(TSorter sorter)
        {
            _sorter = sorter;
            foreach (TMode mode in Enum.GetValues(typeof(TMode)))
            {
                GameObject go = NGUITools.AddChild(_grid.gameObject, _elementPrefab);
                SortElement<TMode> element = go.GetComponent<SortElement<TMode>>();
                element.SetMode(mode, GetCategoryName(mode), OnElementClick);
                _elements.Add(mode, element);
            }
        }

        public void Hide()
        {
            _sortClosed.SetActive(true);
            _sorterOpened.SetActive(false);
            gameObject.SetActive(false);
        }

        protected virtual void OnElementClick(TMode mode)
        {
            foreach (KeyValuePair<TMode, SortElement<TMode>> element in _elements)
                element.Value.SetSelected(element.Key.Equals(mode));
            // Selection is updated before the callback, which receives no mode.
            if (_sortChanged != null)
                _sortChanged();
            StartHide();
        }

        protected void StartHide()
        {
            DestroyImmediate(_decor.GetComponent<TweenScale>());
            TweenScale tween = TweenScale.Begin(_decor.gameObject, 0.2f, new Vector3(1f, 0.01f, 1f));
            tween.from = Vector3.one;
            // Hide runs only once the 0.2 second shrink finishes.
            tween.onFinished.Add(new EventDelegate(Hide));
        }

        public void MissClick()
        {
            // Clears the registration made in Show; the other paths to Hide leave it set.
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
    }
}
