using System.Threading;
using Midetia.Server.Runtime;

namespace Midetia.Server.Threads
{
    public static class ThreadPoolConfiguration
    {
        public static void SetWorkerThreadPoolLimits(int maxWorkerThreadsCount)
        {
            int _, maximumCompletionPortThreads;

            // Keeps the existing completion-port maximum and changes only the worker limit.
            ThreadPool.GetMaxThreads(out _, out maximumCompletionPortThreads);

            ThreadPool.SetMaxThreads(maxWorkerThreadsCount, maximumCompletionPortThreads);


            if (RuntimeInfo.IsMonoClr)
            {
                // On Mono the minimum is raised to 1000 for limits of 1000 or more, else 100, so
                // the pool starts that many threads without its injection delay.
                ThreadPool.GetMinThreads(out _, out maximumCompletionPortThreads); 

                int minimumControllerThreads = maxWorkerThreadsCount >= 1000 ? 1000 : 100;

                ThreadPool.SetMinThreads(minimumControllerThreads, maximumCompletionPortThreads);
            }
        }
    }
}
