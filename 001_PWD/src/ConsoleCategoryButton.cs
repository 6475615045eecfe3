/*
 * Console category button whose toggle state can be read or set through ToggleValue. Here
 * ValueChange, not OnAction, forwards to the callback registered with SetAction. It passes the
 * button itself, so a shared handler can tell categories apart by Name.
 */
using UnityEngine;
using System;

public class ConsoleCategoryButton : BaseCheatControl
{
    [SerializeField]
    private UILabel _label;

    [SerializeField]
    private UIToggle _toogle;

    private Action<ConsoleCategoryButton> _onClick;

    public bool ToggleValue
    {
        get
        {
            return _toogle.value;
        }
        set
        {
            _toogle.value = value;
        }
    }

    public string Name
    {
        // Reads _label with no null check, unlike SetLabel.
        get { return _label.text; }
    }

    public void SetAction(Action<ConsoleCategoryButton> action)
    {
        _onClick = action;
    }

    public void SetLabel(string label)
    {
        if(_label != null)
        {
            _label.text = label;
        }
    }

    public void ValueChange()
    {
        if (_onClick != null)
        {
            _onClick(this);
        }
    }
}
