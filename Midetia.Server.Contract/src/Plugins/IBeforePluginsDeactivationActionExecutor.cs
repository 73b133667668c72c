/*
 * Hook run with a lifetime scope before plugin deactivation.
 */
using Autofac;

namespace Midetia.Server.Plugins
{
	public interface IBeforePluginsDeactivationActionExecutor
	{
		#region Methods

		void ExecuteBeforePluginsDeactivation(ILifetimeScope scope);

		#endregion
	}
}
