/*
 * Holds one user record as a persistence entity derived from DatabaseEntity, with virtual,
 * logic-free properties for identifiers, login, names, an already encrypted password and a
 * localization id.
 */
using Midetia.Server.Database;

namespace CentralaService.Users.Contract.Entities
{
    /// <summary>
    /// A user (table Uzytk).
    /// </summary>
    public class User : DatabaseEntity
    {
        public virtual string Guid { get; set; }

        public virtual string Login { get; set; }

        public virtual int? UserNumber { get; set; }

        public virtual string Name { get; set; }

        public virtual string Surname { get; set; }

        public virtual string EncryptedPassword { get; set; }

        public virtual ulong? LocalizationId { get; set; }
    }
}
