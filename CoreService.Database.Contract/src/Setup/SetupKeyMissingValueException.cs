/*
 * Reports a setup key lacking a value, naming it by its readable path.
 */
namespace CoreService.Database.Contract.Setup
{
    using System;

    public class SetupKeyMissingValueException : Exception
    {
        public SetupKeyMissingValueException(ISetupKey key)
            : base($"Missing value {key.GetPathString()}")
        {
        }
    }
}
