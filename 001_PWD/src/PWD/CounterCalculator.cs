using System;
using UnityEngine;

namespace PWD
{
	//power resistance

	public static class CounterCalculator
	{

		static int GetLayersIntersection(EntityGroups targetGroups, EntityGroups sourceGroups)
		{
			var tBase = targetGroups & EntityGroups.LayerGroupsBase;
			var sBase =  sourceGroups & EntityGroups.LayerGroupsBase;

			var baseIntersection = tBase & sBase;
			if (baseIntersection != 0)
			{
				//if base layers have any same groups - return true
				//like Ground intersection Ground; AllSky intersection AllSky
				return 2;
			}


			var tLight = targetGroups & EntityGroups.LayerGroupsLight;
			var sLight =  sourceGroups & EntityGroups.LayerGroupsLight;

			var c1 = (int)tBase & ((int)sLight >> 3);
			var c2 = ((int)tLight >> 3) & (int)sBase;

			if (c1 != 0 || 
				c2 != 0)
			{
				//if one of base layers has appropriate groups and second base layer has light layer for this groups - return true
				//like Ground has Canopy; AllSky has Open
				return 1;
			}

			return 0;

		}

		public static CounterPowers GetCounterPower(EntityGroups[] sourceGroups, EntityGroups targetGroups)
		{
			//inverse condition for Counter groups
			var ttCounterGroups = targetGroups & EntityGroups.CounterGroups;
			var isFullNoCounter = false;
			if (ttCounterGroups != EntityGroups.None)
			{
				for (int i = 0; i < sourceGroups.Length; i++)
				{
					var sCounterGroups =  sourceGroups[i] & EntityGroups.CounterGroups;
					if ((sourceGroups[i] & EntityGroups.MagicOrImmune) != 0 
							|| GetLayersIntersection(targetGroups, sourceGroups[i]) > 0 )
					{
						//If one of source entities immune to counter, target still can have counter
						//remove counter
						ttCounterGroups = ttCounterGroups & ~sCounterGroups;
					}

					if (ttCounterGroups == EntityGroups.None)
					{
						//fist source area, which doesn't intersect the target counter - break it
						break;
					}
				}

				if (ttCounterGroups != EntityGroups.None)
				{
					isFullNoCounter = true;
				}
			}

			CounterPowers result = CounterPowers.No;

			var hasGround = false;
			var hasAir = false;
			var hasUnderground = false;
			for (int i = 0; i < sourceGroups.Length; i++)
			{
				//Service sources and flags shouldn't counter an entity
				if ((sourceGroups[i] & EntityGroups.Service) == EntityGroups.Service)
					continue;

				//delete all disabled filters
				var sourceNonLayersWithOutService = sourceGroups[i] & (~EntityGroups.LayersAndService);
				var targetNonLayersWithOutService = targetGroups & (~EntityGroups.LayersAndService);

				var retWithStrong = GetCounterPower(sourceNonLayersWithOutService, targetNonLayersWithOutService, true);

				switch (retWithStrong)
				{
					case CounterPowers.Strong:
						result = CounterPowers.Norm;
						break;
					case CounterPowers.NoNorm:
						if(result == CounterPowers.No)
							result = CounterPowers.Low;
						break;
				}

				if (retWithStrong == CounterPowers.Strong)
				{
					if ((sourceNonLayersWithOutService & EntityGroups.Ground) != 0)
						hasGround = true;
					if ((sourceNonLayersWithOutService & EntityGroups.Air) != 0)
						hasAir = true;
					if ((sourceNonLayersWithOutService & EntityGroups.Underground) != 0)
						hasUnderground = true;
				}
			}

			//////////////////////////
			//looking for single source ability, which counter target's layers. If not - target get low counter power
			//We should not look for one ability covering multiple layers. //Shotgun - is a wrong idea!!
			var hitLayersWithout = 0;
			if ((targetGroups & EntityGroups.Ground) != 0 && !hasGround)
				hitLayersWithout++;
			if ((targetGroups & EntityGroups.Air) != 0 && !hasAir)
				hitLayersWithout++;
			if ((targetGroups & EntityGroups.Underground) != 0 && !hasUnderground)
				hitLayersWithout++;

			if (isFullNoCounter || hitLayersWithout > 0)
			{
				if (result == CounterPowers.Norm)
				{
					//if all source groups(separately) have strong power
					//but target if full uncounter or has layers out of counter - target get Low counter power
					result = CounterPowers.Low;
				}

			}

			return result;
		}


		/// <summary>
		/// Return counter power, for single source groups to a target groups
		/// </summary>
		/// <returns>The counter power.</returns>
		/// <param name="sourceGroups">Source entity filter</param>
		/// <param name="targetGroups">Target entity groups</param>
		public static CounterPowers GetCounterPower(EntityGroups sourceGroups, EntityGroups targetGroups, bool wholeDeck)
		{
			var powerValueLayers = 0; //0 - uncounter; 1 - counter neighbours; 2 - counter strong
			var powerPowerValuePackGroups = 1; //0 - uncounter; 1 - two power counter; 2 - one power counter; 

			var powerValueImmunity = 2; //0 - uncounter; 1 - one power counter: Control and Immune are exclusive(N.0109); 2 - counter strong;
			var powerValueDefence = 2; //0 - uncounter; 1 - one power counter; 2 - counter strong;
			var powerValueCounter = 2; //0 - uncounter; 1 - one power counter; 2 - counter strong;  //same as Counter
			var isSourceCounterOnly = false;

			//disable last byte
			var useCurrentSourceAndTargetExceptServiceBytes = !((sourceGroups & EntityGroups.Service) == 0);

			powerValueLayers = GetLayersIntersection (targetGroups, sourceGroups);

			/////////////
			//Pack groups
			var ttPackGroups = targetGroups & EntityGroups.PackGroups;
			var ssPackGroups = sourceGroups & EntityGroups.PackGroups;
			if ((ttPackGroups & ssPackGroups) != 0) //if any(!!!) of the group fit
				powerPowerValuePackGroups = 2;

			if (ttPackGroups == (EntityGroups.Swarm | EntityGroups.Boss)
				&& ssPackGroups == (EntityGroups.Single | EntityGroups.Boss))
				powerPowerValuePackGroups = 1;

			if (ttPackGroups == (EntityGroups.Boss) &&
				(ssPackGroups & EntityGroups.Single) != 0 &&
				(ssPackGroups & EntityGroups.Boss) == 0)
				powerPowerValuePackGroups = 0;

			if (ttPackGroups != (EntityGroups.Boss) // != (Single | Boss)
				&& (ssPackGroups & EntityGroups.Boss) != 0
				&& (ssPackGroups & EntityGroups.Single) == 0  //purely only boss-ability
				&& powerValueLayers < 2
				)
				powerPowerValuePackGroups = 0;

			///////////////////
			//Immunity values
			var targetImmunityGroups = targetGroups & EntityGroups.ImmunityGroups;
			var sourceImmunityGroups = sourceGroups & EntityGroups.ImmunityGroups;
			if ((targetImmunityGroups & sourceImmunityGroups) != 0)
			{
				powerValueImmunity = 0;

				if ((sourceImmunityGroups & EntityGroups.ControlOrImmune) != 0
						&& (sourceGroups & EntityGroups.DamageAffectControlImmunes) != 0
						&& ((targetGroups & EntityGroups.DefIsUnit) & (sourceGroups & EntityGroups.DefIsUnit)) == 0) //unit, but unit was counter, because no this bit
				{
					//control immunity: true power = 1 -> power value
					powerValueImmunity = 1;
				}
				//else not significant
			}

			//////////////////
			//defence group
			var targetDefenceGroups = targetGroups & EntityGroups.DefenseGroups;
			var sourceDefenceGroups = sourceGroups & EntityGroups.DefenseGroups;

			if (targetDefenceGroups != EntityGroups.None)
			{
				if (!useCurrentSourceAndTargetExceptServiceBytes &&
					(targetDefenceGroups & ~sourceDefenceGroups) != 0) //hard counter against defence groups
					powerValueDefence = 1;
			}

			//////////////////
			//counter group
			var targetCounterGroups = targetGroups & EntityGroups.CounterGroups;
			var sourceCounterGroups = sourceGroups & EntityGroups.CounterGroups;

			if (targetCounterGroups != EntityGroups.None) 
			{
				if (!useCurrentSourceAndTargetExceptServiceBytes &&
					(targetCounterGroups & sourceCounterGroups) == 0) //hard counter against counter groups (Magic, Generic, Pure)
					powerValueCounter = 1;
			}
			//1) target has counter
			//2) current source has counter
			//3) source type equal target type
			// -> source counters Generic 
			//  Pure -> counters any, some say same as N0054(exceprt imunne to generic);
			if (targetCounterGroups != EntityGroups.None)
			{
				if ((sourceGroups & EntityGroups.HardCounter) != 0 &&
				   (targetCounterGroups & sourceCounterGroups) != 0)
				{
					//some corner case, is described in CounterPowers.StrongerDefence
					isSourceCounterOnly = true;
				}
			}

			int value = 0;
			if (!isSourceCounterOnly)
			{
				value = Mathf.Min(powerValueLayers, powerPowerValuePackGroups
									, powerValueDefence
									, powerValueCounter);
				value = Mathf.Min (value, powerValueImmunity);
			}
			else
				value = 2;

			switch (value)
			{
				case 2:
					return CounterPowers.Strong;
				case 1:
					return CounterPowers.NoNorm;
				default:
					return CounterPowers.Norm;
			}
		}
	}
}
