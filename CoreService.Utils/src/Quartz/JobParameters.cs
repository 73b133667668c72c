/*
 * Key names used by CoreScheduler and LifetimeScopeJob for entries in a Quartz JobDataMap.
 */
namespace CoreService.Utils.Quartz
{
    public static class JobParameters
    {
        public const string CoreTaskType = "CoreTaskType";
        public const string ExtraRegistrations = "ExtraRegistrations";
    }
}
