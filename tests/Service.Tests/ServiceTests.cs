/*
 * Exercises the running service from ServiceFixture, both over HTTP and through its container. The
 * tests cover the container's registrations, complaints forwarded to the receiver, complaint
 * statuses, seasonal return periods with conditional GET, config variable expansion and upgrade
 * validation. Complaint, StatusUpdate and PeriodsBody build the XML bodies, and Send comes in
 * through the using static import. All tests share one fixture, so anything a test writes stays
 * for the others: each test uses its own complaint numbers, and the upgrade-validation test leaves
 * an upgrade record deleted.
 */
using System;
using System.Linq;
using System.Net;
using System.Xml.Linq;
using Autofac;
using Autofac.Core;
using CoreService.Database;
using CoreService.Utils.Config;
using CoreService.Utils.Contract.Config;
using Midetia.Server.Database.GenericDatabase;
using Midetia.Server.Upgrader.UpgradeValidation;
using Xunit;
using static Service.Tests.ServiceFixture;

namespace Service.Tests
{
    /// <summary>
    /// xUnit builds a single ServiceFixture for all tests in this class and disposes it after the
    /// last of them.
    /// </summary>
    public class ServiceTests : IClassFixture<ServiceFixture>
    {
        private const string Statuses = "/documents/v1/delivery-complaint/statuses";
        private const string Periods = "/documents/v1/delivery-complaint/seasonal-return-periods";
        private readonly ServiceFixture service;

        public ServiceTests(ServiceFixture service)
        {
            this.service = service;
        }

        private static XElement Info(string guid, string value)
        {
            return new XElement("Info", new XElement("Guid", guid), new XElement("Value", value));
        }

        /// <summary>A store's DC delivery complaint (type 57.1) with one position.</summary>
        private static string Complaint(string number, string storeShortName, string referencedDocumentGuid = null)
        {
            // When no guid is given, reference is null. XElement ignores null content, so the
            // position then has no ReferencePositions element.
            var reference = referencedDocumentGuid == null ? null : new XElement("ReferencePositions", new XElement("ReferencePosition",
                new XElement("DocumentGuid", referencedDocumentGuid), new XElement("PositionNo", 1), new XElement("ReferenceType", "SourcePos")));
            // TransferGuid and the document Guid are new on every call, so each posted complaint
            // is a distinct document even if its number repeats.
            return new XElement("Transfer",
                new XElement("Header", new XElement("TransferGuid", Guid.NewGuid().ToString("B")),
                    new XElement("Source", new XElement("Guid", "{5A1E0000-0000-0000-0000-000000000001}"), new XElement("ShortName", storeShortName), new XElement("Type", "Store")),
                    new XElement("ExportTime", "2026-12-01T10:00:00.0000000+01:00")),
                new XElement("Document",
                    new XElement("Header", new XElement("Guid", Guid.NewGuid().ToString("B")), new XElement("Number", number),
                        new XElement("DocumentType", new XElement("EntityType", "Warehouse"), new XElement("Type", 57), new XElement("Subtype", 1)),
                        new XElement("DocumentDate", "2026-12-01T00:00:00"),
                        new XElement("ReferenceDocuments", new XElement("Reference",
                            new XElement("ReferenceDocumentHeader", new XElement("Guid", "{1A7E0000-0000-0000-0000-000000000007}"), new XElement("Number", "FV/7")),
                            new XElement("ReferenceType", "Source")))),
                    new XElement("Positions", new XElement("Position", new XElement("No", 1), new XElement("Product", new XElement("ArticleIndex", "A-1")),
                        new XElement("MeasureUnitId", 1), new XElement("VatRateId", 1), new XElement("Quantity", "2.000"),
                        new XElement("Infos", Info("{D8617F7D-6AE6-4D5F-B5BA-ADFE38939424}", "SUP-1"), Info("{56A930DA-4018-4D81-AC96-CBA1EDA23051}", "3"),
                            Info("{02ED94D4-B8CB-4878-9AF8-20D484CD817D}", "damaged")),
                        reference)))).ToString();
        }

        private static string StatusUpdate(string number, int status, int positionStatus, int? decision = null)
        {
            // ComplaintDecision is left out when decision is null. LineNumber 1 and SUP-1 match
            // the single position that Complaint sends.
            return new XElement("Document", new XElement("Receiver", "S001"), new XElement("ComplaintNumber", number),
                new XElement("DocumentDate", "20261201"), new XElement("ComplaintStatus", status),
                new XElement("Positions", new XElement("Position", new XElement("LineNumber", 1), new XElement("SupplierArticleCode", "SUP-1"),
                    new XElement("ComplaintStatus", positionStatus), decision == null ? null : new XElement("ComplaintDecision", decision),
                    new XElement("ComplaintInfo", "checked")))).ToString();
        }

        private static string PeriodsBody(params string[] codeBeginEnd)
        {
            // Each argument holds code, begin and end, split on single spaces. For example, "A100
            // x y" becomes SupplierArticleCode A100, BeginDate x and EndDate y. A value that
            // contains a space would shift the fields.
            return new XElement("SeasonalReturnPeriods", codeBeginEnd.Select(p => p.Split(' ')).Select(p => new XElement("ProductPeriod",
                new XElement("SupplierArticleCode", p[0]), new XElement("BeginDate", p[1]), new XElement("EndDate", p[2])))).ToString();
        }

        [Fact]
        public void Container_resolves_the_services_of_every_business_plugin()
        {
            var registry = service.Administrator.Container.ComponentRegistry;
            // Only registrations whose implementing type lives in a CentralaService.* or
            // CommonService.* assembly are kept. Their typed services are then flattened into one
            // list.
            var services = registry.Registrations
                .Where(r => r.Activator.LimitType.Assembly.GetName().Name.StartsWith("CentralaService.") || r.Activator.LimitType.Assembly.GetName().Name.StartsWith("CommonService."))
                .SelectMany(r => r.Services.OfType<TypedService>()).ToList();

            // These two checks make sure the business plugins were loaded at all, so the loop
            // below cannot pass on an empty list.
            Assert.Contains(services, s => s.ServiceType.Namespace.StartsWith("CentralaService.PerspectivExport"));
            Assert.Contains(services, s => s.ServiceType.Namespace.StartsWith("CentralaService.PromotionRefundations"));
            // Open generic definitions cannot be resolved as they stand, so they are skipped.
            // Every other service must resolve, which also builds its dependencies.
            foreach (var typed in services.Where(s => !s.ServiceType.IsGenericTypeDefinition))
                Assert.NotNull(service.Administrator.Container.ResolveService(typed));
        }

        [Fact]
        public void Document_57_reaches_the_receiver_converted_and_a_receiver_error_comes_back()
        {
            var accepted = Send("POST", "/documents/v1/document", Complaint("RK/1", "S001"));
            Assert.Equal(HttpStatusCode.OK, accepted.Status);

            // The receiver keeps every complaint it got. Last() is the one just posted, because
            // xUnit runs the tests of one class one at a time.
            var header = service.Receiver.Complaints.Last().Xml.Descendants("Header").Single();
            // The expected values pair by index with the element names. The date is expected in
            // compact yyyyMMdd form.
            Assert.Equal(new[] { "RK/1", "DC", "20261201", "S001", "1" },
                new[] { "ComplaintNumber", "SalesOrganization", "DocumentDate", "Receiver", "ComplaintType" }.Select(n => (string)header.Element(n)));
            var position = header.Element("Position");
            // InvoiceNumber is expected to be the source reference document's number FV/7.
            // InvoicePosition and Remarks are expected to be the position's Info values "3" and
            // "damaged".
            Assert.Equal(new[] { "1", "SUP-1", "2.000", "700", "FV/7", "3", "damaged" },
                new[] { "LineNumber", "ArticleCode", "Quantity", "ComplaintReason", "InvoiceNumber", "InvoicePosition", "Remarks" }.Select(n => (string)position.Element(n)));

            // An empty store short name is expected to give 502 with a RestClientException in the
            // body. The receiver still records that complaint, with an error whose description
            // mentions Receiver.
            var refused = Send("POST", "/documents/v1/document", Complaint("RK/2", ""));
            Assert.Equal(HttpStatusCode.BadGateway, refused.Status);
            Assert.Contains("RestClientException", refused.Body);
            Assert.Contains(service.Receiver.Complaints.Last().Errors, e => e.Description.Contains("Receiver"));
        }

        [Fact]
        public void Document_referencing_a_missing_document_is_refused()
        {
            // No document with this guid exists in the database, and the 400 answer must name the
            // guid.
            var response = Send("POST", "/documents/v1/document", Complaint("RK/3", "S001", "{0DD00000-0000-0000-0000-000000000000}"));

            Assert.Equal(HttpStatusCode.BadRequest, response.Status);
            Assert.Contains("{0DD00000-0000-0000-0000-000000000000}", response.Body);
        }

        [Fact]
        public void Statuses_are_stored_then_read_back_and_a_finished_complaint_cannot_change()
        {
            // After posting status 2, the complaint is read back by store, number and date. The
            // slash in RK/9 travels URL-encoded as %2F.
            Assert.Equal(HttpStatusCode.OK, Send("POST", Statuses, StatusUpdate("RK/9", 2, 2)).Status);
            var read = Send("GET", Statuses + "/read?StoreShortName=S001&DocumentNumber=RK%2F9&DocumentDate=2026-12-01").Body;
            var document = XElement.Parse(read).Element("Document");
            Assert.Equal(new[] { "RK/9", "2" }, new[] { (string)document.Element("Number"), (string)document.Element("Status") });
            Assert.Equal("SUP-1", (string)document.Descendants("SupplierArticleCode").Single());

            // RK/10 is first stored with status 5 and decision 1. Posting status 2 for it
            // afterwards must give 400 with the InProgress message.
            Assert.Equal(HttpStatusCode.OK, Send("POST", Statuses, StatusUpdate("RK/10", 5, 5, 1)).Status);
            var reopened = Send("POST", Statuses, StatusUpdate("RK/10", 2, 5, 1));
            Assert.Equal(HttpStatusCode.BadRequest, reopened.Status);
            Assert.Contains("change to InProgress is not accepted", reopened.Body);
        }

        [Fact]
        public void Seasonal_periods_are_replaced_overlaps_refused_and_unchanged_sets_answered_304()
        {
            // PUT replaces the whole set, here with two periods for different codes, so GET must
            // return exactly two ProductPeriod elements.
            Assert.Equal(HttpStatusCode.OK, Send("PUT", Periods, PeriodsBody("A100 2026-03-01 2026-05-31", "B200 2026-06-01 2026-08-31")).Status);
            var current = Send("GET", Periods);
            var lastModified = current.LastModified;
            Assert.Equal(2, XElement.Parse(current.Body).Elements("ProductPeriod").Count());

            // Sending back Last-Modified gives 304, and a time one second earlier gives 200. HTTP
            // dates have a resolution of one second, so one second is the smallest step that is
            // strictly older.
            Assert.Equal(HttpStatusCode.NotModified, Send("GET", Periods, ifModifiedSince: lastModified).Status);
            Assert.Equal(HttpStatusCode.OK, Send("GET", Periods, ifModifiedSince: lastModified.AddSeconds(-1)).Status);

            // Two periods for A100 whose ranges overlap in the same PUT are refused with 400, and
            // the body must name the code.
            var overlap = Send("PUT", Periods, PeriodsBody("A100 2026-03-01 2026-05-31", "A100 2026-05-01 2026-06-30"));
            Assert.Equal(HttpStatusCode.BadRequest, overlap.Status);
            Assert.Contains("A100", overlap.Body);
        }

        [Fact]
        public void Config_values_expand_setup_keys_and_an_unknown_key_fails()
        {
            var expander = service.Administrator.Container.Resolve<ConfigVariablesExpander>();

            // Expand replaces the [[...]] key with its configured value and keeps the rest of the
            // string, so "/v1" follows the value. An unknown key throws instead of being left as
            // it is.
            Assert.Equal("http://127.0.0.1:8091/v1", expander.Expand("[[Parametry usługi/Perspectiv/Refundacja promocji/Url]]/v1"));
            Assert.Throws<InvalidConfigurationException>(() => expander.Expand("[[Parametry usługi/Perspectiv/Brak]]"));
        }

        [Fact]
        public void Upgrade_validator_accepts_the_upgraded_database_and_reports_a_missing_upgrade()
        {
            var validator = service.Administrator.Container.Resolve<IUpgradeValidator>();
            Assert.True(validator.ValidateUpgrades());

            // The DcDeliveryComplaints upgrade 2 record is deleted and the session is disposed
            // before the second check. The record is never restored.
            using (var session = service.Administrator.Container.Resolve<GenericSessionFactory<CoreDatabasePropertiesProvider>>().OpenSession())
                session.CreateSQLQuery("delete from cs_upgrade_info where component_name = 'DcDeliveryComplaints' and upgrade_number = 2").ExecuteUpdate();

            Assert.False(validator.ValidateUpgrades());
        }
    }
}
