/*
 * Marks the map nodes within a living owner's reach as highlighted and clears them when the owner
 * dies, despawns or is destroyed. The reach comes from the Radius getter when it is set, otherwise
 * from the owner's Range modifier. The marked nodes are kept so they can be unmarked later. The
 * component does nothing in updates when no SpawnManager exists at start.
 */
using UnityEngine;
using System.Linq;

namespace PWD
{
    public class HighlightComponentSettings : EntityComponentSettings
    {
        public ModifierGetter Radius;

        public override IEntityComponent Create()
        {
            return new HighlightComponent(this);
        }
    }

    public class HighlightComponent : EntityComponent<HighlightComponentSettings>
    {
        /// <summary>
        /// Nodes that are currently marked; null when nothing is highlighted.
        /// </summary>
        private Node[] _nodes;
        private float _radius;
        private bool _enabled;
        private bool _highlighted;

        public HighlightComponent(HighlightComponentSettings settings) : base(settings)
        {

        }

        protected override void OnStart()
        {
            _enabled = SpawnManager.Instance != null;
        }

        /// <summary>
        /// Returns early if highlighting is already done, so repeated calls don't query the nodes
        /// again.
        /// </summary>
        public void Highlighting()
        {
            if (_highlighted)
                return;

            _radius = Settings.Radius != null ? Settings.Radius.GetValue(Owner.Modifiers) : Owner.Modifiers.Range;
            _nodes = SpawnManager.Instance.GetNodes(Owner.View.MainTransform.position, null, 0f, _radius).ToArray();
            for (int i = 0; i < _nodes.Length; i++)
            {
                _nodes[i].SetHighlight(true);
            }
            _highlighted = true;            
        }

        protected override void OnUpdate(float deltaTime)
        {
            if (!_enabled)
                return;

            if (Owner.State != EntityStates.Alive)
                return;

            if (!_highlighted)
            {
                Highlighting();
            }
            else
            {
				var range = Settings.Radius != null ? Settings.Radius.GetValue(Owner.Modifiers) : Owner.Modifiers.Range;
                // Nodes are queried again only when the reach value changes, not when the owner
                // moves. The new set is marked first, and the old set is then unmarked.
                if (_radius != range)
                {
                    _radius = range;
                    var newNodes = SpawnManager.Instance.GetNodes(Owner.View.MainTransform.position, null, 0f, _radius).ToArray();
                    for (int i = 0; i < newNodes.Length; i++)
                    {
                        newNodes[i].SetHighlight(true);
                    }
                    for (int i = 0; i < _nodes.Length; i++)
                    {
                        _nodes[i].SetHighlight(false);
                    }
                    _nodes = newNodes;
                }
            }
        }

        /// <summary>
        /// Unmarking on Dead or Despawn resets _highlighted, so if the owner becomes Alive again
        /// the next update highlights afresh.
        /// </summary>
        public override void OnStateChanged(EntityStates prevState)
        {
            if (Owner != null)
            {
                if (Owner.State == EntityStates.Dead || Owner.State == EntityStates.Despawn)
                {
                    if (_highlighted)
                    {
                        for (int i = 0; i < _nodes.Length; i++)
                        {
                            _nodes[i].SetHighlight(false);
                        }
                        _nodes = null;
                        _highlighted = false;
                    }
                }
            }
        }

        protected override void OnDestroy()
        {
            if (_highlighted)
            {
                // Nodes are unmarked only while the SpawnManager still exists, but the stored
                // state is reset either way.
                if (SpawnManager.Instance != null)
                {
                    for (int i = 0; i < _nodes.Length; i++)
                    {
                        _nodes[i].SetHighlight(false);
                    }
                }

                _nodes = null;
                _highlighted = false;
            }
        }
    }

}
