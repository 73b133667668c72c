/*
 * Kinds of document reference; Order is the default when the value is unset.
 */
namespace CentralaService.DocumentsService.Dto
{
    public enum ReferenceDocumentType
    {
        Order,
        Financial,
        Warehouse,
        Source,
        ReturnOrder,
        Corrected,
        OrderPos,
        FinancialPos,
        WarehousePos,
        SourcePos,
        ReturnOrderPos,
        SourceOrderPos
    }
}
