/*
 * A step whose RestSettings can be both read and replaced.
 */
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    public interface IRestStep : IStep
    {
        RestSettings RestSettings { get; set; }
    }
}
