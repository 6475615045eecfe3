/*
 * Mirrors the observed sphere collider's radius: Awake caches it, and setting Radius writes
 * through to TargetCollider only when the new value differs from the cache.
 */
using UnityEngine;

namespace PWD
{
    public class SphereColliderObserver : ColliderObserver<SphereCollider>
    {
        private float _radius;


        public SphereColliderObserver()
        {
        }

        public float Radius
        {
            get
            {
                return _radius;
            }
            set
            {
                if (_radius != value)
                {
                    _radius = value;
                    TargetCollider.radius = value;
                }
            }
        }


        void Awake()
        {
            _radius = TargetCollider.radius;
        }
    }

}
