/*
 * Converts a SolutionResource to bytes with Pack and back with Unpack.
 */
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Controllers.Helper.Solution
{
    public interface ISolutionPackager
    {
        SolutionResource Unpack(byte[] packedData);
        byte[] Pack(SolutionResource solutionResource);
    }
}
