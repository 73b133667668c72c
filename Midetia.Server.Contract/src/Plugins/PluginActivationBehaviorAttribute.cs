/*
 * Class-level attribute allowed at most once per class. It carries an ActivationOrder that only
 * the constructor can set.
 */
using System;

namespace Midetia.Server.Plugins
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	public class PluginActivationBehaviorAttribute : Attribute
	{
		public PluginActivationBehaviorAttribute(ActivationOrder activationOrder)
		{
			ActivationOrder = activationOrder;
		}

		#region Properties

		public ActivationOrder ActivationOrder { get; private set; }

		#endregion
	}
}
