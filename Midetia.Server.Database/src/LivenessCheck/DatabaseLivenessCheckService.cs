/*
 * Checks that a database answers by running the DAO's liveness query in a read-only transaction on
 * a background task. Any exception becomes a not-alive result carrying the exception message, so
 * callers receive a result rather than an error.
 */
using System;
using System.Threading.Tasks;
using Midetia.Server.Database.Transactions;
using Midetia.Server.LivenessCheck;
using log4net;
using Spring.Transaction;
using Spring.Transaction.Support;

namespace Midetia.Server.Database.LivenessCheck
{
    public class DatabaseLivenessCheckService : NoProxyTransactionalService, ILivenessCheckService
    {
        private readonly ILivenessCheckDao livenessCheckDao;
        readonly string dbName;
        private readonly ILog logger = LogManager.GetLogger(typeof(DatabaseLivenessCheckService));

        /// <summary>
        /// dbName defaults to "server" and only affects ServiceName.
        /// </summary>
        public DatabaseLivenessCheckService( ILivenessCheckDao livenessCheckDao, INoProxyTransactionalServiceArgs args, string dbName = "server")
            : base(args)
        {
            this.livenessCheckDao = livenessCheckDao;
            this.dbName = dbName;
        }

        public string ServiceName
        {
            get
            {
                // With the default dbName this gives "DatabaseLivenessCheckService-server".
                return string.Format("{0}-{1}", typeof (DatabaseLivenessCheckService).Name,dbName);
            }
        }

        public Task<LivenessCheckResult> CheckLivenessAsync()
        {
            // The returned task does not fault on database errors, because CheckLiveness catches
            // every exception itself.
            return Task.Factory.StartNew(() => CheckLiveness());
        }
        private LivenessCheckResult CheckLiveness()
        {
            try
            {
                RunInReadOnlyTransaction(() => livenessCheckDao.CheckLiveness());
                return new LivenessCheckResult { ServiceName = ServiceName, IsAlive = true };
            }
            catch (Exception ex)
            {
                // Only the message is logged, not the stack trace.
                logger.ErrorFormat("Database unavailable. Ex: {0}",ex.Message);
                return new LivenessCheckResult { ServiceName = ServiceName, IsAlive = false , Message=ex.Message } ;
            }
        }
    }
}
