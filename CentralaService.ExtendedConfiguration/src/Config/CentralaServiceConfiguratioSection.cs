/*
 * Reads a named section from the application configuration and casts it to the requested type,
 * throwing when the section is absent.
 */
using System;
using System.Configuration;

namespace CentralaService.ExtendedConfiguration.Config
{
    public class CentralaServiceConfiguratioSection<TConfigurationSection>
    {
        public static TConfigurationSection GetConfig(string sectionName)
        {
            var section = (TConfigurationSection)ConfigurationManager.GetSection(sectionName);
            if (section == null)
                throw new Exception(String.Format("Section \"{0}\" not found in App.config!", sectionName));

            return section;
        }
    }
}
