/*
 * Kinds of environment a machine report can state, with explicit stable values.
 */
namespace GalveDor.Core.Licensing
{
    public enum EnvironmentType
    {
        Unlicensed = 0,
        Sandbox = 1,
        Production = 2,
    }
}
