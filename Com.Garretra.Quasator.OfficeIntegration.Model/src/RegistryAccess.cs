/*
 * Reads and writes values under subkeys of the current user's registry hive. Reads fall back to a
 * supplied default, or null, when the key or value is missing.
 */
using System;

using Microsoft.Win32;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    public class RegistryAccess
    {
        public RegistryAccess() { }
        public static Object getValue(String productSubKey, String keyName)
        {
            return getValue(productSubKey, keyName, null);
        }
        public static Object getValue(String productSubKey, String keyName, Object defaultValue)
        {
            Object returnValue = defaultValue;

            // OpenSubKey returns null for a missing subkey, and then the default is returned.
            RegistryKey key = Registry.CurrentUser.OpenSubKey(productSubKey);
            if (key != null)
            {
                returnValue = key.GetValue(keyName, defaultValue);
            }
            return returnValue;
        }

        public static bool setValue(String productSubKey, String keyName, Object keyValue)
        {
            // CreateSubKey opens the subkey for writing, creating it if absent.
            RegistryKey key = Registry.CurrentUser.CreateSubKey(productSubKey);
            if (key != null)
            {
                key.SetValue(keyName, keyValue);
                key.Close();
                return true;
            }
            return false;
        }
    }
}
