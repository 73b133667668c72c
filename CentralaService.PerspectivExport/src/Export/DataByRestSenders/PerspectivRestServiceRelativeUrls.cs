/*
 * Relative URL templates for the remote service; each braced name is filled by AddUrlSegment in a
 * sender and must match it exactly.
 */
namespace CentralaService.PerspectivExport.Export.DataByRestSenders
{
    public static class PerspectivRestServiceRelativeUrls
    {
        public static string ProductModification { get { return "v1/products/{index}"; } }
        public static string GroupModification { get { return "v1/product-hierarchy/{DomainGuid}/{GroupIndex}"; } }
        public static string AssociateProductToGroup { get { return "v1/product-hierarchy/{DomainGuid}/{GroupIndex}/{ProductIndex}"; } }
    }
}
