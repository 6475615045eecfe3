/*
 * Contract for world-map popups; points arrive as plain objects, so implementations check the type
 * themselves.
 */
using System.Collections;
using UnityEngine;

namespace PWD.UserInterface {
    public interface IWorldMapPopUp {
        void Show( object point );
        void Hide();
        void HideForPoint( object point );
        IEnumerator CheckOpened();
        void Disable();
        bool Enabled { get; }
    }
}
