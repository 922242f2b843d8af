using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace MediaEngine.Utils
{
    /// <summary>
    /// Read/Write registry value from "CurrentUser" then from "LocalMachine" 
    /// </summary>
    public static class RegistrySettings
    {
        #region public methods for defining hierarchy
        /// <summary>
        /// Read Bool property stored as 1 (true) or 0 (false)
        /// </summary>
        /// <returns>property value</returns>
        public static bool Read(RegistryRootKey rootKey, string registryPath, string name, bool defaultValue)
        {
            // CurrentUser is opened with CreateKey, so a read also creates the user key when it is
            // missing.
            try
            {
                using (var key = CreateKey(RegistryHive.CurrentUser, registryPath))
                {
                    var value = ReadBool(key, name);
                    if (value != null)
                    {
                        // Only a DWORD of exactly 0 or 1 counts; any other value falls through to
                        // the machine key or the default.
                        return (bool)value;
                    }
                }
            }
            catch (Exception)
            {
                // ignore exceptions -- we'll use default value
            }

            // The machine key is consulted only when the caller asks for it and the user value is
            // absent or invalid.
            if (rootKey == RegistryRootKey.CurrentUserOrLocalMashine)
            {
                // attempt to read default from the machine key
                try
                {
                    using (var key = OpenKey(RegistryHive.LocalMachine, registryPath))
                    {
                        var value = ReadBool(key, name);
                        if (value != null)
                        {
                            return (bool)value;
                        }
                    }
                }
                catch (Exception)
                {
                    // ignore exceptions -- we'll use default value
                }
            }

            //  return default
            return defaultValue;
        }

        /// <summary>
        /// Read Int32Property 
        /// </summary>
        /// <returns>property value</returns>
        public static int Read(RegistryRootKey rootKey, string registryPath, string name, int defaultValue, int? minValue = null, int? maxValue = null)
        {
            try
            {
                using (var key = CreateKey(RegistryHive.CurrentUser, registryPath))
                {
                    // Values outside minValue..maxValue are treated as absent, so the lookup falls
                    // back the same way as a missing value.
                    var value = ReadInt(key, name, minValue, maxValue);
                    if (value != null)
                    {
                        return (int)value;
                    }
                }
            }
            catch (Exception)
            {
                // ignore exceptions -- we'll use default value
            }

            if (rootKey == RegistryRootKey.CurrentUserOrLocalMashine)
            {
                // attempt to read default from the machine key
                try
                {
                    using (var key = OpenKey(RegistryHive.LocalMachine, registryPath))
                    {
                        var value = ReadInt(key, name, minValue, maxValue);
                        if (value != null)
                        {
                            return (int)value;
                        }
                    }
                }
                catch (Exception)
                {
                    // ignore exceptions -- we'll use default value
                }
            }

            //  return default
            return defaultValue;
        }

        /// <summary>
        /// Write Bool property as 1 (if true) and 0 (if false)
        /// </summary>
        /// <param name="value"></param>
        public static void Write(string registryPath, string name, bool value)
        {
            try
            {
                using (RegistryKey key = CreateKey(RegistryHive.CurrentUser, registryPath))
                {
                    // Always written to CurrentUser as a DWORD so ReadBool can read it back;
                    // failures are silently dropped.
                    key.SetValue(name, value ? 1 : 0 , RegistryValueKind.DWord);
                }
            }
            catch (Exception)
            {
                return;
            }
        }

        /// <summary>
        /// Write Int32 property
        /// </summary>
        /// <param name="value"></param>
        public static void Write(string registryPath, string name, int value)
        {
            try
            {
                using (RegistryKey key = CreateKey(RegistryHive.CurrentUser, registryPath))
                {
                    key.SetValue(name, value, RegistryValueKind.DWord);
                }
            }
            catch (Exception)
            {
                return;
            }
        }
        #endregion

        #region private read/reg value methods
        /// <summary>
        /// Read Bool as int value from registry property
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private static bool? ReadBool(RegistryKey key, string name)
        {
            // A value of any other type, or a missing value or key, gives null.
            int? value = key.GetValue(name) as int?;
            if (value != null)
            {
                if ((value == 1) || (value == 0))
                    return value == 1;
            }

            return null;
        }

        /// <summary>
        /// Read Int32 from registry property
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private static int? ReadInt(RegistryKey key, string name, int? minValue, int? maxValue)
        {
            // Throws when the value is missing or the key is null; every caller catches this and
            // uses its fallback.
            var kind = key.GetValueKind(name);
            int? value = key.GetValue(name) as int?;
            // Both checks are needed: the kind excludes non-DWORD values, the cast excludes values
            // that are not ints.
            if ((kind == RegistryValueKind.DWord) && (value != null))
            {
                if (minValue == null || value >= minValue)
                {
                    if (maxValue == null || value <= maxValue)
                    {
                        return (int)value;
                    }
                }
            }

            return null;
        }
        #endregion

        #region private open api-related method to return subkey
        /// <summary>
        /// Opens given path from given hive as RegistryKey
        /// </summary>
        /// <param name="regPath"></param>
        /// <returns></returns>
        public static RegistryKey OpenKey(RegistryHive rh, string regPath)
        {
            // On a 64-bit OS the 64-bit view is forced, so a 32-bit process reads the same keys as
            // a 64-bit one. Disposing the base key leaves the returned subkey open.
            using (RegistryKey baseRk = RegistryKey.OpenBaseKey(rh, Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Default))
            {
                // Returns null if the path does not exist; callers then fail inside
                // ReadBool/ReadInt and fall back.
                return baseRk.OpenSubKey(regPath);
            }
        }

        /// <summary>
        /// Creates or opens given path from given hive as RegistryKey
        /// </summary>
        /// <param name="regPath"></param>
        /// <returns></returns>
        private static RegistryKey CreateKey(RegistryHive rh, string regPath)
        {
            using (RegistryKey baseRk = RegistryKey.OpenBaseKey(rh, Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Default))
            {
                return baseRk.CreateSubKey(regPath);
            }
        }
        #endregion

        #region LocalMachine Access Methods
        /// <summary>
        /// Read Bool from registry from path/name
        /// </summary>
        /// <param name="registryPath"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static bool? ReadLocalMachine(string registryPath, string name)
        {
            // Unlike OpenKey, these LocalMachine readers use the 32-bit view on a 64-bit OS.
            RegistryView registryView = Environment.Is64BitOperatingSystem ? RegistryView.Registry32 : RegistryView.Default;
            try
            {
                using (RegistryKey baseRk = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, registryView))
                {
                    // A missing subkey gives null here, which makes ReadBool throw; that is caught
                    // and reported as null.
                    bool? value = ReadBool(baseRk.OpenSubKey(registryPath), name);
                    if (value != null)
                        return (bool)value;
                }
            }
            catch
            {
                // ignore exceptions and return null value
            }
            return null;
        }

        /// <summary>
        /// Read Int32 from registry from registry path/name
        /// </summary>
        /// <param name="registryPath"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static int? ReadLocalMachine(string registryPath, string name, int? minValue, int? maxValue)
        {
            RegistryView registryView = Environment.Is64BitOperatingSystem ? RegistryView.Registry32 : RegistryView.Default;
            try
            {
                using (RegistryKey baseRk = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, registryView))
                {
                    int? value = ReadInt(baseRk.OpenSubKey(registryPath), name, minValue, maxValue);
                    if (value != null)
                        return (int)value;
                }
            }
            catch
            {
                // ignore exceptions and return null value
            }
            return null;
        }
        #endregion

        #region Plugin state
        /// <summary>
        /// Returns 0 when the value is missing, invalid or unreadable.
        /// </summary>
        public static int ReadClientHardwareId()
        {
            try
            {
                // The path is per Windows session, so each remote session reads its own connection
                // data.
                int userSessionId = System.Diagnostics.Process.GetCurrentProcess().SessionId;
                string registryPath = @"SOFTWARE\Obrotro\ICA\Session\" + userSessionId + @"\Connection";

                using (RegistryKey baseRk = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default))
                {
                    int? value = ReadInt(baseRk.OpenSubKey(registryPath), "ClientHardwareId", null, null);
                    if (value != null)
                        return (int)value;
                }
            }
            catch
            {
                // ignore exceptions and return 0
            }
            return 0;
        }
        #endregion

        #region Const 
        /// <summary>
        /// Verbatim strings keep both backslashes, so the path holds doubled separators.
        /// </summary>
        public static readonly String ConnectorRootPath = @"Software\\Obrotro\\HDXRTConnector";
        public static readonly String MediaEngineRootPath = ConnectorRootPath + @"\\MediaEngine";
        #endregion Const
    }
}
