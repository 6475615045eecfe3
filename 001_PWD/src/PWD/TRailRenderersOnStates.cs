/*
 * Turns a set of trail renderers on or off according to the owning entity's state. Awake records
 * each renderer's configured trail time. When the owner's state changes, Update restores those
 * times if the new state is listed in states and sets them to zero otherwise. Renderers are
 * touched only when the on/off result differs from the last one applied.
 */
namespace PWD
{
    using UnityEngine;

    public class TrailRenderersOnStates : FxController
    {
        public TrailRenderer[] renderers;
        public EntityStates[] states;
        private float[] _times;
        private EntityStates _currentState;
        private bool? _fxEnabled;

        private void Awake()
        {
            if (renderers != null)
            {
                _times = new float[renderers.Length];
                for (int i = 0; i < renderers.Length; ++i)
                    _times[i] = renderers[i].time;
            }
        }

        private void Update()
        {
            if (View == null || View.Owner == null || View.Owner.State == EntityStates.PendingDestroy)
                return;

            if (_currentState != View.Owner.State)
            {
                _currentState = View.Owner.State;

                var rightState = RightState(_currentState);
                // _fxEnabled starts null, so the first state change always writes the times, even
                // when it turns the trails off.
                if (_fxEnabled != rightState)
                {
                    _fxEnabled = rightState;
                    if (renderers != null)
                    {
                        // _times is sized in Awake, so renderers must keep its length after Awake
                        // or this loop indexes past _times.
                        for (int i = 0; i < renderers.Length; ++i)
                            renderers[i].time = rightState ? _times[i] : 0f;
                    }
                }
            }
        }

        private bool RightState(EntityStates state)
        {
            if (states != null && states.Length > 0)
                if (states.Length == 1)
                {
                    if (state == states[0])
                        return true;
                }
                else
                {
                    for (int i = 0; i < states.Length; ++i)
                        if (state == states[i])
                            return true;
                }

            return false;
        }
    }
}
