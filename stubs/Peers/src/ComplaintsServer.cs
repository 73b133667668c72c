// Stand-in for the DC delivery-complaint receiver that DocumentsService posts to:
// POST .../example/xml/complaints/in with HTTP Basic authentication and an MT_complaintCreateReq
// XML body; it stores the complaint and answers 200 application/xml MT_complaintCreateRes whose
// Header holds one Error {Code, Description} per missing or unreadable field (none when whole).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace Peers
{
    public class ComplaintError
    {
        public string Code { get; set; }
        public string Description { get; set; }
    }

    public class ReceivedComplaint
    {
        public XDocument Xml { get; set; }
        public List<ComplaintError> Errors { get; set; }
    }

    public class ComplaintsServer : PeerServer
    {
        public const string Namespace = "urn:example:hurt:sd:complaints";
        readonly string user, password;
        readonly List<ReceivedComplaint> complaints = new List<ReceivedComplaint>();

        public ComplaintsServer(int port, string user, string password) : base(port)
        {
            this.user = user ?? "";
            this.password = password ?? "";
        }

        /// <summary>Authenticated, well-formed complaints with the errors they were answered with.</summary>
        public IList<ReceivedComplaint> Complaints { get { lock (Sync) return complaints.ToList(); } }

        protected override Reply Handle(ReceivedRequest request, string[] s, HttpListenerRequest raw)
        {
            var n = s.Length;
            if (n < 4 || string.Join("/", s.Skip(n - 4)) != "example/xml/complaints/in")
                return Answer(404, "text/plain", "Not found");
            if (request.Method != "POST") return Answer(405, "text/plain", "Only POST");
            if (!Authorized(raw.Headers["Authorization"]))
            {
                var denied = Answer(401, "text/plain", "Unauthorized");
                denied.Headers["WWW-Authenticate"] = "Basic realm=\"complaints\"";
                return denied;
            }
            XDocument xml;
            try { xml = XDocument.Parse(request.Body); }
            catch (XmlException e) { return Answer(400, "text/plain", "Malformed XML: " + e.Message); }
            if (xml.Root.Name != XName.Get("MT_complaintCreateReq", Namespace))
                return Answer(400, "text/plain", "Expected MT_complaintCreateReq in " + Namespace);

            var errors = Validate(xml.Root);
            complaints.Add(new ReceivedComplaint { Xml = xml, Errors = errors });
            XNamespace ns = Namespace;
            var response = new XDocument(new XElement(ns + "MT_complaintCreateRes",
                new XElement("Header", errors.Select(e =>
                    new XElement("Error", new XElement("Code", e.Code), new XElement("Description", e.Description))))));
            return Answer(200, "application/xml; charset=utf-8", "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n" + response);
        }

        bool Authorized(string header)
        {
            if (header == null || !header.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase)) return false;
            string pair;
            try { pair = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6).Trim())); }
            catch (FormatException) { return false; }
            var colon = pair.IndexOf(':');
            return colon >= 0 && pair.Substring(0, colon) == user && pair.Substring(colon + 1) == password;
        }

        /// <summary>
        /// Required: Control_record/Sender_ID; Header ComplaintNumber, SalesOrganization,
        /// DocumentDate (yyyyMMdd), Receiver, ComplaintType (positive int), at least one Position;
        /// per Position LineNumber (positive int), ArticleCode, Quantity (number > 0), ComplaintReason,
        /// InvoiceNumber. InvoicePosition (int) and Remarks are optional.
        /// </summary>
        static List<ComplaintError> Validate(XElement root)
        {
            var errors = new List<ComplaintError>();
            void Require(XElement parent, string name, string path, Func<string, bool> valid = null)
            {
                var value = parent?.Element(name)?.Value.Trim();
                if (string.IsNullOrEmpty(value))
                    errors.Add(new ComplaintError { Code = "MISSING_FIELD", Description = $"{path}/{name} is missing" });
                else if (valid != null && !valid(value))
                    errors.Add(new ComplaintError { Code = "INVALID_VALUE", Description = $"{path}/{name} has an invalid value '{value}'" });
            }
            bool PositiveInt(string v) => int.TryParse(v, NumberStyles.None, CultureInfo.InvariantCulture, out var i) && i > 0;

            Require(root.Element("Control_record"), "Sender_ID", "Control_record");
            var header = root.Element("Header");
            Require(header, "ComplaintNumber", "Header");
            Require(header, "SalesOrganization", "Header");
            Require(header, "DocumentDate", "Header",
                v => DateTime.TryParseExact(v, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out _));
            Require(header, "Receiver", "Header");
            Require(header, "ComplaintType", "Header", PositiveInt);
            var positions = header?.Elements("Position").ToList() ?? new List<XElement>();
            if (positions.Count == 0)
                errors.Add(new ComplaintError { Code = "MISSING_FIELD", Description = "Header/Position is missing" });
            for (var i = 0; i < positions.Count; i++)
            {
                var p = positions[i];
                var path = $"Header/Position[{i + 1}]";
                Require(p, "LineNumber", path, PositiveInt);
                Require(p, "ArticleCode", path);
                Require(p, "Quantity", path,
                    v => decimal.TryParse(v, NumberStyles.Number, CultureInfo.InvariantCulture, out var q) && q > 0);
                Require(p, "ComplaintReason", path);
                Require(p, "InvoiceNumber", path);
                if (p.Element("InvoicePosition") != null)
                    Require(p, "InvoicePosition", path, v => int.TryParse(v, out _));
            }
            return errors;
        }
    }
}
