/*
 * Pairs a stored file's Guid string with a readable Description.
 */
namespace Market2Service.Database.Market2.Contract.DatabaseFile
{
    public struct DatabaseFileType
    {
        public string Guid { get; set; }

        public string Description { get; set; }
    }
}
