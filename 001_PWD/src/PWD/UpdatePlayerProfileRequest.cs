/*
 * UpdatePlayerProfileResponse reports the outcome of a profile update and can carry a server
 * profile as raw bytes. CollectPrimeResponse reports an amount taken and a time. ModifierSettings
 * and its subclasses describe a modifier's type, value and group. The subclasses add rarity, foil,
 * talent or crew details.
 */
using System;

using static Spark;

namespace PWD
{
	public class UpdatePlayerProfileResponse
	{
		public enum Code
		{
			Ok,
			VersionConflict,
			UseServerProfile
		}

		public enum UseServerProfileReason
		{
			SyncOverNew,
			ServerOverride
		}

		[Member(1)] public Code Result;
		[Member(2)] public string ConflictInfo;
		[Member(3)] public UseServerProfileReason ReasonToUseServerProfile;
		[Member(4)] public Byte[] ServerProfile;
		[Member(5)] public int LastProcessedMessageOrdinal;

		public override string ToString()
		{
			// The ServerProfile bytes are left out of this text.
			return String.Format("Response: result={0} conflict_info={1} reason_touse_server_profile={2} last_opd={3}",
				Result, ConflictInfo, ReasonToUseServerProfile, LastProcessedMessageOrdinal);
		}
	}

	public class CollectPrimeResponse
	{
		[Member(1)] public SecureInt AmountTaken = (SecureInt)0;

		[Member(2)] public DateTime Time;
	}

	/// <summary>
	/// Subclass fields here carry no Member number, unlike the base ModifierSettings fields.
	/// </summary>
	public class RarityModifierSettings : ModifierSettings
	{
		public SecureInt Rarity;

		public RarityModifierSettings() 
		{
			this.Rarity = 0;
		}
	}

	public class FoilModifierSettings : ModifierSettings
	{
		public SecureInt FoilLevel;

		public FoilModifierSettings()
		{
			this.FoilLevel = 0;
		}
	}

	public class ModifierSettings
	{
		[Member(1)] public ModifierTypes ModType = ModifierTypes.None;
		[Member(2)] public SecureFloat Value = (SecureFloat)0.0f;

		[Member(3)]
		public ModifierGroups Group = ModifierGroups.None;

		/// <summary>
		/// The field initializers leave ModType and Group at None and Value at zero.
		/// </summary>
		public ModifierSettings()
		{
		}
	}

	public class TalentModifierSettings : ModifierSettings
	{
		public ShipTalentType ShipTalentType;
	}

	public class CrewMemberModifierSettings : ModifierSettings
	{ 
		public SecureInt Rarity;
		public SecureInt Counter;
		
		public CrewMemberTalentType CrewMemberTalentType;
		public string CustomEventId;
		public SecureFloat ValuePerLevel;

		/// <summary>
		/// base() applies the ModifierSettings defaults first. The three numeric fields are then
		/// set to zero.
		/// </summary>
		public CrewMemberModifierSettings() : base()
		{
			this.Rarity = 0;
			this.Counter = 0;
			this.ValuePerLevel = (SecureFloat)0.0f;
		}
	}

	public class CabinModifierSettings : ModifierSettings
	{
		public CabinTalentType CabinTalentType;
	}
}
