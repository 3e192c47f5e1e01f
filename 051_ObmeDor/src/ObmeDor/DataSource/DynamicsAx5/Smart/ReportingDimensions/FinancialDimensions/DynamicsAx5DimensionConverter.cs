/*
 * Maps a DynamicsAx5 dimension DTO from the API to the domain dimension type, one object per call.
 */
using Autofac.AttributeExtensions;

using ObmeDor.DataSource.DynamicsAx.Smart.ReportingDimensions.FinancialDimensions;

namespace ObmeDor.DataSource.DynamicsAx5.Smart.ReportingDimensions.FinancialDimensions;

[SingleInstance(As = new[] { typeof(IDynamicsAx5DimensionConverter)})]
public class DynamicsAx5DimensionConverter : IDynamicsAx5DimensionConverter
{
    // The DTO's DimensionCode is wrapped in a DimensionCode and its Label is copied unchanged.
    public DynamicsAx5Dimension FromSerializationModel(Pelvazo.DataSource.DynamicsAx.Api.Dto.DynamicsAx5Dimension serializationModel)
    {
        return new DynamicsAx5Dimension(
            new DimensionCode(serializationModel.DimensionCode),
            serializationModel.Label);
    }
}
