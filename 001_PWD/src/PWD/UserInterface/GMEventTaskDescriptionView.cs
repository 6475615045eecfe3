/*
 * Task description panel with an optional description label and a take button whose visibility the
 * caller sets. The button's click handler forwards to OnTakeClickEvent through the base
 * InvokeInputEvent, passing this view as sender.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;

namespace PWD.UserInterface
{
    public class GMEventTaskDescriptionView : CommonView
    {
        [UsedImplicitly] [SerializeField] protected UILabel descriptionText;
        
        [UsedImplicitly] [SerializeField] protected GameObject takeButton;
        
        /// <summary>
        /// Hiding keeps the old text until the next visible call.
        /// </summary>
        [UsedImplicitly]
        public void SetDescription(bool visible, string value = null)
        {
            descriptionText.gameObject.SetActive(visible);
            if (visible)
            {
                descriptionText.text = value;
            }
        }

        [UsedImplicitly]
        public void SetTakeButton(bool visible)
        {
            takeButton.SetActive(visible);
        }
        
        [UsedImplicitly]
        public void OnTakeClickHandler()
        {
            InvokeInputEvent(OnTakeClickEvent, this);
        }
        

        public event Action<CommonView> OnTakeClickEvent;

    }
}
