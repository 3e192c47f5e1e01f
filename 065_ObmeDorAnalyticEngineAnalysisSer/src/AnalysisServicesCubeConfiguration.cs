namespace ObmeDor.AnalyticEngine.AnalysisServices;

using ObmeDor.Core.Analytics;

/// <summary>
/// MaxParallel is kept exactly as passed in. Zero or a negative value is not rejected here.
/// </summary>
public class AnalysisServicesCubeConfiguration : ICubeConfiguration
{
    public AnalysisServicesCubeConfiguration(
        int maxParallel)
    {
        MaxParallel = maxParallel;
    }

    public StorageMode StorageMode => StorageMode.Molap; // MOLAP with proactive caching (the dimensions and partitions carry the ProactiveCaching settings)

    public int MaxParallel { get; }
}
