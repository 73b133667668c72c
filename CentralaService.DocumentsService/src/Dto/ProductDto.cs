/*
 * Identifies a product by group index, article index and PLU code; only ArticleIndex is required.
 */
namespace CentralaService.DocumentsService.Dto
{
    public class ProductDto
    {
        public string GroupIndex { get; set; }

        public string ArticleIndex { get; set; }

        public string PluCode { get; set; }
    }
}
