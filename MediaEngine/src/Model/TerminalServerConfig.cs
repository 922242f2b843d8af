using MediaEngine.JsonRpc;
using MediaEngine.RMEP;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using Newtonsoft.Json;
using Microsoft.Win32;
using MediaEngine.Utils;
using MediaEngine.Logging;

namespace MediaEngine.Model
{
    /// <summary>
    /// A simple dictionary by default, but with a helper to fill it
    /// with the parameters for the current registry situation.
    /// </summary>
    [RmepPayload(request = "TerminalServer_Config")]
    public class TerminalServerConfig : Dictionary<string, object>
    {
        /// <summary>
        /// Static logger, shared by all instances.
        /// </summary>
        private static Logger logger = new Logger(typeof(TerminalServerConfig), null);

        /// <summary>
        /// Load the current configuration as a nested dictionary
        /// </summary>
        public static TerminalServerConfig ForCurrentRegistry()
        {
            // An empty result is returned if the key is missing or reading fails, so callers never
            // receive null.
            var result = new TerminalServerConfig();
		    // Any registry error is logged and swallowed. The request may then carry a partial
		    // dictionary, filled up to the point of failure.
		    try 
            {
                // The root key handle is not disposed here; only child keys are closed by the
                // recursion.
                RegistryKey registryKey = RegistrySettings.OpenKey(RegistryHive.CurrentUser, RegistrySettings.MediaEngineRootPath);
                if (registryKey != null)
                { 
                   FillFromRegistry(registryKey, result);
                }
            }
            catch (Exception ex)
            {
                logger.Error("Error reading registry", ex);
            }
            return result;
        }

        /// <summary>
        /// Helper to fill the configuration recursively from a registry key.
        /// </summary>
        private static void FillFromRegistry(RegistryKey key, IDictionary<string, object> dictionary)
        {
            foreach (var name in key.GetValueNames())
            {
                // Limit the type of key we'll transfer
                RegistryValueKind valueKind = key.GetValueKind(name);
                // Only string and DWORD values are copied. Binary, multi-string and QWORD values
                // are skipped.
                if (valueKind == RegistryValueKind.String || valueKind == RegistryValueKind.DWord)
                {
                    object value = key.GetValue(name);
                    // GetValue can return null when a value is deleted between enumeration and
                    // read.
                    if (value != null)
                    {
                        // Add throws on a duplicate name. A value and a subkey with the same name
                        // would collide and abort the rest of the fill, which is then caught
                        // above.
                        dictionary.Add(name, value);
                    }
                }
            }

            // Recurse over child keys
            foreach (var name in key.GetSubKeyNames())
            {
                // The child handle is disposed once its subtree has been read.
                using (var child = key.OpenSubKey(name))
                {
                    Dictionary<string, object> childDictionary = new Dictionary<string, object>();
                    // The child dictionary is added before it is filled, so a subkey with no
                    // values still appears as an empty dictionary.
                    dictionary.Add(name, childDictionary);
                    FillFromRegistry(child, childDictionary);
                }
            }
        }
    }
}
