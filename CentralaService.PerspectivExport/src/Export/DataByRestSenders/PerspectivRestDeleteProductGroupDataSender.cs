/*
 * Deletes a product group on the remote service. The DELETE request targets the group URL for the
 * configured product domain and the given hierarchy index, and carries no body. A group that is
 * already gone is reported as ProductGroupNotFoundException and treated as success.
 */
using System.Collections.Generic;
using CentralaService.PerspectivExport.Contract.Configuration;
using log4net;
using RestSharp;

namespace CentralaService.PerspectivExport.Export.DataByRestSenders
{
    public class PerspectivRestDeleteProductGroupDataSender : PerspectivRestDataSender<string>
    {
        readonly IPerspectivExportConfigurationSection configuration;

        public PerspectivRestDeleteProductGroupDataSender(
            RestPerspectiveClient client,
            IPerspectivExportConfigurationSection configuration)
            : base(client)
        {
            this.configuration = configuration;
        }

        protected override RestRequest GetRequest(string hierarchyIndex)
        {
            var request = new RestRequest(PerspectivRestServiceRelativeUrls.GroupModification, Method.DELETE);
            request.AddUrlSegment("DomainGuid", configuration.PerspectiveProductDomainGuid);
            // The hierarchy index string alone identifies the group inside the domain.
            request.AddUrlSegment("GroupIndex", hierarchyIndex);
            request.RequestFormat = DataFormat.Json;
            return request;
        }

        protected override IEnumerable<string> GetNonSignificantErrorCodes()
        {
            yield return "ProductGroupNotFoundException";
        }
    }
}
