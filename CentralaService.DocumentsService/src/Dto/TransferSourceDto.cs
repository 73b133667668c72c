/*
 * Describes the sender of a transfer: Guid (required), optional number, short name and source
 * type.
 */
namespace CentralaService.DocumentsService.Dto
{
    public class TransferSourceDto
    {
        public string Guid { get; set; }

        public int? Number { get; set; }

        public string ShortName { get; set; }

        public TransferSourceType Type { get; set; }
    }
}
