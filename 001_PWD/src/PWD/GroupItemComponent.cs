/*
 * Attached to each group member by GroupComponent. While the member is spawning or alive, it
 * copies position and rotation from its slot transform and takes the group owner's current node.
 * It mirrors the group owner's Underground state onto the member through the owner's
 * VisualModifierChanged event, adding one modifier on going underground and removing it on
 * surfacing. When the member dies, it reports itself to the group so the shared speed drops, and
 * it unsubscribes on death or destroy.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PWD
{
    public class GroupItemComponent : EntityComponent<EntityComponentSettings>
    {
        private bool _addToGroup;
        private Modifier _undergroundModifier;


        /// <summary>
        /// Passes null settings to the base, because this component reads no settings.
        /// </summary>
        public GroupItemComponent(GroupComponent group,Transform positionInGroup):base(null)
        {
            PositionInGroup = positionInGroup;
            Group = group;
            // The subscription is made before Owner is assigned, so the handler checks Owner
            // before using it.
            group.Owner.Modifiers.VisualModifierChanged += HandleVisualModifierChanged;
        }

        public Transform PositionInGroup { get; private set; }

        public GroupComponent Group { get; private set; }


		private void HandleVisualModifierChanged(ModifierTypes modType) {
			if (Owner != null && Owner.State == EntityStates.Alive) {
				if (modType == ModifierTypes.Underground) {
					if (Group != null && Group.Owner != null) {
						if (Group.Owner.Modifiers.Underground) {
							// Keeps at most one added modifier, so repeated Underground events do
							// not stack.
							if (_undergroundModifier == null) {
								_undergroundModifier = Owner.Modifiers.Add (ModifierTypes.Underground, 1f, ModifierGroups.None);
							}
						} else {
							if (_undergroundModifier != null) {
								Owner.Modifiers.Remove (_undergroundModifier);
								_undergroundModifier = null;
							}
						}
					}
				}
			}
		}

        protected override void OnUpdate (float deltaTime)
        {
            if (Owner.State == EntityStates.Spawn || Owner.State == EntityStates.Alive)
            {
                // Stops following once the group owner is gone or being destroyed.
                if (Group.Owner != null && Group.Owner.State != EntityStates.PendingDestroy)
                {
                    Owner.View.MainTransform.position = PositionInGroup.position;
                    Owner.View.MainTransform.rotation = PositionInGroup.rotation;
                    Owner.CurrentNode = Group.Owner.CurrentNode;
                }
            }
        }

        public override void OnStateChanged (EntityStates prevState) {
            if (Owner!=null)
            {
                if (Owner.State == EntityStates.Dead)
                {
                    // Death is reported only while the group owner exists and is not
                    // PendingDestroy.
                    if (Group.Owner!=null && Group.Owner.State!=EntityStates.PendingDestroy)
                    {
                        Group.RemoveFromGroup (Owner);
						Group.Owner.Modifiers.VisualModifierChanged -= HandleVisualModifierChanged;
                    }
                }
            }
        }

        protected override void OnDestroy () {
			if (Group != null && Group.Owner != null) {
				Group.Owner.Modifiers.VisualModifierChanged -= HandleVisualModifierChanged;
			}
        }
    }
}
