/*
 * Maps the User entity onto the "Uzytk" table, binding each property to a column named in the
 * table's own scheme.
 */
using CentralaService.Users.Contract.Entities;
using Midetia.Server.Database;
using System;

namespace CentralaService.Users.Mappings
{
    public sealed class UserMapping : EntityMap<User>
    {
        public UserMapping()
        {
            Table("Uzytk");
            // The key is generated from the "autoinc" sequence rather than assigned by callers.
            Id(p => p.Id).Column("lUzytkRef").GeneratedBy.Sequence("autoinc");
            Map(p => p.Guid, "GUID");
            Map(p => p.Login, "sLogin");
            Map(p => p.UserNumber, "nUzytkNr");
            Map(p => p.Name, "sImie");
            Map(p => p.Surname, "sNazwisko");
            Map(p => p.EncryptedPassword, "sPass");
            Map(u => u.LocalizationId, "lLokalizacjaRef");
        }
    }
}
