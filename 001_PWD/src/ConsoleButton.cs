/*
 * Console button with a label and a toggle. When OnAction is called, it invokes the callback
 * registered through SetAction and passes the button itself, so one handler can serve many buttons
 * and tell them apart by Name or Value.
 */
using UnityEngine;
using System;

public class ConsoleButton : BaseCheatControl
{
    [SerializeField]
    private UILabel _label;

    [SerializeField]
    private UIToggle _toogle;

    private Action<ConsoleButton> _onClick;

    /// <summary>
    /// Reads _label with no null check, unlike SetLabel.
    /// </summary>
    public string Name
    {
        get { return _label.text; }
    }

    public bool Value
    {
        get
        {
            return _toogle.value;
        }
    }

    public void SetAction(Action<ConsoleButton> action)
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
    }

    public void OnAction()
    {
        if (_onClick != null)
        {
            _onClick(this);
        }
    }
}
