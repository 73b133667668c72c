/*
 * REST endpoint that accepts posted transfers. It runs structural then semantic validation, then
 * hands the transfer to IDocumentsService.
 */
using CentralaService.DocumentsService.Dto;
using CentralaService.DocumentsService.Exceptions;
using CentralaService.DocumentsService.Services;
using CoreService.Utils.Contract.Exceptions;
using CoreService.Utils.Contract.Extensions;
using Midetia.Server.AccessRights;
using ServiceStack.Common.Web;
using ServiceStack.ServiceHost;

namespace CentralaService.DocumentsService.RestService
{
    internal class DocumentsRestService : IService
    {
        /// <summary>
        /// The service receives only transfers that passed both validators.
        /// </summary>
        private readonly IDocumentsService _documentsService;	

        public DocumentsRestService(IDocumentsService documentsService)
        {
            _documentsService = documentsService;
        }

        /// <summary>
        /// AllowAnonymousAccess marks this endpoint for anonymous access. Any validation failure
        /// throws before ProcessDocument runs.
        /// </summary>
        [AllowAnonymousAccess]
        public void Post(DocumentTransferDto transferDto)
        {
            ValidateEntity(transferDto);
            _documentsService.ProcessDocument(transferDto);
        }

        /// <summary>
        /// The structural pass runs first, so the semantic check sees reference guids that are
        /// already non-empty.
        /// </summary>
        private static void ValidateEntity(DocumentTransferDto transferDto)
        {
            // Structural failures are turned into an HttpRuntimeException with BadRequestEntity,
            // carrying the validator's message.
            new DocumentTransferDtoValidator()
                .ValidateAndThrowGivenException(
                    transferDto,
                    msg => new HttpRuntimeException(DocumentsServiceErrors.BadRequestEntity, msg));
            // The semantic check throws MissingReferenceDocuments with the unmatched guids.
            DocumentDtoSemanticValidator.Validate(transferDto.Document);
        }
    }
}
