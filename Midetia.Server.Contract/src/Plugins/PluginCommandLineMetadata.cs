/*
 * Groups command metadata, option metadata, and validation callbacks that each take a string list.
 */
using System;
using System.Collections.Generic;

namespace Midetia.Server.Plugins
{
	public class PluginCommandLineMetadata
	{
		#region Properties

		public PluginCommandLineCommandMetadata[] PluginCommandLineCommandMetadatas { get; set; }

		public PluginCommanLineOptionMetadata[] PluginCommandLineOptionMetadatas { get; set; }

		/// <summary>
		/// Each action receives a List&lt;string&gt;.
		/// </summary>
		public List<Action<List<string>>> ValidationActions { get; set; }

		#endregion
	}
}
