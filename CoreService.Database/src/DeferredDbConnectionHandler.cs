/*
 * Blocks startup until the database answers a trivial query, retrying in a tight loop and
 * throttling log output. Failures surfacing as UncategorizedAdoException are retried. When a
 * logged failure carries a critical Oracle error code, it is raised as
 * CheckDbServiceRunningCriticalErrorException instead. The HibernateTemplate comes from the
 * constructor, so the caller's registration decides which database is polled.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using CoreService.Database.Contract;
using CoreService.Utils.Contract;
using log4net;
using Spring.Data;
using Spring.Data.NHibernate.Generic;
using Spring.Data.NHibernate.Generic.Support;

namespace CoreService.Database
{
    public class DeferredDbConnectionHandler : HibernateDaoSupport, IDeferredDbConnectionHandler
    {
        private static readonly ILog Logger = CoreLogManager.GetLogger(typeof(DeferredDbConnectionHandler));
        /// <summary>
        /// Compared as a string against UncategorizedAdoException.ErrorCode.
        /// </summary>
        private const string ora01017_invalidUserNameOrPassword = "1017";
        private const int TenSecondsInMiliseconds = 10 * 1000;

        public DeferredDbConnectionHandler(HibernateTemplate hibernateTemplate)
        {
            HibernateTemplate = hibernateTemplate;
        }

        /// <summary>
        /// Retries after an UncategorizedAdoException with no delay and no limit; among those, only a
        /// critical Oracle error code ends the loop with an exception.
        /// </summary>
        public void WaitForConnection()
        {
            Logger.InfoFormat("Waiting for database service");
            // The first failure is always logged. After that, logging stays off until more than
            // ten seconds have passed since the last logged failure.
            bool shouldLogError = true;
            Stopwatch timeSinceLastConnectionErrorLog = Stopwatch.StartNew();

            while (true)
            {
                try
                {
                    // Returning normally means a session could run SQL. Any exception other than
                    // UncategorizedAdoException propagates out of the loop.
                    HibernateTemplate.Execute(session => decimal.ToInt32(session.CreateSQLQuery("select 1 from dual").UniqueResult<decimal>()) > 0);
                    Logger.DebugFormat("Database service is running");
                    break;
                }
                catch (UncategorizedAdoException ex)
                {
                    // Example: failures at 0 s and 3 s log once; a failure at 11 s logs again and
                    // restarts the timer.
                    if (timeSinceLastConnectionErrorLog.ElapsedMilliseconds > TenSecondsInMiliseconds)
                    {
                        shouldLogError = true;
                        timeSinceLastConnectionErrorLog.Restart();
                    }

                    if (shouldLogError)
                    {
                        Logger.WarnFormat("Cannot connect to database service, error code [{0}]", ex.ErrorCode);
                        Logger.DebugFormat("Cannot connect to database service, error message [{0}]", ex.Message);
                        // The critical-code check runs only on failures that get logged. A
                        // critical error arriving in a quiet period is retried until the next
                        // logged attempt.
                        if (GetCriticaOracleError().Contains(ex.ErrorCode))
                        {
                            throw new CheckDbServiceRunningCriticalErrorException(ex.ErrorCode);
                        }

                        Logger.Info("Retrying");
                        shouldLogError = false;
                    }
                }
            }
        }

        private static IEnumerable<string> GetCriticaOracleError()
        {
            yield return ora01017_invalidUserNameOrPassword;
        }
    }
}
