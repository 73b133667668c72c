using System.Text.RegularExpressions;

namespace CentralaService.PerspectivExport.Export.Tools
{
    public class PkwiuValidator : IPkwiuValidator
    {
        readonly Regex matcher;

        const string defaultRegex = @"^[0-9][0-9](\.[0-9]([0-9](\.[0-9]([0-9](\.[0-9])?)?)?)?)?$";

        public PkwiuValidator()
        {
            matcher = new Regex(defaultRegex);
        }
        /// <summary>
        /// Regex.IsMatch throws on null, so callers must pass a string.
        /// </summary>
        public bool Validate(string pkwiu)
        {
            return matcher.IsMatch(pkwiu);
        }
    }
}
