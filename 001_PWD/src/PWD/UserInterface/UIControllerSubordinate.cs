/*
 * Base for views owned by a UIController. Controller is set by UIController.CreateSubordinate,
 * Enable, Disable and Enabled follow the GameObject's active flag, and Reset is an empty hook.
 */
using UnityEngine;

namespace PWD.UserInterface
{
    public abstract class UIControllerSubordinate<T> : MonoBehaviour, IControllerSubordinate<T> where T : UIController
    {
        public T Controller { get; set; }

        public PWD.Core Core
        {
            // Each read searches the scene with FindObjectOfType, which returns null when no
            // active Core is found.
            get { return FindObjectOfType<PWD.Core>(); }
        }

        public virtual bool Enabled
        {
            get { return gameObject.activeSelf; }
        }

        public virtual void Enable()
        {
            gameObject.SetActive(true);
        }

        public virtual void Disable()
        {
            gameObject.SetActive(false);
        }

        public virtual void Reset()
        {
        }
    }
}
