/*
 * Lets the host plug the extended scheduler types into Autofac. The plugin hands over one module,
 * which registers the generic delay provider and delayer for each closed type, and the triggers
 * container as a single instance per closed type, so every resolver of one type shares the same
 * key list.
 */
using System.Collections.Generic;

using Autofac;

using CentralaService.ExtendedScheduler.Job;

using Midetia.Server.Plugins;

namespace CentralaService.ExtendedScheduler
{
    internal class ExtendedSchedulerModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterGeneric(typeof(JobDelayBasedOnCompanyNumber<>))
                .AsSelf();
            builder.RegisterGeneric(typeof(JobDelayer<,>))
                .AsSelf();
            builder.RegisterGeneric(typeof(TriggersContainer<>))
                .AsSelf()
                    .SingleInstance();
        }
    }

    public class ExtendedSchedulerPlugin : IPlugin
    {
        public IEnumerable<Module> GetAutofacModules()
        {
            yield return new ExtendedSchedulerModule();
        }

        public bool CanActivate()
        {
            return true;
        }

        /// <summary>
        /// Activation and deactivation leave the scope unchanged, so this plugin contributes only
        /// its registrations.
        /// </summary>
        public void Activate(ILifetimeScope scope)
        {

        }

        public void Deactivate(ILifetimeScope scope)
        {

        }
    }
}
