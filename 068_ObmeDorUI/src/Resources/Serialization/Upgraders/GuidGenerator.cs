/*
 * Supplies new random Guids through IGuidGenerator, so code needing identifiers can take the
 * generator by injection.
 */
#pragma warning disable SA1649 // File name should match first type name
namespace ObmeDor.UI.Resources.Serialization.Upgraders
#pragma warning restore SA1649 // File name should match first type name
{
    public class GuidGenerator : IGuidGenerator
    {
        public global::System.Guid NewGuid()
            => global::System.Guid.NewGuid();
    }
}
