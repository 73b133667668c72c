/*
 * Assigns a product to its group by sending a POST, with no body, to a URL built from the domain
 * GUID, the hierarchy index and the product index. A product already in the group and a missing
 * product both count as success here.
 */
using System.Collections.Generic;
using CentralaService.PerspectivExport.Contract.Configuration;
using log4net;
using RestSharp;
using CentralaService.Products.Contract.Entities;

namespace CentralaService.PerspectivExport.Export.DataByRestSenders
{
    public class PerspectivRestProductToGroupAssociationSender : PerspectivRestDataSender<Product>
    {
        readonly IPerspectivExportConfigurationSection Configuration;

        public PerspectivRestProductToGroupAssociationSender(
            RestPerspectiveClient client,
            IPerspectivExportConfigurationSection configuration)
            : base(client)
        {
            Configuration = configuration;
        }

        protected override RestRequest GetRequest(Product data)
        {
            var request = new RestRequest(PerspectivRestServiceRelativeUrls.AssociateProductToGroup, Method.POST);
            request.AddUrlSegment("DomainGuid", Configuration.PerspectiveProductDomainGuid);
            request.AddUrlSegment("GroupIndex", data.HierarchyIndex);
            request.AddUrlSegment("ProductIndex", data.ProductIndex);
            request.RequestFormat = DataFormat.Json;
            return request;
        }

        protected override IEnumerable<string> GetNonSignificantErrorCodes()
        {
            yield return "ProductIsAlreadyAssignedToGroupException";
            // Because this code is on the ignore list, the base class logs it and returns before
            // its ProductNotFoundException check, so this sender never throws for a missing
            // product.
            yield return "ProductNotFoundException";
        }
    }
}
