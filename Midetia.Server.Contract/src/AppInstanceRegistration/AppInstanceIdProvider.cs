/*
 * Stores one instance id in a static field and serves it through both the reader and setter
 * interfaces. Every instance shares that field, so a set through any instance is seen by all.
 */
namespace Midetia.Server.AppInstanceRegistration
{
	public class AppInstanceIdProvider : IAppInstanceIdProvider, IAppInstanceIdSetter
	{
		#region Fields

		private static string ddsInstanceId;

		#endregion

		#region IAppInstanceIdProvider Implementation

		public string GetInstanceId()
		{
			return ddsInstanceId;
		}

		#endregion

		#region IAppInstanceIdSetter Implementation

		public void SetInstanceId(string instanceId)
		{
			ddsInstanceId = instanceId;
		}

		#endregion
	}
}
