/*
 * Composite-key support, with a separate provider that returns it on its own.
 */
namespace ObmeDor.Core.Analytics;

public interface ICubeCompositeKeyCapabilities
{
  bool SupportsCompositeKeys { get; }
}

public interface ICubeCompositeKeyCapabilitiesProvider
{
  ICubeCompositeKeyCapabilities GetCubeCompositeKeyCapabilities();
}
