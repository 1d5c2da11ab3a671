// Stand-in for LotusAPI's settings: values under the current user's Software\<application name> key,
// stored as culture-invariant text (Mono keeps the registry on disk).
using System;
using System.Globalization;

namespace LotusAPI
{
    public static class Registry
    {
        static string applicationName = "";

        public static void SetApplicationName(string name) { applicationName = name; }

        public static double GetDoubleValue(string name, double defaultValue)
        {
            var value = GetValue(name);
            return value == null ? defaultValue : Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }

        public static int GetIntValue(string name, int defaultValue)
        {
            var value = GetValue(name);
            return value == null ? defaultValue : Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }

        public static string GetStringValue(string name, string defaultValue)
        {
            return GetValue(name) ?? defaultValue;
        }

        public static void SetValue(string name, object value)
        {
            using (var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(KeyPath))
                key.SetValue(name, Convert.ToString(value, CultureInfo.InvariantCulture));
        }

        static string KeyPath { get { return "Software\\" + applicationName; } }

        static string GetValue(string name)
        {
            using (var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(KeyPath))
                return key?.GetValue(name) as string;
        }
    }
}
