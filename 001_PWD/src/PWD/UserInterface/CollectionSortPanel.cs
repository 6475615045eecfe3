/*
 * A dropdown panel lets the player pick the sort mode for one collection category, which is a
 * window mode plus a card kind. Init must run first, because every lookup goes through the
 * CollectionSort it stores. ShowForKind works as a toggle: it closes the panel if it is open, and
 * otherwise stores the category and callback and opens it with a scale tween. Clicking an element
 * stores the mode, fires the callback, recolors the elements and starts closing. The panel is
 * deactivated only when the closing tween finishes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PWD;
using PWD.UserInterface;
using BELVANEX.UserInterface;

namespace PWD.UserInterface {
public class CollectionSortPanel : MonoBehaviour, IDismissOnMissClick {
    private CardInstanceKind _kind;
    private CollectionWindow.Mode _collectionMode;

    private CollectionSort _sorter;

    [SerializeField]
    private GameObject _decor;
    [SerializeField]
    private GameObject _sortClosed, _sorterOpened;

    [SerializeField]
    private SortElementOption _selelectedOptions;
    [SerializeField]
    private SortElementOption _activeOptions;
    [SerializeField]
    private SortElementOption _disabledOptions;

    private Action _sortChanged;

    [SerializeField]
    private List<CollectionSortElement> _sortElements = new List<CollectionSortElement>();

    public void Init(CollectionSort sorter) {
        _sorter = sorter;
    }

    /// <summary>
    /// Calling this while the panel is open closes it instead, so one button toggles it; the new
    /// kind and callback are ignored in that case.
    /// </summary>
    public void ShowForKind(CollectionWindow.Mode cMode, CardInstanceKind kind, Action sortChanged) {
        if (gameObject.activeSelf) {
            StartHide();
            return;
        }

        _sortChanged = sortChanged;
        _kind = kind;
        _collectionMode = cMode;

        Show();
    }

    public void Hide() {
        _sortClosed.SetActive(true);
        _sorterOpened.SetActive(false);

        gameObject.SetActive(false);
    }

    protected IList<CollectionSort.SortMode> GetModes() {
        // The lookup throws if the table has no entry for this mode or kind.
        return _sorter.ModePerCatygory[_collectionMode][_kind];
    }

    protected CollectionSort.SortMode GetActiveMode() {
        return _sorter.GetSortModeForCategory(_collectionMode, _kind);
    }

    protected string GetCategoryName(CollectionSort.SortMode mode) {
        // Tower DPS uses its own text key, which is the base name with "_tower" appended.
        return _sorter.CategotyNames[mode] + (mode == CollectionSort.SortMode.Dps && _kind == CardInstanceKind.Tower ? "_tower" : string.Empty);
    }

    protected void OnElementClick(CollectionSort.SortMode mode) {
        // A mode outside this category's list still closes the panel but leaves the stored mode
        // unchanged.
        if (GetModes().Contains(mode)) {
            _sorter.SetSortModeForCategory(_collectionMode, _kind, mode);

            if (_sortChanged != null) {
                _sortChanged();
            }
            ApplyColorOptions();
        }

        StartHide();
    }

    public virtual void Show() {
        ApplyColorOptions();
        gameObject.SetActive(true);

        // Registers the panel with the miss-click controller, so a click outside it calls
        // MissClick.
        Ui.MissClickController.ControlledObject = this;

        // Removes any running tween first, so a half-played open or close animation stops driving
        // the scale.
        DestroyImmediate(_decor.GetComponent<TweenScale>());
        // Grows from a flat 0.01 height to full size over 0.2 seconds.
        TweenScale.Begin(_decor, 0.2f, Vector3.one).from = new Vector3(1f, 0.01f, 1f);

        _sortClosed.SetActive(false);
        _sorterOpened.SetActive(true);
    }

    private void ApplyColorOptions() {
        CollectionSort.SortMode mode = GetActiveMode();
        IList<CollectionSort.SortMode> modes = GetModes();

        foreach (var element in _sortElements) {
            bool selected = mode == element.SortMode;

            // A mode outside this category's list gets the disabled colors even when it is the
            // active one, while the glow still follows the active mode.
            SortElementOption options = selected ? _selelectedOptions : _activeOptions;
            if (!modes.Contains(element.SortMode)) {
                options = _disabledOptions;
            }

            element.Glow.SetActive(selected);
            element.Icon.color = options.IconColor;
            element.Label.color = options.TextColor;
            element.Label.effectColor = options.TextOutlineColor;

            element.Label.text = TextManager.GetText(GetCategoryName(element.SortMode));

            // Rebinding on every refresh keeps each element's click routed to this panel.
            element.ClickAction = OnElementClick;
        }
    }

    protected void StartHide() {
        DestroyImmediate(_decor.GetComponent<TweenScale>());
        TweenScale tween = TweenScale.Begin(_decor, 0.2f, new Vector3(1f, 0.01f, 1f));
        tween.from = Vector3.one;
        // Deactivation waits for the collapse to finish; Hide then shows the closed button again.
        tween.onFinished.Add(new EventDelegate(Hide));
    }

    #region IDismissOnMissClick implementation

    public void MissClick() {
        // Clears the controller registration before hiding, whereas ForceReset hides without
        // clearing it.
        Ui.MissClickController.ControlledObject = null;
        Hide();
    }

    public void ForceReset() {
        Hide();
    }

    public GameObject GObject {
        get {
            return gameObject;
        }
    }

    #endregion

    [System.Serializable]
    public class SortElementOption {
        public Color IconColor;
        public Color TextColor;
        public Color TextOutlineColor;
    }
}
}
