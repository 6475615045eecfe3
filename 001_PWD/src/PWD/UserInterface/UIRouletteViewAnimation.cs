/*
 * Animates a roulette by mapping a shift and data index onto one straight line, tweening along it
 * and mapping each point back. Start adds whole cycles through all data so the run covers at least
 * averageSpeed times time, then reports the start. Step reports each tweened position until the
 * tween ends. Skip reports the end position, while Stop only marks the animation done.
 */
using System;
using UnityEngine;
using PWD.Common;

namespace PWD.UserInterface
{
    public class UIRouletteViewAnimation
    {
        public struct AnimationParams
        {
            public float averageSpeed;
            public float time;
            public float shiftStart;
            public float shiftEnd;
            public float shiftMax;
            public int dataStart;
            public int dataEnd;
            public int dataCount;
        }

        public bool IsDone { get; private set; }

        public event Action<int, float> OnUpdateEvent;

        private readonly TimedTween _tween;
        private AnimationParams _animation;
        private float _cycleLength;

        private float _tweenBegin;
        private float _tweenWidth;

        public UIRouletteViewAnimation()
        {
            _tween = new TimedTween();
            IsDone = true;
        }

        public void Start(AnimationParams animation)
        {
            _animation = animation;
            // One cycle passes every data item once, each shiftMax long.
            _cycleLength = _animation.shiftMax * _animation.dataCount;

            var distance = _animation.averageSpeed * animation.time;
            // Example: shiftMax 100 and 5 items give a 500-long cycle; speed 1000 over 2 seconds
            // needs 2000, so 4 cycles are added.
            var cycles = Mathf.Ceil(distance / _cycleLength);
            var cyclesLength = cycles * _cycleLength;

            // Shift 75 at data 0 packs to 25, and at data 3 to 325; with 4 cycles the run goes
            // from 25 to 2325, a width of 2300.
            _tweenBegin = PackPosition(_animation.shiftStart, _animation.dataStart);
            var tweenFinish = PackPosition(_animation.shiftEnd, _animation.dataEnd);
            var finish = cyclesLength + tweenFinish;

            _tweenWidth = finish - _tweenBegin;

            IsDone = false;

            if (OnUpdateEvent != null)
            {
                OnUpdateEvent(_animation.dataStart, _animation.shiftStart);
            }

            _tween.Start(_animation.time);
        }

        public void Step(float deltaTime)
        {
            _tween.Step(deltaTime);
            // Positions are computed only when a listener is attached.
            if (OnUpdateEvent != null)
            {
                var position = _tweenBegin + _tween.EasedState * _tweenWidth;

                int dataIndex;
                float shift;

                UnpackPosition(position, out shift, out dataIndex);

                OnUpdateEvent(dataIndex, shift);
            }
            if (_tween.IsDone)
            {
                IsDone = true;
            }
        }

        public void Skip()
        {
            if (OnUpdateEvent != null)
            {
                OnUpdateEvent(_animation.dataEnd, _animation.shiftEnd);
            }

            IsDone = true;
        }

        public void Stop()
        {
            IsDone = true;
        }

        private float PackPosition(float shift, int data)
        {
            // A larger shift gives an earlier position, since the shift is subtracted from one
            // full step.
            var position = data * _animation.shiftMax + (_animation.shiftMax - shift);
            return position;
        }

        private void UnpackPosition(float position, out float shift, out int data)
        {
            // Unpacking reverses the packing within one cycle: 2325 % 500 = 325, giving data 3,
            // leftover 25 and shift 75.
            var remainder = position % _cycleLength;

            data = Mathf.FloorToInt(remainder / _animation.shiftMax);
            var cyclePosition = remainder - _animation.shiftMax * data;
            shift = _animation.shiftMax - cyclePosition;
        }
    }
}
