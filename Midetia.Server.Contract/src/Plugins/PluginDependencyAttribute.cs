/*
 * Repeatable class attribute, with each instance naming one referenced plugin type.
 */
using System;

namespace Midetia.Server.Plugins
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class PluginDependencyAttribute : Attribute
	{
		public PluginDependencyAttribute(Type referencedPluginType)
		{
			ReferencedPluginType = referencedPluginType;
		}

		#region Properties

		public Type ReferencedPluginType { get; private set; }

		#endregion
	}
}
