using System;
using UnityEngine;

namespace PWD.Common
{
    /// <summary>
    /// A lightweight and performant tween of a 0-1 value over some time.
    /// 
    /// This class does no rendering, so if you wanted to tween a color blend,
    /// you could use this class to provide the blend value externally.
    /// 
    /// If you wanted to have the dot of a DialBar graphic animate from
    /// some number to another number, then you could do it with this class.
    /// </summary>
    public class TimedTween
    {
        private float _time = 0;
        private float _timeTotal = 1f;

        public bool IsDone { get; private set; }
        public float PlainState { get; private set; }
        public float EasedState { get; private set; }

        public void Start(float timeTotal)
        {
            if (timeTotal <= 0)
            {
                throw new ArgumentOutOfRangeException("timeTotal");
            }

            this._time = 0;
            this._timeTotal = timeTotal;
            this.IsDone = false;

            UpdateState();
        }

        public void Step(float timeNew, bool delta = false)
        {
            if (timeNew < 0)
            {
                throw new ArgumentOutOfRangeException("timeNew");
            }

            _time = delta ? _time + timeNew : timeNew;
            IsDone = _time >= _timeTotal;

            UpdateState();
        }

        private void UpdateState()
        {
            PlainState = (_time <= _timeTotal) ? _time / _timeTotal : 1f;
            EasedState = EaseOutQuad(PlainState);
        }

        // easeOutQuad
        private static float EaseOutQuad(float value)
        {
            return (2f - value) * value;
        }
    }
}
