/*
 * Mirrors an entity's live values into public fields every frame so that they show in the
 * inspector. Awake takes the EntityView on the same object, and Update copies the owner's state,
 * timer, health, flags, a chosen modifier and the current path node.
 */
using System;
using UnityEngine;

#pragma warning disable 0649
namespace PWD
{
    /// <summary>
    /// Класс отображения параметров сущности в инспекторе при отладке игры.
    /// </summary>
    public class EntityParamsViewer : MonoBehaviour
    {
        public EntityStates State;
        public EntityActiveModes Active;
        public bool Paused;

        public float Timer;
        public float Health;
        public string Flags;

        /// <summary>
        /// Set in the inspector to pick which modifier ModValue reads.
        /// </summary>
        public ModifierTypes ModType;
        public float ModValue;

        public string CurrentTargetNode;

        private EntityView _view;


        private void Awake()
        {
            _view = GetComponent<EntityView>();
        }

        private void Update()
        {
            if(_view != null && _view.Owner != null)
            {
                Entity entity = _view.Owner;
                State = entity.State;
                Active = entity.CurrentActiveMode;
                Paused = entity.Paused;
                Timer = entity.Timer;
                // Without a health object, Health keeps its last copied value.
                if(_view.Owner.Health != null)
                {
                    Health = _view.Owner.Health.Value;
                }
                Flags = entity.Modifiers.Flags.ToString();
                ModValue = entity.Modifiers.GetValue(ModType);
                if (_view.Owner.Path != null)
                {
                    // "None" means the path has no current node, while null below means the entity
                    // has no path at all.
                    CurrentTargetNode = _view.Owner.Path.CurrentTargetNode != null ?
                        _view.Owner.Path.CurrentTargetNode.Name : "None";
                }
                else
                {
                    CurrentTargetNode = null;
                }
            }
        }
    }
}
