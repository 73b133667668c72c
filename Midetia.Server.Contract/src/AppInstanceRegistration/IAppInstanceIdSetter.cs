/*
 * Write side of the app instance id, separate from the reader.
 */
namespace Midetia.Server.AppInstanceRegistration
{
	public interface IAppInstanceIdSetter
	{
		#region Members

		void SetInstanceId(string instanceId);

		#endregion
	}
}
