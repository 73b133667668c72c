/*
 * Defines two named command-line error kinds, Required and Regex.
 */
namespace Midetia.Server.Configuration.CommandLine
{
    internal enum CommandLineErrorType
    {
        Required,
        Regex
    }
}
