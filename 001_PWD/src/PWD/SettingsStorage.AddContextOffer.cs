/*
 * Registers a context offer setting in the shared collection, keyed by its Id.
 */
using UnityEngine;

namespace PWD {
	public static partial class SettingsStorage {
		/// <summary>
		/// A null setting fails when its Id is read, so nothing is added.
		/// </summary>
		private static void AddContextOfferSetting(ContextOfferSetting setting) {
			// setting : 新增的配置
			ContextOfferSettings.Add(setting.Id, setting);
		}
	}
}
