/*
 * Holds one upgrade comparison row: its layout table, the key label, the old and new value labels,
 * and its widget.
 */
using UnityEngine;

namespace PWD.UserInterface
{
    public class SmallInfoPopUpUpdateParams : MonoBehaviour
    {
        public UITable Table;
        public UILabel Key;
        public UILabel Value1;
        public UILabel Value2;
        public UIWidget Widget;
    }
}
