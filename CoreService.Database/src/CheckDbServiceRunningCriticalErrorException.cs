/*
 * Exception whose message is the Oracle error code that ends the database connection wait loop.
 */
using System;

namespace CoreService.Database
{
    public class CheckDbServiceRunningCriticalErrorException : Exception
    {
        public CheckDbServiceRunningCriticalErrorException(string errorCode) : base(errorCode) { }
    }
}
