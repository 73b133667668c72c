/*
 * Contract for a named service that asynchronously reports whether it is alive.
 */
using System.Threading.Tasks;	
namespace Midetia.Server.LivenessCheck
{
    public interface ILivenessCheckService
    {
        string ServiceName { get; }
        Task<LivenessCheckResult> CheckLivenessAsync();
    }
}
