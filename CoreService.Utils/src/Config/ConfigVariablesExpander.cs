/*
 * Expands variables in a configuration string by running every registered type expander over it,
 * pass after pass, until a full pass finds no match. Because the whole set is retried after each
 * pass, a value produced by one expander can itself be expanded by any expander on a later pass.
 * The expander list is fixed once, when the object is built.
 */
using System.Collections.Generic;
using System.Linq;
using CoreService.Utils.Contract;
using CoreService.Utils.Contract.Config;
using log4net;

namespace CoreService.Utils.Config
{
    public class ConfigVariablesExpander
    {
        private readonly IEnumerable<IVariableTypeExpander> _typeExpanders;
        private static readonly ILog Logger = CoreLogManager.GetLogger(typeof(ConfigVariablesExpander));

        public ConfigVariablesExpander(IEnumerable<IVariableTypeExpander> typeExpanders)
        {
            // The injected sequence is materialised once, so Count is cheap and every pass walks
            // the same expanders.
            var expandersList = typeExpanders.ToList();
            _typeExpanders = expandersList;
            Logger.DebugFormat("Registered config value expanders: {0}", expandersList.Count);
        }

        public virtual string Expand(string configLine)
        {
            // Null input returns null without calling any expander.
            if (configLine == null) return null;
            bool noneMatched;
            do
            {
                // The loop exits only after a pass in which no expander matched.
                noneMatched = true;

                foreach (var typeExpander in _typeExpanders)
                {
                    // An expander must stop reporting a match once its variables are expanded, or
                    // passes keep repeating.
                    if (typeExpander.CheckForAnyMatch(configLine))
                    {
                        typeExpander.Expand(ref configLine);
                        noneMatched = false;
                    }
                }

            } while (noneMatched == false);

            return configLine;
        }
    }

}
