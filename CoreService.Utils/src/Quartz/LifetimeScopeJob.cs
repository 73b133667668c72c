/*
 * Quartz job that reads the target task type and an extra registrations callback from its data
 * map. It then opens a child Autofac scope with those registrations, resolves the task as
 * ICoreTask, and runs it. Disposing the scope releases everything resolved in it.
 */
using System;
using Autofac;
using CoreService.Utils.Contract.Quartz;
using global::Quartz;

namespace CoreService.Utils.Quartz
{
    /// <summary>
    /// Quartz does not run two executions with the same job key at once.
    /// </summary>
    [DisallowConcurrentExecution]
    internal class LifetimeScopeJob : IJob
    {
        private readonly ILifetimeScope _scope;

        public LifetimeScopeJob(ILifetimeScope scope)
        {
            _scope = scope;
        }

        public void Execute(IJobExecutionContext context)
        {
            var jobDataMap = context.JobDetail.JobDataMap;
            Type coreTaskType = (Type) jobDataMap[JobParameters.CoreTaskType];
            Action<ContainerBuilder> extraRegistrations = (Action<ContainerBuilder>) jobDataMap[JobParameters.ExtraRegistrations];

            using (var jobScope = _scope.BeginLifetimeScope(extraRegistrations))
            {
                var task = (ICoreTask) jobScope.Resolve(coreTaskType);
                task.Run();
            }
        }
    }
}
