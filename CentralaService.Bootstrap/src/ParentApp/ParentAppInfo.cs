/*
 * Identifies this application through IParentAppInfo by the constant abbreviation "CS".
 */
using CoreService.Utils.Contract.ParentApp;

namespace CentralaService.Bootstrap.ParentApp;

public class ParentAppInfo: IParentAppInfo
{
    public string AppAbbreviation => "CS";
}
