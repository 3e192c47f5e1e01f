/*
 * Processor architectures a source can declare support for: 32-bit and 64-bit x86.
 */
namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public enum SupportedProcessorArchitecture
    {
        X86,
        X64,
    }
}
