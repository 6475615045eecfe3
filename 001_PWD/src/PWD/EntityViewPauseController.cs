/*
 * Each frame it passes the owning entity to a PauseController built in Awake from the assigned
 * Animation, particle systems and audio sources, skipping frames with no owner or a PendingDestroy
 * owner; it needs an EntityView on the same GameObject.
 */
using UnityEngine;

namespace PWD
{
    public class EntityViewPauseController : MonoBehaviour
    {
        public ParticleSystem[] Particles;
        public Animation Animation;
        public AudioSource[] AudioSources;
        private EntityView _view;

        private PauseController _pauseController;

        void Awake()
        {
            _view = GetComponent<EntityView>();
            _pauseController = new PauseController(Animation, Particles, AudioSources);
        }

        void Update()
        {
            if (_view.Owner == null || _view.Owner.State == EntityStates.PendingDestroy)
                return;


            _pauseController.Update(_view.Owner);
        }
    }
}
