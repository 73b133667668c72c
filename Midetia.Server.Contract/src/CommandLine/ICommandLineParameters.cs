/*
 * Read access to parsed command-line input: indexer lookup by name, command presence checks, and
 * typed try-gets that report success. Config lookups can optionally be scoped by plugin name.
 */
namespace Midetia.Server.CommandLine
{
	public interface ICommandLineParameters
	{
		#region Members

		string this[string parameterName] { get; }

		bool CommandExists(string commandName);

		bool TryGetValue<T>(string parameterName, out T value);

		bool TryGetConfigValue<T>(string parameterName, out T value);

		bool TryGetConfigValue<T>(string parameterName, string pluginName, out T value);

		#endregion
	}
}
