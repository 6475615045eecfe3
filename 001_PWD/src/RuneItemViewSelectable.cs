/*
 * Wraps one RuneItemView in an inventory cell. Init creates the rune view once from the prefab,
 * sets it up for press-and-hold dragging with drag off, and shows the new and merge marks. Select
 * clears the rune's new flag in the profile, refreshes the infocard's new-runes count and shows
 * the glow. Deselect hides the glow again.
 */
using System;

using UnityEngine;
using PWD;
using BELVANEX.UserInterface;

public class RuneItemViewSelectable : MonoBehaviour
{
    [SerializeField]
    GameObject _glow;
    [SerializeField]
    GameObject _runeRoot = null;
    
    [SerializeField]
    RuneItemView _runePrefab = null;

    [SerializeField]
    GameObject _lock = null;

    [SerializeField]
    GameObject _newMark = null;

    [SerializeField]
    GameObject _mergeMark = null;

    public RuneItemView RuneItem { get; private set; }

    public void Init(ICardInstance cardInstance)
    {
        if (RuneItem == null)
        {
            // The prefab is instantiated on the first Init and reused on later calls.
            var item = NGUITools.AddChild(gameObject, _runePrefab.gameObject);
            RuneItem = item.GetComponent<RuneItemView>();
        }

        RuneItem.gameObject.SetActive(true);

        RuneItem.Init(cardInstance);
        // Drag starts off. With a 0.5 second hold delay, RuneItemView.Update starts a drag only
        // after something sets EnableDrag.
        RuneItem.EnableDrag = false;
        RuneItem.pressAndHoldDelay = 0.5f;
        RuneItem.restriction = UIDragDropItem.Restriction.PressAndHold;
        // An empty press handler is installed, replacing any earlier one.
        RuneItem.SetOnPress(item => {});

        _newMark.SetActive(cardInstance.IsNew);

        // The merge mark shows when the collection holds enough runes to merge with this one.
        _mergeMark.SetActive(Core.PlayerProfile.Collection.HaveEnoughRunesForMerge(cardInstance));

        _lock.SetActive(false);
    }

    void SetTintColor(Color color)
    {
        if (RuneItem != null)
        {
            RuneItem.SetTintColor(color);
        }
    }

    /// <summary>
    /// Init has to run first, because RuneItem is used without a null check. Locked hides the glow,
    /// while unlocked switches the stone and glow back on.
    /// </summary>
    public void SetLockEnabled(bool locked)
    {
        RuneItem.SetViewMode(locked ? RuneItemView.ViewMode.WithoutGlow : RuneItemView.ViewMode.WithStore);
        _lock.SetActive(locked);
    }

    public void Select()
    {
        // The new flag is cleared in the profile only once, on the first Select of a new rune.
        if (RuneItem != null && RuneItem.CardInstance.IsNew)
        {
            _newMark.SetActive(false);
            Core.PlayerProfile.Collection.SetCardNotNew(RuneItem.CardInstance);
            Ui.Get<WindowController>().NewInfocard.UpdateNewRunesCount();
        }

        if (_glow != null)
        {
            _glow.SetActive(true);
        }
    }

    public void Deselect()
    {
        if (_glow != null)
        {
            _glow.SetActive(false);
        }
    }

    /// <summary>
    /// Wraps the handler so it receives this cell instead of the inner view. Before Init there is
    /// no inner view, and nothing is registered.
    /// </summary>
    public void SetOnClick(Action<RuneItemViewSelectable> onClick)
    {
        if (RuneItem != null)
        {
            RuneItem.SetOnClick((n) => onClick(this));
        }
    }
}
