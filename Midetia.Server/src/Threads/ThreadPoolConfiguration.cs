/*
 * Caps the number of worker threads in the thread pool, and on Mono also raises the minimum number
 * of workers.
 */
using System.Threading;
using Midetia.Server.Runtime;

namespace Midetia.Server.Threads
{
    public static class ThreadPoolConfiguration
    {
        public static void SetWorkerThreadPoolLimits(int maxWorkerThreadsCount)
        {
            int _, completionPortThreads;

            // Reads the current completion-port limit so it is passed back unchanged.
            ThreadPool.GetMaxThreads(out _, out completionPortThreads);

            ThreadPool.SetMaxThreads(maxWorkerThreadsCount, completionPortThreads);


            if (RuntimeInfo.IsMonoClr)
            {
                ThreadPool.GetMinThreads(out _, out completionPortThreads); 

                // A cap of 500 gives a minimum of 100; a cap of 2000 gives 1000.
                int minimumWorkerThreads = maxWorkerThreadsCount >= 1000 ? 1000 : 100;

                ThreadPool.SetMinThreads(minimumWorkerThreads, completionPortThreads);
            }
        }
    }
}
