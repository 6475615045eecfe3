/*
 * Defers actions to the next Update call. AddNextTurn appends under a lock, so it may be called
 * from any thread. Update swaps the two lists under that lock and then runs the batch outside it.
 */
using System;
using System.Collections.Generic;

namespace PWD
{
    public static class Scheduler
    {
        private static readonly object _lock = new object();
        private static List<Action> _nextTurn = new List<Action>();
        private static List<Action> _currentTurn = new List<Action>();

        public static void AddNextTurn(Action action)
        {
            lock (_lock)
            {
                _nextTurn.Add(action);
            }
        }

        public static void Update()
        {
            lock (_lock)
            {
                // Swapping lists instead of copying lets new actions collect in the emptied list
                // while the current batch runs.
                List<Action> turn = _currentTurn;
                _currentTurn = _nextTurn;
                _nextTurn = turn;
            }

            for (int i = 0; i < _currentTurn.Count; i++)
            {
                _currentTurn[i]();
            }

            // Actions added during the loop go to the other list, so they run on the next Update,
            // not this one.
            _currentTurn.Clear();
        }
    }
}
