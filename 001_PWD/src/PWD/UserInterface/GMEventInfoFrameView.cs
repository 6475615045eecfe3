/*
 * Thin view whose single method writes a string straight into the serialized info label.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace PWD.UserInterface
{
    public class GMEventInfoFrameView : CommonView
    {
        [UsedImplicitly][SerializeField] protected UILabel infoText;
        
        
        [UsedImplicitly]
        public void SetInfoText(string value)
        {
            infoText.text = value;
        }
    }
}
