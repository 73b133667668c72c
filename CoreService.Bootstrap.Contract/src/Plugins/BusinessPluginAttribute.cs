/*
 * Marks a class with a name given to the constructor, which stays read-only to other code
 * afterwards.
 */
using System;

namespace CoreService.Bootstrap.Contract.Plugins
{
	[AttributeUsage(AttributeTargets.Class)]
	public class BusinessPluginAttribute : Attribute
	{
		public BusinessPluginAttribute(string name)
		{
			Name = name;
		}

		public string Name { get; private set; }
	}
}
