/*
 * Runs an action once per parameter on separate tasks, with no more than a fixed number running at
 * once, and then waits for them. A semaphore sized to that limit is taken before each task starts
 * and released when the task ends. A flag set by CancelAllTasks stops new tasks from starting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using log4net;

namespace Midetia.Server.Tasks
{
    public class ConcurrentTaskRunner
    {
        private readonly int maxRunningTasksNumber;
        private readonly ILog logger = LogManager.GetLogger(typeof(ConcurrentTaskRunner));
        private bool isCancellationRequest;

        public ConcurrentTaskRunner(int maxRunningTasksNumber)
        {
            this.maxRunningTasksNumber = maxRunningTasksNumber;
            isCancellationRequest = false;
        }

        public void RunAll<TActionParameter>(Action<TActionParameter> action, IEnumerable<TActionParameter> parameters, TimeSpan? timeout = null)
        {
            // Created per call with the limit as its count, so the limit must be at least 1 for
            // any task to start.
            var ss = new SemaphoreSlim(maxRunningTasksNumber);

            var tasks = new List<Task>();

            foreach (var actionParameter in parameters)
            {
                if (isCancellationRequest)
                    break;

                // Blocks the loop until a slot is free. With a limit of 2 and five parameters, the
                // third task waits until one of the first two finishes.
                ss.Wait();

                tasks.Add(Task.Factory.StartNew(delegate(object data)
                                                {
                                                    try
                                                    {
                                                        action((TActionParameter) data);
                                                    }
                                                        // ReSharper disable once CatchAllClause
                                                    catch (Exception exception)
                                                    {
                                                        // Failures are logged and swallowed, so they never
                                                        // reach WaitAll; the finally block frees the slot
                                                        // even when the action throws.
                                                        logger.Error(exception);
                                                    }
                                                    finally
                                                    {
                                                        ss.Release();
                                                    }
                                                }, actionParameter, TaskCreationOptions.LongRunning));
            }

            if (timeout == null)
                Task.WaitAll(tasks.ToArray());
            else
                Task.WaitAll(tasks.ToArray(), (TimeSpan) timeout);
        }

        public void CancelAllTasks()
        {
            // Only prevents new tasks; running ones finish. The flag is never reset, so later
            // RunAll calls on this instance start nothing.
            isCancellationRequest = true;
        }
    }
}
