/*
 * Moves the owner ahead along its route after it is hit, in two steps. OnHit only checks whether a
 * jump is possible and sets a flag; the next update performs the jump if the owner is still alive,
 * able to act and not underground. An owner on a path jumps to the path node the given distance
 * ahead, and an owner without a path completes its current move at once. The cooldown starts only
 * after a performed jump, and the flag is cleared on every update.
 */
using UnityEngine;

namespace PWD
{
	public class OnHitTeleportSettings : EntityComponentSettings
	{
		public float Distance;
		public ModifierGetter Cooldown;	

		public OnHitTeleportSettings() : base()
		{
		}

		public override IEntityComponent Create()
		{
			return new OnHitTeleport(this);
		}
	}

	public class OnHitTeleport : EntityComponent<OnHitTeleportSettings>
	{ 
		float _nextCastTime;

		bool _needTryTeleport;

		public OnHitTeleport(OnHitTeleportSettings settings) : base(settings)
		{
		}

		protected override void OnStart()
		{
			if (Settings.Cooldown != null)
			{
				_nextCastTime = -1000f;
			}
		}

		public override void OnHit(float damageDone)
		{
			// While a jump is already pending, a hit is ignored if the owner is not alive or
			// cannot act, and the pending flag stays as it is.
			if (_needTryTeleport)
			{
				if (Owner.State != EntityStates.Alive || !Owner.Modifiers.CanDo)
				{
					return;
				}
			}

			if (Owner.Modifiers.Underground)
			{
				return;
			}

			if (Settings.Cooldown != null)
			{
				if (_nextCastTime > Timer)
				{
					return;
				}

				if (TryTeleport(Settings.Distance, false))
				{
					_needTryTeleport = true;
				}
			}
			else
			{
				TryTeleport(Settings.Distance, false);
				// Without a cooldown, the flag is set even when the check fails; the update checks
				// again before acting.
				_needTryTeleport = true;
			}
		}
			
		protected override void OnUpdate(float deltaTime)
		{
			if (_needTryTeleport && Owner.State == EntityStates.Alive && Owner.Modifiers.CanDo && !Owner.Modifiers.Underground)
			{
				if (TryTeleport(Settings.Distance, true))
				{
					if (Settings.Cooldown != null)
					{
						_nextCastTime = Timer + Settings.Cooldown.GetValue(Owner.Modifiers);
					}
				}	
			}
			_needTryTeleport = false;
		}

		public bool TryTeleport(float distance, bool doTeleport)
		{
			if (Owner.Path != null)
			{
				Node nextNodeInPath = Owner.Path.GetNextNodeInPath(distance);
				if (nextNodeInPath != null)
				{
					float sqrDistanceToNext = EntityManager.GetSqrDistance(Owner.View.MainTransform.position, nextNodeInPath.CenterPosition);

					// Only nodes more than 40 units away count; squared values are compared to
					// avoid a square root.
					if (sqrDistanceToNext > 40 * 40)
					{
						if (doTeleport)
						{
							Owner.View.PlayOnDoFx();

							// Under silence, the effect plays but the owner does not move, and
							// true is still returned, so the cooldown starts anyway.
							if (Owner.Modifiers.Silence)
							{
								Owner.UnderSilenceCast();
							}
							else
							{
								Owner.Path.LocateToNode(nextNodeInPath);
								
								if (CombatLogger.Enabled)
								{
									CombatLogger.PutTeleport("OnHit", Owner, distance, "Tile_" + nextNodeInPath.Name);
								}
							}
						}

						return true;
					}
				}
			}
			else if (Owner.Mover.ExistsMoveTarget)
			{
				if (doTeleport)
				{
					Owner.View.PlayOnDoFx();

					if (Owner.Modifiers.Silence)
					{
						Owner.UnderSilenceCast();
					}
					else
					{
						Owner.Mover.InstantMotion();

						if (CombatLogger.Enabled)
						{
							CombatLogger.PutTeleport("OnHit", Owner, distance, Owner.Mover.MoveTargetPosition.ToString());
						}
					}
				}

				return true;
			}

			if (doTeleport && CombatLogger.Enabled)
			{
				CombatLogger.PutTeleport("OnHit", Owner, distance, null);
			}

			return false;
		}
	}
}
