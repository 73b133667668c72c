/*
 * Maps a nullable unit id to the short unit name sent to the remote service.
 */
namespace CentralaService.PerspectivExport.Export
{
    public interface ICentralaMeasureUnitToPerspectivMeasureUnitConverter
    {
        string Convert(ulong? hqMeasureUnitId);
    }
}
