/*
 * Forwards Unity's trigger enter and exit messages for this GameObject to C# events that other
 * code subscribes to. The serialized collider is only exposed through TargetCollider and is never
 * used to filter which triggers are forwarded.
 */
using UnityEngine;


namespace PWD
{
    /// <summary>
    /// Monitors a collider and raises events when things happen to it.
    /// </summary>
    public class ColliderObserver<T> : MonoBehaviour
        where T : Collider
    {
        public event System.Action<Collider> TriggerEnter;
        public event System.Action<Collider> TriggerExit;

        [SerializeField]
        private T _targetCollider;

        public T TargetCollider { get { return _targetCollider; } }

        private void OnTriggerEnter(Collider other)
        {
            // Skipped when nothing has subscribed, because invoking a null event would throw.
            if (TriggerEnter != null)
            {
                TriggerEnter(other);
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (TriggerExit != null)
            {
                TriggerExit(other);
            }
        }
    }

}
