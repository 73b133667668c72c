/*
 * Plain pairing of a plugin type with a command name.
 */
using System;

namespace Midetia.Server.Plugins
{
	public class PluginCommandLineCommandMetadata
	{
		public PluginCommandLineCommandMetadata(Type pluginType, string name)
		{
			PluginType = pluginType;
			Name = name;
		}

		public Type PluginType { get; set; }

		public string Name { get; set; }
	}
}
