/*
 * Links burrow entities into a network and moves filtered entities through it. Each live burrow
 * pairs with every other portal that carries a BurrowComponent, and holds an Active modifier while
 * it has at least one partner. For each candidate in its node, it either removes the burrow buff
 * (dig) or adds a path buff that ends at the first partner burrow on the candidate's underground
 * path (bury). Links are mutual: Connect registers both sides, and Disconnect on death, despawn or
 * destroy unregisters this burrow from every partner.
 */
using System.Collections.Generic;
using System.Linq;

namespace PWD {
    public class BurrowComponentSettings : EntityComponentSettings, IWithFilterSettings, IWithAbilitySettings {
        public AbilitySettings AbilitySettings { get; private set; }
        public EntityFilterSettings FilterSettings { get; set; }

        public BurrowComponentSettings() {
            // Fixed ability: a buff in group Burrow with Duration -1, removed on death, raising
            // Underground by 1. The setter is private, so it can't be replaced from outside.
            AbilitySettings = new AbilitySettings() {
                AbilityType = AbilityTypes.Buff,
                AbilityGroup = "Burrow",
                Duration = new ModifierGetter() {
                    Value = -1
                },
                OnDeadBehavior = OnDeadBehaviors.Remove,
                Modifiers = new ModifierSettings[] {
                    new ModifierSettings() {
                        ModType = ModifierTypes.Underground,
                        Value = 1
                    } }
            };
        }

        public override IEntityComponent Create() {
            return new BurrowComponent(this);
        }
    }

    public class BurrowComponent : EntityComponent<BurrowComponentSettings> {
        /// <summary>
        /// null means never linked, true means linked, false means unlinked by Disconnect. OnUpdate
        /// reads null as false when deciding to connect and as true when deciding to disconnect.
        /// </summary>
        private bool? _connected;
        private HashSet<BurrowComponent> _connectedBurrows;
        /// <summary>
        /// Nodes of the partner burrows, recorded at link time; they mark where an underground path
        /// may end.
        /// </summary>
        private HashSet<Node> _connectedBurrowNodes;
        private Modifier _activeModifier;

        public BurrowComponent(BurrowComponentSettings settings) : base(settings) {
            _connectedBurrows = new HashSet<BurrowComponent>();
            _connectedBurrowNodes = new HashSet<Node>();
        }

        /// <summary>
        /// Called from another burrow's Connect. It gives this burrow the Active modifier too, even
        /// before it has run its own Connect.
        /// </summary>
        public void Add(BurrowComponent otherBurrow) {
            _connectedBurrows.Add(otherBurrow);
            _connectedBurrowNodes.Add(otherBurrow.Owner.CurrentNode);
            if (_activeModifier == null) {
                _activeModifier = Owner.Modifiers.Add(ModifierTypes.Active, 1, ModifierGroups.None);
            }
        }

        private void Connect() {
            foreach (var otherPortal in EntityManager.Instance.GetAllPortals()) {
                if (otherPortal == Owner) {
                    continue;
                }
                var burrow = otherPortal.GetComponent<BurrowComponent>();
                // Skipping known partners avoids a second Add on the other side when both burrows
                // connect.
                if (burrow != null && !_connectedBurrows.Contains(burrow)) {
                    burrow.Add(this);
                    if (_connectedBurrows.Add(burrow)) {
                        _connectedBurrowNodes.Add(otherPortal.CurrentNode);
                    }
                }
            }
            if (_connectedBurrows.Count > 0 && _activeModifier == null) {
                _activeModifier = Owner.Modifiers.Add(ModifierTypes.Active, 1, ModifierGroups.None);
            }
            _connected = true;
        }

        /// <summary>
        /// The Active modifier goes away when the last partner leaves.
        /// </summary>
        public void Remove(BurrowComponent otherBurrow) {
            if (_connectedBurrows.Remove(otherBurrow)) {
                _connectedBurrowNodes.Remove(otherBurrow.Owner.CurrentNode);
            }
            if (_connectedBurrows.Count == 0 && _activeModifier != null) {
                Owner.Modifiers.Remove(_activeModifier);
                _activeModifier = null;
            }
        }

        private void Disconnect() {
            // Remove edits only the partner's sets, so this set does not change during the loop.
            foreach (var burrow in _connectedBurrows) {
                burrow.Remove(this);
            }
            _connectedBurrows.Clear();
            _connectedBurrowNodes.Clear();
            if (_activeModifier != null) {
                Owner.Modifiers.Remove(_activeModifier);
                _activeModifier = null;
            }
            _connected = false;
        }

        protected override void OnUpdate(float deltaTime) {
            // Linking already in Spawn means partners are known before the burrow turns Alive;
            // burying starts only once Alive.
            if (Owner.State == EntityStates.Alive || Owner.State == EntityStates.Spawn) {
                if (!(_connected ?? false)) {
                    Connect();
                }
                if (Owner.State == EntityStates.Alive && _connectedBurrows.Count > 0) {
                    var burryCandidates = EntityManager.Instance.GetEntitiesInNode(Owner, Owner.CurrentNode, Filter);
                    if (burryCandidates.Count<Entity>() > 0) {
                        foreach (var candidat in burryCandidates) {
                            BuryOrDig(candidat);
                        }
                    }
                }
            } else if (Owner.State == EntityStates.Dead || Owner.State == EntityStates.Despawn) {
                // The null case also runs Disconnect. On empty sets it only sets the flag to
                // false, so it runs once.
                if (_connected ?? true) {
                    Disconnect();
                }
            }
        }

        private Node GetBurrowNodeInPath(Entity target) {
            if (_connectedBurrows.Count > 0) {
                // Path from the target's node to its current waypoint over Underground paths. The
                // first partner node on it wins: on a path A, B, C with burrows at B and C, the
                // buff ends at B.
                var nodePath = SpawnManager.Instance.PathManager.ShortestPath(target.CurrentNode, target.Path.CurrentWaypoint, PathTypes.Underground);
                if (nodePath != null) {
                    foreach (var node in nodePath) {
                        if (_connectedBurrowNodes.Contains(node)) {
                            return node;
                        }
                    }
                }
            }
            return null;
        }

        private void BuryOrDig(Entity target) {
            // A buried target carries this burrow's AbilityId, so when it is picked again here it
            // is dug out instead of buried again.
            var ability = target.GetAbility(AbilityId);
            if (ability != null) {
                target.RemoveAbility(ability);
                if (CombatLogger.Enabled) {
                    CombatLogger.Put("Burrow", Owner, target, "dig");
                }
                return;
            }
            var burryNode = GetBurrowNodeInPath(target);
            if (burryNode != null) {
                var pathAbility = new AbilityPathBuff(Settings.AbilitySettings, Owner);
                pathAbility.EndNode = burryNode;
                pathAbility.Id = AbilityId;
                target.AddAbility(pathAbility);
                if (CombatLogger.Enabled) {
                    CombatLogger.Put("Burrow", Owner, target, "bury");
                }
            }
        }

        protected override void OnDestroy() {
            // Runs only when linked; a never-linked or already unlinked burrow skips.
            if (_connected == true) {
                Disconnect();
            }
        }
    }
}
