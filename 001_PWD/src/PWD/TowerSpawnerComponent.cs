/*
 * Drives tower spawners that take turns through a shared static Queue. On its turn, a spawner with
 * a tower key waits until the session currency covers the current price, then spawns the tower on
 * its node or upgrades the one it has, pays, and passes the turn on. Setting TowerKey destroys any
 * current tower and resets the price from the new tower's UsePrice modifier. A spawner with no key
 * or nothing left to buy passes the turn at once.
 */
namespace PWD {
  using UnityEngine;
  using System.Collections.Generic;
  using System.Linq;

  public class TowerSpawnerComponentSettings : EntityComponentSettings {
    public ModifierSettings[] AddModifiers;


    public override IEntityComponent Create() {
      return new TowerSpawnerComponent(this);
    }
  }


  public class TowerSpawnerComponent : EntityComponent<TowerSpawnerComponentSettings> {
    /// <summary>
    /// Shared by every spawner; the first to start gets the turn, and NextTurn moves it round in
    /// list order.
    /// </summary>
    public static List<TowerSpawnerComponent> Queue = new List<TowerSpawnerComponent>();

    private string _towerKey;
    private Entity _currentTower;
    /// <summary>
    /// Currency needed for the next spawn or upgrade; 0 means there is nothing to buy.
    /// </summary>
    private int _waitCurrency;


    public TowerSpawnerComponent(TowerSpawnerComponentSettings settings) : base(settings) {
    }


    public string TowerKey {
      set {
        if (_towerKey != value) {
          _towerKey = value;
          TowerKeyChanged();
        }
      }
      get {
        return _towerKey;
      }
    }

    public bool MyTurn { get; set; }


    protected override void OnStart() {
      if (Queue.Count == 0) {
        MyTurn = true;
      }

      Queue.Add(this);
    }

    void TowerKeyChanged() {
      if (_currentTower != null) {
        _currentTower.State = EntityStates.PendingDestroy;
        _currentTower = null;
      }

      _waitCurrency = 0;

      if (_towerKey != null) {
        var settings = SettingsStorage.GetEntitySettings(_towerKey);
        var modifierSettings = settings.Modifiers.FirstOrDefault(modSettings => modSettings.ModType == ModifierTypes.UsePrice);
        if (modifierSettings != null) {
          // The configured price is truncated to a whole number.
          _waitCurrency = (int)(float)modifierSettings.Value;
        }
      }
    }

    /// <summary>
    /// Clears this spawner's turn and hands it to the next one, wrapping to index 0 after the last;
    /// a spawner missing from Queue simply loses its turn.
    /// </summary>
    void NextTurn() {
      MyTurn = false;

      var index = Queue.IndexOf(this);
      if (index < 0) {
        return;
      }

      index++;
      if (index >= Queue.Count) {
        index = 0;
      }
      Queue[index].MyTurn = true;
    }

    protected override void OnUpdate(float deltaTime) {
      if (Owner.State == EntityStates.Alive) {
        if (MyTurn) {
          if (_towerKey == null || _waitCurrency <= 0) {
            NextTurn();
          } else {
            if (_waitCurrency <= Core.SessionManager.SessionCurrency) {
              if (_currentTower != null) {
                _currentTower.Upgrade.Do();
              } else {
                _currentTower = SpawnManager.Instance.SpawnEntity(SettingsStorage.GetEntitySettings(_towerKey), Settings.AddModifiers, null, Owner.CurrentNode);
              }
              Core.SessionManager.Pay(_waitCurrency);
              if (_currentTower.Upgrade.Can()) {
                // The next price is the tower's UsePrice times TowerUpgradeCoef, truncated: 100 *
                // 1.5 gives 150. A tower that cannot upgrade further sets the price to 0.
                _waitCurrency = (int)(_currentTower.Modifiers.UsePrice * ConstantData.TowerUpgradeCoef);
              } else {
                _waitCurrency = 0;
              }
              NextTurn();
            }
          }
        }
      } else if (Owner.State == EntityStates.Despawn) {
        // A despawning spawner passes its turn before leaving the queue, so the turn is not lost.
        if (MyTurn) {
          NextTurn();
        }
        Queue.Remove(this);
      }
    }

    protected override void OnDestroy() {
      Queue.Remove(this);
    }
  }
}
