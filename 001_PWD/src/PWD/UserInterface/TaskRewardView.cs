/*
 * Sets the floating "+N" reward label and picks which resource or essence icon to show beside it.
 * A null resource type turns on the fourth resource icon and returns without touching any other
 * icon.
 */
using UnityEngine;

namespace PWD.UserInterface
{
    public class TaskRewardView : MonoBehaviour
    {
        [SerializeField] private UILabel _label; 
        [SerializeField] private GameObject[] _resourcesIcons;
        [SerializeField] private GameObject[] _essencesIcons;

        public void Init(string text, ResourceTypes? resourceType, EssenceTypes? essenceType = null)
        {
            _label.text = text;

            if (resourceType == null)
            {
                _resourcesIcons[3].SetActive(true);
                return;
            }

            for (int i = 0; i < _resourcesIcons.Length; i++)
                _resourcesIcons[i].SetActive(resourceType != null && i == (int) resourceType.Value && essenceType == null);
            for (int i = 0; i < _essencesIcons.Length; i++)
                _essencesIcons[i].SetActive(essenceType != null && i == (int)essenceType.Value);
        }
    }
}
