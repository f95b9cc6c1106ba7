using System;
using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    /// <summary>
    /// Static helpers that confine product settings to Constants.Registry_ProductSubKey; instances
    /// hold no state.
    /// </summary>
    public class FMSRegistryAccess
    {
        public FMSRegistryAccess()
        {
        }

        #region ------------ Static methods ------------

        /// <summary>
        /// <para>
        /// Get value associated with given registry key.
        /// </para>
        /// 
        /// </summary>
        /// <param name="keyName"> terminal registry key. This key should not have any slash.
        /// If this string contains slash Exception will be thrown </param>
        /// <returns> Value associated with Key or NULL if any exception  occurs</returns>
        public static Object getValue(String keyName)
        {
            // A null default means a missing value comes back as null.
            return getValue(keyName, null);
        }


        /// <summary>
        /// <para>
        /// Get value associated with given registry key.
        /// </para>
        /// 
        /// </summary>
        /// <param name="keyName"> the terminal registry key. This key should not have any slash.
        /// If this string contains slash Exception will be thrown </param>
        /// <param name="defaultValue"> Value associted with Key if defined, otherwise return this
        /// value. This value can be null </param>
        /// <returns> Value associated with Key or the defaultValue if key is not defined or the (
        /// {@code defaultValue} ) NULL value </returns>
        public static Object getValue(String keyName, Object defaultValue)
        {
            // keyName is resolved below the product subkey and is never treated as a full path.
            return RegistryAccess.getValue(Constants.Registry_ProductSubKey, keyName, defaultValue);
        }


        /// <summary>
        /// <para>
        /// Set Value for Terminal Registry root key. Before setting the value It will checks there
        /// is no sub key. If subKey is available it will return False without setting keyValue.
        /// Then method caller should call setTerminalRegistrySubKeyValue in conjunction.
        /// This method will throw exception is the boolean return value is false.
        /// </para>
        /// </summary>
        /// <param name="keyName"> Terminal registry key. This key should not have any slash.
        /// If this string contains slash Exception will be thrown. </param>
        /// <param name="keyValue"> value to be associated with given <code>keyName</code> </param>
        /// <returns> True if successful other wise false </returns>
        public static bool setValue(String keyName, Object keyValue)
        {
            // Writes under the same subkey that getValue reads, so a value set here is read back
            // with the same keyName. The result from RegistryAccess.setValue is returned
            // unchanged.
            return RegistryAccess.setValue(Constants.Registry_ProductSubKey, keyName, keyValue);
        }

        #endregion
    }
}
