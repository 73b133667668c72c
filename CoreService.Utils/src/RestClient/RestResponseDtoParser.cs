/*
 * Parses REST responses through an ordered list of steps that share one context. The context holds
 * the app abbreviation, the module info and the service name. The non-generic builder runs every
 * step. The generic builder returns the first non-null DTO a step produces and throws when no step
 * produces one. A RestClientException passes through unchanged, while any other exception is
 * logged against the response and then rethrown.
 */
using System;
using System.Collections.Generic;
using CoreService.Utils.Contract.ParentApp;
using CoreService.Utils.Contract.Exceptions;
using CoreService.Utils.Contract.RestClient;
using IRestResponse = RestSharp.IRestResponse;

namespace CoreService.Utils.RestClient
{
    internal class RestResponseDtoParser : IRestResponseDtoParser
    {
        private readonly IParentAppInfo _parentAppInfo;

        public RestResponseDtoParser(IParentAppInfo parentAppInfo)
        {
            _parentAppInfo = parentAppInfo;
        }

        public IRestResponseDtoParserBuilder StartParsingResponse(string serviceName, ModuleInfo moduleInfo)
        {
            // Each call creates a fresh context and builder, so steps added while parsing one
            // response never carry over to another.
            return new RestResponseDtoParserBuilder(new ParserContext
            {
                AppAbbreviation = _parentAppInfo.AppAbbreviation,
                ModuleInfo = moduleInfo,
                ServiceName = serviceName
            });
        }

        public IRestResponseDtoParserBuilder<TDto> StartParsingResponse<TDto>(string serviceName, ModuleInfo moduleInfo) where TDto : class
        {
            return new RestResponseDtoParserBuilder<TDto>(new ParserContext
            {
                AppAbbreviation = _parentAppInfo.AppAbbreviation,
                ModuleInfo = moduleInfo,
                ServiceName = serviceName
            });
        }
    }

    internal class RestResponseDtoParserBuilder : IRestResponseDtoParserBuilder
    {
        private readonly ParserContext _context;

        public RestResponseDtoParserBuilder(ParserContext context)
        {
            Steps = new List<IParserStep>();
            _context = context;
        }

        private IList<IParserStep> Steps { get; set; }

        public IRestResponseDtoParserBuilder AddStep(IParserStep step)
        {
            Steps.Add(step);
            return this;
        }

        public void ParseResponse(IRestResponse response)
        {
            try
            {
                // Every step runs in insertion order. This parser returns no result, so a step can
                // signal failure only by throwing.
                foreach (var step in Steps)
                {
                    step.Handle(response, _context);
                }
            }
            catch (RestClientException)
            {
                // A RestClientException is rethrown without logging here, unlike other exceptions.
                throw;
            }
            catch (Exception e)
            {
                // Any other exception is logged with its message against the response, then
                // rethrown by a bare throw, which keeps its original stack.
                _context.LogErrorResponse(response, $"Unknown internal error: {e.Message}");
                throw;
            }
        }
    }

    internal class RestResponseDtoParserBuilder<TDto> : IRestResponseDtoParserBuilder<TDto> where TDto : class
    {
        private readonly ParserContext _context;

        public RestResponseDtoParserBuilder(ParserContext context)
        {
            Steps = new List<IParserStep<TDto>>();
            _context = context;
        }

        private IList<IParserStep<TDto>> Steps { get; set; }

        public IRestResponseDtoParserBuilder<TDto> AddStep(IParserStep<TDto> step)
        {
            Steps.Add(step);
            return this;
        }

        public IRestResponseDtoParserBuilder<TDto> AddStep(IParserStep step)
        {
            // The wrapper lets a non-generic step sit in the same ordered list as the
            // DTO-producing steps.
            Steps.Add(new ParserStepWrapper<TDto>(step));
            return this;
        }

        public TDto ParseResponse(IRestResponse response)
        {
            try
            {
                foreach (var step in Steps)
                {
                    var dto = step.Handle(response, _context);

                    // The first non-null DTO wins. For example, if step 1 returns null and step 2
                    // returns a DTO, step 3 never runs.
                    if (dto != null)
                    {
                        return dto;
                    }
                }
            }
            catch (RestClientException)
            {
                throw;
            }
            catch (Exception e)
            {
                _context.LogErrorResponse(response, $"Unknown internal error: {e.Message}");
                throw;
            }

            // This is reached when every step returned null, or when no steps were added. It logs
            // and throws a plain Exception rather than a RestClientException.
            _context.LogErrorResponse(response, "HTTP response wasn't parsed by any handler");
            throw new Exception("HTTP response wasn't parsed by any handler");
        }
    }
}
