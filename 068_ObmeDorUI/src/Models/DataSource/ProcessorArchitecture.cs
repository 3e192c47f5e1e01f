/*
 * Processor architecture: X86 is 0, X64 is 1.
 */
using Pelvazo.Attributes;

namespace ObmeDor.UI.Models.DataSource
{
    [JavaScriptEnum("ObmeDor.DataSource")]
    public enum ProcessorArchitecture
    {
        X86,
        X64
    }
}
