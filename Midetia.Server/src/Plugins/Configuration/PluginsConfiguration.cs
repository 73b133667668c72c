/*
 * Reads the plugins file with XmlSerializer: each Plugin element becomes a PluginEntry with Name
 * and Activate attributes. Load opens the file read-only and closes it after parsing, and a
 * missing file throws. An absent Activate attribute gives false, and a file with no Plugin
 * elements leaves the list empty.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace Midetia.Server.Plugins.Configuration
{
    /// <summary>
    /// The plugins file, e.g.
    /// &lt;PluginsConfiguration&gt;&lt;Plugin Name="DcDeliveryComplaints" Activate="true" /&gt;&lt;/PluginsConfiguration&gt;
    /// </summary>
    public class PluginsConfiguration
    {
        [XmlElement("Plugin")]
        public List<PluginEntry> Plugins { get; set; } = new List<PluginEntry>();

        public static PluginsConfiguration Load(string path)
        {
            using (var stream = File.OpenRead(path))
            {
                return (PluginsConfiguration)new XmlSerializer(typeof(PluginsConfiguration)).Deserialize(stream);
            }
        }
    }

    public class PluginEntry
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public bool Activate { get; set; }
    }
}
