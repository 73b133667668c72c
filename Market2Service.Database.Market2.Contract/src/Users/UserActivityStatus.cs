/*
 * Numeric activity states of a user, stored in User.ActivityStatus, with MaxStatus as the highest
 * value.
 */
namespace Market2Service.Database.Market2.Contract.Users
{
	public enum UserActivityStatus
	{
		None = 0,
		Active = 1,
		Blocked = 2,
		Erased = 3,
		MaxStatus = 4
	}
}
