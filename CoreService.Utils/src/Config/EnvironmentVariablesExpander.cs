/*
 * Expands %NAME% environment variable references with Environment.ExpandEnvironmentVariables, and
 * reports a match whenever expansion would change the line.
 */
using System;
using CoreService.Utils.Contract.Config;

namespace CoreService.Utils.Config
{
    public class EnvironmentVariablesExpander : IVariableTypeExpander
    {
        public bool CheckForAnyMatch(string line)
        {
            return line != Environment.ExpandEnvironmentVariables(line);
        }

        public void Expand(ref string line)
        {
            line = Environment.ExpandEnvironmentVariables(line);
        }
    }
}
