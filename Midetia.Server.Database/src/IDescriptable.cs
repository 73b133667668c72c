/*
 * Declares one method that returns a string description of the implementer.
 */
namespace Midetia.Server.Database
{
    public interface IDescriptable
    {
        string GetDescription();
    }
}
