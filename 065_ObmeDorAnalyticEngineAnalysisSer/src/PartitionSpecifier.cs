/*
 * Immutable id and name pair identifying a partition, both set only through the constructor.
 */
namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    public class PartitionSpecifier
    {
        public PartitionSpecifier(string id, string name)
        {
            Id = id;
            Name = name;
        }

        public string Id { get; }
        public string Name { get; }
    }
}
