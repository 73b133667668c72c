/*
 * Read side of the app instance id, separate from the setter.
 */
namespace Midetia.Server.AppInstanceRegistration
{
	public interface IAppInstanceIdProvider
	{
		#region Members

		string GetInstanceId();

		#endregion
	}
}
