/*
 * Passes a raw setup value through StaticVariableExpander to expand the variables in it.
 */
using CoreService.Database.Contract.Setup;
using CoreService.Utils.Config;

namespace CoreService.Database.Setup
{
    public class SetupKeyValueProcessor : ISetupKeyValueProcessor
    {
        public string ProcessKeyValue(string keyValue)
        {
            return StaticVariableExpander.ExpandVariables(keyValue);
        }
    }
}
