/*
 * Reports an absent setup key, naming it by its human-readable path string.
 */
namespace CoreService.Database.Contract.Setup
{
    using System;

    public class SetupKeyMissingException : Exception
    {
        public SetupKeyMissingException(ISetupKey key)
            : base($"Missing key {key.GetPathString()}")
        {
        }
    }
}
