/*
 * Resizes a widget in fixed height steps. Awake reads the widget's height as designed for
 * templateSteps steps and derives a base height, and SetSteps sets the height to that base plus
 * steps times stepHeight.
 */
using System;
using UnityEngine;

namespace PWD.UserInterface
{
    public class UIHeightStep : MonoBehaviour
    {
        [SerializeField] protected UIWidget target;
        [Space]
        [SerializeField] protected int templateSteps;
        [SerializeField] protected int stepHeight;

        private UIWidget _target;
        private int _baseHeight;
        private int _steps;

        private void Awake()
        {
            _target = target == null ? GetComponent<UIWidget>() : target;
            if (!_target)
            {
                throw new NotSupportedException(string.Format("Target not found in '{0}'", name));
            }
            _steps = templateSteps;
            // Example: height 300 with templateSteps 3 and stepHeight 50 gives a base of 150, so
            // SetSteps(5) makes 400 and SetSteps(0) makes 150.
            _baseHeight = _target.height - _steps * stepHeight;
        }

        public void SetSteps(int steps)
        {
            if (steps < 0)
            {
                throw new ArgumentOutOfRangeException("steps");
            }

            _steps = steps;
            _target.height = _baseHeight + _steps * stepHeight;
        }
    }
}
