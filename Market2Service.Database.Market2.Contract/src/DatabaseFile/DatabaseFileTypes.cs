/*
 * Predefined DatabaseFileType values, each a fixed Guid with a Polish description, for passing to
 * IDatabaseFileDao Get, GetWithLockNowait and Save.
 */
namespace Market2Service.Database.Market2.Contract.DatabaseFile
{
    /// <summary>
    /// DatabaseFileType is a struct, so each field read hands out a copy holding its Guid and
    /// Description.
    /// </summary>
    public static class DatabaseFileTypes
    {
        // Podręczny zbiór towarów - konfiguracja
        public static readonly DatabaseFileType CrProductTree = new DatabaseFileType
        {
            Guid = "{03C0EADD-5457-4103-84FD-3C3F4C81519F}",
            Description = "Konfiguracja podręcznego zbioru towarów"
        };

        // Podręczny zbiór towarów - konfiguracja - SCO
        public static readonly DatabaseFileType ScoProductTree = new DatabaseFileType
        {
            Guid = "{FCF8A73F-7938-4BDC-8155-1B73E484275B}",
            Description = "Konfiguracja podręcznego zbioru towarów - na kasie SCO"
        };
    }
}
