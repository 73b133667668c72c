/*
 * Hands each received document to every enabled processor that accepts it. IsEnabled is read once,
 * when the service is built. Matching processors run one after another, so an exception stops the
 * ones after it. A warning is logged when no processor is enabled or none accepts the document.
 */
using System.Collections.Generic;
using System.Linq;
using CentralaService.DocumentsService.Dto;
using log4net;

namespace CentralaService.DocumentsService.Services
{
	class DocumentsService : IDocumentsService
	{
		private static readonly ILog Logger = LogManager.GetLogger(typeof(DocumentsService));

		private readonly IList<IDocumentProcessor> _processors;

		public DocumentsService(IEnumerable<IDocumentProcessor> processors)
		{
			_processors = processors.Where(p => p.IsEnabled).ToList();
		}

		public void ProcessDocument(DocumentTransferDto transferDto)
		{
			if(!_processors.Any())
			{
				Logger.Warn("Nothing is enabled for DocumentsService in Documents.xml. Document received by REST is ignored.");
				return;
			}

			var processors = _processors.Where(p => p.CanProcess(transferDto)).ToList();
			foreach(var processor in processors)
			{
				processor.Process(transferDto);
			}

			if(!processors.Any())
			{
				Logger.WarnFormat("Document {0} from REST transfer {1} will not be processed.",
					transferDto.Document.Header.Guid,
					transferDto.Header.TransferGuid);
			}
		}
	}
}
