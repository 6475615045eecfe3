/*
 * Card cell in a list: OnClick turns on its highlight and passes the view to callback, and the
 * owner turns the highlight off again with HideLight.
 */
using System;
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
    public class CardItemView : MonoBehaviour
    {
        public BundledUITexture sptire;

        [SerializeField]
        private GameObject _light;

        public ICardInstance Card;

        public Action<CardItemView> callback;

        public void HideLight()
        {
            _light.SetActive(false);
        }

        private void OnClick()
        {
            _light.SetActive(true);
            if (callback != null)
            {
                callback(this);
            }
        }
    }
}
