/*
 * Default is the zero value, so an unset field of this type reads as Default rather than Legacy.
 */
namespace ObmeDor.UI.Copilot.PipelineSummary;

public enum CTabularMeasureNaming
{
    Default,
    Legacy,
}
