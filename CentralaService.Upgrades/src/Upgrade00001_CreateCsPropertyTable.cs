/*
 * Upgrade number 1 of the CentralaService component builds a definition of the CS_PROPERTY table:
 * a 38-character string guid primary key, a value column, and a description column that cannot be
 * null. It creates the table only if it is absent, then applies the table and column comments.
 */
using System.Data;
using CoreService.UpgradeUtils.Contract;
using Midetia.Server.Upgrader.Contract;

namespace CentralaService.Upgrades
{
    [UpgradeClass(UpgradeNumber = 1)]
    class Upgrade00001_CreateCsPropertyTable : CentralaServiceUpgrade
    {
        private readonly IUpgradeTools _upgradeTools;
        private const string CsPropertyTable = "CS_PROPERTY";
        public Upgrade00001_CreateCsPropertyTable(IUpgradeTools upgradeTools)
        {
            _upgradeTools = upgradeTools;
        }
        public override void Execute()
        {
            CreateCsPropertyTable();
        }
        private void CreateCsPropertyTable()
        {
            var tableDef = _upgradeTools.CreateTableDefinition(CsPropertyTable.ToUpperInvariant(), "CentralaService - Właściwości");
            tableDef.AddColumn("guid", DbType.String, "Klucz główny", new { length = 38 });
            tableDef.SetPrimaryKey("guid");
            tableDef.AddColumn("value", DbType.String, "Wartość");
            tableDef.AddColumn("description", DbType.String, "Opis", new { nullable = false });

            // The existence check lets a rerun skip creation, while comments are applied either
            // way, so a table that already existed still gets them.
            if (!_upgradeTools.TableExists(CsPropertyTable))
            {
                _upgradeTools.CreateTable(tableDef);
            }
            _upgradeTools.AddComments(tableDef);
        }
    }
}
