/*
 * Posts a product group built from a product. The request goes to the group URL keyed by the
 * product's hierarchy index in the configured domain, and its JSON body repeats that index and the
 * domain GUID and names the group after the product.
 */
using System.Collections.Generic;
using CentralaService.PerspectivExport.Contract.Configuration;
using CentralaService.PerspectivExport.Contract.Dto;
using log4net;
using RestSharp;
using CentralaService.Products.Contract.Entities;

namespace CentralaService.PerspectivExport.Export.DataByRestSenders
{
    public class PerspectivRestProductGroupsDataSender : PerspectivRestDataSender<Product>
    {
        readonly IPerspectivExportConfigurationSection Configuration;

        public PerspectivRestProductGroupsDataSender(
            RestPerspectiveClient client,
            IPerspectivExportConfigurationSection configuration)
            : base(client)
        {
            Configuration = configuration;
        }

        protected override RestRequest GetRequest(Product data)
        {
            var request = new RestRequest(PerspectivRestServiceRelativeUrls.GroupModification, Method.POST);
            request.AddUrlSegment("DomainGuid", Configuration.PerspectiveProductDomainGuid);
            request.AddUrlSegment("GroupIndex", data.HierarchyIndex);
            request.RequestFormat = DataFormat.Json;
            // The group takes the product's Name, so the same hierarchy index posted from
            // different products can carry different names.
            request.AddBody(new PostProductGroupDto
            {
                GroupIndex = data.HierarchyIndex,
                GroupName = data.Name,
                Guid = Configuration.PerspectiveProductDomainGuid
            });
            return request;
        }

        protected override IEnumerable<string> GetNonSignificantErrorCodes()
        {
            // FaultException`1 is the name of a generic fault type; any failure reported with that
            // code is logged and ignored, not retried.
            yield return "FaultException`1";
        }
    }
}
