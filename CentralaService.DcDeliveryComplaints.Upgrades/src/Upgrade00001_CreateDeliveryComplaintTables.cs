/*
 * Upgrade number 1 creates the delivery complaint header table and its positions table, building
 * each as a TableDefinition through the injected upgrade tools. Execute builds the header first
 * because the positions table holds a cascading foreign key to it. Each table is created only when
 * it is missing, while comments are applied on every run.
 */
using Midetia.Server.Upgrader.Contract;
using System.Data;
using NHibernate.Mapping;
using CoreService.UpgradeUtils.Contract;

namespace CentralaService.DcDeliveryComplaints.Upgrades
{
    [UpgradeClass(UpgradeNumber = 1)]
    public class Upgrade00001_CreateDeliveryComplaintTables : DcDeliveryComplaintsUpgrade
    {
        private readonly IUpgradeTools _upgradeTools;
        /// <summary>
        /// These names are already upper case, so the ToUpperInvariant calls below give the same
        /// text that TableExists checks.
        /// </summary>
        private const string DeliveryComplaintTable = "CS_DELIVERY_COMPLAINT";
        private const string DeliveryComplaintPosTable = "CS_DELIVERY_COMPLAINT_POS";

        public Upgrade00001_CreateDeliveryComplaintTables(
            IUpgradeTools upgradeTools)
        {
            _upgradeTools = upgradeTools;
        }

        public override void Execute()
        {
            CreateDeliveryComplaintTable();
            CreateDeliveryComplaintPosTable();
        }

        private void CreateDeliveryComplaintTable()
        {
            TableDefinition table = _upgradeTools.CreateTableDefinition(
                DeliveryComplaintTable.ToUpperInvariant(),
                "CentralaService - Wnioski reklamacyjne");

            table.AddColumn("id", DbType.UInt64, "Klucz główny tabeli");
            table.SetAutoincrementPrimaryKey("id");
            table.AddColumn("store_short_name", DbType.String, "Krótka nazwa sklepu (firma.sKrNazwa)", new { length = 20, nullable = false });
            table.AddColumn("document_number", DbType.String, "Numer wniosku reklamacyjnego (dok.sNumer)", new { length = 100, nullable = false });
            table.AddColumn("document_date", DbType.Date, "Data wniosku reklamacyjnego (dok.dataDok)", new { nullable = false });
            // Precision 2 with scale 0 allows only whole numbers of at most two digits, such as 7
            // or 42.
            table.AddColumn("status", DbType.Decimal, "Status dokumentu dla Marketu", new { precision = 2, scale = 0, nullable = false });
            table.AddColumn("modification_time", DbType.Date, "Czas modyfikacji", new { nullable = false });
            // Allows one complaint per store and document number; a second row with the same pair
            // violates the key named main.
            table.AddUniqueKey("main", "store_short_name", "document_number");
            table.AddIndexOn("document_date");

            // The definition is always built, but CreateTable runs only when the table is missing,
            // so rerunning the upgrade skips creation.
            if (!_upgradeTools.TableExists(DeliveryComplaintTable))
            {
                _upgradeTools.CreateTable(table);
            }

            // Comments are applied whether the table was just created or already existed.
            _upgradeTools.AddComments(table);
        }

        private void CreateDeliveryComplaintPosTable()
        {
            TableDefinition tableDefinition = _upgradeTools.CreateTableDefinition(
                DeliveryComplaintPosTable.ToUpperInvariant(),
                "CentralaService - Pozycje wniosków reklamacyjnych");

            tableDefinition.AddColumn("id", DbType.UInt64, "Klucz główny tabeli");
            tableDefinition.SetAutoincrementPrimaryKey("id");
            tableDefinition.AddColumn("delivery_complaint_id", DbType.UInt64, "Identyfikator wniosku reklamacyjnego", new { nullable = false });
            tableDefinition.AddColumn("position_number", DbType.Int32, "Numer pozycji dokumentu (dokPoz.nLp)", new { nullable = false });
            tableDefinition.AddColumn("supplier_article_code", DbType.String, "Indeks towaru SAP", new { length = 20, nullable = false });
            tableDefinition.AddColumn("status", DbType.Decimal, "Status pozycji dokumentu dla Marketu", new { precision = 2, scale = 0, nullable = false });
            tableDefinition.AddColumn("info", DbType.String, "Opis", new { length = 500 });
            tableDefinition.AddColumn("modification_time", DbType.Date, "Czas modyfikacji", new { nullable = false });
            // Position numbers are unique within one complaint: complaint 5 can hold positions 1
            // and 2, but not two rows numbered 1.
            tableDefinition.AddUniqueKey("main", "delivery_complaint_id", "position_number");

            // The foreign key is added to the definition so that CreateTable receives it with the
            // rest of the table.
            AddDeliveryComplaintForeignKey(tableDefinition);

            if (!_upgradeTools.TableExists(DeliveryComplaintPosTable))
            {
                _upgradeTools.CreateTable(tableDefinition);
            }

            _upgradeTools.AddComments(tableDefinition);
        }

        private static void AddDeliveryComplaintForeignKey(TableDefinition table)
        {
            ForeignKey foreignKey = table.CreateForeignKey(
                "cs_delcompos_delcom_id_fk",
                new[] { new Column("delivery_complaint_id") },
                DeliveryComplaintTable,
                new[] { new Column("id") });

            // Deleting a complaint row also deletes its position rows.
            foreignKey.CascadeDeleteEnabled = true;

            table.ForeignKeys.Add(foreignKey);
        }
    }
}
