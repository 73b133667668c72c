using System;

namespace CoreService.Utils.Contract.Exceptions
{
    /// <summary>
    /// An error reported to REST callers as ErrorDto: ErrorCode is the exception class name,
    /// ErrorMessage the template formatted with the arguments (the template itself when there
    /// are none).
    /// </summary>
    public class RuntimeException : Exception
    {
        public RuntimeException(string messageOrFormat, params object[] args)
            : base(args == null || args.Length == 0 ? messageOrFormat : string.Format(messageOrFormat, args))
        {
        }

        public virtual string ErrorCode => GetType().Name;

        public string ErrorMessage => Message;
    }
}
