/*
 * An Exception subtype that takes only a message, so configuration faults can be caught apart from
 * other errors.
 */
using System;

namespace CoreService.Utils.Contract.Config
{
    public class InvalidConfigurationException : Exception
    {
        public InvalidConfigurationException(string message) : base(message)
        {
        }
    }
}
