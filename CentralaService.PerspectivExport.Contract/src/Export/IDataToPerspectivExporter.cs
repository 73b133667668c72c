namespace CentralaService.PerspectivExport.Contract.Export
{
    /// <summary>
    /// Sends one kind of changed data to the product-master service.
    /// </summary>
    public interface IDataToPerspectivExporter
    {
        void Export();
    }
}
