/*
 * ServiceUserId is a const, so referencing assemblies compile its value in.
 */
namespace CoreService.Database.Contract
{
    public static class UserConstants
    {
        public const ulong ServiceUserId = 2UL;
    }
}
