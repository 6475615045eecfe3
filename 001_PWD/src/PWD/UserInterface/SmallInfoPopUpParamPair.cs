/*
 * Holds references to a key label, a value label and their widget.
 */
using UnityEngine;

namespace PWD.UserInterface
{
    public class SmallInfoPopUpParamPair : MonoBehaviour
    {
        public UILabel Key;
        public UILabel Value;
        public UIWidget Widget;
    }
}
