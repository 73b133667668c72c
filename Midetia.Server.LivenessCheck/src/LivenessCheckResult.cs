/*
 * Mutable data holder for one liveness check's outcome, service name and message.
 */
namespace Midetia.Server.LivenessCheck
{
    public class LivenessCheckResult
    {
        public string ServiceName { get; set; }
        public bool IsAlive { get; set; }
        public string Message { get; set; }
    }
}
