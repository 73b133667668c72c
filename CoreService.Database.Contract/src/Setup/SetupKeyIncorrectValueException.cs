/*
 * Reports an unusable setup key value, with the key's readable path, the value and the reason.
 */
namespace CoreService.Database.Contract.Setup
{
    using System;

    public class SetupKeyIncorrectValueException : Exception
    {
        public SetupKeyIncorrectValueException(ISetupKey key, string value, string errorHint)
            : base($"[{key.GetPathString()}] key has incorrect value '{value}' (reason: {errorHint})")
        {
        }
    }
}
