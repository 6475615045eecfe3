/*
 * Reports whether a game session is active by checking Core.SessionManager for null.
 */
using PWD;

namespace Code {
	public static class CoreExt {
		public static bool IsInSession {
			get { return Core.SessionManager != null; }
		}
	}
}
