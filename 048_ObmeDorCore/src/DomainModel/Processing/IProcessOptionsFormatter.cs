/*
 * Declares rendering a ProcessOptions value as a single string.
 */
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.Core.DomainModel.Processing
{
    public interface IProcessOptionsFormatter
    {
        string Format(ProcessOptions options);
    }
}
