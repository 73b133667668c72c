/*
 * Formats a log4net event's message for a pattern layout. When the message object is an exception,
 * or the event carries one, the whole exception chain is written on one line; otherwise the
 * message object is written as usual. The chain is collected from outer to inner and printed in
 * reverse.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using log4net.Core;
using log4net.Layout.Pattern;
using log4net.Util;

namespace Midetia.Server.Logging
{
    /// <summary>
    /// Renders an exception as one line, innermost first, for example "A -&gt; System.IO.IOException:
    /// x &lt;- System.Exception: y".
    /// </summary>
    public sealed class ShortExceptionMessageConverter : PatternLayoutConverter
    {
        private const string LogMessageSeparator = "->";
        private const string InnerExceptionSeparator = "<-";

        protected override void Convert(TextWriter writer, LoggingEvent loggingEvent)
        {
            var logMessage = loggingEvent.MessageObject as Exception;
            // Either source counts. When the message object is not an exception but an exception
            // is attached, the message becomes the text before the -> separator.
            var hasException = logMessage != null || loggingEvent.ExceptionObject != null;

            if (hasException)
                WriteException(writer, loggingEvent);
            else
                PatternConverter.WriteObject(writer, loggingEvent.Repository, loggingEvent.MessageObject);
        }

        private void WriteException(TextWriter writer, LoggingEvent loggingEvent)
        {
            var logMessage = loggingEvent.MessageObject as Exception;
            var exception = logMessage ?? loggingEvent.ExceptionObject;
            // There is no prefix when the message object is itself the exception, or when it is
            // null. For example, a lone exception with message y prints as System.Exception: y.
            var message = GetShortExceptionMessage(logMessage == null ? loggingEvent.MessageObject : null, exception);

            writer.Write(message);
        }
        
        private static string GetShortExceptionMessage(object logMessage, Exception exception)
        {
            var stringBuilder = new StringBuilder();

            if (logMessage != null)
                stringBuilder.AppendFormat("{0} {1} ", logMessage, LogMessageSeparator);

            var exceptionList = GetInnerExceptionList(exception);

            // Walks from the innermost exception outward, writing the separator before every entry
            // except the first one printed.
            for (int exceptionIdx = exceptionList.Count - 1; exceptionIdx >= 0; exceptionIdx--)
            {
                if (exceptionIdx != exceptionList.Count - 1)
                    stringBuilder.AppendFormat(" {0} ", InnerExceptionSeparator);
                stringBuilder.AppendFormat("{0}: {1}", exceptionList[exceptionIdx].GetType(), exceptionList[exceptionIdx].Message);
            }

            return stringBuilder.ToString();
        }

        private static IList<Exception> GetInnerExceptionList(Exception exception)
        {
            var outerExceptionList = new List<Exception>();

            Exception e = exception;
            // A do-while is enough here because this is only reached with a non-null exception.
            do
            {
                outerExceptionList.Add(e);
                e = e.InnerException;
            } while (e != null);

            return outerExceptionList;
        }
    }
}
