using RestSharp;

namespace CoreService.Utils.Contract.RestClient
{
    /// <summary>
    /// Starts a chain of parser steps for one response of an outside REST service.
    /// </summary>
    public interface IRestResponseDtoParser
    {
        IRestResponseDtoParserBuilder StartParsingResponse(string serviceName, ModuleInfo moduleInfo);

        IRestResponseDtoParserBuilder<TDto> StartParsingResponse<TDto>(string serviceName, ModuleInfo moduleInfo) where TDto : class;
    }

    public interface IRestResponseDtoParserBuilder
    {
        IRestResponseDtoParserBuilder AddStep(IParserStep step);

        void ParseResponse(IRestResponse response);
    }

    public interface IRestResponseDtoParserBuilder<TDto> where TDto : class
    {
        IRestResponseDtoParserBuilder<TDto> AddStep(IParserStep<TDto> step);

        IRestResponseDtoParserBuilder<TDto> AddStep(IParserStep step);

        TDto ParseResponse(IRestResponse response);
    }

    /// <summary>
    /// A check: passes, or throws RestClientException (after logging through the context).
    /// </summary>
    public interface IParserStep
    {
        void Handle(IRestResponse response, ParserContext context);
    }

    /// <summary>
    /// Returns the DTO, null to leave the response to the next step, or throws RestClientException.
    /// </summary>
    public interface IParserStep<TDto> where TDto : class
    {
        TDto Handle(IRestResponse response, ParserContext context);
    }
}
