/*
 * Entity kinds; the default value when unset is Document.
 */
namespace CentralaService.DocumentsService.Dto
{
    public enum EntityType
    {
        Document,
        Order,
        Warehouse
    }
}
