/*
 * Reads the export settings from an application configuration section: four required string
 * attributes and a default collection of Feature child elements, each with a required name
 * attribute. The configuration system calls CreateNewElement for each Feature entry it parses and
 * stores the entry under its name via GetElementKey. ExportedFeatures then turns the stored
 * elements into a plain list of names in collection order. Other code reads these values through
 * IPerspectivExportConfigurationSection.
 */
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using CentralaService.PerspectivExport.Contract.Configuration;

namespace CentralaService.PerspectivExport.Configuration
{
    /// <summary>
    /// One Feature child element; its required name attribute is the only value it carries.
    /// </summary>
    class ExportedFeatureConfigurationElement : ConfigurationElement
    {
        const string NameAttributeName = "name";

        [ConfigurationProperty(NameAttributeName, IsRequired = true)]
        public string Name { get { return (string)this[NameAttributeName]; } }
    }

    /// <summary>
    /// AddItemName makes child entries appear under the tag Feature instead of the configuration
    /// system's default tag.
    /// </summary>
    [ConfigurationCollection(typeof(ExportedFeatureConfigurationElement),
                             AddItemName = "Feature",
                             CollectionType = ConfigurationElementCollectionType.BasicMapAlternate)]
    class ExportedFeatureConfigurationElementCollection : ConfigurationElementCollection
    {
        /// <summary>
        /// Called by the configuration system once for each Feature entry it reads.
        /// </summary>
        protected override ConfigurationElement CreateNewElement()
        {
            return new ExportedFeatureConfigurationElement();
        }

        /// <summary>
        /// Elements are keyed by Name, so the collection tells entries apart by feature name alone.
        /// </summary>
        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((ExportedFeatureConfigurationElement)element).Name;
        }
    }

    public class PerspectivExportConfigurationSection : ConfigurationSection, IPerspectivExportConfigurationSection
    {
        const string SendingCronAttributeName = "SendingCron";
        const string PerspectiveServerAddressAttributeName = "PerspectiveServerAddress";
        const string PerspectiveServerPortAttributeName = "PerspectiveServerPort";
        const string PerspectiveProductDomainGuidAttributeName = "PerspectiveProductDomainGuid";
        const string ExportedFeaturesElementName = "ExportedFeatures";

        /// <summary>
        /// All four attributes are required, so loading the section fails when any one is absent;
        /// values stay raw strings, and the port is not parsed here.
        /// </summary>
        [ConfigurationProperty(SendingCronAttributeName, IsRequired = true)]
        public string SendingCron { get { return (string)this[SendingCronAttributeName]; } }

        [ConfigurationProperty(PerspectiveServerAddressAttributeName, IsRequired = true)]
        public string PerspectiveServerAddress { get { return (string)this[PerspectiveServerAddressAttributeName]; } }

        [ConfigurationProperty(PerspectiveServerPortAttributeName, IsRequired = true)]
        public string PerspectiveServerPort { get { return (string)this[PerspectiveServerPortAttributeName]; } }

        [ConfigurationProperty(PerspectiveProductDomainGuidAttributeName, IsRequired = true)]
        public string PerspectiveProductDomainGuid { get { return (string)this[PerspectiveProductDomainGuidAttributeName]; } }

        /// <summary>
        /// A new list is built on each read, so changing the returned list does not alter the
        /// configuration.
        /// </summary>
        public IList<string> ExportedFeatures
        {
            get
            {
                return
                    ExportedFeatureCollection.Cast<ExportedFeatureConfigurationElement>()
                    .Select(featureElement => featureElement.Name)
                    .ToList();
            }
        }

        /// <summary>
        /// IsDefaultCollection lets Feature entries sit directly inside the section element with no
        /// wrapping ExportedFeatures element; the property is private and read only through
        /// ExportedFeatures.
        /// </summary>
        [ConfigurationProperty(ExportedFeaturesElementName, IsDefaultCollection = true)]
        ExportedFeatureConfigurationElementCollection ExportedFeatureCollection
        {
            get { return (ExportedFeatureConfigurationElementCollection)this[ExportedFeaturesElementName]; }
        }
    }
}
