/*
 * Maps SetupKeyEntity to the NewSetup table. Ids come from the autoinc sequence, and the value
 * type is stored through its custom type.
 */
using Midetia.Server.Database;

namespace CoreService.Database.Setup
{
    public class SetupKeyMapping : EntityMap<SetupKeyEntity>
    {
        public SetupKeyMapping()
        {
            Table("NewSetup");

            Id(k => k.Id)
                .Column("lSetupRef")
                .GeneratedBy.Sequence("autoinc");
            Map(k => k.ParentId)
                .Column("lParentRef");
            Map(k => k.Name)
                .Column("sNazwa");
            Map(k => k.Value)
                .Column("sWartosc");
            Map(k => k.ValueType)
                .Column("nTyp")
                .CustomType<SetupKeyValueType>();
        }
    }
}
