/*
 * On Awake, deactivates the assigned target GameObject, or this component's own GameObject when no
 * target is set.
 */
using UnityEngine;

namespace PWD.Common
{
    public class DeactivateHelper : MonoBehaviour
    {
        [SerializeField]
        protected GameObject target;

        private void Awake()
        {
            if (target != null)
            {
                target.SetActive(false);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }
}
