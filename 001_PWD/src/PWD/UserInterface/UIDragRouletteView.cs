/*
 * Forwards the drag and scroll messages it receives to the linked rouletteView unless InputLocked
 * is set.
 */
using UnityEngine;

namespace PWD.UserInterface
{
    public class UIDragRouletteView : CommonView
    {
        [SerializeField] public UIRouletteView rouletteView;

        private void OnDrag(Vector2 delta)
        {
            if (InputLocked)
            {
                return;
            }

            rouletteView.Drag(delta);
        }

        private void OnScroll(float delta)
        {
            if (InputLocked)
            {
                return;
            }

            rouletteView.Scroll(delta);
        }
    }
}
