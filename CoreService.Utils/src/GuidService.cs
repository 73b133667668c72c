/*
 * Creates a new random Guid and returns it formatted by ToEquatableString.
 */
using System;
using CoreService.Utils.Contract;
using Midetia.Types;

namespace CoreService.Utils
{
    internal class GuidService : IGuidService
    {
        public string NewGuid()
        {
            return Guid.NewGuid().ToEquatableString();
        }
    }
}
