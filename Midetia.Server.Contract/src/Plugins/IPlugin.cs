namespace Midetia.Server.Plugins
{
	/// <summary>
	/// Plugin of the running service: the loader finds it by this interface's full name.
	/// </summary>
	public interface IPlugin : IBasePlugin
	{
	}
}
