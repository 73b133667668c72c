/*
 * Declares one method that returns the index tablespace name as a string.
 */
namespace Midetia.Server.Database.Config
{
    public interface IDatabaseIndexTablespaceProvider
    {
        string GetIndexTablespaceName();
    }
}
