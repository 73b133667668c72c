/*
 * Supplies the process-wide Quartz scheduler through the plugin system. The module registers one
 * IScheduler, which the container builds on first resolve with an in-memory job store, ten worker
 * threads and a random instance name. The scheduler gets a job factory that resolves each job from
 * the container. Activate resolves that same singleton and starts it. Deactivate resolves it again
 * and shuts it down without waiting for running jobs. Because jobs are resolved by type, every
 * scheduled job class must be registered in the container, or the firing fails when the job is
 * resolved.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using Autofac;
using Midetia.Server.Plugins;
using Quartz;
using Quartz.Impl;
using Quartz.Spi;

namespace Midetia.Server.Scheduler
{
    /// <summary>
    /// The Quartz scheduler of the process (in-memory store), with jobs built by the container;
    /// started on activation and shut down on deactivation.
    /// </summary>
    [PluginDependency(typeof(CorePlugin))]
    public class SchedulerPlugin : IPlugin
    {
        public IEnumerable<Module> GetAutofacModules()
        {
            yield return new SchedulerModule();
        }

        public bool CanActivate()
        {
            return true;
        }

        public void Activate(ILifetimeScope scope)
        {
            scope.Resolve<IScheduler>().Start();
        }

        public void Deactivate(ILifetimeScope scope)
        {
            scope.Resolve<IScheduler>().Shutdown(false);
        }
    }

    public class SchedulerModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.Register(context =>
                {
                    // A fresh Guid per build keeps the instance name unique, so
                    // StdSchedulerFactory does not hand back a scheduler already created under the
                    // same name in this process.
                    var properties = new NameValueCollection
                    {
                        { "quartz.scheduler.instanceName", "Scheduler-" + Guid.NewGuid() },
                        { "quartz.jobStore.type", "Quartz.Simpl.RAMJobStore, Quartz" },
                        { "quartz.threadPool.threadCount", "10" }
                    };
                    var scheduler = new StdSchedulerFactory(properties).GetScheduler();
                    scheduler.JobFactory = new ContainerJobFactory(context.Resolve<ILifetimeScope>());
                    return scheduler;
                })
                .As<IScheduler>()
                .SingleInstance();
        }
    }

    /// <summary>
    /// Jobs are resolved from the container, so their type must be registered.
    /// </summary>
    internal class ContainerJobFactory : IJobFactory
    {
        private readonly ILifetimeScope scope;

        public ContainerJobFactory(ILifetimeScope scope)
        {
            this.scope = scope;
        }

        public IJob NewJob(TriggerFiredBundle bundle, IScheduler scheduler)
        {
            // Quartz calls this on every firing, so a job registered per dependency gets a new
            // instance for each run; a job type that is not registered makes Resolve throw.
            return (IJob)scope.Resolve(bundle.JobDetail.JobType);
        }

        public void ReturnJob(IJob job)
        {
        }
    }
}
