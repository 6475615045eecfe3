/*
 * Puts its owner on the spawn center node at start. Then, each time the timer passes, it casts the
 * configured ability on every filtered entity within the owner's Range. Without a Cooldown,
 * _nextCastTime stays 0, and casting repeats on each update once Timer exceeds 0.
 */
namespace PWD {
    public class BlindComponentSettings : EntityComponentSettings, IWithFilterSettings, IWithAbilitySettings {
        public ModifierGetter Cooldown;
        public EntityFilterSettings FilterSettings { get; set; }
        public AbilitySettings AbilitySettings { get; set; }

        public override IEntityComponent Create() {
            return new BlindComponent(this);
        }
    }
    public class BlindComponent : EntityComponent<BlindComponentSettings> {
        private float _nextCastTime = 0;

        public BlindComponent(BlindComponentSettings settings) : base(settings) {
        }
        protected override void OnStart() {
            if (Settings.Cooldown != null) {
                _nextCastTime = -1000;
            }
            // The center node is looked up with TileTypes.Unknown. The view is moved to its center
            // so the owner's node and its drawn position agree.
            Node centerNode = SpawnManager.Instance.GetCenterNode(TileTypes.Unknown);
            Owner.CurrentNode = centerNode;
            Owner.View.Locate(Owner.CurrentNode.CenterPosition);

        }
        protected override void OnUpdate(float deltaTime) {
            if (Owner.State != EntityStates.Alive) {
                return;
            }
            if (_nextCastTime < this.Timer) {
                var range = Owner.Modifiers.Range;
                var entities = EntityManager.Instance.GetEntitiesInRadius(Owner, range, Filter);
                foreach (var entity in entities) {
                    Owner.CastAbility(entity, AbilityId, Settings.AbilitySettings, "BlindComponent");
                }
                if (Settings.Cooldown != null) {
                    _nextCastTime = this.Timer + Settings.Cooldown.GetValue(Owner.Modifiers);
                }
            }
        }
    }
}
