/*
 * Declares one method that hands out a new GUID as a string; the format is left to
 * implementations.
 */
namespace CoreService.Utils.Contract
{
    public interface IGuidService
    {
        string NewGuid();
    }
}
