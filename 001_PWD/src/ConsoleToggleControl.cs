/*
 * Console checkbox whose displayed state comes from its callback. OnAction runs the registered
 * Func<bool> and writes the result back into the toggle, so after each action the toggle shows
 * what the callback returned, not the click itself. SetDragScroll points the attached drag
 * component at a scroll view.
 */
using UnityEngine;
using System;

public class ConsoleToggleControl : BaseCheatControl
{
    [SerializeField]
    private UILabel _label;

    [SerializeField]
    private UIToggle _toggle;

    [SerializeField]
    private UIDragScrollView _dragScrollView;

    private Func<bool> _action;

    public string Name
    {
        get { return _label.text; }
    }

    public bool Value
    {
        get
        {
            return _toggle.value;
        }
    }

    public UIToggle GetToggle()
    {
        return _toggle;
    }

    public void SetDragScroll(UIScrollView scroll)
    {
        _dragScrollView.scrollView = scroll;
    }

    /// <summary>
    /// No null check here, unlike SetValue.
    /// </summary>
    public void SetLabel(string text)
    {
        _label.text = text;
    }

    public void SetValue(bool value)
    {
        if (_toggle != null)
        {
            _toggle.value = value;
        }
    }

    public void SetAction(Func<bool> action)
    {
        _action = action;
    }

    public void OnAction()
    {
        if (_action != null)
        {
            // Example: if the callback returns false, the toggle is forced back to off even though
            // it was just clicked.
            SetValue(_action());
        }
    }
}
