// Stands in for the WMI repository, the store of the Windows management service that
// System.Management.Instrumentation publishes instances to; Mono implements neither (Publish and
// Revoke throw NotImplementedException), so WmiServer publishes here when it runs on Mono.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management.Instrumentation;
using System.Reflection;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace Wmi
{
    /// <summary>
    /// Holds the published instances by object identity. A reader outside the process reads
    /// Folder/&lt;namespace&gt;.json (namespace from the publishing assembly's [Instrumented],
    /// backslashes as dots): each class name with its instances' public fields, except those
    /// marked [IgnoreMember]. The file is rewritten on each Publish and Revoke and once a second,
    /// so fields changed in place after Publish show up too.
    /// </summary>
    public static class WmiRepository
    {
        /// <summary>
        /// The environment variable WMI_REPOSITORY_DIR, else &lt;temp&gt;/Obrotro/WMI.
        /// </summary>
        public static readonly string Folder = Environment.GetEnvironmentVariable("WMI_REPOSITORY_DIR") ??
            Path.Combine(Path.GetTempPath(), "Obrotro", "WMI");

        private static readonly List<object> instances = new List<object>();
        private static readonly Dictionary<string, string> written = new Dictionary<string, string>();
        private static Timer refreshTimer;

        public static void Publish(object obj)
        {
            lock (instances)
            {
                if (!instances.Any(o => ReferenceEquals(o, obj)))
                    instances.Add(obj);
                if (refreshTimer == null)
                    refreshTimer = new Timer(_ => Refresh(), null, 1000, 1000);
            }
            Refresh();
        }

        /// <summary>
        /// Revoking an object that is not published does nothing.
        /// </summary>
        public static void Revoke(object obj)
        {
            lock (instances)
            {
                instances.RemoveAll(o => ReferenceEquals(o, obj));
            }
            Refresh();
        }

        /// <summary>
        /// The files are only a view of the repository: one that cannot be written now is written
        /// on the next tick.
        /// </summary>
        private static void Refresh()
        {
            lock (instances)
            {
                try { Write(); }
                catch (Exception) { }
            }
        }

        private static void Write()
        {
            // Namespaces written before are written again, so their last instances disappear too.
            foreach (string ns in instances.Select(o => NamespaceOf(o.GetType())).Union(written.Keys).ToList())
            {
                var classes = new JObject();
                foreach (object obj in instances.Where(o => NamespaceOf(o.GetType()) == ns))
                {
                    var properties = new JObject();
                    foreach (FieldInfo field in obj.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                    {
                        if (!field.IsDefined(typeof(IgnoreMemberAttribute), false))
                            properties[field.Name] = field.GetValue(obj) == null ? JValue.CreateNull() : JToken.FromObject(field.GetValue(obj));
                    }
                    if (classes[obj.GetType().Name] == null)
                        classes[obj.GetType().Name] = new JArray();
                    ((JArray)classes[obj.GetType().Name]).Add(properties);
                }

                string text = classes.ToString();
                if (written.TryGetValue(ns, out string old) && old == text)
                    continue;
                Directory.CreateDirectory(Folder);
                string path = Path.Combine(Folder, ns.Replace('\\', '.') + ".json");
                // Written beside and renamed, so a reader never sees half a file.
                File.WriteAllText(path + ".tmp", text);
                if (File.Exists(path))
                    File.Replace(path + ".tmp", path, null);
                else
                    File.Move(path + ".tmp", path);
                written[ns] = text;
            }
        }

        /// <summary>
        /// Read from the attribute's data: Mono's InstrumentedAttribute.NamespaceName throws.
        /// </summary>
        private static string NamespaceOf(Type type)
        {
            var attribute = type.Assembly.GetCustomAttributesData().FirstOrDefault(a => a.AttributeType == typeof(InstrumentedAttribute));
            return attribute != null && attribute.ConstructorArguments.Count > 0 ? (string)attribute.ConstructorArguments[0].Value : "root\\default";
        }
    }
}
