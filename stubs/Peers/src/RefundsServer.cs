// Stand-in for the promotion-refund REST service that the PromotionRefundation job reads:
// GET .../v1/site/{SiteNumber}/refunds?LastModificationTimeFrom=yyyy-MM-ddTHH:mm:ssZ answers
// {"Refunds":[{SaleDate, ProductIndex, PromotionGuid, RefundValue, ModificationTime}]} from the
// records it holds: those of that site modified at or after the given time.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using Newtonsoft.Json;

namespace Peers
{
    /// <summary>One refund of a site; the refund file is a JSON array of these.</summary>
    public class RefundRecord
    {
        public string SiteNumber { get; set; }
        public string SaleDate { get; set; }
        public string ProductIndex { get; set; }
        public string PromotionGuid { get; set; }
        public double RefundValue { get; set; }
        public string ModificationTime { get; set; }
    }

    public class RefundsServer : PeerServer
    {
        readonly List<RefundRecord> records = new List<RefundRecord>();

        public RefundsServer(int port, IEnumerable<RefundRecord> records = null) : base(port)
        {
            Add(records ?? Enumerable.Empty<RefundRecord>());
        }

        public static List<RefundRecord> LoadFile(string path) =>
            JsonConvert.DeserializeObject<List<RefundRecord>>(File.ReadAllText(path));

        public void Add(IEnumerable<RefundRecord> added)
        {
            var list = added.ToList();
            foreach (var r in list) ToUtc(r.ModificationTime); // unreadable times fail here, not per request
            lock (Sync) records.AddRange(list);
        }

        /// <summary>
        /// Times with an offset or 'Z' (as the client sends) are taken as such; times without one
        /// are taken as local time of this machine, as the importer's DateTime.Parse reads the
        /// ModificationTime it gets back. Both are compared in UTC.
        /// </summary>
        static DateTime ToUtc(string text) =>
            DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal | DateTimeStyles.AdjustToUniversal);

        protected override Reply Handle(ReceivedRequest request, string[] s, HttpListenerRequest raw)
        {
            var n = s.Length;
            if (request.Method != "GET" || n < 4 || s[n - 4] != "v1" || s[n - 3] != "site" || s[n - 1] != "refunds")
                return Answer(404, "text/plain", "Not found");
            var site = s[n - 2];
            var fromText = raw.QueryString["LastModificationTimeFrom"];
            DateTime from;
            try { from = ToUtc(fromText); }
            catch (Exception e) when (e is FormatException || e is ArgumentNullException)
            {
                return Answer(400, "text/plain", $"LastModificationTimeFrom '{fromText}' is not a date");
            }
            var refunds = records.Where(r => r.SiteNumber == site && ToUtc(r.ModificationTime) >= from)
                .Select(r => new { r.SaleDate, r.ProductIndex, r.PromotionGuid, r.RefundValue, r.ModificationTime });
            return Answer(200, "application/json; charset=utf-8", JsonConvert.SerializeObject(new { Refunds = refunds }));
        }
    }
}
