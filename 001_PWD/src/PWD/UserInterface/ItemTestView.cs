/*
 * View with a single label whose text is set through SetTestText.
 */
using UnityEngine;

namespace PWD.UserInterface
{
    public class ItemTestView : CommonView
    {
        [SerializeField] protected UILabel testText;

        public void SetTestText(string value)
        {
            testText.text = value;
        }
    }
}
