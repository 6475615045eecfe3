/*
 * Shows one rune in a slot. SetRune discards any spawned rune view, builds a fresh one from
 * RunePrefab and, when given a non-negative rate, fills the chance label with either the number or
 * a text key. Clicks on the spawned view are re-raised through the Click event, and presses set
 * the miss-click controller to ignore events.
 */
using System;
using PWD.Utils;
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
    public class RuneSlotView : MonoBehaviour
    {
        public event Action<RuneItemView> Click;

        public ICardInstance RuneInstance { get; private set; }

        public GameObject Chance;
        public UIAtlasedSprite ChanceGlow;

        public UILabel ChanceLabel;

        public GameObject RunePrefab;
        private RuneItemView _currentRuneView;

        /// <summary>
        /// Passing null clears the slot and hides the chance. The default rate of -1 also hides it,
        /// since only rate &gt;= 0 shows it.
        /// </summary>
        public void SetRune(ICardInstance rune, float rate = -1f)
        {
            RuneInstance = rune;

            if(_currentRuneView != null)
            {
                // Unity defers the destroy to the end of the frame, so the old object lingers
                // briefly; the reference is cleared at once.
                DestroyObject(_currentRuneView.gameObject);
                _currentRuneView = null;
            }

            if(rune != null)
            {
                var runeGObject = NGUITools.AddChild(gameObject, RunePrefab);
                // Copies the root's layer to every child so the whole rune view sits on one layer.
                foreach(var childTransform in runeGObject.transform.GetAllChildren())
                    childTransform.gameObject.layer = runeGObject.layer;
                _currentRuneView = runeGObject.GetComponent<RuneItemView>();

                // NOTE: нет нормальных префабов сорцэлла, хак чтобы кнопки были побольше
                _currentRuneView.transform.localScale = new Vector3(0.8f, 0.8f);

                _currentRuneView.gameObject.SetActive(true);
                _currentRuneView.Init(rune);
                _currentRuneView.SetOnClick((runeView) => OnRuneClick( runeView ) );
                _currentRuneView.SetOnPress((runeView) => OnRunePress( runeView ));

                var widget = _currentRuneView.GetComponent<UIWidget>();
                // Fixed widget depth for the spawned rune view.
                widget.depth = 15;
            }

            if(rune != null && rate >= 0)
            {
                if(Chance != null)
                {
                    Chance.SetActive(true);
                    if (ConstantData.ShowDropRateValue)
                    {
                        // Formats with up to two decimals: 12.5 gives "12.5%", 3 gives "3%", 0.333
                        // gives "0.33%".
                        ChanceLabel.text = string.Format("{0:0.##}%", rate);
                    }
                    else
                    {
                        ChanceLabel.text = TextManager.ParseAndFormat(ConstantData.GetDropRateKey(rate));
                    }
                }
            }
            else
            {
                if(Chance != null)
                {
                    Chance.SetActive(false);
                }
            }
        }
        private void OnRuneClick( RuneItemView runeView )
        {
            if (Click != null)
                Click( runeView );
        }

        private void OnRunePress( RuneItemView runeView )
        {
            Ui.MissClickController.IgnoreEvents = true;
        }
    }
}
