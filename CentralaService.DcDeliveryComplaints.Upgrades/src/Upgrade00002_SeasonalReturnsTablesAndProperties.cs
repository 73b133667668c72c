/*
 * Upgrade number 2 creates the seasonal return period table, which holds per-article date windows,
 * and then makes sure one property row exists in cs_property. Table creation is skipped when the
 * table exists, but comments are applied each time. The property is written through an Oracle
 * MERGE that inserts only when no row has the given guid, so reruns leave an existing row and its
 * value unchanged.
 */
using Midetia.Server.Upgrader.Contract;
using System;
using System.Data;
using CoreService.UpgradeUtils.Contract;

namespace CentralaService.DcDeliveryComplaints.Upgrades
{
    [UpgradeClass(UpgradeNumber = 2)]
    public class Upgrade00002_SeasonalReturnsTablesAndProperties : DcDeliveryComplaintsUpgrade
    {
        private readonly IUpgradeTools _upgradeTools;

        private const string ReturnTermsTable = "CS_SEASONAL_RETURN_PERIOD";

        /// <summary>
        /// The argument replaces '{0}' through string.Format, so any literal brace added to this
        /// SQL must be doubled.
        /// </summary>
        private const string PropertySql = @"
merge into cs_property csp
using
(
	select
		'{0}' guid
		, '' value
		, 'Czas ostatniego importu danych zwrotów sezonowych z SAP' description
	from dual
) dataset
on (csp.guid = dataset.guid)
when not matched then
	insert
	(
		csp.guid
		, csp.value
		, csp.description
	)
	values
	(
		dataset.guid
		, dataset.value
		, dataset.description
	)
";

        public Upgrade00002_SeasonalReturnsTablesAndProperties(IUpgradeTools upgradeTools)
        {
            _upgradeTools = upgradeTools;
        }


        public override void Execute()
        {
            CreateReturnTermsTable();
            AddProperty();
        }

        private void CreateReturnTermsTable()
        {
            TableDefinition table = _upgradeTools.CreateTableDefinition(
                tableName: ReturnTermsTable,
                comment: $"CentralaService - Terminy zwrotów sezonowych");

            table.AddColumn("id", DbType.UInt64, "Klucz główny tabeli");
            table.SetAutoincrementPrimaryKey("id");
            table.AddColumn("supplier_article_code",
                            DbType.String,
                            "Indeks towaru SAP",
                            new { length = 20, nullable = false });
            table.AddColumn("stand",
                            DbType.String,
                            "Nazwa standu",
                            new { length = 100 });
            // Each row is a window from begin_date to end_date for one SAP article code; stand may
            // be null.
            table.AddColumn("begin_date",
                            DbType.Date,
                            "Data rozpoczęcia możliwości wykonania zwrotów sezonowych",
                            new { nullable = false });
            table.AddColumn("end_date",
                            DbType.Date,
                            "Data zakończenia możliwości wykonania zwrotów sezonowych",
                            new { nullable = false });
            // Only the creation is conditional; the definition above and the comments below run on
            // every execution.
            if (!_upgradeTools.TableExists(ReturnTermsTable))
            {
                _upgradeTools.CreateTable(table);
            }
            _upgradeTools.AddComments(table);
        }

        private void AddProperty()
        {
            // The guid is passed with its braces and quoted by the template, and it becomes the
            // key the merge matches on.
            _upgradeTools.ExecuteSql(string.Format(PropertySql, "{D31B7FCA-D7EB-4ACB-BEFA-4671AF90974C}"));
        }
    }
}
