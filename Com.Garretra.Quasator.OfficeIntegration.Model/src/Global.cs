/*
 * Holds process-wide settings in static fields and forwards debug and trace output to a settings
 * provider. Assigning configSettings stores the provider and immediately runs InitConfig.
 * InitConfig reads each key in its own try block, so a missing or malformed value only logs an
 * error under that key's name and leaves the remaining keys to be read. Until a provider is set,
 * the getters return the fields' initial defaults, messages are dropped, and getConfigSetting
 * returns an empty string.
 */
using System;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    public class Global
    {
        /// <summary>
        /// InitConfig only ever moves each boolean away from its initial value. Assigning a second
        /// provider therefore cannot turn back a flag that an earlier provider already switched.
        /// </summary>
        private static bool _bDebugFilters = false;
        private static bool _bTableCubeQuery = false;
        private static bool _bCDAGetCacheRecovery = true;
        private static int _CDAGetRecacheThreshold = 10;
        public enum DebugMessageLevel : int { Error = 0, Warn, Info, Dev }

        private static ConfigurationsSettingsInterface _configSettings;
        /// <summary>
        /// Write-only. Every assignment reruns InitConfig, and assigning null leaves all current
        /// values as they are.
        /// </summary>
        public static ConfigurationsSettingsInterface configSettings { set { _configSettings = value; InitConfig(); } }

        private static bool _AdvancedMemberLabelingMode = false;
        private static bool _BatchChange = true;
        private static int _WebClientTimeout = 0;
        private static bool _QuickRefreshOnOpen = false;
        
        public static bool bDebugFilters { get { return _bDebugFilters; } }
        public static bool bTableCubeQuery { get { return _bTableCubeQuery; } }
        public static bool bCDAGetCacheRecovery { get { return _bCDAGetCacheRecovery; } }
        public static int CDAGetRecacheThreshold { get { return _CDAGetRecacheThreshold; } }

        /// <summary>
        /// The private constructor blocks instances, so the class is used only through its static
        /// members.
        /// </summary>
        private Global()
        {

        }

        public static void Dispose()
        {
        }

        private static void InitConfig()
        {
            if (_configSettings == null)
            {
                return;
            }

            try
            {
                // Lowercasing makes "TRUE" or "True" match, while any other text such as "yes"
                // keeps the default. A null return makes ToLower throw, and the catch logs that
                // under the key name.
                if (_configSettings.getConfigSetting("DebugFilters").ToLower().CompareTo("true") == 0)
                {
                    _bDebugFilters = true;
                }
            }
            catch (Exception ex) { TraceException(ex, "DebugFilters", DebugMessageLevel.Error); }

            try
            {
                if (_configSettings.getConfigSetting("AdvancedMemberLabelingMode").ToLower().CompareTo("true") == 0)
                {
                    _AdvancedMemberLabelingMode = true;
                }
            }
            catch (Exception ex) { TraceException(ex, "AdvancedMemberLabelingMode", DebugMessageLevel.Error); }

            try
            {
                // This key and CDAGetCacheRecovery are inverted: they start true and only the
                // exact text "false" switches them off.
                if (_configSettings.getConfigSetting("BatchChange").ToLower().CompareTo("false") == 0)
                {
                    _BatchChange = false;
                }
            }
            catch (Exception ex) { TraceException(ex, "BatchChange", DebugMessageLevel.Error); }

            try
            {
                if (_configSettings.getConfigSetting("QuickRefreshOnOpen").ToLower().CompareTo("true") == 0)
                {
                    _QuickRefreshOnOpen = true;
                }
            }
            catch (Exception ex) { TraceException(ex, "QuickRefreshOnOpen", DebugMessageLevel.Error); }

            try
            {
                String wctimeout = _configSettings.getConfigSetting("WebClientTimeout");
                // A null or empty value skips parsing, so the previous timeout stays. Any negative
                // number is stored as -1, so "-30" becomes -1 and "5000" stays 5000.
                if (wctimeout != null && wctimeout.Length > 0)
                {
                    _WebClientTimeout = int.Parse(wctimeout);
                    if (_WebClientTimeout < 0)
                    {
                        _WebClientTimeout = -1;
                    }
                }
            }
            catch (Exception ex)
            {
                // A non-numeric value such as "abc" makes int.Parse throw, and the timeout is
                // reset to 0 here. That reset also drops a value set by an earlier provider.
                _WebClientTimeout = 0;
                TraceException(ex, "WebClientTimeout", DebugMessageLevel.Error);
            }

            try
            {
                if (_configSettings.getConfigSetting("TableCubeQuery").ToLower().CompareTo("true") == 0)
                {
                    _bTableCubeQuery = true;
                }
            }
            catch (Exception ex) { TraceException(ex, "TableCubeQuery", DebugMessageLevel.Error); }

            try
            {
                if (_configSettings.getConfigSetting("CDAGetCacheRecovery").ToLower().CompareTo("false") == 0)
                {
                    _bCDAGetCacheRecovery = false;
                }
            }
            catch (Exception ex) { TraceException(ex, "CDAGetCacheRecovery", DebugMessageLevel.Error); }

            try
            {
                String recacheThreshold = _configSettings.getConfigSetting("CDAGetRecacheThreshold");
                if (recacheThreshold != null && recacheThreshold.Length > 0)
                {
                    // Unlike the timeout, no clamping is applied to this value. A parse failure
                    // restores the default of 10.
                    _CDAGetRecacheThreshold = int.Parse(recacheThreshold);
                }
            }
            catch (Exception ex)
            {
                _CDAGetRecacheThreshold = 10;
                TraceException(ex, "CDAGetRecacheThreshold", DebugMessageLevel.Error);
            }
        }

        public static bool AdvancedMemberLabelingMode { get { return _AdvancedMemberLabelingMode; } }
        public static bool BatchChange { get { return _BatchChange; } }
        public static bool QuickRefreshOnOpen { get { return _QuickRefreshOnOpen; } }
        public static int WebClientTimeout { get { return _WebClientTimeout; } }

        public static void DebugMessage(String msg, DebugMessageLevel dbgMsgLvl)
        {
            // Without a provider the message is silently discarded, so code can call this before
            // configuration is done.
            if (_configSettings != null)
            {
                _configSettings.DebugMessage(msg, dbgMsgLvl);
            }
        }

        public static void TraceException(Exception ex, String message, DebugMessageLevel dbgMsgLvl)
        {
            if (_configSettings != null)
            {
                _configSettings.TraceException(ex, message, dbgMsgLvl);
            }
        }

        /// <summary>
        /// Traces at error level; without a message, the exception's own message is used.
        /// </summary>
        public static void TraceException(Exception ex, String message = null)
        {
            TraceException(ex, message ?? ex.Message, DebugMessageLevel.Error);
        }

        public static String getConfigSetting(String key)
        {
            if (_configSettings != null)
            {
                return _configSettings.getConfigSetting(key);
            }
            // Callers get an empty string rather than null when no provider exists. A provider's
            // own return value is passed through unchanged.
            return "";
        }
    }
}
