/*
 * Wraps an NDesk.Options option set: callers register handlers with Add, then call Parse once with
 * the raw arguments, and each matching handler runs during parsing. A built-in help option prints
 * every registered description and exits with code 0. Any unknown or malformed argument logs an
 * error, prints a usage hint and exits with code 1.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using NDesk.Options;
using CoreService.Utils.Contract;
using log4net;

namespace CoreService.Bootstrap.Contract
{
    public class ConsoleCommandsInterface
    {
        private readonly OptionSet _optionSet;

        public ConsoleCommandsInterface()
        {
            _optionSet = new OptionSet()
                .Add("h|help", "show this message and exit",
                     v =>
                     {
                         // The lambda reads _optionSet only when help is parsed, which is after
                         // the constructor has assigned it, so options added later still appear in
                         // the printed list.
                         _optionSet.WriteOptionDescriptions(Console.Out);
                         Environment.Exit(0);
                     });
        }

        public void Add(string name, string description, Action<string> handler)
        {
            _optionSet.Add(name, description, handler);
        }

        public void Parse(IList<string> args)
        {
            try
            {
                List<String> extra = _optionSet.Parse(args);
                // Arguments that no option claimed fall through to the failure exit below.
                if (extra.Count == 0)
                    return;

                Logger.ErrorFormat("Unrecognized command line options: {0}", String.Join(" ", extra));
            }
            catch (OptionException ex)
            {
                Logger.Error(string.Format("Failed to interpret the command line option: {0}", ex.OptionName), ex);
            }

            Console.WriteLine("Incorrect command line arguments.");
            Console.WriteLine("Try `{0} --help' for more information.", Assembly.GetEntryAssembly().GetName().Name);
            Environment.Exit(1);
        }

        private static readonly ILog Logger = CoreLogManager.GetLogger(typeof(ConsoleCommandsInterface));
    }
}
