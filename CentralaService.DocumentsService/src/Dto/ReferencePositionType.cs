/*
 * These share names with ReferenceDocumentType's Pos members, but their numeric values differ.
 */
namespace CentralaService.DocumentsService.Dto
{
    public enum ReferencePositionType
    {
        OrderPos,
        FinancialPos,
        WarehousePos,
        SourcePos,
        ReturnOrderPos,
        SourceOrderPos
    }
}
