/*
 * Repeatable class attribute declaring a plugin option. IsRequired defaults to false, and Regex
 * can only be set as a named argument.
 */
using System;

namespace Midetia.Server.Plugins
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class PluginCommandLineOptionAttribute : Attribute
	{
		public PluginCommandLineOptionAttribute(string name, bool isRequired = false)
		{
			Name = name;
			IsRequired = isRequired;
		}

		#region Properties

		public string Name { get; set; }

		public bool IsRequired { get; set; }

		/// <summary>
		/// Not set by the constructor, so it stays null unless assigned.
		/// </summary>
		public string Regex { get; set; }

		#endregion
	}
}
