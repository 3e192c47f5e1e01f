/*
 * The explicit values make X64 the zero, and therefore default, value, while X86 is 1.
 */
namespace ObmeDor.SerializationModel;

public enum SProcessorArchitecture
{
    X86 = 1,
    X64 = 0
}
