/*
 * Runs a magic tornado that, during its limited lifetime, catches nearby ground and fly creeps by
 * a single chance roll per entity and spins them as children of its transform. After a fixed
 * affect time, it throws each one to a path node. TornadoMagicSettings supplies chances, ranges
 * and the affect time and creates the component; InTornadoMagicSettings holds per-creep state from
 * catch to landing. Each update rotates, catches in two range-and-filter passes, then advances
 * held creeps. A creep is caught only if the tornado will live long enough for the affect time
 * plus the longest possible throw.
 */
namespace PWD {
  using System.Linq;
  using UnityEngine;
  using System.Collections.Generic;


  /// <summary>
  /// Catch chance, catch radius and throw range are kept separately for ground and fly creeps;
  /// AffectTime is read through the owner's modifiers each time a creep passes its roll.
  /// </summary>
  public class TornadoMagicSettings : EntityComponentSettings, IWithAbilitySettings {
    public ToHitChance GroundCreepChance;
    public float GroundCreepAffectRange;
    public float GroundCreepThrowRange;

    public ToHitChance FlyCreepChance;
    public float FlyCreepAffectRange;
    public float FlyCreepThrowRange;

    public ModifierGetter AffectTime;


    #region IWithAbilitySettings implementation
    public EntityFilterSettings FilterSettings { get; set; }
    public AbilitySettings AbilitySettings { get; set; }
    #endregion

    public override IEntityComponent Create() {
      return new TornadoMagicComponent(this);
    }
  }

  public class TornadoMagicComponent : EntityComponent<TornadoMagicSettings> {
    private const float LIFT_DISTANCE = 100f;
    private const float LIFT_SPEED = 100f;
    private const float ROTATE_SPEED = 200f;
    private const float THROW_SPEED = 400f;
    private const float THROW_CURVE_HEIGHT = 200f;
    private const float DISTANCE_FROM_CENTER = 60f;
    private const float STUN_DELAY = 2.0f;
    private const float AFFECT_DELAY = 2f;

    private Modifier _inAirModifier;
    private Modifier _tornadoModifier;
    private Modifier _stunModifier;
    private Modifier _immortalModifier;
    private AbilitySettings _stunAbilitySettings;
    /// <summary>
    /// Copies of FilterSettings narrowed by the Fly or Ground flag; they stay null when
    /// FilterSettings is null.
    /// </summary>
    private EntityFilter _flyCreepFilter;
    private EntityFilter _groundCreepFilter;

    private List<InTornadoMagicSettings> _creeps;
    /// <summary>
    /// Ids of every entity already rolled; an entity is rolled once for this component's lifetime,
    /// whatever the outcome.
    /// </summary>
    private List<long> _checkedId;

    /// <summary>
    /// Timer value at which the tornado's LiveTime runs out; set in OnStart.
    /// </summary>
    private float _liveTimer;


    public TornadoMagicComponent(TornadoMagicSettings settings) : base(settings) {
      _tornadoModifier = new Modifier(ModifierTypes.TornadoAffected, 1f);
      _stunModifier = new Modifier(ModifierTypes.Stun, 1f);
      _inAirModifier = new Modifier(ModifierTypes.InAir, 1f);
      _immortalModifier = new Modifier(ModifierTypes.Immortal, 1f);

      // The landing stun lasts STUN_DELAY seconds and copies its ability type from the configured
      // AbilitySettings, which must be non-null when the component is built.
      _stunAbilitySettings = new AbilitySettings {
        AbilityType = settings.AbilitySettings.AbilityType,
        Duration = new ModifierGetter { Value = STUN_DELAY },
        Modifiers = new ModifierSettings[]{
          new ModifierSettings {
            ModType = ModifierTypes.Stun,
            Value = 1f
          }
        }
      };

      if (this.Settings.FilterSettings != null) {
        var flyFilterSettings = this.Settings.FilterSettings.Clone();
        flyFilterSettings.ContainsFlags |= EntityFlags.Fly;
        _flyCreepFilter = flyFilterSettings.GetFilter();

        var groundFilterSettings = this.Settings.FilterSettings.Clone();
        groundFilterSettings.ContainsFlags |= EntityFlags.Ground;
        _groundCreepFilter = groundFilterSettings.GetFilter();
      }

      _creeps = new List<InTornadoMagicSettings>();
      _checkedId = new List<long>();
    }


    protected override void OnStart() {
      _liveTimer = Timer + Owner.Modifiers.LiveTime;
    }

    protected override void OnUpdate(float deltaTime) {
      if (Owner.State != EntityStates.Alive) {
        return;
      }

      UpdateRotation(deltaTime);
      FindCreeps();
      UpdateCreeps();
    }


    /// <summary>
    /// Same phase flow as TornadoComponent, except that every held creep not yet thrown goes
    /// through LiftCreep, which only acts on ground creeps during their first second. The i-- after
    /// each RemoveAt keeps the next entry from being skipped.
    /// </summary>
    void UpdateCreeps() {
      for (int i = 0; i < _creeps.Count; i++) {
        if (_creeps[i].Owner.State == EntityStates.Alive) {
          // A creep whose health has dropped to zero is thrown at once instead of waiting out its
          // affect time.
          if (_creeps[i].Owner.Health.Value == 0f) {
            _creeps[i].AffectTimer = 0f;
          }

          if (Timer > _creeps[i].AffectTimer && CanThrowCreep(_creeps[i])) {
            if (Timer < _creeps[i].ThrowTimer + _creeps[i].ThrowDuration) {
              ThrowCreep(_creeps[i]);
            } else {
              HitCreep(_creeps[i]);
              _creeps.RemoveAt(i);
              i--;
            }
          } else {
            LiftCreep(_creeps[i]);
          }
        } else {
          _creeps[i].Owner.State = EntityStates.PendingDestroy;
          if (CombatLogger.Enabled) {
            CombatLogger.Put("TorandoMagic", Owner, _creeps[i].Owner, "remove creep");
          }
          _creeps.RemoveAt(i);
          i--;
        }
      }
    }

    /// <summary>
    /// Picks a random path tile, within the creep kind's throw range, that the creep's path
    /// accepts; without a SpawnManager it picks a random TestEntitySpawner point instead. On
    /// success it records the throw start and duration, detaches the creep and returns true; every
    /// later call returns true at once.
    /// </summary>
    bool CanThrowCreep(InTornadoMagicSettings settings) {
      if (settings.HitNode == null) {
        Node pathNode = null;
        if (SpawnManager.Instance != null) {
          var nodes = SpawnManager.Instance.GetNodes(Owner.View.MainTransform.position, TileTypes.Path, 0f, GetThrowRange(settings.Owner.Modifiers.Flags))
            .Where(node => settings.Owner.Path.IsValidPathNode(node)).ToArray();
          if (nodes != null && nodes.Length > 0) {
            if (nodes.Length == 1) {
              pathNode = nodes[0];
            } else {
              pathNode = nodes[Random.Range(0, nodes.Length)];
            }
          }
        } else {
          pathNode = new Node();
          pathNode.CenterPosition = TestEntitySpawner.Instance.points[Random.Range(0, TestEntitySpawner.Instance.points.Length)].position;
        }

        if (pathNode != null) {
          settings.HitNode = pathNode;
          settings.ThrowPos = settings.Owner.View.transform.position;
          settings.ThrowTimer = Timer;

          settings.ThrowDuration = Vector3.Distance(settings.ThrowPos, settings.HitNode.CenterPosition) / THROW_SPEED;

          DeattachCreep(settings);
          return true;
        } else {
          return false;
        }
      } else {
        return true;
      }
    }

    /// <summary>
    /// Ground-flagged creeps use GroundCreepThrowRange; all others use FlyCreepThrowRange.
    /// </summary>
    float GetThrowRange(EntityFlags flags) {
      return (flags & EntityFlags.Ground) == EntityFlags.Ground ? this.Settings.GroundCreepThrowRange : this.Settings.FlyCreepThrowRange;
    }

    /// <summary>
    /// Longest throw time for a creep kind at THROW_SPEED; e.g. a range of 600 gives 1.5 s.
    /// CanAffect reserves this time before the tornado's end.
    /// </summary>
    float GetMaxThrowDuration(EntityFlags flags) {
      return GetThrowRange(flags) / THROW_SPEED;
    }

    /// <summary>
    /// Passes clamped flight progress from 0 to 1 to the view's ballistic move, with the arc top
    /// THROW_CURVE_HEIGHT above the absolute start height.
    /// </summary>
    void ThrowCreep(InTornadoMagicSettings settings) {
      var from = settings.ThrowPos;
      var to = settings.HitNode.CenterPosition;
      var curveTop = new Vector3(0f, Mathf.Abs(from.y) + THROW_CURVE_HEIGHT, 0f);
      var delta = Timer - settings.ThrowTimer;
      var time = Mathf.Clamp01(delta / settings.ThrowDuration);
      settings.Owner.View.BallisticMoveToPoint(from, curveTop, to, THROW_SPEED, time);
    }

    /// <summary>
    /// Removes InAir only from ground creeps, the only ones given it, along with the tornado, stun
    /// and immortal modifiers, then lands the creep.
    /// </summary>
    void HitCreep(InTornadoMagicSettings settings) {

      if (settings.Owner != null && settings.Owner.Modifiers != null) {
        if (settings.IsGround) {
          settings.Owner.Modifiers.Remove(_inAirModifier);
        }
        settings.Owner.Modifiers.Remove(_tornadoModifier);
        settings.Owner.Modifiers.Remove(_stunModifier);
        settings.Owner.Modifiers.Remove(_immortalModifier);
      } else {
        Debug.LogError($"Owner or Owner.Modifiers is Null Reference for {settings.Owner.Id}");
      }


      if (SpawnManager.Instance != null) {
        // Valid path landing: the creep is relocated, stunned for STUN_DELAY, and the hit is
        // reported with the TornadoCreepGround effect key for both creep kinds.
        if (settings.Owner.Path != null && settings.Owner.Path.IsValidPathNode(settings.HitNode)) {
          if (settings.Owner.Path != null && settings.Owner.Path.IsValidPathNode(settings.HitNode)) {
            if (settings.HitNode != null) {
              settings.Owner.Path.LocateToNode(settings.HitNode);
            } else {
              Debug.LogError($"HitNode is Null Reference for {settings.Owner.Id}");
            }

            Owner.CastAbility(settings.Owner, Entity.GenerateAbilityId(_stunAbilitySettings), _stunAbilitySettings, "TornadoCreepGround");

            Owner.OnTargetHit(settings.Owner, settings.Owner.View.MainTransform.position, "TornadoCreepGround");
          }
        } else {
          if (settings.Owner.Path == null) {
            Debug.LogError($"Path is Null Reference for {settings.Owner.Id}");
          }
          // Invalid landing: NotResurrected and TornadoAffected with value 2 are added before the
          // creep takes damage of at least its full health, minimum 1.
          settings.Owner.CurrentNode = settings.HitNode;
          settings.Owner.Modifiers.Add(ModifierTypes.NotResurrected, 1f);
          settings.Owner.Modifiers.Add(ModifierTypes.TornadoAffected, 2f);
          settings.Owner.Health.DealDamage(Mathf.Max(1f, settings.Owner.Health.Value), Owner.Source != null ? Owner.Source : Owner);
        }
      } else {
        // Without a SpawnManager the creep is moved straight to the node through its Mover.
        if (settings.Owner.Mover != null) {
          settings.Owner.Mover.SetMoveTargetPosition(settings.HitNode.CenterPosition);
          settings.Owner.Mover.InstantMotion();
          Owner.OnTargetHit(settings.Owner, settings.Owner.View.MainTransform.position, "TornadoCreepGround");
        } else {
          Debug.LogError($"Mover is Null Reference for {settings.Owner.Id}");
        }
      }

      if (CombatLogger.Enabled) {
        CombatLogger.Put("TorandoMagic", Owner, settings.Owner, "Hit creep");
      }
    }

    /// <summary>
    /// Ground creeps rise at LIFT_SPEED units per second during their first second held, so their
    /// height stays just under 100; after that, this method leaves the height unchanged.
    /// </summary>
    void LiftCreep(InTornadoMagicSettings settings) {
      var delta = Timer - settings.StartTimer;
      if (settings.IsGround && delta < 1f) {
        var localPos = settings.Owner.View.transform.localPosition;
        localPos.y = delta * LIFT_SPEED;
        settings.Owner.View.transform.localPosition = localPos;
      }
    }

    /// <summary>
    /// The ground pass runs before the fly pass. Since ids are marked as checked before the roll,
    /// an entity matched by both filters is rolled only in the ground pass.
    /// </summary>
    void FindCreeps() {
      RollCreeps(this.Settings.GroundCreepAffectRange, this.Settings.GroundCreepChance.GetChance(Owner.Modifiers), _groundCreepFilter);
      RollCreeps(this.Settings.FlyCreepAffectRange, this.Settings.FlyCreepChance.GetChance(Owner.Modifiers), _flyCreepFilter);
    }

    /// <summary>
    /// The random draw happens before CanAffect, and a creep refused by either is never rolled
    /// again. Unlike TornadoComponent, there is no cap on how many creeps are held.
    /// </summary>
    void RollCreeps(float radius, float chance, EntityFilter filter) {
      var entities = EntityManager.Instance.GetEntitiesInRadius(Owner, radius, filter);

      foreach (var entity in entities) {
        if (!_checkedId.Contains(entity.Id)) {
          _checkedId.Add(entity.Id);

          float duration;
          if (chance > 0f && chance <= 100f && UnityEngine.Random.Range(0f, 100f) <= chance && CanAffect(entity.Modifiers.Flags, out duration)) {
            var entitySettings = new InTornadoMagicSettings(entity, Timer, duration);
            if (entitySettings.IsGround) {
              entity.Modifiers.Add(_inAirModifier);
            }
            entity.Modifiers.Add(_tornadoModifier);
            entity.Modifiers.Add(_stunModifier);
            entity.Modifiers.Add(_immortalModifier);

            _creeps.Add(entitySettings);

            AttachCreep(entitySettings);

            if (CombatLogger.Enabled) {
              CombatLogger.Put("TorandoMagic", Owner, entity, "Catch creep");
            }
          }
        }
      }
    }

    /// <summary>
    /// Allows a catch only if the remaining life minus the kind's maximum throw time covers the
    /// affect time. With 10 s of life left, a 1.5 s maximum throw and AffectTime 3, 8.5 &gt;= 3, so
    /// the duration is 3.
    /// </summary>
    bool CanAffect(EntityFlags flags, out float duration) {
      duration = 0f;
      var delta = _liveTimer - Timer - GetMaxThrowDuration(flags);
      var time = this.Settings.AffectTime.GetValue(Owner.Modifiers);
      if (delta >= time) {
        duration = time;
        return true;
      }
      return false;
    }

    /// <summary>
    /// Saves the old parent, reparents the creep under the tornado keeping its world position, and
    /// pulls it within DISTANCE_FROM_CENTER of the vertical axis at unchanged height.
    /// </summary>
    void AttachCreep(InTornadoMagicSettings settings) {
      settings.Parent = settings.Owner.View.transform.parent;
      settings.Owner.View.transform.parent = Owner.View.MainTransform;
      var localPos = settings.Owner.View.transform.localPosition;
      var centerPos = new Vector3(0f, localPos.y, 0f);
      if (Vector3.Distance(localPos, centerPos) > DISTANCE_FROM_CENTER) {
        settings.Owner.View.transform.localPosition = centerPos + (localPos - centerPos).normalized * DISTANCE_FROM_CENTER;
      }
    }

    void DeattachCreep(InTornadoMagicSettings settings) {
      settings.Owner.View.transform.parent = settings.Parent;
    }

    /// <summary>
    /// Spins the tornado ROTATE_SPEED degrees per second around local Y; attached creeps turn with
    /// it.
    /// </summary>
    void UpdateRotation(float deltaTime) {
      var localEuler = Owner.View.MainTransform.localEulerAngles;
      localEuler.y += ROTATE_SPEED * Time.deltaTime;
      Owner.View.MainTransform.localEulerAngles = localEuler;
    }
  }


  /// <summary>
  /// Per-creep state for TornadoMagicComponent; AffectTimer is the catch time plus the duration
  /// granted by CanAffect.
  /// </summary>
  public class InTornadoMagicSettings {
    public Entity Owner { get; private set; }
    public Transform Parent { get; set; }
    public bool IsGround { get; private set; }
    public float StartTimer { get; private set; }
    public float AffectTimer { get; set; }
    public float ThrowTimer { get; set; }
    public float ThrowDuration { get; set; }
    public Vector3 ThrowPos { get; set; }
    public Node HitNode { get; set; }

    public InTornadoMagicSettings(Entity entity, float startTime, float duration) {
      Owner = entity;
      IsGround = (entity.Modifiers.Flags & EntityFlags.Ground) == EntityFlags.Ground;

      StartTimer = startTime;

      AffectTimer = startTime + duration;
    }
  }
}
