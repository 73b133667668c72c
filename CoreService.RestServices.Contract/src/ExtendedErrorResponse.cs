/*
 * Error body serialized under the contract name ErrorResponse with an empty namespace, holding one
 * status.
 */
using System.Runtime.Serialization;

namespace CoreService.RestServices.Contract
{
    [DataContract(Name = "ErrorResponse", Namespace = "")]
    public class ExtendedErrorResponse
    {
        [DataMember(Order = 1)] public ExtendedResponseStatus ResponseStatus { get; set; }
    }
}
