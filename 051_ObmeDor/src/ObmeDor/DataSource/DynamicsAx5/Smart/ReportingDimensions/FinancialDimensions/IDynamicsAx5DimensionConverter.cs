using Autofac.AttributeExtensions;

using ObmeDor.DataSource.DynamicsAx.Smart.ReportingDimensions.FinancialDimensions;


namespace ObmeDor.DataSource.DynamicsAx5.Smart.ReportingDimensions.FinancialDimensions
{
    /// <summary>
    /// What DynamicsAx5DimensionConverter offers its callers (written from it).
    /// </summary>
    public interface IDynamicsAx5DimensionConverter
    {
        DynamicsAx5Dimension FromSerializationModel(Pelvazo.DataSource.DynamicsAx.Api.Dto.DynamicsAx5Dimension serializationModel);
    }
}
