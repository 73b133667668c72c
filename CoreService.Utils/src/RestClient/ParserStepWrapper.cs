using CoreService.Utils.Contract.RestClient;
using RestSharp;

namespace CoreService.Utils.RestClient
{
    /// <summary>
    /// Runs a non-generic step inside a typed chain; it never yields a DTO.
    /// </summary>
    internal class ParserStepWrapper<TDto> : IParserStep<TDto> where TDto : class
    {
        private readonly IParserStep _step;

        public ParserStepWrapper(IParserStep step)
        {
            _step = step;
        }

        public TDto Handle(IRestResponse response, ParserContext context)
        {
            _step.Handle(response, context);
            return null;
        }
    }
}
