/*
 * An option in a console toggle group. Each control carries its own value string, and when its
 * toggle turns on, ValueChange reports that string through the key callback. SelectedValue asks a
 * caller-supplied function for the current choice, so the control itself stores no selection.
 */
using UnityEngine;
using System;

public class ToggleGroupControl : BaseCheatControl
{
    [SerializeField]
    private UILabel _label;

    [SerializeField]
    private UIToggle _toggle;

    public string value
    {
        get;
        set;
    }

    private System.Action<string> _keyAction;
    public void SetActionKeyCallback(System.Action<string> action)
    {
        _keyAction = action;
    }

    private System.Func<string> _selected;
    public void SetSelectedFunc(System.Func<string> selected)
    {
        _selected = selected;
    }

    public string SelectedValue
    {
        get
        {
            // SetSelectedFunc must be called first, since _selected is invoked with no null check.
            return _selected();
        }
    }


    public string Name
    {
        get { return _label.text; }
    }

    public UIToggle GetToggle()
    {
        return _toggle;
    }

    public void SetLabel(string text)
    {
        if (_label != null)
            _label.text = text;
    }

    public void ValueChange()
    {
        // Only the switch to on reports a value; a toggle turning off stays silent.
        if (_keyAction != null && _toggle.value == true)
        {
            _keyAction(value);
        }
    }
}
