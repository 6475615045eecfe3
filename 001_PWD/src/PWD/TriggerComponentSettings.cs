/*
 * Holds a trigger component's radius and cooldown getters, shooter name, play type, target hit
 * delay and filter settings; Create builds a TriggerComponent from them.
 */
namespace PWD {


  public class TriggerComponentSettings : EntityComponentSettings, IWithFilterSettings {
    public ModifierGetter Radius;
    public ModifierGetter Cooldown;
    public string ShooterName;
    public PlayTypes PlayType;
    public float TargetHitDelay;


    #region IWithFilterSettings implementation
    public EntityFilterSettings FilterSettings { get; set; }
    #endregion

    public override IEntityComponent Create() {
      return new TriggerComponent(this);
    }
  }
}
