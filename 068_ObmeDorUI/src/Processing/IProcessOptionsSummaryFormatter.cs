/*
 * Renders process options as a single string.
 */
using ObmeDor.Core.DomainModel.Processing;

namespace ObmeDor.UI.Processing;

public interface IProcessOptionsSummaryFormatter
{
    string Format(ProcessOptions options);
}
