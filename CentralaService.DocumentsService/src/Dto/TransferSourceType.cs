/*
 * Sender kinds; Store is the only value and also the default.
 */
namespace CentralaService.DocumentsService.Dto
{
    public enum TransferSourceType
    {
        Store
    }
}
