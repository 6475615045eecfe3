/*
 * Runs a tornado entity that, while alive, spins its model each frame and catches nearby creeps by
 * a per-creep chance roll. Caught creeps are held as children of its transform and, after a random
 * delay, thrown along a ballistic arc to a chosen node. Per-creep state lives in an
 * InTornadoSettings record kept in _creeps from catch until landing or death. Each update runs
 * rotation, then FindCreeps, then UpdateCreeps, so a creep caught this frame is processed in the
 * same frame. On landing, a creep is either placed on a node its path accepts and given tornado
 * and stun buffs, or killed outright.
 */
namespace PWD {
  using System.Collections.Generic;
  using System.Linq;
  using UnityEngine;


  public class TornadoComponent : EntityComponent<TornadoComponentSettings> {
    /// <summary>
    /// Fraction of a ground creep's rolled affect time spent rising; InTornadoSettings uses it to
    /// place LiftTimer.
    /// </summary>
    public const float LIFT_TIME_FACTOR = 0.2f;

    const float LIFT_DISTANCE = 100f;
    const float ROTATE_SPEED = 200f;
    const float THROW_SPEED = 400f;
    const float THROW_CURVE_HEIGHT = 300f;
    const float DISTANCE_FROM_CENTER = 60f;
    /// <summary>
    /// Duration in seconds of the TornadoAffected buff cast on a creep that lands on a node its
    /// path accepts.
    /// </summary>
    const float AFFECT_DELAY = 5f;
    /// <summary>
    /// Duration in seconds of the stun buff cast on the same landing.
    /// </summary>
    const float STUN_DELAY = 2f;

    /// <summary>
    /// Creeps currently held or in flight; an entry is removed when its creep lands or stops being
    /// alive.
    /// </summary>
    List<InTornadoSettings> _creeps;
    /// <summary>
    /// Shared modifier instances added to each caught creep in FindCreeps and removed by the same
    /// references in HitCreep.
    /// </summary>
    Modifier _tornadoModifier;
    Modifier _stunModifier;
    Modifier _immortalModifier;
    Modifier _inAirModifier;
    AbilitySettings _tornadoAbilitySettings;
    AbilitySettings _stunAbilitySettings;

    /// <summary>
    /// Per creep id, the Timer value before which a creep that failed its roll is not rolled again;
    /// ids missing from the map count as ready at once.
    /// </summary>
    Dictionary<long, float> _creepIdRollNextTime;


    public TornadoComponent(TornadoComponentSettings settings) : base(settings) {
      _creepIdRollNextTime = new Dictionary<long, float>();
      _tornadoModifier = new Modifier(ModifierTypes.TornadoAffected, 1f);
      _stunModifier = new Modifier(ModifierTypes.Stun, 1f);
      _immortalModifier = new Modifier(ModifierTypes.Immortal, 1f);
      _inAirModifier = new Modifier(ModifierTypes.InAir, 1f);

      _tornadoAbilitySettings = new AbilitySettings {
        AbilityType = AbilityTypes.Buff,
        Duration = new ModifierGetter { Value = AFFECT_DELAY },
        Modifiers = new ModifierSettings[]{ 
          new ModifierSettings { 
            ModType = ModifierTypes.TornadoAffected,
            Value = 1f
          }
        }
      };
      _stunAbilitySettings = new AbilitySettings {
        AbilityType = AbilityTypes.Buff,
        Duration = new ModifierGetter { Value = STUN_DELAY },
        Modifiers = new ModifierSettings[] {
          new ModifierSettings {
            ModType = ModifierTypes.Stun,
            Value = 1f
          }
        }
      };

      _creeps = new List<InTornadoSettings>();
    }


    protected override void OnUpdate(float deltaTime) {
      // Held creeps are not advanced while the tornado itself is not alive.
      if (Owner.State != EntityStates.Alive) {
        return;
      }

      UpdateRotation(deltaTime);
      FindCreeps();
      UpdateCreeps();
    }

    /// <summary>
    /// Advances each held creep by phase: once its affect time has passed and a landing node is
    /// found, it is thrown until ThrowTimer + ThrowDuration, then lands and is removed. Before
    /// that, a ground creep is lifted while Timer is below LiftTimer. The i-- after each RemoveAt
    /// keeps the next entry from being skipped.
    /// </summary>
    void UpdateCreeps() {
      for (int i = 0; i < _creeps.Count; i++) {
        if (_creeps[i].Owner.State == EntityStates.Alive) {
          // A creep whose health has dropped to zero is thrown at once instead of waiting out its
          // affect time.
          if (_creeps[i].Owner.Health.Value == 0f) {
            _creeps[i].AffectTimer = 0f;
          }

          // CanThrowCreep is evaluated only after the affect time, because its first success picks
          // the node, starts the throw clock and detaches the creep.
          if (Timer > _creeps[i].AffectTimer && CanThrowCreep(_creeps[i])) {
            if (Timer < _creeps[i].ThrowTimer + _creeps[i].ThrowDuration) {
              ThrowCreep(_creeps[i]);
            } else {
              HitCreep(_creeps[i]);
              _creeps.RemoveAt(i);
              i--;
            }
          } else if (Timer < _creeps[i].LiftTimer) {
            LiftCreep(_creeps[i]);
          }
        } else {
          // A creep that is no longer alive is flagged for destruction and dropped from the list
          // without landing.
          _creeps[i].Owner.State = EntityStates.PendingDestroy;
          if (CombatLogger.Enabled) {
            CombatLogger.Put("TorandoComponent", Owner, _creeps[i].Owner, "Remove Creep");
          }
          _creeps.RemoveAt(i);
          i--;
        }
      }
    }

    /// <summary>
    /// Returns true once a landing node is chosen. The first successful call stores HitNode, the
    /// start position and Timer, and sets ThrowDuration to distance / THROW_SPEED, e.g. 200 units /
    /// 400 = 0.5 s, then restores the creep's old parent. If no node is found it returns false, and
    /// the next update tries again.
    /// </summary>
    bool CanThrowCreep(InTornadoSettings settings) {
      if (settings.HitNode == null) {
        Node pathNode = null;
        if (SpawnManager.Instance != null) {

          Node[] nodes = null;
          // Bosses and creeps that won their in-path roll pick only path tiles within ThrowRange
          // that the creep's own path accepts; others pick from nodes returned for
          // TileTypes.Unknown in range.
          if (settings.HitInPathNode) {
            nodes = SpawnManager.Instance
              .GetNodes(Owner.View.MainTransform.position, TileTypes.Path, 0f, settings.ThrowRange)
              .Where(node => settings.Owner.Path.IsValidPathNode(node)).ToArray();
          } else {
            nodes = SpawnManager.Instance.GetNodes(Owner.View.MainTransform.position, TileTypes.Unknown, 0f, settings.ThrowRange).ToArray();
          }
          if (nodes != null && nodes.Length > 0) {
            if (nodes.Length == 1) {
              pathNode = nodes[0];
            } else {
              pathNode = nodes[Random.Range(0, nodes.Length)];
            }
          }

        } else {
          // Without a SpawnManager the landing spot is a random point from TestEntitySpawner,
          // wrapped in a fresh Node.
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
    /// Passes normalized flight progress, 0 at the throw and clamped to 1, to the view's ballistic
    /// move, with the arc top set THROW_CURVE_HEIGHT above the absolute start height.
    /// </summary>
    void ThrowCreep(InTornadoSettings settings) {
      var from = settings.ThrowPos;
      var to = settings.HitNode.CenterPosition;
      var curveTop = new Vector3(0f, Mathf.Abs(from.y) + THROW_CURVE_HEIGHT, 0f);
      var delta = Timer - settings.ThrowTimer;
      var time = Mathf.Clamp01(delta / settings.ThrowDuration);
      settings.Owner.View.BallisticMoveToPoint(from, curveTop, to, THROW_SPEED, time);
    }

    /// <summary>
    /// Lands a thrown creep: strips the four catch modifiers, then either places it on its path
    /// node and casts the tornado and stun buffs, or kills it when the node is not valid for its
    /// path.
    /// </summary>
    void HitCreep(InTornadoSettings settings) {
      if (settings.Owner != null && settings.Owner.Modifiers != null) {
        settings.Owner.Modifiers.Remove(_inAirModifier);
        settings.Owner.Modifiers.Remove(_tornadoModifier);
        settings.Owner.Modifiers.Remove(_stunModifier);
        settings.Owner.Modifiers.Remove(_immortalModifier);
      } else {
        Debug.LogError($"Owner or Owner.Modifiers is Null Reference for {settings.Owner.Id}");
      }


      if (SpawnManager.Instance != null) {

        // On a node the creep's path accepts, the creep is relocated there, and the hit effect key
        // is TornadoCreepGround or TornadoCreepFly depending on its ground flag.
        if (settings.Owner.Path != null && settings.Owner.Path.IsValidPathNode(settings.HitNode)) {
          if (settings.HitNode != null) {
            settings.Owner.Path.LocateToNode(settings.HitNode);
          } else {
            Debug.LogError($"HitNode is Null Reference for {settings.Owner.Id}");
          }

          var modelSettingsKey = $"TornadoCreep{(settings.IsGround ? "Ground" : "Fly")}";
          Owner.OnTargetHit(settings.Owner, settings.Owner.View.MainTransform.position, modelSettingsKey);

          Owner.CastAbility(settings.Owner, Entity.GenerateAbilityId(_tornadoAbilitySettings), _tornadoAbilitySettings, modelSettingsKey);
          Owner.CastAbility(settings.Owner, Entity.GenerateAbilityId(_stunAbilitySettings), _stunAbilitySettings, modelSettingsKey);
        } else {
          if (settings.Owner.Path == null) {
            Debug.LogError($"Path is Null Reference for {settings.Owner.Id}");
          }
          // Off-path landing: the creep gets NotResurrected and takes damage of at least its
          // current health, minimum 1, credited to the tornado's Source when one is set.
          settings.Owner.CurrentNode = settings.HitNode;
          settings.Owner.Modifiers.Add(ModifierTypes.NotResurrected, 1f);
          settings.Owner.Health.DealDamage(Mathf.Max(1f, settings.Owner.Health.Value), Owner.Source != null ? Owner.Source : Owner);
        }

      } else {
        // Without a SpawnManager the creep is moved straight to the node through its Mover.
        if (settings.Owner.Mover != null) {
          settings.Owner.Mover.SetMoveTargetPosition(settings.HitNode.CenterPosition);
          settings.Owner.Mover.InstantMotion();
          Owner.OnTargetHit(settings.Owner, settings.Owner.View.MainTransform.position, $"TornadoCreep{(settings.IsGround ? "Ground" : "Fly")}");
        } else {
          Debug.LogError($"Mover is Null Reference for {settings.Owner.Id}");
        }
      }

      if (CombatLogger.Enabled) {
        CombatLogger.Put("TorandoComponent", Owner, settings.Owner, "Hit Creep");
      }
    }

    /// <summary>
    /// Raises the creep linearly over its lift window: with StartTimer 10 and LiftTimer 11, at
    /// Timer 10.5 the local height is 0.5 * LIFT_DISTANCE = 50.
    /// </summary>
    void LiftCreep(InTornadoSettings settings) {
      var delta = Timer - settings.StartTimer;
      var liftTime = settings.LiftTimer - settings.StartTimer;
      var time = Mathf.Clamp01(delta / liftTime);

      var localPos = settings.Owner.View.transform.localPosition;
      localPos.y = time * LIFT_DISTANCE;
      settings.Owner.View.transform.localPosition = localPos;
    }

    /// <summary>
    /// Catches creeps only while below Settings.MaxCreepCount. Each in-range entity passing Filter
    /// whose retry time has passed is rolled; a miss pushes its retry time RollChanceDelay ahead,
    /// and the loop stops as soon as the cap is reached.
    /// </summary>
    void FindCreeps() {
      if (_creeps.Count < Settings.MaxCreepCount) {
        var entities = EntityManager.Instance.GetEntitiesInRadius(Owner, Owner.Modifiers.Range, Filter);

        foreach (var entity in entities) {

          float nextTime;
          if (!_creepIdRollNextTime.TryGetValue(entity.Id, out nextTime)) {
            nextTime = -1000f;
          }

          if (Timer > nextTime) {
            if (RollCreepChance(entity)) {
              var entitySettings = new InTornadoSettings(entity, Timer);
              // Only ground creeps get InAir; every caught creep gets the tornado, stun and
              // immortal modifiers.
              if (entitySettings.IsGround) {
                entity.Modifiers.Add(_inAirModifier);
              }

              entity.Modifiers.Add(_tornadoModifier);
              entity.Modifiers.Add(_stunModifier);
              entity.Modifiers.Add(_immortalModifier);

              _creeps.Add(entitySettings);

              AttachCreep(entitySettings);

              if (CombatLogger.Enabled) {
                CombatLogger.Put("TorandoComponent", Owner, entitySettings.Owner, "Attach Creep");
              }

              if (_creeps.Count == Settings.MaxCreepCount) {
                break;
              }
            } else {
              _creepIdRollNextTime[entity.Id] = Timer + Settings.RollChanceDelay;
            }
          }
        }
      }
    }


    /// <summary>
    /// Reparents the creep's view under the tornado, saving the old parent for DeattachCreep. It
    /// then pulls the creep within DISTANCE_FROM_CENTER of the vertical axis, keeping its height:
    /// local (80, 10, 60) lies 100 out and becomes (48, 10, 36). Because setting transform.parent
    /// keeps the world position, the creep starts where it was caught and then turns with the
    /// tornado.
    /// </summary>
    void AttachCreep(InTornadoSettings settings) {
      settings.Parent = settings.Owner.View.transform.parent;
      settings.Owner.View.transform.parent = Owner.View.MainTransform;
      var localPos = settings.Owner.View.transform.localPosition;
      var centerPos = new Vector3(0f, localPos.y, 0f);
      if (Vector3.Distance(localPos, centerPos) > DISTANCE_FROM_CENTER) {
        settings.Owner.View.transform.localPosition = centerPos + (localPos - centerPos).normalized * DISTANCE_FROM_CENTER;
      }
    }

    void DeattachCreep(InTornadoSettings settings) {
      settings.Owner.View.transform.parent = settings.Parent;
    }

    /// <summary>
    /// Succeeds with roughly AffectChance percent probability; a chance of 0 or less, or above 100,
    /// never succeeds.
    /// </summary>
    bool RollCreepChance(Entity creep) {
      var chance = creep.Settings.TornadoSettings.AffectChance;
      return chance > 0f && chance <= 100f && UnityEngine.Random.Range(0f, 100f) <= chance;
    }

    /// <summary>
    /// Spins the tornado transform ROTATE_SPEED degrees per second around its local Y axis,
    /// carrying attached creeps with it.
    /// </summary>
    void UpdateRotation(float deltaTime) {
      var localEuler = Owner.View.MainTransform.localEulerAngles;
      localEuler.y += ROTATE_SPEED * Time.deltaTime;
      Owner.View.MainTransform.localEulerAngles = localEuler;
    }
  }


  /// <summary>
  /// Per-creep timing and landing data for TornadoComponent; filled in at catch time and completed
  /// by CanThrowCreep.
  /// </summary>
  public class InTornadoSettings {
    public Entity Owner { get; private set; }
    public Transform Parent { get; set; }
    public bool IsGround { get; private set; }
    public float StartTimer { get; private set; }
    public float LiftTimer { get; private set; }
    public float AffectTimer { get; set; }
    public float ThrowTimer { get; set; }
    public float ThrowRange { get; private set; }
    public float ThrowDuration { get; set; }
    public Vector3 ThrowPos { get; set; }
    public bool HitInPathNode { get; private set; }
    public Node HitNode { get; set; }

    /// <summary>
    /// Rolls an affect time between the creep's AffectMinTime and AffectMaxTime. With 3 rolled for
    /// a ground creep caught at Timer 10, LiftTimer is 10.6 and AffectTimer is 13. Non-ground
    /// creeps get LiftTimer equal to StartTimer, so they have no lift window. Bosses always aim for
    /// a path node; others do so with InPathHitChance percent.
    /// </summary>
    public InTornadoSettings(Entity entity, float startTime) {
      Owner = entity;
      IsGround = (entity.Modifiers.Flags & EntityFlags.Ground) == EntityFlags.Ground;
      var affectTime = Random.Range(entity.Settings.TornadoSettings.AffectMinTime, entity.Settings.TornadoSettings.AffectMaxTime);
      StartTimer = startTime;
      LiftTimer = startTime + (IsGround ? affectTime * TornadoComponent.LIFT_TIME_FACTOR : 0f);
      AffectTimer = startTime + affectTime;

      ThrowRange = entity.Settings.TornadoSettings.ThrowMaxRange;
      var throwInPathChance = entity.Settings.TornadoSettings.InPathHitChance;
      HitInPathNode = (entity.Modifiers.Flags & EntityFlags.Boss) == EntityFlags.Boss
              || (throwInPathChance > 0f && throwInPathChance <= 100f && UnityEngine.Random.Range(0f, 100f) <= throwInPathChance);
    }
  }
}
