/*
 * Two query modes for the OpenAI REST endpoint: advanced or simple.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest
{
    public enum OpenAIQueryType
    {
        Advanced,
        Simple
    }
}
