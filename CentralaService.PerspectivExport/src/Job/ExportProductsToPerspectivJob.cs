/*
 * Quartz job that runs every registered exporter in turn, and DisallowConcurrentExecution keeps
 * runs of this job from overlapping. A DataToPerspectivExportException from one exporter is logged
 * and the loop goes on with the next one. Any other exception type leaves Execute and skips the
 * remaining exporters.
 */
using System.Collections.Generic;
using CentralaService.PerspectivExport.Contract.Export;
using CentralaService.PerspectivExport.Exceptions;
using log4net;
using Quartz;

namespace CentralaService.PerspectivExport.Job
{
    [DisallowConcurrentExecution]
    internal class ExportProductsToPerspectivJob : IJob
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(ExportProductsToPerspectivJob));

        /// <summary>
        /// Filled by the container with every IDataToPerspectivExporter registration.
        /// </summary>
        private readonly IEnumerable<IDataToPerspectivExporter> Exporters;

        public ExportProductsToPerspectivJob(IEnumerable<IDataToPerspectivExporter> exporters)
        {
            Exporters = exporters;
        }

        public void Execute(IJobExecutionContext context)
        {
            foreach (var exporter in Exporters)
            {
                try
                {
                    exporter.Export();
                }
                catch (DataToPerspectivExportException err)
                {
                    Logger.Error(err.Message, err);
                }
            }
        }
    }
}
