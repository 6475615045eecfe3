/*
 * Contract for UI objects that react to a miss click, reset, and expose their GameObject.
 */
using UnityEngine;

namespace PWD.UserInterface {
    public interface IDismissOnMissClick {
        void MissClick();
        void ForceReset();
        GameObject GObject { get; }
    }
}
