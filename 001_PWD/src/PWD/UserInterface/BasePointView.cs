/*
 * Map point view that, when clicked, plays a click sound, sends the world map ship to this point's
 * ship pivot and then passes itself to any PointViewClicked listeners.
 */
using System;
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
    public class BasePointView : MonoBehaviour
    {
        [SerializeField]
        private Transform _shipPivot;
        [SerializeField]
        private Transform _popUpPivot;

        public System.Action<BasePointView> PointViewClicked;



        /// <summary>
        /// Falls back to the point's own transform when no pivot is assigned, so the ship still
        /// gets a target.
        /// </summary>
        public Transform ShipPivot
        {
            get { return _shipPivot == null ? transform : _shipPivot; }
        }

        public Transform PopUpPivot
        {
            get { return _popUpPivot == null ? transform : _popUpPivot; }
        }




        protected virtual void OnClick()
        {
            Ui.PlaySound("ui_click_1");
            Ui.Get<WorldmapUIController>().MapShip.Goto(ShipPivot);

            if (PointViewClicked != null)
            {
                PointViewClicked(this);
            }
        }
    }
}
