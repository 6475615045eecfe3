/*
 * Describes one platform as a bundle of services: a type code, graphics settings, store,
 * notifications and an AppsFlyer tracker, plus Init. Purchasing and AF are aliases for
 * UnityEngine.Purchasing and ThirdParty.AppsFlyer.
 */
using Purchasing = UnityEngine.Purchasing;
using AF = ThirdParty.AppsFlyer;
using UnityEngine;

namespace Platforms {
    /// <summary>
    /// Graphics options that a platform may or may not support, queried through IPlatformGraphics.
    /// </summary>
    public enum GraphicsFeature {
        HighQualityMode,
        FullScreenMode,
        SkipChestAnimationMode,
        SimpleLootMode
    }

    /// <summary>
    /// Interface for initializing a specific platform
    /// </summary>
    public interface IPlatform {
        int TypeCode { get; }

        IPlatformGraphics Graphics { get; }
        IPlatformStore Store { get; }
        IPlatformNotifications Notifications { get; }
        AF.IAppsFlyer AppsFlyerService { get; }

        void Init ();
    }

    public interface IPlatformGraphics {
        void Init();
        bool HasFeature(GraphicsFeature feature);
        /// <summary>
        /// Reports the setting through the out value and a separate bool result.
        /// </summary>
        bool GetFeatureValue(GraphicsFeature feature, out bool value);
        bool SetFeatureValue(GraphicsFeature feature, bool value);
    }

    public interface IPlatformNotifications {
        bool LocalEnabled { get; }
        void Init();
        void Register();
        void CancelAllLocal();
        void SetLocal(string message, System.TimeSpan timeSpan);
    }

    public interface IPlatformStore {
        bool SkipValidation { get; }
        bool HasUnityIAPPayload { get; }
        string UnityIAPName { get; }
        void Init();
        /// <summary>
        /// Completion is reported through the bool callback rather than a return value, so
        /// restoring can finish after the call returns.
        /// </summary>
        void RestoreTransactions(Purchasing.IExtensionProvider extensionProvider, System.Action<bool> onComplete);
        void ConfirmPendingTransaction(string transactionId);
    }

    public static class PlatformCommon {
        public const string UnknownIAPStore = "Unknown";
        public const string SteamIAPStore = "Steam";

    }
}
