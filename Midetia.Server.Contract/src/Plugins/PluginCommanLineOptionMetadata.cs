/*
 * Plain holder for one plugin option: its owning plugin type, name, required flag, and a regex
 * kept as an uncompiled string.
 */
using System;

namespace Midetia.Server.Plugins
{
	public class PluginCommanLineOptionMetadata
	{
		public PluginCommanLineOptionMetadata(Type pluginType, string name, bool isRequired, string regex)
		{
			PluginType = pluginType;
			Name = name;
			IsRequired = isRequired;
			// Stored as given; no pattern validation or compilation happens here.
			Regex = regex;
		}

		public Type PluginType { get; set; }

		public string Name { get; set; }

		public bool IsRequired { get; set; }

		public string Regex { get; set; }
	}
}
