/*
 * Status row with a fixed caption and a value label. SetInfo stores a string provider, and each
 * UpdateStatusInfo call re-reads the provider into the value label, so the caller decides how
 * often it refreshes.
 */
using System;
using UnityEngine;

public class StatusInfoController : MonoBehaviour
{
    [SerializeField]
    private UILabel _label;

    [SerializeField]
    private UILabel _info;

    private Func<string> _getInfoAction;

    public void SetInfo(string label, Func<string> getInfoAction, Color color)
    {
        if (_label != null)
        {
            _label.text = label;
        }

        if (_info != null)
        {
            // default(Color) is transparent black (0,0,0,0); passing it leaves the label's current
            // color unchanged.
            if (color != default(Color))
            {
                _info.color = color;
            }
        }
        _getInfoAction = getInfoAction;
    }

    public void UpdateStatusInfo()
    {
        if (_getInfoAction != null && _info != null)
        {
            _info.text = _getInfoAction();
        }
    }
}
