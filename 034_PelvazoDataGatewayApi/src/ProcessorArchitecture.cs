/*
 * Chooses the processor architecture of a data source process: X86 or X64.
 */
namespace Pelvazo.DataGateway.Api
{
    public enum ProcessorArchitecture
    {
        X86,
        X64
    }
}
