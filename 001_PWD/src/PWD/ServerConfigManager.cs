/*
 * Keeps the help configuration handed over by SetHelpConfig. Reading Help while none is set,
 * including after null was set, generates a local config, logs an error and caches the result for
 * later reads.
 */
using SharedTypes;
using BELVANEX.Help;

namespace PWD
{
    /// <summary>
    /// Обрабатывает настройки с сервера
    /// </summary>
    public class ServerConfigManager
    {
        private HelpConfig _helpConfig;

        public HelpConfig Help
        {
            get { return GetHelpConfig(); }
        }

        public void SetHelpConfig(HelpConfig helpConfig)
        {
            _helpConfig = helpConfig;
        }

        private HelpConfig GetHelpConfig()
        {
            if (_helpConfig == null)
            {
                _helpConfig = LocalHelpConfig.Generate();
                Log.Error(LogChannels.Core, "Empty help configuration.");
            }

            return _helpConfig;
        }
    }
}
