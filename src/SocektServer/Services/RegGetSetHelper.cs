/*
 * Wraps Registry.SetValue and Registry.GetValue so that any exception is logged instead of thrown;
 * key is a full path starting with a root name such as HKEY_CURRENT_USER.
 */
using System;
using Microsoft.Win32;
using Brilerel.Infrastructure;

namespace Brilerel.SocektServer.Services
{
   public static class RegGetSetHelper
    {
        public static void SetValue(string key, string valuename, Object value)
        {
            try
            {
                Registry.SetValue(key, valuename, value);
            }
            catch (Exception ex)
            {
                Logging.Info(ex.ToString());
            }
        }

        public static Object GetValue(string key, string valueName, Object defValue)
        {
            try
            {
                // Registry.GetValue returns defValue when only the value is missing but null when
                // the key is missing, so callers still need a null check.
                return Registry.GetValue(key, valueName, defValue);
            }
            catch (Exception ex)
            {
                Logging.Info(ex.ToString());
                return defValue;
            }
        }
    }
}
