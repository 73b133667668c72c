// Stand-in for the product-master REST API (Perspectiv) that the PerspectivExport job sends to:
// keeps products (PUT v1/products/{index}), groups per domain (POST/DELETE
// v1/product-hierarchy/{domain}/{group}) and product-to-group links (POST .../{group}/{product}).
// Success is 200/204; errors carry a ServiceStack-style body {"ResponseStatus":{"ErrorCode","Message"}}.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Peers
{
    public class ProductGroup
    {
        public string Domain { get; set; }
        public string GroupIndex { get; set; }
        public string GroupName { get; set; }
        /// <summary>A product belongs to at most one group of a domain.</summary>
        public List<string> ProductIndexes { get; set; } = new List<string>();

        internal ProductGroup Copy() => new ProductGroup
            { Domain = Domain, GroupIndex = GroupIndex, GroupName = GroupName, ProductIndexes = ProductIndexes.ToList() };
    }

    public class ProductMasterServer : PeerServer
    {
        const string Json = "application/json; charset=utf-8";
        readonly Dictionary<string, JObject> products = new Dictionary<string, JObject>();
        readonly List<ProductGroup> groups = new List<ProductGroup>();
        int failures;

        public ProductMasterServer(int port) : base(port) { }

        /// <summary>Products by index, as last PUT.</summary>
        public IDictionary<string, JObject> Products
        {
            get { lock (Sync) return products.ToDictionary(p => p.Key, p => (JObject)p.Value.DeepClone()); }
        }

        public IList<ProductGroup> Groups { get { lock (Sync) return groups.Select(g => g.Copy()).ToList(); } }

        /// <summary>The next n calls are answered 500 with no body (the senders retry those).</summary>
        public void FailNextCalls(int n)
        {
            lock (Sync) failures = n;
        }

        protected override Reply Handle(ReceivedRequest request, string[] s, HttpListenerRequest raw)
        {
            if (failures > 0)
            {
                failures--;
                return Answer(500);
            }
            var method = request.Method;
            if (s.Length == 3 && s[0] == "v1" && s[1] == "products" && method == "PUT")
                return PutProduct(s[2], request.Body);
            if (s.Length >= 4 && s.Length <= 5 && s[0] == "v1" && s[1] == "product-hierarchy")
            {
                if (s.Length == 4 && method == "POST") return PostGroup(s[2], s[3], request.Body);
                if (s.Length == 4 && method == "DELETE") return DeleteGroup(s[2], s[3]);
                if (s.Length == 5 && method == "POST") return Link(s[2], s[3], s[4]);
            }
            return Error(404, "NotFound", $"No operation for {method} {request.Path}");
        }

        Reply PutProduct(string index, string body)
        {
            var product = ParseObject(body);
            if (product == null) return Error(400, "SerializationException", "The body is not a JSON object");
            var bodyIndex = (string)product["Index"];
            if (bodyIndex != null && bodyIndex != index)
                return Error(400, "ArgumentException", $"Index '{bodyIndex}' differs from the URL index '{index}'");
            products[index] = product;
            return Answer(204);
        }

        Reply PostGroup(string domain, string groupIndex, string body)
        {
            var dto = ParseObject(body);
            if (dto == null) return Error(400, "SerializationException", "The body is not a JSON object");
            var name = (string)dto["GroupName"];
            if ((string)dto["GroupIndex"] != groupIndex)
                return Error(400, "ArgumentException", $"GroupIndex '{dto["GroupIndex"]}' differs from the URL index '{groupIndex}'");
            if (!string.Equals((string)dto["Guid"], domain, StringComparison.OrdinalIgnoreCase))
                return Error(400, "ArgumentException", $"Guid '{dto["Guid"]}' differs from the URL domain '{domain}'");
            if (string.IsNullOrWhiteSpace(name))
                return Error(400, "ArgumentException", "GroupName is required");
            // Re-posting an existing group renames it (an upsert): 200 either way.
            var group = FindGroup(domain, groupIndex);
            if (group == null) groups.Add(group = new ProductGroup { Domain = domain, GroupIndex = groupIndex });
            group.GroupName = name;
            return Answer(200, Json, JsonConvert.SerializeObject(group));
        }

        Reply DeleteGroup(string domain, string groupIndex)
        {
            var group = FindGroup(domain, groupIndex);
            if (group == null) return GroupNotFound(domain, groupIndex);
            groups.Remove(group);
            return Answer(204);
        }

        Reply Link(string domain, string groupIndex, string productIndex)
        {
            if (!products.ContainsKey(productIndex))
                return Error(404, "ProductNotFoundException", $"Product '{productIndex}' not found");
            var group = FindGroup(domain, groupIndex);
            if (group == null) return GroupNotFound(domain, groupIndex);
            if (group.ProductIndexes.Contains(productIndex))
                return Error(409, "ProductIsAlreadyAssignedToGroupException", $"Product '{productIndex}' is already assigned to group '{groupIndex}'");
            // A product moves: it leaves the group of the same domain it was in.
            foreach (var other in groups.Where(g => SameDomain(g, domain))) other.ProductIndexes.Remove(productIndex);
            group.ProductIndexes.Add(productIndex);
            return Answer(204);
        }

        ProductGroup FindGroup(string domain, string groupIndex) =>
            groups.FirstOrDefault(g => SameDomain(g, domain) && g.GroupIndex == groupIndex);

        static bool SameDomain(ProductGroup g, string domain) => string.Equals(g.Domain, domain, StringComparison.OrdinalIgnoreCase);

        static Reply GroupNotFound(string domain, string groupIndex) =>
            Error(404, "ProductGroupNotFoundException", $"Product group '{groupIndex}' not found in domain '{domain}'");

        static JObject ParseObject(string body)
        {
            try { return JToken.Parse(body) as JObject; }
            catch (JsonException) { return null; }
        }

        static Reply Error(int status, string code, string message) =>
            Answer(status, Json, JsonConvert.SerializeObject(new { ResponseStatus = new { ErrorCode = code, Message = message } }));
    }
}
