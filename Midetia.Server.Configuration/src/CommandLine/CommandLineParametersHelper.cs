/*
 * Wires the options and commands that plugins declare into an NDesk.Options OptionSet, then checks
 * the collected parameters. Required options must be present, and a value must match the option's
 * regex where one is declared. Errors come back lazily as CommandLineError items, and
 * GetErrorString turns each into a message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Midetia.Server.Plugins;
using NDesk.Options;

namespace Midetia.Server.Configuration.CommandLine
{
    internal static class CommandLineParametersHelper
    {
        public static void RegisterParameterHandlers(OptionSet os, PluginCommanLineOptionMetadata[] options, Action<string, string> onParameter)
        {
            foreach (var option in options)
            {
                var name = option.Name;
                // The "=" suffix makes NDesk require a value, and the name captured per option is
                // what the handler reports.
                os.Add(name + "=", value => onParameter(name, value));
            }
        }

        /// <summary>
        /// An iterator, so nothing is checked until the result is enumerated.
        /// </summary>
        public static IEnumerable<CommandLineError> ValidateParameters(IDictionary<string, string> parameters, PluginCommanLineOptionMetadata[] options)
        {
            foreach (var option in options)
            {
                string value;
                // A missing optional option is accepted, and the regex is tested only on a value
                // that is present. IsMatch accepts a match anywhere unless the pattern is
                // anchored, so "\d+" accepts "a1".
                if (!parameters.TryGetValue(option.Name, out value))
                {
                    if (option.IsRequired)
                        yield return new CommandLineError(CommandLineErrorType.Required, option);
                }
                else if (!string.IsNullOrEmpty(option.Regex) && !Regex.IsMatch(value, option.Regex))
                {
                    yield return new CommandLineError(CommandLineErrorType.Regex, option);
                }
            }
        }

        public static string GetErrorString(CommandLineError error)
        {
            // Any error type other than Required is reported as a regex mismatch.
            return error.ErrorType == CommandLineErrorType.Required
                ? string.Format("Option {0} is required.", error.Option.Name)
                : string.Format("Option {0} does not match {1}.", error.Option.Name, error.Option.Regex);
        }

        public static void RegisterCommandHandlers(OptionSet os, PluginCommandLineCommandMetadata[] commands, Action<string> onCommand)
        {
            foreach (var command in commands)
            {
                var name = command.Name;
                // Without "=", NDesk passes a non-null value when the flag is given and null for
                // its disabled form "name-", so only an enabled flag records the command.
                os.Add(name, value => { if (value != null) onCommand(name); });
            }
        }
    }

    /// <summary>
    /// Pairs the error kind with the option metadata, so a message can name the option and its
    /// regex.
    /// </summary>
    internal class CommandLineError
    {
        public CommandLineError(CommandLineErrorType errorType, PluginCommanLineOptionMetadata option)
        {
            ErrorType = errorType;
            Option = option;
        }

        public CommandLineErrorType ErrorType { get; private set; }

        public PluginCommanLineOptionMetadata Option { get; private set; }
    }
}
