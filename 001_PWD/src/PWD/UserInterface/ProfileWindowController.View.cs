/*
 * Holds the profile window's two frames and its change-name prompt, and raises OnExitEvent when
 * the exit control is clicked.
 */
using System;
using UnityEngine;


namespace PWD.UserInterface
{
    public class ProfileWindowView : CommonView
    {
        public event Action<CommonView> OnExitEvent;

        [SerializeField] public ProfileFrameView profileFrameView;
        [SerializeField] public BoostFrameView boostFrameView;
        [SerializeField] protected PromptDialog changeNameDialog;

        public void ShowChangeName(string title, string value, Action<string> onConfirm)
        {
            // The current name is passed as the prompt's default text.
            this.changeNameDialog.Show(title, onConfirm, value);
        }

        public void HideChangeName()
        {
            this.changeNameDialog.Hide();
        }

        public void OnExitClick()
        {
            this.InvokeInputEvent(this.OnExitEvent, this);
        }
    }
}
