/*
 * Shows or hides its own game object by activating it; Close does exactly what Hide does.
 */
using UnityEngine;

namespace BELVANEX.UserInterface
{
    public class ShipCrewBoostersPanel : MonoBehaviour
    {
        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void Close()
        {
            Hide();
        }
    }
}
