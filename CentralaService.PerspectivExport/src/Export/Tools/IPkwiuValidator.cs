/*
 * Checks a PKWiU code string and returns true when it is accepted.
 */
namespace CentralaService.PerspectivExport.Export.Tools
{
    public interface IPkwiuValidator
    {
        bool Validate(string pkwiu);
    }
}
