/*
 * Empty IMetadata implementation that carries no metadata members at all.
 */
namespace ObmeDor.UI.Resources
{
    public class NullMetadata : IMetadata
    {
    }
}
