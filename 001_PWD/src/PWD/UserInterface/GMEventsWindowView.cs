/*
 * Window view with header title, info frame, roll event frame and empty-event placeholder,
 * exposing exit, shop and info clicks as events. The shop click raises exit before shop, so with
 * the controller's handlers the events window closes first and the shop window then opens.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;

namespace PWD.UserInterface
{
    public class GMEventsWindowView : CommonView
    {
        [UsedImplicitly] [SerializeField] protected UILabel headerTitleText;
        
        [UsedImplicitly] [SerializeField] public GMEventInfoFrameView infoFrameView;
        [UsedImplicitly] [SerializeField] public RollEventFrameView rollEventFrameView;

        [UsedImplicitly] [SerializeField] public CommonView emptyEventView;

        public event Action<CommonView> OnExitEvent;
        public event Action<CommonView> OnShopEvent;
        public event Action<CommonView> OnInfoEvent;
        
        public void SetTitleText(string value)
        {
            headerTitleText.text = value;
        }

        public void OnExitClick()
        {
            InvokeInputEvent(OnExitEvent, this);
        }

        public void OnShopClick()
        {
            InvokeInputEvent(OnExitEvent, this);
            InvokeInputEvent(OnShopEvent, this);
        }
        
        public void OnInfoClick()
        {
            InvokeInputEvent(OnInfoEvent, this);
        }
    }
}
