/*
 * Cube settings: storage mode (MOLAP or ROLAP) and a maximum parallelism count.
 */
namespace ObmeDor.Core.Analytics;

public interface ICubeConfiguration
{
  StorageMode StorageMode { get; }
  int MaxParallel { get; }
}
