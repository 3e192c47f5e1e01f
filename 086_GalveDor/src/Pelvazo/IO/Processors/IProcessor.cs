/*
 * A single step that transforms one byte array into another.
 */
namespace Pelvazo.IO.Processors
{
    public interface IProcessor
    {
        byte[] Do(byte[] inputData);
    }
}
