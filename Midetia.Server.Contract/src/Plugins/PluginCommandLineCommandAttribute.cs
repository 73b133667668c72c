/*
 * Without AttributeUsage, it takes the defaults: any target, single use, inherited.
 */
using System;

namespace Midetia.Server.Plugins
{
	public class PluginCommandLineCommandAttribute : Attribute
	{
		#region Properties

		public string Name { get; set; }

		#endregion
	}
}
