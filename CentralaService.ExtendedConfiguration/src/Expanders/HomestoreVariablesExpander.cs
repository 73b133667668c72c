/*
 * Replaces homestore variables written as $(NAME) in a configuration line with values of the home
 * headquarters company. Those values are loaded once from the companies data access object and
 * cached for later calls. Names are matched without regard to case, and any unknown name aborts
 * the whole line with an exception.
 */
using System;
using System.Collections.Generic;
using CentralaService.Companies.Contract.Dao;
using CoreService.Utils.Contract.Config;
using System.Text.RegularExpressions;

namespace CentralaService.ExtendedConfiguration.Expanders
{
    public class HomestoreVariablesExpander : IVariableTypeExpander
    {
        private Dictionary<string, string> homestoreVariablesValues;
        private readonly ICompaniesDao companyDao;

        public HomestoreVariablesExpander(ICompaniesDao companyDao)
        {
            this.companyDao = companyDao;
        }

        /// <summary>
        /// The lazy match stops at the first closing parenthesis, e.g. "$(H_GUID)-$(H_NUMBER)"
        /// yields two matches with groups H_GUID and H_NUMBER.
        /// </summary>
        private const string HomestoreVarPattern = @"\$\((.*?)\)";

        public bool CheckForAnyMatch(string line)
        {
            return Regex.IsMatch(line, HomestoreVarPattern);
        }

        private IDictionary<string, string> HomestoreVariablesValues
        {
            get { return homestoreVariablesValues ?? (homestoreVariablesValues = InitHomestoreVariablesDictionary()); }
        }

        private Dictionary<string, string> InitHomestoreVariablesDictionary()
        {
            var homeStore = companyDao.GetHomeHq();
            // Short and long names map to the same three values.
            return new Dictionary<string, string>
            {
                { "HOMESTORE_GUID", homeStore.Guid },
                { "HOMESTORE_NUMBER", homeStore.CompanyNumber.ToString() },
                { "HOMESTORE_SHORT_NAME", homeStore.ShortName },
                { "H_GUID",  homeStore.Guid},
                { "H_NUMBER",  homeStore.CompanyNumber.ToString() },
                { "H_SHORT_NAME", homeStore.ShortName }
            };
        }

        public void Expand(ref string line)
        {
            var expandedLine = string.Copy(line);
            // Matches come from the unchanged input, so inserted values are never scanned again,
            // and Replace swaps every occurrence of the matched text at once.
            foreach (Match match in Regex.Matches(line, HomestoreVarPattern))
            {
                var varToFill = match.Groups[1].Value;
                if (HomestoreVariablesValues.ContainsKey(varToFill.ToUpper()))
                {
                    expandedLine = expandedLine.Replace(match.ToString(), HomestoreVariablesValues[varToFill.ToUpper()]);
                    continue;
                }

                // Any "$(...)" that is not a homestore name throws rather than leaving the text
                // unexpanded.
                throw new
                    InvalidConfigurationException(
                        String.Format("Configuration variable {0} cannot be resolved as homestore property", varToFill));
            }

            // The caller's string is changed only after every match has resolved, so on an
            // exception it keeps its original value.
            line = expandedLine;
        }
    }
}
