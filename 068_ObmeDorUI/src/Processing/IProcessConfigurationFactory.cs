/*
 * Declares contracts for building a model process configuration from a work item and formatting
 * it.
 */
namespace ObmeDor.UI.Processing
{
    public interface IProcessConfigurationFactory
    {
        ModelProcessConfiguration CreateFrom(ModelProcessWorkItem workItem);
    }

    public interface IProcessConfigurationSummaryFormatter
    {
        string Format(ModelProcessConfiguration configuration);
    }
}
