/*
 * Holds the settings of one shop offer and decides whether it may be shown to a player. CanAppear
 * first checks the player's level against AppearLevel and DisappearLevel, then checks the current
 * local hour against the daily activation window. When offer logging is on, it logs which check
 * failed. ForSpenderGroups separately matches the offer's spender groups against a given list.
 */
using System;
using System.Collections.Generic;
using BELVANEX;
using System.Linq;
using UnityEngine;


namespace PWD
{
	/// <summary>
	/// Описывает набор спецификаций шаблонов контекстного предложения.
	/// </summary>
	public class ContextOfferSetting
	{
		public string                 Id;                 // Идентификатор в профиле.
		public SharedTypes.OfferGroup Group;              // Группа предложения.
		public SharedTypes.SpenderGroup[] ForSpenders;    // Только для указанных групп спендеров
		public int                    AppearLevel;        // Минимальная доступность по уровню игрока.		
		public int                    DisappearLevel;     // Максимальная доступность по уровню игрока ( 0 - без ограничений ). 
		public bool                   Repeatable;         // По-умолчанию игрок может приобрести что-то только один раз
		public bool                   Rebuyable;          // Через какое то время может быть куплено снова.
		public bool                   Enabled = true;     // Доступность в настройке.
		public TimeSpan?              LifeTime;           // Время жизни - не определено - пожизненно.
		public PremiumShopItem        Product;
		public int                    ActivateStartHour;  // Час начала доступности в день, 0-24 ( по умолчанию игровой час )
		public int                    ActivateEndHour;    // Час конца доступности в день, 0-24 ( по умолчанию игровой час )
		public int                    BuyCount = 0;


		public ContextOfferSetting () 
		{
		}


		/// <summary>
		/// The window includes the start hour and excludes the end hour; when start is after end it
		/// wraps past midnight, so start 22 and end 3 accept hours 23 and 1 but not 3. Equal hours,
		/// including both 0, mean always active.
		/// </summary>
		private Boolean InActivationTime( int nowHour ) 
		{
			if (this.ActivateStartHour < this.ActivateEndHour)
				return this.ActivateStartHour <= nowHour && nowHour < this.ActivateEndHour;
			if (this.ActivateStartHour > this.ActivateEndHour)
				return this.ActivateStartHour <= nowHour || nowHour < this.ActivateEndHour;
			return true;
		}


		/// <summary>
		/// AppearLevel is inclusive and DisappearLevel exclusive, so 5 and 10 admit levels 5 to 9.
		/// </summary>
		private Boolean CanAppearForLevel( int playerLevel )
		{
			return this.AppearLevel <= playerLevel && 
					( this.DisappearLevel == 0 ||
					  this.DisappearLevel > playerLevel );
		}


		public virtual bool CanAppear( PlayerProfile profile, object context )
		{
			if (!CanAppearForLevel( profile.Level )) 
			{
				if (ContextOfferManager.LogEnabled) 
					Log.Info (LogChannels.Offers, "{0} cant appear profile level = {1}, appearLevel {2}, disappearLevel {3}", this.Id, profile.Level, this.AppearLevel, this.DisappearLevel);
				return false;
			}

			// The hour comes from the local clock and runs 0 to 23, so an end hour of 24 with
			// start 20 admits hours 20 to 23.
			int localHour = DateTime.Now.Hour;
			if (!InActivationTime( localHour )) 
			{
				if (ContextOfferManager.LogEnabled) 
					Log.Info (LogChannels.Offers, "{0} cant appear now hour = {1}, activateStartHour {2}, activateEndHour {3}", this.Id, localHour, this.ActivateStartHour, this.ActivateEndHour);
				return false;
			}


			return true;
		}


		public bool IsContext
		{
			get { return this.Group == SharedTypes.OfferGroup.Context; }
		}


		public bool ForSpenderGroups( List<SharedTypes.SpenderGroup> groups ) 
		{
			// A null list on either side gives false, so an offer without spender groups matches
			// nothing; otherwise one shared group is enough.
			if (this.ForSpenders != null && groups != null) {
				return this.ForSpenders.Any( g => groups.Contains( g ) );
			}
			return false;
		}
	}
}
