/*
 * Enums for log level, sort field and order, style codes and rating-prompt actions, each numbered
 * implicitly unless set explicitly.
 */
using System.Xml.Serialization;

namespace ZendeskSDK {
	public enum LogLevel {
		Error,
		Warn,
		Info,
		Debug,
		Verbose
	}

	public enum SortBy {
		Position,
		Title,
		CreatedAt,
		UpdatedAt,
	}

	public enum SortOrder {
		Ascending,
		Descending,
	}

	#region UIKitConstants

	public enum UIACTIONSHEETSTYLE {
		/// <summary>
		/// Automatic is -1, so Default is 0 and the following members take 1 and 2.
		/// </summary>
		UIACTIONSHEETSTYLEAUTOMATIC = -1,
		UIACTIONSHEETSTYLEDEFAULT = 0,
		UIACTIONSHEETSTYLEBLACKTRANSLUCENT,
		UIACTIONSHEETSTYLEBLACKOPAQUE
	}

	public enum UIACTIVITYINDICATORVIEWSTYLE {
		UIACTIVITYINDICATORVIEWSTYLEWHITELARGE,
		UIACTIVITYINDICATORVIEWSTYLEWHITE,
		UIACTIVITYINDICATORVIEWSTYLEGRAY,
	}

	public enum UIBARSTYLE {
		UIBARSTYLEDEFAULT,
		UIBARSTYLEBLACK
	}

	#endregion UIKitConstants

	#region ZDKConstants

	public enum ZDKRMAAction {
		/// <summary>
		/// Starts at 1, so 0 has no named action; the values run from 1 to 4.
		/// </summary>
		ZDKRMARateApp = 1,
		ZDKRMASendFeedback,
		ZDKRMADontAskAgain,
		ZDKRMAUndisplayed
	}

	#endregion ZDKConstants
}
