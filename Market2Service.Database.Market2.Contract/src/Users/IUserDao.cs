/*
 * Looks up users by login, id or Guid, and returns the service user.
 */
using System;

namespace Market2Service.Database.Market2.Contract.Users
{
    public interface IUserDao
    {
		User GetUserByLogin(string userLogin);

		User GetUserById(ulong id);

		User GetUserByGuid(String guid);

        User GetServiceUser();
	}
}
