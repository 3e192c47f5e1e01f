/*
 * Default is the first member and so the zero value, which means an unset field of this type reads
 * as Default.
 */
namespace ObmeDor.UI.Copilot.PipelineSummary;

public enum CSemanticLayer
{
    Default,
    None,
}
