using System.Collections.Generic;

namespace CentralaService.PerspectivExport.Contract.Configuration
{
    /// <summary>
    /// The CentralaService.PerspectivExport section of the app config. Properties only: a wrapper
    /// that expands variables in its values is emitted for it at run time.
    /// </summary>
    public interface IPerspectivExportConfigurationSection
    {
        string SendingCron { get; }

        string PerspectiveServerAddress { get; }

        string PerspectiveServerPort { get; }

        string PerspectiveProductDomainGuid { get; }

        IList<string> ExportedFeatures { get; }
    }
}
