/*
 * A typed wrapper marking a Version as a cube version.
 */
using Pelvazo.Primitives;

namespace ObmeDor.Core.Cube;

public class CubeVersion : TypedVersion
{
    public CubeVersion(Version value) : base(value)
    {
    }
}
