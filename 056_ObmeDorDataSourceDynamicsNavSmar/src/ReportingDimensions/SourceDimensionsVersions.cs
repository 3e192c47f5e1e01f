// The model's source-dimension versions (IReadOnlyModel.SourceDimensionsVersion) the connector tells apart (written from
// DynamicsNavDataSourceModelUpdater: from version 2 the dimension links are built in the cube model).
namespace ObmeDor.DataSource.DynamicsNav.Smart.ReportingDimensions
{
    public static class SourceDimensionsVersions
    {
        public const int Version2 = 2;
    }
}
