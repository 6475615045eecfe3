/*
 * Routes a click to a target object, preferring a delegate over a Unity SendMessage call by method
 * name. Awake turns a configured method name into the delegate when the target has a
 * MonoBehaviour, so that OnClick then takes the delegate branch.
 */
namespace PWD.UserInterface
{
    using UnityEngine;

    public class SelectableChildClick : MonoBehaviour
    {
        [Header("For MissClickController")]
        [SerializeField]
        private GameObject _target;

        [Header("1st Priority - unity events")]
        [SerializeField]
        private EventDelegate _clickDelegate;

        [Header("2nd Priority - unity send message on target")]
        [SerializeField]
        private string _clickMethod;

        public GameObject Target
        {
            get { return _target; }
            set { _target = value; }
        }

        private void Awake()
        {
            if (_target && !string.IsNullOrEmpty(_clickMethod))
            {
                _clickDelegate.target = _target.GetComponent<MonoBehaviour>();
                if (_clickDelegate.target)
                {
                    _clickDelegate.methodName = _clickMethod;
                    // Clearing the name leaves the delegate as the only route the click can take.
                    _clickMethod = string.Empty;
                }
            }
        }

        public void OnClick()
        {
            if (_target && _clickDelegate != null && _clickDelegate.target)
            {
                _clickDelegate.Execute();
            }
            else if (_target && !string.IsNullOrEmpty(_clickMethod))
            {
                // With DontRequireReceiver, a target that has no such method raises no error.
                _target.SendMessage(_clickMethod, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
