using CoreService.Utils.Contract.Config;

namespace CoreService.Utils.Config
{
    public class EnvironmentVariablesExpander : IVariableTypeExpander
    {
        public bool CheckForAnyMatch(string line)
        {
            // A line counts as matching only if expansion changes it. Unknown %NAME% tokens are
            // left as they are and so do not count.
            return line != System.Environment.ExpandEnvironmentVariables(line);
        }

        public void Expand(ref string line)
        {
            line = System.Environment.ExpandEnvironmentVariables(line);
        }
    }
}
