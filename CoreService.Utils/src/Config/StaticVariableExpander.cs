/*
 * Holds one process-wide ConfigVariablesExpander, resolved from an Autofac scope, and exposes it
 * as a string extension method. Init must run before ExpandVariables is called.
 */
using Autofac;

namespace CoreService.Utils.Config
{
    public static class StaticVariableExpander
    {
        public static ConfigVariablesExpander VariablesExpander { get; set; }

        public static void Init(ILifetimeScope scope)
        {
            VariablesExpander = scope.Resolve<ConfigVariablesExpander>();
        }

        public static string ExpandVariables(this string line)
        {
            return VariablesExpander.Expand(line);
        }
    }
}
