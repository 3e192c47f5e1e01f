/*
 * Kinds of cube member; Unknown is 0, so it is the default.
 */
namespace Pelvazo.Query.CubeModel
{
    public enum PelvazoMemberType
    {
        Unknown,
        Regular,
        All,
        Measure,
        Formula
    }
}
