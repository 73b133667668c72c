namespace Midetia.Server.Database.GenericDatabase
{
    /// <summary>
    /// The command factory of one target database.
    /// </summary>
    public interface INativeDbCommandFactory<TTargetDatabase> : INativeDbCommandFactory
    {
    }
}
