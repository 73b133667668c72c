/*
 * Plugin lifecycle contract: supply Autofac modules, report activation readiness, then activate or
 * deactivate against a lifetime scope.
 */
using System.Collections.Generic;

using Autofac;

namespace Midetia.Server.Plugins
{
	public interface IBasePlugin
	{
		#region Methods

		IEnumerable<Module> GetAutofacModules();

		bool CanActivate();

		void Activate(ILifetimeScope scope);

		void Deactivate(ILifetimeScope scope);

		#endregion
	}
}
