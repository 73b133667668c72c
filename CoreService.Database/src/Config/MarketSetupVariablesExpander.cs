/*
 * Replaces each [[path]] placeholder in a configuration line with the string value stored at that
 * path in the setup tree. CheckForAnyMatch tells callers whether a line has any placeholder.
 * Expand then resolves each one from the root key and rewrites the line in place through its ref
 * parameter.
 */
using System.Text.RegularExpressions;
using CoreService.Database.Contract.Setup;
using CoreService.Utils.Contract.Config;

namespace CoreService.Database.Config
{
    public class MarketSetupVariablesExpander : IVariableTypeExpander
    {
        private readonly ISetup _setup;
        private const string MarketSetupPattern = @"\[\[(.*?)\]\]";

        public MarketSetupVariablesExpander(ISetup setup)
        {
            _setup = setup;
        }

        public bool CheckForAnyMatch(string line)
        {
            return Regex.IsMatch(line, MarketSetupPattern);
        }

        public void Expand(ref string line)
        {
            string copy = string.Copy(line);

            foreach (Match match in Regex.Matches(line, MarketSetupPattern))
            {
                string marketPath = match.Groups[1].Value;

                // Any of . , / \ separates levels, so [[db.host]] and [[db/host]] both look up key
                // db and then host; with value srv1, host=[[db.host]] becomes host=srv1.
                string[] splittedKeysNames = marketPath.Split('.', ',', '/', '\\');

                ISetupKey key = ((IAdditionalDatabaseSetup)_setup).GetRoot().GetKey(splittedKeysNames);

                if (!key.Exists() || !key.HasVal())
                {
                    throw new InvalidConfigurationException($"Market path in configuration [{marketPath}] doesn't exist");
                }

                string value = key.GetVal<string>();

                if (value == string.Empty)
                {
                    throw new InvalidConfigurationException($"Market path in configuration [{marketPath}] is empty");
                }

                copy = copy.Replace(match.ToString(), value);
            }

            line = copy;
        }
    }
}
