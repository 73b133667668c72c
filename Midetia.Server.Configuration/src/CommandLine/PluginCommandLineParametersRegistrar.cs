/*
 * Builds the command-line parameters for the server from the process arguments. It reads command
 * and option declarations from attributes on the plugin types, wires them into an NDesk OptionSet
 * and parses. Parsing fills a command list, a parameter dictionary and a config-key dictionary
 * through callbacks, then an optional config file is merged in and the result is published to
 * CommandLineConfigParametersRepository. Checks are queued as actions while building and only run
 * later: the container registration runs them, prints any errors and exits, and it also exits
 * after printing option help when the help command is present.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autofac;
using Midetia.Server.CommandLine;
using Midetia.Server.Plugins;
using NDesk.Options;

namespace Midetia.Server.Configuration.CommandLine
{
    public static class PluginCommandLineParametersRegistrar
    {
        public static void RegisterCommandLineParameters(ContainerBuilder containerBuilder, IPlugin[] plugins, string[] args)
        {
            // The factory runs only on the first resolve because of SingleInstance, so any exit
            // from the checks or from help happens then, not when RegisterCommandLineParameters is
            // called.
            containerBuilder.Register<ICommandLineParameters>(ctx =>
            {
                var os = new OptionSet();
                var metadata = new PluginCommandLineMetadata
                               {
                                   PluginCommandLineCommandMetadatas = CommandLineCommandMetadatas(plugins),
                                   PluginCommandLineOptionMetadatas = GetCommandLineOptionMetadatas(plugins),
                                   ValidationActions = new List<Action<List<string>>>(),
                               };
                var commandLineParameters = CreateCommandLineParameters(os, metadata, args);
                // Validation runs the checks queued during parsing.
                ValidateOptions(metadata.ValidationActions);
                // Help is checked only after validation, so bad arguments exit with -1 before any
                // option descriptions are printed.
                if (commandLineParameters.CommandExists("help"))
                {
                    os.WriteOptionDescriptions(Console.Out);
                    Environment.Exit(0);
                }
                return commandLineParameters;
            }).As<ICommandLineParameters>().SingleInstance();
        }

        /// <summary>
        /// Gives the same result without running the queued checks or handling help, so
        /// unrecognized options and invalid values are not reported; it still publishes the config
        /// values to the static repository.
        /// </summary>
        public static ICommandLineParameters GetCommandLineParameters(IPlugin[] plugins, string[] args)
        {
            var metadata = new PluginCommandLineMetadata
            {
                PluginCommandLineCommandMetadatas = CommandLineCommandMetadatas(plugins),
                PluginCommandLineOptionMetadatas = GetCommandLineOptionMetadatas(plugins),
                ValidationActions = new List<Action<List<string>>>(),
            };
            var os = new OptionSet();
            return CreateCommandLineParameters(os, metadata, args);
        }

        /// <summary>
        /// Every handler must be added to os before Parse, because NDesk invokes them while
        /// parsing; configFile is filled through the closure setter.
        /// </summary>
        private static ICommandLineParameters CreateCommandLineParameters(OptionSet os, PluginCommandLineMetadata metadata, string[] args)
        {
            var commands = new List<string>();
            RegisterOptionsCommands(os, metadata, commands);

            var parameters = new Dictionary<string, string>();
            RegisterOptionsParameters(os, metadata, parameters);

            var configParameters = new Dictionary<CommandLineParameters.ConfigKey, string>();
            string configFile = null;
            RegisterOptionsConfigFile(os, configParameters, s => configFile = s);
            // Parse returns the arguments no handler matched; each becomes an error such as
            // "Unrecognized option: --foo" once the queued action runs.
            var unrecognizedOptions = os.Parse(args);
            if (unrecognizedOptions.Any())
                metadata.ValidationActions.Add(errors => errors.AddRange(unrecognizedOptions.Select(option => string.Format("Unrecognized option: {0}", option))));

            // The file is merged only after parsing, so configParameters already holds the values
            // from the command line when the merge helper receives it.
            CreateConfigParameters(metadata, configFile, configParameters);
            CommandLineConfigParametersRepository.Set(configParameters);
            return new CommandLineParameters(parameters, commands, configParameters);
        }

        /// <summary>
        /// A null list does nothing; all actions write into one shared list, and if it ends up
        /// non-empty each error is printed on its own line and the process exits with -1.
        /// </summary>
        private static void ValidateOptions(List<Action<List<string>>> validationActions)
        {
            if (validationActions == null)
                return;

            var validationErrors = new List<string>();
            foreach (var va in validationActions)
                va(validationErrors);

            if (validationErrors.Any())
            {
                Console.WriteLine(string.Join("\n", validationErrors));
                Environment.Exit(-1);
            }
        }

        private static void RegisterOptionsParameters(OptionSet os, PluginCommandLineMetadata metadata, Dictionary<string, string> parameters)
        {
            CommandLineParametersHelper.RegisterParameterHandlers(os, metadata.PluginCommandLineOptionMetadatas, (cmdLineParamName, value) => parameters[cmdLineParamName] = value);
            // The check is queued rather than run here, so it sees the dictionary after Parse has
            // filled it.
            metadata.ValidationActions.Add(errors => errors.AddRange(CommandLineParametersHelper.ValidateParameters(parameters, metadata.PluginCommandLineOptionMetadatas).Select(CommandLineParametersHelper.GetErrorString)));
        }

        private static void RegisterOptionsCommands(OptionSet os, PluginCommandLineMetadata metadata, IList<string> commands)
        {
            CommandLineParametersHelper.RegisterCommandHandlers(os, metadata.PluginCommandLineCommandMetadatas, cmdLineCommandName => commands.Add(cmdLineCommandName));
        }

        private static void RegisterOptionsConfigFile(OptionSet os, IDictionary<CommandLineParameters.ConfigKey, string> configParameters, Action<string> onConfigFile)
        {
            // GetAll returns a snapshot, so only keys already in the metadata repository at this
            // point get a handler.
            CommandLineConfigParametersHelper.RegisterConfigParametersHandlers(os, ConfigurationParameterMetadataRepository.GetAll(), onConfigFile, (configKey, value) => configParameters[configKey] = value);
        }

        private static void CreateConfigParameters(PluginCommandLineMetadata metadata, string configFile, IDictionary<CommandLineParameters.ConfigKey, string> configParameters)
        {
            if (configFile != null)
            {
                // A relative name is resolved against the startup directory, not the working
                // directory: "server.config" becomes Path.Combine(startup directory,
                // "server.config").
                var configFilePath = Path.IsPathRooted(configFile) ? configFile : Path.Combine(StartupDirectoryInfo.GetStartupDirectory(), configFile);
                var parametersFromFile = CommandLineConfigParametersHelper.GetConfigParametersFromFile(configFilePath);
                CommandLineConfigParametersHelper.MergeConfigParametersFromFileIntoParametersFromCommandLine(parametersFromFile, configParameters);
				// The error names the file as it was given on the command line, not the resolved
				// path.
				metadata.ValidationActions.Add(errors => errors.AddRange(CommandLineConfigParametersHelper.GetUnrecognizedConfigKeys(parametersFromFile, ConfigurationParameterMetadataRepository.GetAll()).Select(uk => string.Format("Config file: {0} has unrecognized key: {1}", configFile, uk))));
            }
        }

        /// <summary>
        /// Yields one entry per command attribute per plugin type, inherited attributes included; a
        /// plugin without attributes adds nothing.
        /// </summary>
        private static PluginCommandLineCommandMetadata[] CommandLineCommandMetadatas(IEnumerable<IPlugin> plugins)
        {
            return plugins.Select(p => p.GetType())
                .SelectMany(pt => pt.GetCustomAttributes(typeof(PluginCommandLineCommandAttribute), true)
                    .OfType<PluginCommandLineCommandAttribute>()
                    .Select(atr => new PluginCommandLineCommandMetadata(pt, atr.Name))).ToArray();
        }

        /// <summary>
        /// Same walk as for commands, but over option attributes, carrying each option's required
        /// flag and regex.
        /// </summary>
        private static PluginCommanLineOptionMetadata[] GetCommandLineOptionMetadatas(IEnumerable<IPlugin> plugins)
        {
            return plugins.Select(p => p.GetType())
                .SelectMany(pt => pt.GetCustomAttributes(typeof(PluginCommandLineOptionAttribute), true)
                    .OfType<PluginCommandLineOptionAttribute>()
                    .Select(atr => new PluginCommanLineOptionMetadata(pt, atr.Name, atr.IsRequired, atr.Regex))).ToArray();
        }
    }
}
