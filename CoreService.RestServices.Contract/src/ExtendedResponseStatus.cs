/*
 * Serializable description of one exception: its type name, message and optional stack trace.
 */
using System.Runtime.Serialization;

namespace CoreService.RestServices.Contract
{
    [DataContract(Namespace = "")]
    public class ExtendedResponseStatus
    {
        [DataMember(Order = 1)] public string ErrorCode { get; set; }
        [DataMember(Order = 2)] public string Message { get; set; }
        [DataMember(Order = 3)] public string StackTrace { get; set; }
        /// <summary>
        /// Its inner exception uses the same shape, so statuses nest recursively, and null ends the
        /// chain.
        /// </summary>
        [DataMember(Order = 4)] public ExtendedResponseStatus InnerException { get; set; }
    }
}
