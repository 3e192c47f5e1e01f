/*
 * Outcome of loading dynamic options: success, error, or validation error.
 */
using Pelvazo.Attributes;

namespace ObmeDor.UI.Models.DataSource
{
    [TypeScriptEnum("ObmeDor.UI.ModelServer")]
    public enum DynamicOptionsResultType
    {
        Successful,
        Error,
        ValidationError
    }
}
